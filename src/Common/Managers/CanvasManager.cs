/*
 * Holds the canvas object that UniversalPopupState puts new popups under.
 */
using UnityEngine;

namespace Common.Managers
{
    public class CanvasManager
    {
        public GameObject canvas;
    }
}
