/*
 * Empty marker component that the scene puts on the shop's object; it has no behaviour of its own.
 */
using UnityEngine;

namespace Common.Managers.States.UI
{
    public class UIConnector : MonoBehaviour
    {
    }
}
