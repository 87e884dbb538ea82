// Stand-in for the Unity engine: the vector, turn, colour and random number types the scripts use.
using System;

namespace UnityEngine
{
#pragma warning disable 660, 661
    /// <summary>
    /// A point or direction in the plane.
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;

        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    /// <summary>
    /// A point or direction in space.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    /// <summary>
    /// A turn; the game is 2D, so it holds only the angle about z, in degrees.
    /// </summary>
    public struct Quaternion
    {
        public float angle;

        public Quaternion(float angle)
        {
            this.angle = angle;
        }

        public static Quaternion identity => new Quaternion(0);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float radians = q.angle * MathF.PI / 180, cos = MathF.Cos(radians), sin = MathF.Sin(radians);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    /// <summary>
    /// A colour with alpha, each part from 0 to 1.
    /// </summary>
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0, 1, 0);

        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    /// <summary>
    /// Random numbers from one shared source.
    /// </summary>
    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);

        public static int Range(int min, int max) => source.Next(min, max);

        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f), turn = Range(0, 2 * MathF.PI), r = MathF.Sqrt(1 - z * z);
                return new Vector3(r * MathF.Cos(turn), r * MathF.Sin(turn), z);
            }
        }
    }
}
