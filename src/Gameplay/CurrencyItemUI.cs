/*
 * Fills a currency widget's icon from a currency item and wires its add button to a callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class CurrencyItemUI : MonoBehaviour
    {
        public Image icon;
        public Button addButton;

        public void Init(CurrencyScriptableObject currency, Action onAdd)
        {
            icon.sprite = currency.sprite;
            // Listeners add up: after two Init calls, one click runs onAdd twice.
            addButton.onClick.AddListener(() => onAdd());
        }
    }
}
