// Stand-in for Unity's UnityEngine.Component and UnityEngine.Behaviour (the engine can't be had here).
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, isOn, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get => go.name;
            set => go.name = value;
        }

        /// <summary>
        /// Write-only here, unlike Unity, where reading a component's tag returns its GameObject's
        /// tag.
        /// </summary>
        public string tag
        {
            set => go.tag = value;
        }

        public bool CompareTag(string tag) => go.tag == tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on != value)
                {
                    on = value;
                    Simulation.Refresh(this);
                }
            }
        }
    }
}
