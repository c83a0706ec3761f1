//Stand-in for the Unity engine: Bounds, an axis-aligned box.
namespace UnityEngine {
    public struct Bounds {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size){ this.center = center; this.extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public Vector3 ClosestPoint(Vector3 point){ return Vector3.Max(min, Vector3.Min(max, point)); }
        public void Encapsulate(Vector3 point){ SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
        public void Encapsulate(Bounds o){ Encapsulate(o.min); Encapsulate(o.max); }
        void SetMinMax(Vector3 a, Vector3 b){ extents = (b - a) * 0.5f; center = a + extents; }
    }
}
