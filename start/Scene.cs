/*
 * Builds the whole game scene from code. It registers every manager in Manager, creates the canvas
 * with layout, shop, popup and toolbar objects, wires their references, registers the three UI
 * states and starts the layout state. It then hands the block list to its unlocked and locked
 * workers. Build first clears earlier roots, touches and the drag icon, so it can run again from
 * scratch. Template objects live under an inactive Prefabs root, and the canvas stays inactive
 * until everything under it is wired.
 */
using System.Collections.Generic;
using Common.GameUI;
using Common.Managers;
using Common.Managers.States.UI;
using Gameplay;
using Gameplay.ModificationEntities;
using GameUI;
using ModernUI.States;
using States;
using UnityEngine;
using UnityEngine.UI;

// Plays the part of Unity's scene: registers the managers, builds the objects and runs the block list's workers.
public static class Scene
{
    public static void Build()
    {
        GameObject.roots.Clear();
        Input.touches = new Touch[0];
        DraggableBlock.currentInstance = null;
        // These ids line up with category strings used elsewhere: "hard" and "soft" as in the
        // "hard.soft" exchange rate and the shop's "soft" tab parameter.
        var hard = new CurrencyScriptableObject { id = "hard", sprite = new Sprite { name = "gem" } };
        var soft = new CurrencyScriptableObject { id = "soft", sprite = new Sprite { name = "coin" } };
        var store = new InAppStore();
        // Only gems1 and gems5 get a store price; gems6 has none here.
        store.prices["currency.hard.gems1"] = "$0.99";
        store.prices["currency.hard.gems5"] = "$1.99";
        var translations = new TranslationsManager();
        // The text keeps a {0} placeholder; TranslateText shows it unchanged unless a visitor
        // replaces it.
        translations.texts["shop.offer.title"] = "Exchange {0}% of your gems";
        var states = new StateMachineManager();
        // Each object is registered under its own runtime type, so Get<HardCurrencyManager> and
        // the others find it; the player starts with 40 gems.
        foreach (var manager in new object[] { new ShopManager { currencies = { hard, soft } }, new ModelManager(), new HardCurrencyManager { gems = 40 },
            new CraftSoftCurrencyManager(), translations, store, states, new StatsManager(), new RewardedAdsManager(), new ItemConfig() })
        {
            Manager.Register(manager);
        }

        var canvas = Object("Canvas", null);
        // While the canvas is inactive, nothing under it is updated by Commands.Frames or found by
        // Commands.Find.
        canvas.SetActive(false);
        // UniversalPopupState puts new popups under this canvas.
        Manager.Register(new CanvasManager { canvas = canvas });
        var prefabs = Object("Prefabs", null);
        // Templates under this inactive root are never updated, found or listed;
        // UniversalPopupState clones popups from them.
        prefabs.SetActive(false);
        var systems = Object("Systems", canvas.transform);
        systems.AddComponent<ContextModulesSystem>();
        // Both components are singletons reached through their static get.
        systems.AddComponent<GameplayFacts>();
        var toast = Add<ToastManager>("Toast", canvas.transform);
        toast.text = Add<Text>("ToastText", toast.transform);
        // Hidden until ShowToast turns it on.
        toast.text.gameObject.SetActive(false);
        // Registered so other code can reach it with Manager.Get<ToastManager>().
        Manager.Register(toast);

        var layout = Add<BaseLayoutState>("Layout", canvas.transform);
        layout.settingsButton = Add<Button>("SettingsButton", layout.transform);
        layout.playButton = Add<Button>("PlayButton", layout.transform);
        layout.returnButton = Add<Button>("ReturnButton", layout.transform);
        // Each widget has an icon and an add button; the fragment component is given the widget's
        // currency item.
        Widget("HardWidget", hard, layout.transform);
        Widget("SoftWidget", soft, layout.transform);
        // "stars" is not in ShopManager's list, so GetCurrencyItem("stars") returns null for this
        // widget's currency.
        Widget("StarsWidget", new CurrencyScriptableObject { id = "stars", sprite = new Sprite { name = "star" } }, layout.transform);

        var shopObject = Object("Shop", canvas.transform);
        shopObject.AddComponent<UIConnector>();
        var shop = shopObject.AddComponent<ModernCurrencyShopState>();
        // The order matters: ModernCurrencyShopState opens index 1 for "soft" and index 0
        // otherwise.
        shop.contents.Add(Object("HardTab", shop.transform));
        shop.contents.Add(Object("SoftTab", shop.transform));
        // Hidden here; the shop state shows one tab when it starts.
        shop.contents.ForEach(c => c.SetActive(false));
        foreach (var productId in new[] { "gems1", "gems5", "gems6" })
        {
            // Objects are named by product id, the same ids that key ModelManager's
            // gems-per-purchase table (30, 80 and 500).
            var product = Add<BuyHCElement>(productId, shop.contents[0].transform);
            product.productId = productId;
            product.button = product.gameObject.AddComponent<Button>();
            product.priceText = Add<Text>("Price", product.transform);
            product.rewardText = Add<Text>("Reward", product.transform);
            product.rewardIcon = Add<Image>("Icon", product.transform);
        }
        // Both offers go on the soft tab, with percentMulti 0.25 and 1.
        Offer("Offer1", 0.25f, shop.contents[1].transform);
        Offer("Offer2", 1f, shop.contents[1].transform);

        var popups = Add<UniversalPopupState>("Popups", canvas.transform);
        // Children whose names end in "Button" get a Button; the rest get a Text.
        popups.prefabs.Add(Popup("BuyWithHCPopup", prefabs.transform, "Price", "Message", "BuyButton"));
        popups.prefabs.Add(Popup("WatchAdPopup", prefabs.transform, "Text", "AcceptButton"));
        popups.prefabs.Add(Popup("NotEnoughGemsPopup", prefabs.transform, "Message"));
        // Index 2 is NotEnoughGemsPopup, the third one added, which is the prefab
        // HardCurrencyManager asks for by name.
        popups.prefabs[2].transform.Find("Message").GetComponent<Text>().text = "NOT ENOUGH GEMS";
        var draggable = Add<DraggableBlock>("DraggableBlock", prefabs.transform);
        // The icon is an 80-unit square centred on the object.
        draggable.icon = Image(draggable.gameObject, 80);

        var toolbar = Object("Toolbar", canvas.transform);
        toolbar.AddComponent<ToolkitModule>();
        for (var i = 1; i <= 2; i++)
        {
            // The slots sit at (100, -300) and (200, -300), each with an 80-unit image.
            Image(Object("Slot" + i, toolbar.transform), 80).transform.position = new Vector3(100 * i, -300);
        }

        var scroll = Add<ScrollRect>("BlockList", layout.transform);
        // Added to the layout's contents, so it becomes tab 0 of the default main config.
        layout.contents.Add(scroll.gameObject);
        scroll.viewport = (RectTransform)Object("Viewport", scroll.transform).transform;
        scroll.viewport.rect = new Rect { height = 300 };
        scroll.content = (RectTransform)Object("Content", scroll.viewport).transform;
        // Content 400 high inside a 300-high viewport leaves 100 units to scroll.
        scroll.content.rect = new Rect { height = 400 };
        var blocks = new List<ScrollableListElement>();
        var pack = new List<ScrollableListElement>();
        // Ids 1 to 3 go to the free list and ids 4 and 5 to the locked pack; Block turns on the
        // lock overlay for the same ids.
        foreach (var (blockName, id) in new[] { ("Stone", 1), ("Wood", 2), ("Lava", 3), ("Grass", 4), ("Flower", 5) })
        {
            // Each block sits at y = 100 × id, so Stone is at 100 and Flower at 500.
            var element = Block(blockName, (ushort)id, scroll.content, draggable.gameObject);
            (id < 4 ? blocks : pack).Add(element);
        }

        // Added before SetState, because GetStateInstance searches only this list.
        states.states.AddRange(new BaseState[] { layout, shop, popups });
        // Activated only now, after every reference under the canvas has been set.
        canvas.SetActive(true);
        // The layout passes the parameter to BaseState, which does not read it, so null is
        // accepted.
        states.SetState<BaseLayoutState>(null);

        var unlocked = new UnlockedBlockWorker { active = true };
        // "nature" is the ModelManager hard-price category, priced at 30.
        var locked = new LockedBlockWorker { active = true, category = "nature" };
        // When run, it switches the locked worker off, hides the pack's lock overlays and passes
        // each pack element to the unlocked worker.
        locked.unlockAction = () =>
        {
            locked.active = false;
            foreach (var element in pack)
            {
                ((BlockItemConnector)element.connector).lockOverlay.SetActive(false);
                unlocked.Work(element);
            }
        };
        // Both workers are initialised before any element is handed to them.
        unlocked.Init();
        locked.Init();
        // Stone, Wood and Lava go to the unlocked worker; Lava's key "block.lava" is ItemConfig's
        // one locked key.
        blocks.ForEach(unlocked.Work);
        pack.ForEach(locked.Work);
    }

    static GameObject Object(string name, Transform parent)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        return g;
    }

    static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Object(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Sizes the object's RectTransform to a square centred on its pivot, so size 80 gives x -40, y
    /// -40, width 80 and height 80; the transform must be a RectTransform.
    /// </summary>
    static Image Image(GameObject g, float size)
    {
        ((RectTransform)g.transform).rect = new Rect { x = -size / 2, y = -size / 2, width = size, height = size };
        return g.AddComponent<Image>();
    }

    static void Widget(string name, CurrencyScriptableObject currency, Transform parent)
    {
        var item = Add<CurrencyItemUI>(name, parent);
        item.icon = Add<Image>("Icon", item.transform);
        item.addButton = Add<Button>("AddButton", item.transform);
        item.gameObject.AddComponent<ConfigCurrencyItemUIWithShopFragment>().scriptableObject = currency;
    }

    static void Offer(string name, float percentMulti, Transform parent)
    {
        var offer = Add<HardToSoftOfferElement>(name, parent);
        offer.percentMulti = percentMulti;
        offer.title = Add<TranslateText>("Title", offer.transform);
        offer.title.key = "shop.offer.title";
        offer.rewardText = Add<Text>("Reward", offer.transform);
        offer.rewardIcon = Add<Image>("RewardIcon", offer.transform);
        offer.priceText = Add<Text>("Price", offer.transform);
        offer.priceIcon = Add<Image>("PriceIcon", offer.transform);
        offer.buyButton = Add<Button>("BuyButton", offer.transform);
        var frame = Object("Frame", offer.transform);
        var repeater = frame.AddComponent<ColorRepeater>();
        repeater.graphics.Add(frame.AddComponent<Image>());
        // The frame's element uses one repeater for both states, with Accent as the active color
        // and Disabled as the disabled color.
        var linked = frame.AddComponent<ActivableElement>();
        linked.colorElements.Add(new ActivableElement.ColorElementInfo
        {
            colorController = frame.AddComponent<ColorController>(), activeRepeater = repeater, disabledRepeater = repeater,
            activeColor = ColorManager.ColorCategory.Accent, disabledColor = ColorManager.ColorCategory.Disabled
        });
        // This Image gives the buy button's ColorController a Graphic to paint when the controller
        // has no repeater.
        offer.buyButton.gameObject.AddComponent<Image>();
        // The buy button's element holds the Glow and Lock objects, the frame's element as a
        // linked activable, and Main and Disabled colors with no repeaters.
        var activable = offer.buyButton.gameObject.AddComponent<ActivableElement>();
        activable.activeWhenEnabled.Add(Object("Glow", offer.buyButton.transform));
        activable.activeWhenDisabled.Add(Object("Lock", offer.buyButton.transform));
        activable.linkedActivables.Add(linked);
        activable.colorElements.Add(new ActivableElement.ColorElementInfo
        {
            colorController = offer.buyButton.gameObject.AddComponent<ColorController>(),
            activeColor = ColorManager.ColorCategory.Main, disabledColor = ColorManager.ColorCategory.Disabled
        });
    }

    static GameObject Popup(string name, Transform parent, params string[] children)
    {
        var popup = Add<UniversalPopup>(name, parent);
        // Every popup gets a ReturnButton, which HardCurrencyManager wires to pop the state.
        popup.returnButton = Add<Button>("ReturnButton", popup.transform);
        foreach (var child in children)
        {
            var g = Object(child, popup.transform);
            if (child.EndsWith("Button")) g.AddComponent<Button>();
            else g.AddComponent<Text>();
        }
        return popup.gameObject;
    }

    static BlockListElement Block(string name, ushort id, Transform parent, GameObject draggable)
    {
        var g = Object(name, parent);
        // Lowercasing gives sprite "stone" and key "block.stone".
        var sprite = new Sprite { name = name.ToLower() };
        Image(g, 80).sprite = sprite;
        g.transform.position = new Vector3(0, 100 * id);
        var connector = g.AddComponent<BlockItemConnector>();
        connector.button = g.AddComponent<Button>();
        connector.lockOverlay = Object("LockOverlay", g.transform);
        // The lock overlay starts visible for ids 4 and up, the pack blocks.
        connector.lockOverlay.SetActive(id >= 4);
        var pickable = g.AddComponent<PickableBlock>();
        pickable.repeatButton = g.AddComponent<SimpleRepeatArea>();
        // PickableBlock gets the press area and the inactive drag template from Prefabs.
        pickable.draggablePrefab = draggable;
        // The connector is stored so the unlock action can reach the lock overlay later.
        return new BlockListElement { id = id, sprite = sprite, connector = connector, voxel = new BlockVoxel { key = "block." + name.ToLower() } };
    }
}
