// Stand-in for Unity's engine (UnityEngine.ParticleSystem and its modules): settings and play state kept as data, no particles.
namespace UnityEngine
{
    /// <summary>
    /// Stores only a play flag and a few start settings. Unity's playOnAwake, child systems and
    /// other modules have no counterpart here, so a new system reports not playing until Play is
    /// called.
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        private bool playing;
        private MinMaxGradient startColor = new MinMaxGradient(Color.white);
        private MinMaxCurve startSpeed = new MinMaxCurve(5f);
        private float startSpeedMultiplier = 1f;
        private float startSizeMultiplier = 1f;
        private float startLifetimeMultiplier = 1f;
        private bool emissionEnabled = true;

        /// <summary>
        /// Holds only a constant; Unity's MinMaxCurve also has curve and random-between modes.
        /// </summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        // A view on its system: setters write through, as in Unity.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxGradient startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }

            public MinMaxCurve startSpeed
            {
                get { return system.startSpeed; }
                set { system.startSpeed = value; }
            }

            public float startSpeedMultiplier
            {
                get { return system.startSpeedMultiplier; }
                set { system.startSpeedMultiplier = value; }
            }

            public float startSizeMultiplier
            {
                get { return system.startSizeMultiplier; }
                set { system.startSizeMultiplier = value; }
            }

            public float startLifetimeMultiplier
            {
                get { return system.startLifetimeMultiplier; }
                set { system.startLifetimeMultiplier = value; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        /// <summary>
        /// Both arguments are ignored, so only this system's flag is cleared, whereas Unity also
        /// stops child systems by default.
        /// </summary>
        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            playing = false;
        }

        public void Clear()
        {
        }
    }
}
