// Stands in for the Unity engine (not a rebuilt Unity): the value types and maths the scripts use.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Vector2's indexer treats any index other than 0 as y in this stub, where Unity's throws
    /// IndexOutOfRangeException for anything but 0 and 1.
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 zero => new Vector2(0f, 0f);
        public static Vector2 down => new Vector2(0f, -1f);

        public float magnitude => Mathf.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? this / magnitude : zero;

        public float this[int axis]
        {
            get => axis == 0 ? x : y;
            set { if (axis == 0) x = value; else y = value; }
        }

        // The angle between the two, in degrees.
        public static float Angle(Vector2 from, Vector2 to)
        {
            float lengths = from.magnitude * to.magnitude;
            if (lengths < 1e-10f) return 0f;
            float cos = Math.Clamp((from.x * to.x + from.y * to.y) / lengths, -1f, 1f);
            return MathF.Acos(cos) * 180f / Mathf.PI;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        /// <summary>
        /// Vector3's indexer treats any index other than 0 or 1 as z in this stub, where Unity's
        /// throws IndexOutOfRangeException for anything but 0, 1 and 2.
        /// </summary>
        public float this[int axis]
        {
            get => axis == 0 ? x : axis == 1 ? y : z;
            set { if (axis == 0) x = value; else if (axis == 1) y = value; else z = value; }
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Bounds
    {
        public Vector3 extents;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

        public static Color white => new Color(1f, 1f, 1f);
    }

    public static class Mathf
    {
        public const float PI = MathF.PI;

        public static float Abs(float f) => Math.Abs(f);
        // As Unity's: 1 for zero.
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static float Sqrt(float f) => MathF.Sqrt(f);
    }
}
