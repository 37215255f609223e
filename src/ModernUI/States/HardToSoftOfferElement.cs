/*
 * Offers to trade a fraction of the player's hard currency for soft currency. Refresh sets the
 * icons, puts the percentage into the title, and prices the offer from the current hard balance.
 * It either disables the button when that price rounds to zero or less, or wires a purchase. After
 * a successful purchase, every offer under the same UIConnector refreshes, because the balance
 * they depend on has changed.
 */
using System.Linq;
using Common.Managers;
using Common.Managers.States.UI;
using Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace ModernUI.States
{
    public class HardToSoftOfferElement : MonoBehaviour
    {
        public Text rewardText;
        public Image rewardIcon;
        public Text priceText;
        public Image priceIcon;
        public Button buyButton;
        public TranslateText title;
        /// <summary>
        /// This is a fraction of the hard balance, not a percentage: 0.25 shows as 25 in the title
        /// and charges a quarter of the balance.
        /// </summary>
        public float percentMulti;

        void Awake()
        {
            Refresh();
        }

        public void Refresh()
        {
            var hard = Manager.Get<ShopManager>().GetCurrencyItem("hard");
            var soft = Manager.Get<ShopManager>().GetCurrencyItem("soft");
    
            rewardIcon.sprite = soft.sprite;
            priceIcon.sprite = hard.sprite;
            var percent = Mathf.RoundToInt(percentMulti * 100);
            // The title's visitors are cleared so that repeated Refresh calls do not stack more
            // "{0}" replacers.
            title.visitors.Clear();
            title.AddVisitor(t => t.Replace("{0}", percent.ToString()));
            var reward = Manager.Get<ModelManager>().currencySettings.GetRewardFor("hard", "soft", 2);
            // For example, with percentMulti 0.25 and a balance of 20, hardPrice is 5. If
            // GetRewardFor returns 3, the reward is +15 soft.
            var hardPrice = Mathf.RoundToInt(percentMulti * Manager.Get<HardCurrencyManager>().GetCurrencyAmount());
            // A small balance can round to 0 here, for example 0.25 × 1. In that case the offer is
            // shown as unavailable.
            if (hardPrice <= 0)
            {
                buyButton.interactable = false;
                rewardIcon.gameObject.SetActive(false);
                rewardText.text = string.Empty;
                priceText.text = Manager.Get<TranslationsManager>().GetText("shop.no.gems", "No gems").ToUpper();
                priceIcon.gameObject.SetActive(false);
                var activable = buyButton.GetComponent<ActivableElement>();
                if (activable != null)
                {
                    activable.Disable();
                }
            }
            else
            {
                var softReward = Mathf.RoundToInt(reward*hardPrice);
                rewardIcon.gameObject.SetActive(true);
                priceIcon.gameObject.SetActive(true);
                rewardText.text = $"+{softReward}";
                priceText.text = hardPrice.ToString();
                buyButton.interactable = true;
                // Listeners are cleared because Refresh runs again after each purchase. Without
                // this, a single click would buy several times.
                buyButton.onClick.RemoveAllListeners();
                buyButton.onClick.AddListener(() =>
                {
                    // hardPrice and softReward are captured when Refresh runs, so a click charges
                    // the price that is currently displayed.
                    Manager.Get<HardCurrencyManager>().TryToBuySomething(hardPrice, () =>
                    {
                        Manager.Get<CraftSoftCurrencyManager>().OnCurrencyAmountChange(softReward);
                        Manager.Get<StatsManager>().ItemBoughtWithCurrency("hard_to_soft", softReward, "hard", Manager.Get<HardCurrencyManager>().GetCurrencyAmount(), -hardPrice);
                        GetComponentInParent<UIConnector>().GetComponentsInChildren<HardToSoftOfferElement>().ToList().ForEach(r => r.Refresh());
                    });
                });
                var activable = buyButton.GetComponent<ActivableElement>();
                if (activable != null)
                {
                    activable.Activate();
                }
            }
        }
    }
}
