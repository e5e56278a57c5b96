/*
 * A skin asset with a preview sprite and id-tagged textures. GetTexture returns the first match
 * and throws if no id matches.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "GameConfigs/Base/SkinCar",order = 1)]
public class SkinSetting : ScriptableObject
{

    public Sprite preview;
	public Skin[] skin;

    [System.Serializable]
    public struct Skin
    {
        public int id;
        public Texture skin;
    }


	public Texture GetTexture(int id)
	{
		return (skin.First(x => x.id == id)).skin;
	}
		
}
