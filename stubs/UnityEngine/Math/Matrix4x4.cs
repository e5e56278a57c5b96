// Stand-in for Unity's engine (UnityEngine.Matrix4x4): only named as the type of an unused field, so it holds nothing.
namespace UnityEngine
{
    public struct Matrix4x4
    {
    }
}
