/*
 * On Awake, sets this object's Image to the sprite listed for the current Translator language, or
 * to defSprite when no entry matches. Only Awake calls TranslateImage, so the choice is made once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageTransScript : MonoBehaviour
{
    private Image image;
    public Sprite defSprite;
    public List<LocalizationSprite> Sprites;

    private void Awake()
    {
        image = GetComponent<Image>();
        TranslateImage();
    }

    private void TranslateImage()
    {
        // Find returns the first matching entry, so any later entries for the same language are
        // ignored.
        var find = Sprites.Find(x => x.lang == Translator.Langeage);
        if (find == null)
        {
            image.sprite = defSprite;
        }
        else
        {
            image.sprite = find.Sprite;
        }
    }
}

[Serializable]
public class LocalizationSprite
{
    public Languages lang;
    public Sprite Sprite;
}
