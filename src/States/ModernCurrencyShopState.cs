/*
 * Currency shop screen with a hard-currency tab at index 0 and a soft-currency tab at index 1,
 * chosen by the start parameter.
 */
using System.Collections.Generic;
using Common.Managers;
using UnityEngine;

namespace States
{
    public class PauseStateStartParameter
    {
        public string categoryToOpen;
    }

    public class ModernCurrencyShopState : BaseState
    {
        public List<GameObject> contents = new List<GameObject>();

        public override void StartState(object parameter)
        {
            // The parameter must be a PauseStateStartParameter; "soft" opens tab 1, and any other
            // value opens tab 0.
            var tab = ((PauseStateStartParameter)parameter).categoryToOpen == "soft" ? 1 : 0;
            new BaseLayoutContent(contents, tab).Show(true);
        }

        /// <summary>
        /// Neither method calls base, so the state's own object stays active and only the tabs are
        /// toggled.
        /// </summary>
        public override void FinishState()
        {
            contents.ForEach(c => c.SetActive(false));
        }
    }
}
