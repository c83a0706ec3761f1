//Stand-in for the Unity engine: Color, an RGBA colour with float channels.
using System;

namespace UnityEngine {
    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a){ this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b){ this.r = r; this.g = g; this.b = b; this.a = 1f; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }

        public static Color operator +(Color x, Color y){ return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
        public static Color operator -(Color x, Color y){ return new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a); }
        public static Color operator *(Color x, Color y){ return new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a); }
        public static Color operator *(Color x, float d){ return new Color(x.r * d, x.g * d, x.b * d, x.a * d); }
        public static Color operator *(float d, Color x){ return new Color(x.r * d, x.g * d, x.b * d, x.a * d); }
        public static Color operator /(Color x, float d){ return new Color(x.r / d, x.g / d, x.b / d, x.a / d); }
        /// <summary>
        /// The comparison is exact, whereas Unity's Color == counts colours within a tiny distance
        /// of each other as equal.
        /// </summary>
        public static bool operator ==(Color x, Color y){ return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
        public static bool operator !=(Color x, Color y){ return !(x == y); }
        public override bool Equals(object o){ return o is Color && (Color)o == this; }
        public override int GetHashCode(){ return HashCode.Combine(r, g, b, a); }
        public override string ToString(){ return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }

        public static Color Lerp(Color x, Color y, float t){ t = Mathf.Clamp01(t); return x + (y - x) * t; }

        //Hue, saturation and value in 0..1
        public static Color HSVToRGB(float h, float s, float v){
            float h6 = (h - (float)Math.Floor(h)) * 6f;
            int i = (int)h6 % 6;
            float f = h6 - (int)h6;
            float p = v * (1f - s);
            float q = v * (1f - s * f);
            float t = v * (1f - s * (1f - f));
            if(i == 0){ return new Color(v, t, p); }
            if(i == 1){ return new Color(q, v, p); }
            if(i == 2){ return new Color(p, v, t); }
            if(i == 3){ return new Color(p, q, v); }
            if(i == 4){ return new Color(t, p, v); }
            return new Color(v, p, q);
        }
    }
}
