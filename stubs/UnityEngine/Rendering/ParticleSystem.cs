// Stand-in for UnityEngine.ParticleSystem (Unity is not available here): it keeps whether it plays and
// the settings the game gives it; no particle is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [SerializeField] private bool _playing;
        [SerializeField] private bool _colorOverLifetimeEnabled;
        [SerializeField] private MinMaxGradient _colorOverLifetime;

        public bool isPlaying => _playing;
        /// <summary>
        /// Play and Stop act on this system only; Unity's take withChildren, true by default, and
        /// reach child systems too.
        /// </summary>
        public void Play() => _playing = true;
        public void Stop() => _playing = false;

        // As in Unity, a module is a handle on the system: setting its values changes the system.
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem _system;
            internal ColorOverLifetimeModule(ParticleSystem system) { _system = system; }

            public bool enabled
            {
                get => _system._colorOverLifetimeEnabled;
                set => _system._colorOverLifetimeEnabled = value;
            }

            public MinMaxGradient color
            {
                get => _system._colorOverLifetime;
                set => _system._colorOverLifetime = value;
            }
        }

        // A colour setting that is either one colour or a gradient.
        [System.Serializable]
        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;

            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = new Color(1f, 1f, 1f, 1f); this.gradient = gradient; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }
    }
}
