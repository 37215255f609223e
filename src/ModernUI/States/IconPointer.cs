using UnityEngine;
using UnityEngine.UI;

namespace ModernUI.States
{
    /// <summary>
    /// Displays a sprite on the assigned icon image.
    /// </summary>
    public class IconPointer : MonoBehaviour
    {
        public Image icon;

        public void Set(Sprite sprite)
        {
            icon.sprite = sprite;
        }
    }
}
