/*
 * Holds only an Image reference, clothImage, for other scripts to use.
 */
using ModernUI.States;
using UnityEngine;
using UnityEngine.UI;

public class ModernClothItem : MonoBehaviour
{
    public Image clothImage;
}
