// Stand-in for Unity's UnityEngine.ParticleSystem (with its modules, Particle, MinMaxCurve, MinMaxGradient),
// ParticleSystemCustomData and ParticleSystemRenderer (engine API: settings and particles are held; nothing is emitted or simulated).
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class ParticleSystem : Component {
        // Module settings live here; the module structs are handles onto them, as in Unity.
        int maxParticlesValue = 1000;
        MinMaxCurve startLifetimeValue = 5f;
        MinMaxGradient startColorValue = new MinMaxGradient(Color.white);
        bool emissionEnabled = true;
        MinMaxCurve rateOverTimeValue = 10f;
        bool trailSizeAffectsWidth = true;
        float trailWidthMultiplier = 1f;

        Particle[] particles = new Particle[0];
        readonly List<Vector4>[] customStreams = { new List<Vector4>(), new List<Vector4>() };
        bool playing = true;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public TrailModule trails => new TrailModule(this);

        public bool isPlaying => playing;

        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { particles = new Particle[0]; }
        public void Clear(bool withChildren) { Clear(); }

        // Nothing is simulated; a restart drops the live particles.
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep) {
            if (restart) Clear();
        }

        public int GetParticles(Particle[] particles) {
            int n = Math.Min(particles.Length, this.particles.Length);
            Array.Copy(this.particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size) {
            int n = Math.Max(0, Math.Min(Math.Min(size, particles.Length), maxParticlesValue));
            this.particles = new Particle[n];
            Array.Copy(particles, this.particles, n);
        }

        public void SetCustomParticleData(List<Vector4> customData, ParticleSystemCustomData streamIndex) {
            customStreams[(int)streamIndex] = new List<Vector4>(customData);
        }

        public struct MainModule {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public int maxParticles { get { return system.maxParticlesValue; } set { system.maxParticlesValue = value; } }
            public MinMaxCurve startLifetime { get { return system.startLifetimeValue; } set { system.startLifetimeValue = value; } }
            public MinMaxGradient startColor { get { return system.startColorValue; } set { system.startColorValue = value; } }
        }

        public struct EmissionModule {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return system.rateOverTimeValue; } set { system.rateOverTimeValue = value; } }
        }

        public struct TrailModule {
            readonly ParticleSystem system;

            internal TrailModule(ParticleSystem system) { this.system = system; }

            public bool sizeAffectsWidth { get { return system.trailSizeAffectsWidth; } set { system.trailSizeAffectsWidth = value; } }
            public float widthOverTrailMultiplier { get { return system.trailWidthMultiplier; } set { system.trailWidthMultiplier = value; } }
        }

        [Serializable]
        public struct MinMaxCurve {
            [SerializeField] float m_ConstantMax;
            [SerializeField] AnimationCurve m_CurveMax;

            public MinMaxCurve(float constant) { m_ConstantMax = constant; m_CurveMax = null; }

            public float constantMax { get { return m_ConstantMax; } set { m_ConstantMax = value; } }
            public AnimationCurve curveMax { get { return m_CurveMax; } set { m_CurveMax = value; } }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [Serializable]
        public struct MinMaxGradient {
            [SerializeField] Color m_Color;

            public MinMaxGradient(Color color) { m_Color = color; }

            public Color color { get { return m_Color; } set { m_Color = value; } }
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
