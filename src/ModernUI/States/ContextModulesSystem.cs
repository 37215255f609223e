/*
 * Singleton holding one tunable delay, 0.5 by default, reached through ContextModulesSystem.get.
 */
namespace ModernUI.States
{
    public class ContextModulesSystem : MonoBehaviourSingleton<ContextModulesSystem>
    {
        public float disableContextAfterTime = 0.5f;
    }
}
