/*
 * Log of gameplay events, each a Fact tag with a context object of any type, reached as a
 * singleton and echoed to the console log.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gameplay.ModificationEntities
{
    public enum Fact
    {
        CREATED_TOOLKIT_SLOT
    }

    public class ToolkitSlotContext
    {
        public GameObject slot;
        public ushort voxel;

        public override string ToString()
        {
            // Used when the fact is logged; slot must be set.
            return $"slot {slot.name}, voxel {voxel}";
        }
    }

    public class GameplayFacts : MonoBehaviourSingleton<GameplayFacts>
    {
        public readonly List<(Fact fact, object context)> facts = new List<(Fact fact, object context)>();

        public void AddFact(Fact fact, object context)
        {
            // Duplicates are kept, in the order they were added.
            facts.Add((fact, context));
            Debug.Log($"Fact: {fact}, {context}");
        }
    }
}
