/*
 * Decides whether an item key is unlocked: every key is, except those in lockedKeys, matched
 * exactly and with case.
 */
using System.Collections.Generic;

namespace Gameplay
{
    public class ItemConfig
    {
        public List<string> lockedKeys = new List<string> { "block.lava" };

        public bool IsUnlocked(string key)
        {
            return !lockedKeys.Contains(key);
        }
    }
}
