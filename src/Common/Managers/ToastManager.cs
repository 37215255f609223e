/*
 * Shows one message in a text object and hides it after a given number of seconds, counted down in
 * Update with unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.Managers
{
    public class ToastManager : MonoBehaviour
    {
        public Text text;
        float timeLeft;

        public void ShowToast(string message, float seconds)
        {
            Debug.Log($"Toast: {message}");
            text.text = message;
            text.gameObject.SetActive(true);
            // A new toast replaces the text and restarts the timer; zero or fewer seconds leave it
            // shown, because Update counts down only positive values.
            timeLeft = seconds;
        }

        void Update()
        {
            if (timeLeft > 0)
            {
                timeLeft -= Time.unscaledDeltaTime;
                if (timeLeft <= 0)
                {
                    text.gameObject.SetActive(false);
                }
            }
        }
    }
}
