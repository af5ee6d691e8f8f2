// Stand-in for UnityEngine.Quaternion and Matrix4x4 (math on System.Numerics).
using System;
using N = System.Numerics;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        internal N.Quaternion Num => new N.Quaternion(x, y, z, w);
        private static Quaternion From(N.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Num * b.Num);
        public static Vector3 operator *(Quaternion q, Vector3 v) { N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), q.Num); return new Vector3(r.X, r.Y, r.Z); }
        public static Quaternion Inverse(Quaternion q) => From(N.Quaternion.Inverse(q.Num));

        public static Quaternion AngleAxis(float pAngle, Vector3 pAxis)
        {
            Vector3 a = pAxis.normalized;
            return From(N.Quaternion.CreateFromAxisAngle(new N.Vector3(a.x, a.y, a.z), pAngle * Mathf.Deg2Rad));
        }

        public static Quaternion LookRotation(Vector3 pForward, Vector3 pUp)
        {
            Vector3 f = pForward.normalized;
            // A zero forward gives identity silently; the engine also logs that the viewing vector
            // is zero.
            if (f.magnitude == 0) return identity;
            Vector3 r = Vector3.Cross(pUp, f).normalized;
            if (r.magnitude == 0) r = Vector3.right;
            Vector3 u = Vector3.Cross(f, r);
            N.Matrix4x4 m = new N.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1);
            return From(N.Quaternion.CreateFromRotationMatrix(m));
        }
    }

    // Column-vector convention as the engine; stored transposed in a System.Numerics matrix (row vectors).
    public struct Matrix4x4
    {
        private N.Matrix4x4 _m;
        private Matrix4x4(N.Matrix4x4 pM) { _m = pM; }

        public static Matrix4x4 identity => new Matrix4x4(N.Matrix4x4.Identity);
        public Matrix4x4 inverse => N.Matrix4x4.Invert(_m, out N.Matrix4x4 r) ? new Matrix4x4(r) : identity;

        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(b._m * a._m);
        public static Matrix4x4 Scale(Vector3 v) => new Matrix4x4(N.Matrix4x4.CreateScale(v.x, v.y, v.z));

        public static Matrix4x4 TRS(Vector3 pPos, Quaternion pRot, Vector3 pScale) =>
            new Matrix4x4(N.Matrix4x4.CreateScale(pScale.x, pScale.y, pScale.z) * N.Matrix4x4.CreateFromQuaternion(pRot.Num) * N.Matrix4x4.CreateTranslation(pPos.x, pPos.y, pPos.z));

        public Vector3 MultiplyPoint(Vector3 v) { N.Vector3 r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), _m); return new Vector3(r.X, r.Y, r.Z); }
        public Vector3 MultiplyVector(Vector3 v) { N.Vector3 r = N.Vector3.TransformNormal(new N.Vector3(v.x, v.y, v.z), _m); return new Vector3(r.X, r.Y, r.Z); }
    }
}
