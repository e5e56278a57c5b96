// Stand-in for Unity's engine (UnityEngine.Material): colour, texture and offsets kept as data, no shader.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        // The renderer that owns this material as its own copy (see Renderer.material).
        internal Renderer owner;

        public Material()
        {
            color = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (KeyValuePair<string, Vector2> pair in source.textureOffsets)
            {
                textureOffsets[pair.Key] = pair.Value;
            }
        }

        public Color color { get; set; }
        public Texture mainTexture { get; set; }

        public void SetTextureOffset(string name, Vector2 value)
        {
            textureOffsets[name] = value;
        }
    }
}
