/*
 * Worker for scrollable block lists that turns locked category entries into unlock prompts. When
 * active, Work rewires each element's button to open a popup for the worker's category. If
 * HardCurrencyManager is registered, the popup offers a hard-currency purchase at the category's
 * configured price. If not, it offers a rewarded ad. Either path runs unlockAction and pops the
 * popup once the purchase or ad callback fires. The caller supplies category and unlockAction
 * before work runs.
 */
using UnityEngine.UI;

namespace ModernUI.States
{
    using System;
    using WorkManagement;
    using Gameplay;
    using global::States;
    using Common.Managers;
    public class LockedBlockWorker : IWorker<ScrollableListElement>
    {
        /// <summary>
        /// While false, Work leaves elements untouched.
        /// </summary>
        public bool active;
        /// <summary>
        /// Invoked on a completed purchase or ad. It must be set before the popup's buy or accept
        /// is used.
        /// </summary>
        public Action unlockAction;
        /// <summary>
        /// Used both as the key for the hard price lookup and as the translation key for the pack
        /// name, with itself as the fallback text.
        /// </summary>
        public string category;
        BlockListElement blockElement;
        BlockItemConnector connector;

        public void Init()
        {
        }

        public void Work(ScrollableListElement element)
        {
            if (!active)
            {
                return;
            }

            // Both casts use as, so the element and its connector must really be block types for
            // SetButton to work.
            blockElement = element as BlockListElement;
            connector = element.connector as BlockItemConnector;
            SetButton(blockElement, connector);
        }

        void SetButton(BlockListElement element, BlockItemConnector connector)
        {
            // Existing click handlers are removed so that the button only opens the unlock popup.
            connector.button.onClick.RemoveAllListeners();
            connector.button.onClick.AddListener(
                () => { ShowUnlockCategoryPopup();}
            );
        }

        void ShowUnlockCategoryPopup()
        {
            // The category is copied into a local, so each popup keeps the category it was opened
            // with even if the field changes later.
            string category = this.category;
            // Whether HardCurrencyManager is registered decides between paying with gems and
            // watching an ad.
            if(Manager.Contains<HardCurrencyManager>())
            {
                Manager.Get<StateMachineManager>().PushState<UniversalPopupState>(
                    new UniversalPopupStateStartParameter
                    {
                        prefabToSpawn = "BuyWithHCPopup",
                        configPopup = (popup) =>
                        {
                            // The return button pops only the popup state.
                            popup.returnButton.onClick.AddListener(
                                () => { Manager.Get<StateMachineManager>().PopState(); });
                            
                            // The price label and the charged amount both read GetHardPriceFor,
                            // but the amount is truncated to int before it is charged.
                            popup.GetObject("Price").GetComponent<Text>().text =
                                Manager.Get<ModelManager>().currencySettings.GetHardPriceFor(category).ToString();
                            string str = Manager.Get<TranslationsManager>().GetText(
                                "unlock.block.category", "Do you want to unlock {0} pack").ToUpper();
                            string packName = Manager.Get<TranslationsManager>()
                                .GetText(category, category).ToUpper();
                            // The translated pack name replaces the "{0}" placeholder in the
                            // translated prompt, and both are upper-cased.
                            str = str.Replace("{0}", packName);
                            popup.GetObject("Message").GetComponent<Text>().text = str;
                            int price = (int) Manager.Get<ModelManager>().currencySettings.GetHardPriceFor(category);
                            popup.GetActionButton("BuyButton").onClick.AddListener(
                                () =>
                                {
                                    var unlock = new Action(() =>
                                    {
                                        unlockAction();
                                        // Pops the popup after the unlock so the list underneath
                                        // is visible again.
                                        Manager.Get<StateMachineManager>().PopState();
                                    });
                                    var outOfMoney = new Action(() =>
                                    {
                                        // On insufficient funds, the popup stays open and the
                                        // not-enough-gems popup is shown on top of it.
                                        Manager.Get<HardCurrencyManager>().ShowNotEnoughGemsPopup(true);
                                    });
                                    // The pack name is passed along with the price and the two
                                    // callbacks.
                                    Manager.Get<HardCurrencyManager>().TryToBuySomething(price, unlock,
                                        outOfMoney, null, packName);
                                });
                        }
                    }
                );
            }
            else
            {
                // Without a hard-currency manager, the same prompt is offered in exchange for a
                // rewarded ad.
                Manager.Get<StateMachineManager>().PushState<UniversalPopupState>(
                    new UniversalPopupStateStartParameter
                    {
                        prefabToSpawn = "WatchAdPopup",
                        configPopup = (popup) =>
                        {
                            popup.returnButton.onClick.AddListener(
                                () => { Manager.Get<StateMachineManager>().PopState(); });
                            
                            var descriptionText = popup.GetObject("Text").GetComponent<Text>();
                            var str = Manager.Get<TranslationsManager>().GetText("unlock.block.category.for.ad", "Watch an ad to unlock {0} pack").ToUpper();
                            var packName =
                                Manager.Get<TranslationsManager>().GetText(category, category).ToUpper();
                            str = str.Replace("{0}", packName);
                            
                            descriptionText.text = str;
                            
                            popup.GetActionButton("AcceptButton").onClick.AddListener(() =>
                            {
                                    // The ad is tagged with the XCRAFT_UNLOCK_BLOCK reason. Its
                                    // callback unlocks and pops the popup.
                                    Manager.Get<RewardedAdsManager>()
                                        .ShowRewardedAd(StatsManager.AdReason.XCRAFT_UNLOCK_BLOCK,
                                            watched =>
                                            {
                                                unlockAction();
                                                Manager.Get<StateMachineManager>().PopState();
                                            });
                            });
                        }
                    }
                );
            }
        }
    }
}
