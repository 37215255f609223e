/*
 * Sets up a buy button for a hard-currency pack in Awake: the icon comes from the shop's "hard"
 * currency item, the reward amount from the currency settings, and the price text from
 * HardCurrencyManager using the key "currency.hard.{productId}", with "Unknown" as the fallback. A
 * click calls TryBuyHC with that same key and amount.
 */
using Common.Managers;
using Gameplay;
using ModernUI.States;
using UnityEngine;
using UnityEngine.UI;

public class BuyHCElement : MonoBehaviour
{
    public string productId;
    public Button button;
    public Text priceText;
    public Text rewardText;
    public Image rewardIcon;

    void Awake()
    {
        var cur = Manager.Get<ShopManager>().GetCurrencyItem("hard");
        rewardIcon.sprite = cur.sprite;
        var hcPerPurchase = Manager.Get<ModelManager>().currencySettings.GetHardCurrencyPerPurchase(productId);
        var price = Manager.Get<HardCurrencyManager>().GetHCPrice(
            $"currency.hard.{productId}", "Unknown");
        priceText.text = price;
        rewardText.text = $"+{hcPerPurchase}";
        button.onClick.AddListener(
            () => Manager.Get<HardCurrencyManager>().TryBuyHC($"currency.hard.{productId}", hcPerPurchase)
        );

        // Products whose id ends in 1 to 4 are scaled to zero, which makes them invisible but
        // leaves them active.
        if (productId.EndsWith("1") ||
            productId.EndsWith("2") ||
            productId.EndsWith("3") ||
            productId.EndsWith("4"))
        {
            gameObject.transform.localScale = Vector3.zero;
        }
    }
}
