/*
 * Keeps the list of currency items and finds one by id or by reference.
 */
using System.Collections.Generic;
using Gameplay;

namespace Common.Managers
{
    public class ShopManager
    {
        public List<CurrencyScriptableObject> currencies = new List<CurrencyScriptableObject>();

        public CurrencyScriptableObject GetCurrencyItem(string id)
        {
            // Returns null when no item has that id; with duplicate ids, the first in the list
            // wins.
            return currencies.Find(c => c.id == id);
        }

        public CurrencyScriptableObject GetCurrencyItem(CurrencyScriptableObject currency)
        {
            // Returns the same reference only if it is in the list, otherwise null.
            return currencies.Contains(currency) ? currency : null;
        }
    }
}
