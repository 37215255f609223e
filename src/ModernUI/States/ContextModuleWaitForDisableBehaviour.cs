/*
 * Delays switching a UI context module off. Disable starts a countdown taken from the
 * ContextModulesSystem singleton, and Update, which the owner calls each frame, counts it down and
 * switches off at zero. Enable cancels a pending countdown. ForceDisable, or Disable when the
 * given predicate returns true, switches off at once.
 */
using System;
using UnityEngine;

namespace ModernUI.States
{
    public class ContextModuleWaitForDisableBehaviour
    {
        public bool debug = false;

        public bool waitingToDisable { get; private set; }
        float timer;
        Action<bool> setActive;
        bool active = true;
        Func<bool> shouldForceDisable;

        public ContextModuleWaitForDisableBehaviour(Action<bool> set, Func<bool> shouldForce)
        {
            // Wrapping the callback keeps the active flag in step with every call, so IsActive
            // reports the last value requested.
            setActive = enable => { active = enable; set(enable); };
            shouldForceDisable = shouldForce;
        }

        public void Update()
        {
            if (debug)
            {
                Debug.LogError(string.Format("{0} {1}", waitingToDisable, timer));
            }
            if (waitingToDisable)
            {
                // Unscaled time keeps the countdown running even while Time.timeScale is zero.
                timer -= Time.unscaledDeltaTime;
                if (timer <= 0)
                {
                    setActive(false);
                    waitingToDisable = false;
                }
            }
        }

        public void Set(bool enable)
        {
            if (enable) Enable();
            else Disable();
        }

        public void Enable()
        {
            setActive(true);
            waitingToDisable = false;
        }

        public void Disable()
        {
            if (shouldForceDisable())
            {
                setActive(false);
                return;
            }

            // A repeated Disable while already waiting does not restart the timer, so the delay
            // counts from the first request.
            if (!waitingToDisable)
            {
                waitingToDisable = true;
                timer = MonoBehaviourSingleton<ContextModulesSystem>.get.disableContextAfterTime;
            }
        }

        public void ForceDisable()
        {
            setActive(false);
            waitingToDisable = false;
        }

        public bool IsActive()
        {
            return active;
        }
    }
}
