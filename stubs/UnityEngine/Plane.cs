// Stand-in for Unity's UnityEngine.Plane and Ray (engine math).
using System;

namespace UnityEngine {
    [Serializable]
    public struct Plane {
        Vector3 m_Normal;
        float m_Distance;

        // Plane through three points, facing the side from which a, b, c run clockwise.
        public Plane(Vector3 a, Vector3 b, Vector3 c) {
            m_Normal = Vector3.Normalize(Vector3.Cross(b - a, c - a));
            m_Distance = -Vector3.Dot(m_Normal, a);
        }

        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }

        public float GetDistanceToPoint(Vector3 point) => Vector3.Dot(m_Normal, point) + m_Distance;
    }

    public struct Ray {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin => m_Origin;
        public Vector3 direction => m_Direction;
    }
}
