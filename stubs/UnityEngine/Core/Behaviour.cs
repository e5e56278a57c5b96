// Stand-in for Unity's engine (UnityEngine.Behaviour): a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        // Toggling sends OnEnable/OnDisable at once when the object is active in the hierarchy.
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && !isDestroyed && owner.activeInHierarchy; }
        }

        internal override bool EnabledSelf
        {
            get { return enabledFlag; }
        }
    }
}
