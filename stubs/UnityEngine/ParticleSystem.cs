// Stand-in for Unity's UnityEngine.ParticleSystem (with its modules, Particle, MinMaxCurve, MinMaxGradient),
// ParticleSystemCustomData and ParticleSystemRenderer (engine API: particles are held; nothing is emitted or simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class ParticleSystem : Component {
        const int MaxParticles = 1000;   // Unity's default; no caller sets another
        Particle[] particles = new Particle[0];

        public MainModule main => new MainModule();
        public EmissionModule emission => new EmissionModule();
        public TrailModule trails => new TrailModule();

        // Nothing is emitted or simulated, so playing changes nothing here.
        public void Play() { }
        public void Stop() { }
        public void Pause() { }
        public void Clear() { particles = new Particle[0]; }
        public void Clear(bool withChildren) { Clear(); }

        // A restart drops the live particles.
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep) {
            if (restart) Clear();
        }

        public int GetParticles(Particle[] particles) {
            int n = Math.Min(particles.Length, this.particles.Length);
            Array.Copy(this.particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size) {
            int n = Math.Max(0, Math.Min(Math.Min(size, particles.Length), MaxParticles));
            this.particles = new Particle[n];
            Array.Copy(particles, this.particles, n);
        }

        // Nothing reads custom data back here.
        public void SetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex) { }

        // The module handles: what the game reads is Unity's default; what it sets is not kept, since nothing reads it back.
        public struct MainModule {
            public int maxParticles => MaxParticles;
            public MinMaxCurve startLifetime => 5f;
            public MinMaxGradient startColor { set { } }
        }

        public struct EmissionModule {
            public bool enabled { set { } }
            public MinMaxCurve rateOverTime { set { } }
        }

        public struct TrailModule {
            public bool sizeAffectsWidth { set { } }
            public float widthOverTrailMultiplier { set { } }
        }

        [Serializable]
        public struct MinMaxCurve {
            [SerializeField] float m_ConstantMax;
            [SerializeField] AnimationCurve m_CurveMax;

            public MinMaxCurve(float constant) { m_ConstantMax = constant; m_CurveMax = null; }

            public float constantMax => m_ConstantMax;
            public AnimationCurve curveMax => m_CurveMax;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient {
            public MinMaxGradient(Color color) { }
        }

        public struct Particle {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float rotation { get; set; }
            public Vector3 rotation3D { get; set; }
            public float angularVelocity { get; set; }
            public Vector3 angularVelocity3D { get; set; }
            public Vector3 axisOfRotation { get; set; }
            public float startSize { get; set; }
            public Vector3 startSize3D { get; set; }
            public Color32 startColor { get; set; }
            public uint randomSeed { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer {
    }

    public enum ParticleSystemCustomData {
        Custom1 = 0,
        Custom2 = 1
    }
}
