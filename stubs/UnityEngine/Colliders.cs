// Stand-in for Unity's UnityEngine.Collider, BoxCollider, SphereCollider and CapsuleCollider (the engine can't be had here).
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        /// <summary>
        /// In Unity this is a property that adds the collider to physics or removes it; here it is
        /// a bare field with no side effect.
        /// </summary>
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // World axis-aligned bounds: rotation is left out.
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                return new Bounds(transform.TransformPoint(Center), Size(s));
            }
        }

        internal abstract Vector3 Center { get; }
        internal abstract Vector3 Size(Vector3 scale);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center => center;
        internal override Vector3 Size(Vector3 scale) => Vector3.Scale(size, scale);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center => center;
        internal override Vector3 Size(Vector3 scale) => Vector3.one * (2 * radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z)));
    }

    // Only the y direction is modelled.
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 Center => center;

        internal override Vector3 Size(Vector3 scale)
        {
            float d = 2 * radius * Mathf.Max(scale.x, scale.z);
            return new Vector3(d, Mathf.Max(height * scale.y, d), d);
        }
    }
}
