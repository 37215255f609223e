/*
 * Looks up display strings by key and writes them into a Text, passing the result through a chain
 * of string transforms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Common.Managers
{
    public class TranslationsManager
    {
        public Dictionary<string, string> texts = new Dictionary<string, string>();

        public string GetText(string key, string defaultText)
        {
            return texts.TryGetValue(key, out var text) ? text : defaultText;
        }
    }

    [RequireComponent(typeof(Text))]
    public class TranslateText : MonoBehaviour
    {
        /// <summary>
        /// Also used as the text shown when the key has no translation.
        /// </summary>
        public string key;
        public readonly List<Func<string, string>> visitors = new List<Func<string, string>>();

        /// <summary>
        /// TranslationsManager must already be registered in Manager, because UpdateText fetches
        /// it.
        /// </summary>
        void Awake()
        {
            UpdateText();
        }

        public void AddVisitor(Func<string, string> visitor)
        {
            visitors.Add(visitor);
            // Renders again from the raw translation each time, so earlier visitors are never
            // applied twice.
            UpdateText();
        }

        void UpdateText()
        {
            var text = Manager.Get<TranslationsManager>().GetText(key, key);
            // Visitors run in the order they were added: with a then b, the Text shows
            // b(a(translation)).
            GetComponent<Text>().text = visitors.Aggregate(text, (t, visitor) => visitor(t));
        }
    }
}
