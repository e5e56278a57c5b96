// Stand-in for Unity's engine (UnityEngine.Graphics): no GPU, Blit does nothing.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest)
        {
        }
    }
}
