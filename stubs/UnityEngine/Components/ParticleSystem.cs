// Stand-in for the Unity engine: ParticleSystem and its modules (play state only, no particles drawn; not the real engine).
using UnityEngine;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public class ParticleSystem : Component
    {
        private bool playing;
        private bool paused;
        private float elapsed;
        private float linger;

        private float duration = 5f;
        private bool loop = true;
        private MinMaxCurve startLifetime = new MinMaxCurve(5f);
        private float simulationSpeed = 1f;
        private bool playOnAwake = true;
        private MinMaxCurve rateOverTime = new MinMaxCurve(10f);
        private float radius = 1f;

        /// <summary>
        /// Keeps only a constant, not Unity's curves or random ranges, and every timing in this
        /// class reads only that constant.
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

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration { get { return system.duration; } set { system.duration = value; } }
            public bool loop { get { return system.loop; } set { system.loop = value; } }
            public MinMaxCurve startLifetime { get { return system.startLifetime; } set { system.startLifetime = value; } }
            public float simulationSpeed { get { return system.simulationSpeed; } set { system.simulationSpeed = value; } }
            public bool playOnAwake { get { return system.playOnAwake; } set { system.playOnAwake = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system)
            {
                this.system = system;
            }

            public MinMaxCurve rateOverTime { get { return system.rateOverTime; } set { system.rateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float radius { get { return system.radius; } set { system.radius = value; } }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public bool isPlaying
        {
            get { return playing && !paused; }
        }

        public bool isPaused
        {
            get { return paused; }
        }

        public bool isStopped
        {
            get { return !playing && !paused; }
        }

        public bool isEmitting
        {
            get { return playing && !paused && (loop || elapsed < duration); }
        }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (system.paused)
                {
                    system.paused = false;
                }
                else if (!system.playing)
                {
                    system.playing = true;
                    system.elapsed = 0f;
                }
            }
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                bool alive = system.IsAliveSelf();
                system.playing = false;
                system.paused = false;
                // No particles are simulated: a StopEmitting stop keeps the system alive for one
                // start lifetime, standing in for the particles Unity lets die out.
                system.linger = alive && stopBehavior == ParticleSystemStopBehavior.StopEmitting ? system.startLifetime.constant : 0f;
            }
        }

        public void Pause(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.paused = system.IsAliveSelf();
            }
        }

        public void Clear(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.linger = 0f;
            }
        }

        /// <summary>
        /// Creates no particles; it only keeps the system alive for at least one start lifetime.
        /// </summary>
        public void Emit(int count)
        {
            if (count > 0)
            {
                linger = Mathf.Max(linger, startLifetime.constant);
            }
        }

        public bool IsAlive(bool withChildren = true)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (system.IsAliveSelf())
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsAliveSelf()
        {
            return playing || linger > 0f;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
        }

        private void OnEnable()
        {
            if (playOnAwake)
            {
                Play(false);
            }
        }

        private void OnDisable()
        {
            playing = false;
            paused = false;
            linger = 0f;
        }

        private void Update()
        {
            if (paused)
            {
                return;
            }
            float dt = Time.deltaTime * simulationSpeed;
            if (playing)
            {
                elapsed += dt;
                // A non-looping system stops playing at duration plus start lifetime, an estimate
                // of when Unity's last particle would die.
                if (!loop && elapsed >= duration + startLifetime.constant)
                {
                    playing = false;
                }
            }
            else if (linger > 0f)
            {
                linger = Mathf.Max(0f, linger - dt);
            }
        }
    }
}
