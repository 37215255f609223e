/*
 * Central palette of named UI colors, plus components that apply one palette entry either to their
 * own Graphic or to every Graphic listed in a ColorRepeater. Nothing here applies a color by
 * itself; UpdateColor has to be called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameUI
{
    public class ColorManager
    {
        public enum ColorCategory
        {
            Main,
            Accent,
            Disabled
        }

        /// <summary>
        /// Shared static table with an entry for every category in the enum, so the lookup in
        /// UpdateColor finds every enum value.
        /// </summary>
        public static readonly Dictionary<ColorCategory, Color> palette = new Dictionary<ColorCategory, Color>
        {
            { ColorCategory.Main, new Color(0.2f, 0.6f, 1f) },
            { ColorCategory.Accent, new Color(1f, 0.8f, 0.2f) },
            { ColorCategory.Disabled, new Color(0.5f, 0.5f, 0.5f) }
        };
    }

    public class ColorController : MonoBehaviour
    {
        public ColorRepeater repeater;
        public ColorManager.ColorCategory category;

        public void UpdateColor()
        {
            var color = ColorManager.palette[category];
            // When a repeater is set, this object's own Graphic is left alone; without one, a
            // Graphic must be on this object.
            if (repeater != null)
            {
                repeater.SetColor(color);
            }
            else
            {
                GetComponent<Graphic>().color = color;
            }
        }
    }

    public class ColorRepeater : MonoBehaviour
    {
        public List<Graphic> graphics = new List<Graphic>();

        public void SetColor(Color color)
        {
            graphics.ForEach(g => g.color = color);
        }
    }
}
