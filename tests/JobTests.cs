/*
 * Runs xUnit checks on the gem shop, the coin offers, activable elements, the context switch-off
 * delay, locked block packs and the block list, each against a scene rebuilt by the constructor,
 * since xUnit makes a new instance of the class for every Fact. Most tests drive the scene through
 * Commands, tapping, holding for some seconds or dropping on objects found by name or slash path,
 * then read gems, coins, texts, colours and which objects exist. The service stubs shape the
 * outcomes: the store reports an unpaid purchase unless AnswerPaidForTests was called, and the ad
 * manager always reports the ad as watched.
 */
using System.Linq;
using Common.Managers;
using Gameplay;
using Gameplay.ModificationEntities;
using GameUI;
using ModernUI.States;
using States;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    public JobTests() => Scene.Build();

    /// <summary>
    /// Current gem balance from the registered HardCurrencyManager; the tests start from 40 gems,
    /// as the unpaid tap below shows.
    /// </summary>
    static int gems => Manager.Get<HardCurrencyManager>().gems;
    /// <summary>
    /// Reads the Text component of the object at a name or slash path such as gems5/Reward.
    /// </summary>
    static string Text(string path) => Commands.Find(path).GetComponent<Text>().text;
    static Color Palette(ColorManager.ColorCategory category) => ColorManager.palette[category];

    [Fact]
    public void ProductShowsItsAmountAndPriceAndAnUnpaidTapKeepsTheGems()
    {
        Commands.Run("tap HardWidget/AddButton");
        // gems5 shows a reward of 80 for $1.99, while gems6 has a reward of 500 and shows Unknown
        // in place of a price.
        Assert.Equal(("+80", "$1.99"), (Text("gems5/Reward"), Text("gems5/Price")));
        Assert.Equal(("+500", "Unknown"), (Text("gems6/Reward"), Text("gems6/Price")));
        // The store stub answers unpaid by default, so the tap leaves the balance at its starting
        // 40.
        Commands.Run("tap gems5");
        Assert.Equal(40, gems);
    }

    [Fact]
    public void PaidPurchaseAddsTheConfiguredAmount()
    {
        // Makes the store stub report later purchases as paid, so buying gems6 adds its 500 to the
        // 40, giving 540.
        Manager.Get<InAppStore>().AnswerPaidForTests();
        Commands.Run("tap HardWidget/AddButton");
        Commands.Run("tap gems6");
        Assert.Equal(540, gems);
    }

    [Fact]
    public void WidgetOpensTheShopInTheLayoutAndReturnSwitchesBack()
    {
        Assert.Null(Commands.Find("StarsWidget"));
        Commands.Run("tap HardWidget/AddButton");
        Assert.NotNull(Commands.Find("HardTab"));
        // While the shop is open the block list and the play and settings buttons are not found;
        // ReturnButton brings them back, and the SoftWidget add button opens the shop at SoftTab
        // instead.
        Assert.All(new[] { "BlockList", "PlayButton", "SettingsButton" }, n => Assert.Null(Commands.Find(n)));
        Commands.Run("tap ReturnButton");
        Assert.Null(Commands.Find("HardTab"));
        Assert.All(new[] { "BlockList", "PlayButton", "SettingsButton" }, n => Assert.NotNull(Commands.Find(n)));
        Commands.Run("tap SoftWidget/AddButton");
        Assert.NotNull(Commands.Find("SoftTab"));
    }

    [Fact]
    public void OutsideTheLayoutAddPushesOrSetsTheShopAndIgnoresTheShopItself()
    {
        var states = Manager.Get<StateMachineManager>();
        // Puts a WatchAdPopup over the start state, so the shop is opened outside the layout.
        states.PushState<UniversalPopupState>(new UniversalPopupStateStartParameter { prefabToSpawn = "WatchAdPopup", configPopup = p => { } });
        ConfigCurrencyItemUIWithShopFragment.OnAdd(true);
        Assert.NotNull(Commands.Find("HardTab"));
        // With the shop already showing, OnAdd(false) is expected to do nothing, so no SoftTab
        // appears.
        ConfigCurrencyItemUIWithShopFragment.OnAdd(false);
        Assert.Null(Commands.Find("SoftTab"));
        // Popping the shop lands on the popup under it, which shows that OnAdd(true) pushed the
        // shop on top.
        states.PopState();
        Assert.IsType<UniversalPopupState>(states.currentState);
        // With its second argument true, OnAdd leaves neither the layout nor the popup in place,
        // as replacing the current state rather than pushing onto it would.
        ConfigCurrencyItemUIWithShopFragment.OnAdd(false, true);
        Assert.NotNull(Commands.Find("SoftTab"));
        Assert.Null(Commands.Find("Layout"));
        Assert.Null(Commands.Find("WatchAdPopup(Clone)"));
    }

    [Fact]
    public void OfferPurchaseMovesGemsToCoinsAndRefreshesBothOffers()
    {
        Commands.Run("tap SoftWidget/AddButton");
        Assert.Equal("Exchange 25% of your gems", Text("Offer1/Title"));
        // Offer1 takes a quarter of the gems: 10 of 40 give 25 coins, leaving 30. Both offers then
        // refresh at the same 2.5 coins per gem: Offer1 asks a quarter of 30, which is 7.5, shown
        // as 8 for 20 coins, and Offer2 asks all 30 for 75.
        Commands.Run("tap Offer1/BuyButton");
        Assert.Equal((30, 25), (gems, Manager.Get<CraftSoftCurrencyManager>().coins));
        Assert.Equal(("8", "+20"), (Text("Offer1/Price"), Text("Offer1/Reward")));
        Assert.Equal(("30", "+75"), (Text("Offer2/Price"), Text("Offer2/Reward")));
    }

    [Fact]
    public void OffersAreSwitchedOffWithNoGems()
    {
        Commands.Run("tap SoftWidget/AddButton");
        // Offer2 spends every gem, so the balance drops to 0 and Offer1 reads NO GEMS, with its
        // button turned off both as a Button and as an ActivableElement.
        Commands.Run("tap Offer2/BuyButton");
        var button = Commands.Find("Offer1/BuyButton");
        Assert.Equal((0, "NO GEMS"), (gems, Text("Offer1/Price")));
        Assert.False(button.GetComponent<Button>().interactable);
        Assert.False(button.GetComponent<ActivableElement>().isActive);
    }

    [Fact]
    public void ActivableElementSwitchesGroupsColoursAndLinkedElements()
    {
        Commands.Run("tap SoftWidget/AddButton");
        var button = Commands.Find("Offer1/BuyButton");
        var frame = Commands.Find("Offer1/Frame");
        // Turning the button off hides its Glow child, shows its Lock child and switches the
        // linked Frame off with the Disabled colour; turning it on hides Lock, colours the button
        // Main and the frame Accent.
        button.GetComponent<ActivableElement>().Set(false);
        Assert.Equal((null, "Lock"), (Commands.Find("Offer1/BuyButton/Glow"), Commands.Find("Offer1/BuyButton/Lock").name));
        Assert.Equal(Palette(ColorManager.ColorCategory.Disabled), frame.GetComponent<Image>().color);
        Assert.False(frame.GetComponent<ActivableElement>().isActive);
        button.GetComponent<ActivableElement>().Set(true);
        Assert.Null(Commands.Find("Offer1/BuyButton/Lock"));
        Assert.Equal(Palette(ColorManager.ColorCategory.Main), button.GetComponent<Image>().color);
        Assert.Equal(Palette(ColorManager.ColorCategory.Accent), frame.GetComponent<Image>().color);
    }

    [Fact]
    public void ContextTurnsOffAfterTheDelayUnlessEnabledAndAtOnceWhenForced()
    {
        var active = true;
        var force = false;
        // The behaviour takes a setter for the active flag and a check for forcing; both are
        // closures over the two locals, so the test can watch and steer them.
        var behaviour = new ContextModuleWaitForDisableBehaviour(a => active = a, () => force);
        // Each Update gets 0.3 s of unscaled frame time: the context is still on after the first
        // and off after the second.
        Time.unscaledDeltaTime = 0.3f;
        behaviour.Disable();
        behaviour.Update();
        Assert.True(active);
        behaviour.Update();
        Assert.False(active);
        Assert.False(behaviour.IsActive());
        behaviour.Disable();
        // Enable after Disable cancels the pending switch-off, so two more updates leave the
        // context on.
        behaviour.Enable();
        behaviour.Update();
        behaviour.Update();
        Assert.True(active);
        // With force true, Disable turns the context off at once, before any Update.
        force = true;
        behaviour.Disable();
        Assert.False(active);
    }

    [Fact]
    public void LockedPackIsUnlockedWithGems()
    {
        // Grass is locked and asks 30 gems; buying takes 40 to 10, closes the popup and removes
        // the lock overlay, and a second tap then selects block 4.
        Commands.Run("tap Grass");
        Assert.Equal(("30", "DO YOU WANT TO UNLOCK NATURE PACK"), (Text("BuyWithHCPopup(Clone)/Price"), Text("BuyWithHCPopup(Clone)/Message")));
        Commands.Run("tap BuyButton");
        Assert.Equal(10, gems);
        Assert.Null(Commands.Find("BuyWithHCPopup(Clone)"));
        Assert.Null(Commands.Find("Grass/LockOverlay"));
        Commands.Run("tap Grass");
        Assert.Equal(4, Uniblocks.ExampleInventory.HeldBlock);
    }

    [Fact]
    public void LockedPackShortOfGemsWarnsAndWithoutGemsOffersAnAd()
    {
        // With 20 gems, short of the 30 price, buying leaves the balance alone, and a
        // NotEnoughGemsPopup must be closed before the buy popup.
        Manager.Get<HardCurrencyManager>().gems = 20;
        Commands.Run("tap Grass");
        Commands.Run("tap BuyButton");
        Assert.Equal(20, gems);
        Commands.Run("tap NotEnoughGemsPopup(Clone)/ReturnButton");
        Commands.Run("tap BuyWithHCPopup(Clone)/ReturnButton");
        Assert.Null(Commands.Find("BuyWithHCPopup(Clone)"));
        Assert.NotNull(Commands.Find("Grass/LockOverlay"));
        // With HardCurrencyManager taken out of the registry the pack offers a rewarded ad
        // instead; the ad stub reports the ad as watched, so accepting unlocks the pack.
        Manager.managers.Remove(typeof(HardCurrencyManager));
        Commands.Run("tap Grass");
        Assert.Equal("WATCH AN AD TO UNLOCK NATURE PACK", Text("WatchAdPopup(Clone)/Text"));
        Commands.Run("tap AcceptButton");
        Assert.Null(Commands.Find("WatchAdPopup(Clone)"));
        Assert.Null(Commands.Find("Grass/LockOverlay"));
    }

    [Fact]
    public void HeldBlockIsDraggedIntoTheToolbarOnly()
    {
        var scroll = Commands.Find("BlockList").GetComponent<ScrollRect>();
        // Holding Stone 0.3 s starts a drag with the stone icon and turns off the list's
        // scrolling; dropping on Slot1 records exactly one CREATED_TOOLKIT_SLOT fact and turns
        // scrolling back on.
        Commands.Run("hold Stone 0.3");
        Assert.Equal(("stone", false), (DraggableBlock.currentInstance.icon.sprite.name, scroll.enabled));
        Commands.Run("drop Slot1");
        var (fact, context) = MonoBehaviourSingleton<GameplayFacts>.get.facts.Single();
        Assert.Equal((Fact.CREATED_TOOLKIT_SLOT, "slot Slot1, voxel 1"), (fact, context.ToString()));
        Assert.True(scroll.enabled);
        Commands.Run("hold Wood 0.3");
        // Stone is not a slot, so this drop records no new fact, ends the drag and leaves
        // scrolling on.
        Commands.Run("drop Stone");
        Assert.Single(MonoBehaviourSingleton<GameplayFacts>.get.facts);
        Assert.Equal((null, true), (DraggableBlock.currentInstance, scroll.enabled));
    }

    [Fact]
    public void TapSelectsTheBlock()
    {
        // A tap on the unlocked Wood block selects block 2 without any drag.
        Commands.Run("tap Wood");
        Assert.Equal(2, Uniblocks.ExampleInventory.HeldBlock);
    }

    [Fact]
    public void ItemConfigLockedBlockOnlyToastsAndAnEarlyReleasePicksNothing()
    {
        // Lava starts locked: a tap only shows a toast, and even a 0.5 s hold starts no drag.
        Assert.NotNull(Commands.Find("Lava/LockOverlay"));
        Commands.Run("tap Lava");
        Assert.Equal("Block not yet unlocked!", Text("ToastText"));
        Commands.Run("hold Lava 0.5");
        Assert.Null(DraggableBlock.currentInstance);
        Commands.Run("drop Lava");
        // Wood held 0.1 s and released, then held 0.15 s, still starts no drag; once the Content
        // rect is given a height of 200, a 0.05 s hold on Stone does.
        Commands.Run("hold Wood 0.1");
        Commands.Run("drop Wood");
        Commands.Run("hold Wood 0.15");
        Assert.Null(DraggableBlock.currentInstance);
        Commands.Find("Content").GetComponent<RectTransform>().rect.height = 200;
        Commands.Run("hold Stone 0.05");
        Assert.NotNull(DraggableBlock.currentInstance);
    }
}
