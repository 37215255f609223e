// Plain stand-ins for outside services: the platform's in-app store, the analytics service, the ad network and Uniblocks' inventory.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InAppStore
{
    public Dictionary<string, string> prices = new Dictionary<string, string>();
    bool paid;

    public string GetPrice(string storeId) => prices.TryGetValue(storeId, out var price) ? price : null;

    public void AnswerPaidForTests() => paid = true;

    public void Purchase(string storeId, Action<bool> onResult)
    {
        Debug.Log($"Store: {storeId} {(paid ? "paid" : "unpaid")}");
        onResult(paid);
    }
}

public class StatsManager
{
    public enum AdReason { XCRAFT_UNLOCK_BLOCK }

    public void ItemBoughtWithCurrency(string item, int amount, string currency, int balance, int change)
    {
        Debug.Log($"Stat: {item} x{amount} for {change} {currency}, balance {balance}");
    }
}

public class RewardedAdsManager
{
    public void ShowRewardedAd(StatsManager.AdReason reason, Action<bool> onFinished)
    {
        Debug.Log($"Ad: {reason} watched");
        onFinished(true);
    }
}

namespace Uniblocks
{
    public static class ExampleInventory
    {
        static ushort heldBlock;

        public static ushort HeldBlock
        {
            get => heldBlock;
            set
            {
                heldBlock = value;
                Debug.Log($"HeldBlock: {value}");
            }
        }
    }
}
