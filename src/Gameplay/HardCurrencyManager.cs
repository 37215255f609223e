/*
 * Owns the gem balance. It spends gems on purchases with success and failure callbacks, adds gems
 * bought from the in-app store, and opens the not-enough-gems popup through the state machine. A
 * second small class keeps the coin balance, which changes through OnCurrencyAmountChange.
 */
using System;
using Common.Managers;
using States;
using UnityEngine;

namespace Gameplay
{
    public class HardCurrencyManager
    {
        public int gems;

        public int GetCurrencyAmount()
        {
            return gems;
        }

        public void TryToBuySomething(int price, Action onBought, Action onNotEnoughGems = null, Action onFinished = null, string itemName = null)
        {
            // A price equal to the balance is allowed: 40 gems and a price of 40 leave 0.
            if (gems >= price)
            {
                ChangeAmount(-price);
                if (itemName != null)
                {
                    // Reported only when itemName is given, and after the deduction, so it passes
                    // the remaining balance and a change of -price.
                    Manager.Get<StatsManager>().ItemBoughtWithCurrency(itemName, 1, "hard", gems, -price);
                }
                onBought();
            }
            else
            {
                onNotEnoughGems?.Invoke();
            }
            // Runs in both outcomes, after onBought or onNotEnoughGems.
            onFinished?.Invoke();
        }

        public void ShowNotEnoughGemsPopup(bool push)
        {
            // The popup's return button pops whatever state is on top when it is clicked, which is
            // the popup itself unless another state was pushed after it.
            var parameter = new UniversalPopupStateStartParameter
            {
                prefabToSpawn = "NotEnoughGemsPopup",
                configPopup = popup => popup.returnButton.onClick.AddListener(() => Manager.Get<StateMachineManager>().PopState())
            };
            // Pushing keeps the current states underneath, so popping returns to them; SetState
            // finishes all of them first.
            if (push)
            {
                Manager.Get<StateMachineManager>().PushState<UniversalPopupState>(parameter);
            }
            else
            {
                Manager.Get<StateMachineManager>().SetState<UniversalPopupState>(parameter);
            }
        }

        public string GetHCPrice(string storeId, string fallback)
        {
            // When the store returns null, the given fallback text is returned.
            return Manager.Get<InAppStore>().GetPrice(storeId) ?? fallback;
        }

        public void TryBuyHC(string storeId, int amount)
        {
            Manager.Get<InAppStore>().Purchase(storeId, paid =>
            {
                // Gems are added only when the purchase callback reports payment; otherwise
                // nothing changes.
                if (paid)
                {
                    ChangeAmount(amount);
                }
            });
        }

        void ChangeAmount(int delta)
        {
            gems += delta;
            Debug.Log($"Gems: {gems}");
        }
    }

    public class CraftSoftCurrencyManager
    {
        public int coins;

        /// <summary>
        /// Adds delta as given, so a negative delta spends coins.
        /// </summary>
        public void OnCurrencyAmountChange(int delta)
        {
            coins += delta;
            Debug.Log($"Coins: {coins}");
        }
    }
}
