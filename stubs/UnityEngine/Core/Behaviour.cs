// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled; enabling sends OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool on = true, enableSent, started;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (!awoken || !go.activeInHierarchy) return;
                if (value) Messages.Wake(this); else Messages.Sleep(this);
            }
        }

        public bool isActiveAndEnabled => enableSent;
    }
}
