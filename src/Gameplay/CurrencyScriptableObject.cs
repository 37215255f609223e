/*
 * Currency definition: an id such as "hard" or "soft", and the sprite that shows it.
 */
using UnityEngine;

namespace Gameplay
{
    public class CurrencyScriptableObject
    {
        public string id;
        public Sprite sprite;
    }
}
