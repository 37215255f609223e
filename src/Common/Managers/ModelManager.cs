/*
 * Fixed currency tuning tables: gems granted per store product, exchange rates keyed "from.to",
 * and gem prices per category, with lookups over them.
 */
using System.Collections.Generic;

namespace Common.Managers
{
    public class ModelManager
    {
        public CurrencySettings currencySettings = new CurrencySettings();
    }

    public class CurrencySettings
    {
        public Dictionary<string, int> hardCurrencyPerPurchase = new Dictionary<string, int>
        {
            { "gems1", 30 }, { "gems5", 80 }, { "gems6", 500 }
        };
        public Dictionary<string, float> exchangeRates = new Dictionary<string, float> { { "hard.soft", 2.5f } };
        public Dictionary<string, float> hardPrices = new Dictionary<string, float> { { "nature", 30 } };

        public int GetHardCurrencyPerPurchase(string productId)
        {
            // Uses the indexer, so a product id not in the table throws; as built, the table holds
            // only gems1, gems5 and gems6.
            return hardCurrencyPerPurchase[productId];
        }

        public float GetRewardFor(string from, string to, float fallback)
        {
            // Builds the key from both ids, so GetRewardFor("hard", "soft", 1) finds "hard.soft"
            // and returns 2.5, while an unknown pair returns the fallback.
            return exchangeRates.TryGetValue($"{from}.{to}", out var rate) ? rate : fallback;
        }

        public float GetHardPriceFor(string category)
        {
            // Uses the indexer, so an unknown category throws; "nature" gives 30.
            return hardPrices[category];
        }
    }
}
