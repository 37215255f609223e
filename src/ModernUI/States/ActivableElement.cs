/*
 * Switches a group of UI pieces between two states at once. Activate and Disable show one list of
 * objects and hide the other, pass the same call on to each linked element, and recolour each
 * colour entry. Set picks between the two by its flag, and isActive records the last call.
 */
using System;
using System.Collections.Generic;

namespace ModernUI.States
{
    //Simple component to activate/deactivate elements, usually used for state dependant elements
    using UnityEngine;
    using GameUI;

    public class ActivableElement : MonoBehaviour
    {
		/// <summary>
		/// Each entry pairs a ColorController with the repeater and colour category to use in each
		/// state.
		/// </summary>
		[Serializable]
		public class ColorElementInfo
		{
			public ColorController colorController;
			public ColorRepeater activeRepeater;
			public ColorRepeater disabledRepeater;
			public ColorManager.ColorCategory activeColor;
			public ColorManager.ColorCategory disabledColor;
		}

		public List<GameObject> activeWhenEnabled = new List<GameObject>();
		public List<GameObject> activeWhenDisabled = new List<GameObject>();
        public List<ColorElementInfo> colorElements = new List<ColorElementInfo>();
        
        /// <summary>
        /// Linked elements get the same Activate or Disable call, so a chain of links passes the
        /// state all the way down.
        /// </summary>
        public List<ActivableElement> linkedActivables = new List<ActivableElement>();

        public bool isActive
        {
            get;
            private set;
        }
        
        public void Set(bool enable)
        {
            if (enable)
            {
                Activate();
            }
            else
            {
                Disable();
            }
        }

        public void Activate()
        {
			activeWhenEnabled.ForEach(g => g.SetActive(true));
			activeWhenDisabled.ForEach(g => g.SetActive(false));
            linkedActivables.ForEach(a => a.Activate());
            foreach (var info in colorElements)
            {
                SetColor(info, true);
            }
            // The flag is set only after every object, link and colour has been updated.
            isActive = true;
        }
        
        public void Disable()
        {
			activeWhenEnabled.ForEach(g => g.SetActive(false));
			activeWhenDisabled.ForEach(g => g.SetActive(true));
            linkedActivables.ForEach(a => a.Disable());
            
            foreach (var info in colorElements)
            {
                SetColor(info, false);
            }
            isActive = false;
        }

        /// <summary>
        /// The repeater is replaced only when at least one of the two is assigned. If only one is
        /// assigned, switching to the other state sets the controller's repeater to null. The
        /// category is always replaced, and then UpdateColor applies the result.
        /// </summary>
        void SetColor(ColorElementInfo info, bool enable)
        {
			if (info.activeRepeater != null || info.disabledRepeater != null)
            {
                info.colorController.repeater = enable ? info.activeRepeater : info.disabledRepeater;   
            }
            info.colorController.category = enable ? info.activeColor : info.disabledColor;     
            info.colorController.UpdateColor();
        }
    }
}
