/*
 * Snapshot of one touch, found by finger id in Input.touches: its position, and whether it is
 * still held, meaning any phase other than Ended.
 */
using UnityEngine;

namespace Common.GameUI
{
    public struct ModernInputInfo
    {
        public Vector3 position;
        public bool isDown;

        public static ModernInputInfo ConstructInputInfo(int finger)
        {
            foreach (var touch in Input.touches)
            {
                if (touch.fingerId == finger)
                {
                    return new ModernInputInfo { position = touch.position, isDown = touch.phase != TouchPhase.Ended };
                }
            }
            // A finger with no touch gives position zero and isDown false, so callers read it as
            // released.
            return new ModernInputInfo();
        }
    }
}
