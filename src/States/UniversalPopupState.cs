/*
 * Popup state that clones a named prefab under the registered canvas, lets the caller wire the
 * clone through a callback, and destroys the newest clone when the state finishes. Popups can
 * stack, because each push spawns one more and each pop removes the most recent.
 */
using System;
using System.Collections.Generic;
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    public class UniversalPopupStateStartParameter
    {
        public string prefabToSpawn;
        public Action<UniversalPopup> configPopup;
    }

    public class UniversalPopup : MonoBehaviour
    {
        public Button returnButton;

        public GameObject GetObject(string objectName)
        {
            // Takes a child name or a slash path below the popup; if no child is found, reading
            // gameObject throws.
            return transform.Find(objectName).gameObject;
        }

        public Button GetActionButton(string buttonName)
        {
            return GetObject(buttonName).GetComponent<Button>();
        }
    }

    public class UniversalPopupState : BaseState
    {
        public List<GameObject> prefabs = new List<GameObject>();
        readonly Stack<GameObject> spawned = new Stack<GameObject>();

        public override void StartState(object parameter)
        {
            var startParameter = (UniversalPopupStateStartParameter)parameter;
            // Matched by object name; the first prefab with that name is used.
            var prefab = prefabs.Find(p => p.name == startParameter.prefabToSpawn);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // canvas.
            var popup = Instantiate(prefab, Manager.Get<CanvasManager>().canvas.transform, false);
            spawned.Push(popup);
            // configPopup is required and receives the clone's UniversalPopup component.
            startParameter.configPopup(popup.GetComponent<UniversalPopup>());
        }

        public override void FinishState()
        {
            // Last in, first out, which matches the state machine's stack when this state is
            // pushed several times.
            Destroy(spawned.Pop());
        }
    }
}
