//Stand-in for the Unity engine: Mathf, float math as Unity gives it.
using System;

namespace UnityEngine {
    /// <summary>
    /// Float helpers whose clamping, wrapping, interpolation and rounding formulas match Unity's,
    /// and Round and RoundToInt round halves to even through Math.Round, as Unity does.
    /// </summary>
    public static class Mathf {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;

        public static float Clamp(float value, float min, float max){ if(value < min){ return min; } if(value > max){ return max; } return value; }
        public static int Clamp(int value, int min, int max){ if(value < min){ return min; } if(value > max){ return max; } return value; }
        public static float Clamp01(float value){ return Clamp(value, 0f, 1f); }
        public static float Lerp(float a, float b, float t){ return a + (b - a) * Clamp01(t); }
        //Lerps the short way round the circle
        public static float LerpAngle(float a, float b, float t){
            float delta = Repeat(b - a, 360f);
            if(delta > 180f){
                delta -= 360f;
            }
            return a + delta * Clamp01(t);
        }
        public static float Repeat(float t, float length){ return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length); }
        public static float PingPong(float t, float length){ t = Repeat(t, length * 2f); return length - Math.Abs(t - length); }
        public static int RoundToInt(float f){ return (int)Math.Round(f); }
        public static float Round(float f){ return (float)Math.Round(f); }
        public static float Abs(float f){ return Math.Abs(f); }
        public static int Abs(int i){ return Math.Abs(i); }
        public static float Min(float a, float b){ return a < b ? a : b; }
        public static int Min(int a, int b){ return a < b ? a : b; }
        public static float Max(float a, float b){ return a > b ? a : b; }
        public static int Max(int a, int b){ return a > b ? a : b; }
        public static float Atan2(float y, float x){ return (float)Math.Atan2(y, x); }
        public static float SmoothStep(float from, float to, float t){
            t = Clamp01(t);
            t = -2f * t * t * t + 3f * t * t;
            return to * t + from * (1f - t);
        }
    }
}
