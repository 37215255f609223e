/*
 * Plain data for one entry in the block list: its id, sprite, voxel key and the UI component that
 * shows it, plus two component types the scene uses.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    public class ScrollableListElement
    {
        /// <summary>
        /// Typed as MonoBehaviour; the scene stores a BlockItemConnector here and casts it back.
        /// </summary>
        public MonoBehaviour connector;
    }

    public class BlockListElement : ScrollableListElement
    {
        public ushort id;
        public Sprite sprite;
        public BlockVoxel voxel;
    }

    public class BlockVoxel
    {
        /// <summary>
        /// Compared against ItemConfig's locked keys, for example "block.lava".
        /// </summary>
        public string key;

        public string GetUniqueKey()
        {
            return key;
        }
    }

    public class BlockItemConnector : MonoBehaviour
    {
        public Button button;
        public GameObject lockOverlay;
    }

    public class ToolkitModule : MonoBehaviour
    {
    }
}
