// Stand-in for Unity's engine (UnityEngine.Light): intensity kept as data, no lighting.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
