// Stand-in for Unity's Light and ReflectionProbe (UnityEngine): settings as plain data; lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float colorTemperature { get; set; } = 6570f;
        public int cullingMask { get; set; } = -1;
    }

    public class ReflectionProbe : Behaviour { }
}
