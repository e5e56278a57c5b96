// Stand-in for the Everyplay SDK's EveryplayThumbnailPool component: a pool of blank thumbnail textures.
using UnityEngine;

public class EveryplayThumbnailPool : MonoBehaviour
{
    public int thumbnailCount = 4;

    Texture2D[] textures;

    public Texture2D[] thumbnailTextures
    {
        get
        {
            if (textures == null)
            {
                textures = new Texture2D[Mathf.Max(0, thumbnailCount)];
                for (int i = 0; i < textures.Length; i++)
                {
                    textures[i] = new Texture2D(128, 128);
                }
            }
            return textures;
        }
    }
}
