// A stand-in for the Unity engine, written from the calls of the game's scripts, the example and
// the tests; it is not Unity. This file: vectors, rotations and transforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Components must match exactly here, whereas Unity's == treats vectors within a tiny
        /// distance of each other as equal. Float drift can therefore make two vectors differ here
        /// that Unity would count as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees, turned about z, then x, then y.</summary>
        public static Quaternion Euler(Vector3 euler) => Turn(0, 1, 0, euler.y) * Turn(1, 0, 0, euler.x) * Turn(0, 0, 1, euler.z);

        static Quaternion Turn(float ax, float ay, float az, float degrees)
        {
            float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        /// <summary>Degrees in 0..360, computed in float.</summary>
        public Vector3 eulerAngles => new Vector3(
            Degrees(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float Degrees(float radians)
        {
            float degrees = radians * 180 / MathF.PI;
            return degrees < 0 ? degrees + 360 : degrees;
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var p = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(p.x, p.y, p.z);
        }

        /// <summary>normalise(a·(1−t) + b·t), t clamped to 0..1.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            var q = new Quaternion(a.x * (1 - t) + b.x * t, a.y * (1 - t) + b.y * t, a.z * (1 - t) + b.z * t, a.w * (1 - t) + b.w * t);
            float n = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        internal Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary>Moves along the transform's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>Keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform p)
        {
            Vector3 place = position, scale = lossyScale;
            var turn = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = place;
            rotation = turn;
            localScale = p == null ? scale : new Vector3(scale.x / p.lossyScale.x, scale.y / p.lossyScale.y, scale.z / p.lossyScale.z);
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            var local = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? local : parent.TransformPoint(local);
        }

        Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parent != null) point = parent.InverseTransformPoint(point);
            var p = Quaternion.Inverse(localRotation) * (point - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }
    }
}
