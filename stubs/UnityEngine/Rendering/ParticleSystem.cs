// Stand-in for UnityEngine's ParticleSystem: keeps the module settings the code sets (through
// module structs that write into the system, as in Unity); plays and draws nothing.
namespace UnityEngine
{
    /// <summary>
    /// MinMaxCurve and MinMaxGradient here hold just one constant or one colour, where Unity's also
    /// carry a mode, a min-max range, curves or gradients, so every getter hands back a plain
    /// constant.
    /// </summary>
    public class ParticleSystem : Component
    {
        float _startDelay;
        Color _startColor = Color.white;
        float _rateOverTime = 10f;
        float _velocityX;

        public void Emit(int count) { }

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color color;

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system) { _system = system; }

            public MinMaxCurve startDelay
            {
                get { return _system._startDelay; }
                set { _system._startDelay = value.constant; }
            }

            public MinMaxGradient startColor
            {
                get { return _system._startColor; }
                set { _system._startColor = value.color; }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system) { _system = system; }

            public MinMaxCurve rateOverTime
            {
                get { return _system._rateOverTime; }
                set { _system._rateOverTime = value.constant; }
            }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem _system;

            internal VelocityOverLifetimeModule(ParticleSystem system) { _system = system; }

            public MinMaxCurve x
            {
                get { return _system._velocityX; }
                set { _system._velocityX = value.constant; }
            }
        }
    }
}
