//Stand-in for the Unity engine: Vector4, four floats (shader parameters).
using System;

namespace UnityEngine {
    public struct Vector4 {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w){ this.x = x; this.y = y; this.z = z; this.w = w; }

        public static bool operator ==(Vector4 a, Vector4 b){ float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z, dw = a.w - b.w; return dx * dx + dy * dy + dz * dz + dw * dw < 1e-10f; }
        public static bool operator !=(Vector4 a, Vector4 b){ return !(a == b); }
        public override bool Equals(object o){ return o is Vector4 && ((Vector4)o).x == x && ((Vector4)o).y == y && ((Vector4)o).z == z && ((Vector4)o).w == w; }
        public override int GetHashCode(){ return HashCode.Combine(x, y, z, w); }
        public override string ToString(){ return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ", " + w.ToString("F2") + ")"; }
    }
}
