// Stand-in for Unity's engine (UnityEngine.QualitySettings): settings kept as data, no effect.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
        public static int pixelLightCount { get; set; } = 4;
        public static bool realtimeReflectionProbes { get; set; } = true;
        public static bool softVegetation { get; set; } = true;
        public static int vSyncCount { get; set; } = 1;
    }
}
