/*
 * Keeps a toggle icon in step with the stored music or sound volume, chosen by isMusic. The icon
 * shows On while that volume is above zero and Off at zero. It refreshes on Start and every time
 * the object is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSoundMusic : MonoBehaviour {

    [SerializeField]
    private Image ico;
    
    [SerializeField]
    private Sprite On;
    [SerializeField]
    private Sprite Off;

    [SerializeField]
    private bool isMusic;

    public void Start()
    {
        Change();
    }

    public void OnEnable()
    {
        Change();
    }

    public void SetSprite(bool value)
    {
        ico.sprite =  value ? On : Off;
    }

    /// <summary>
    /// A negative volume matches neither branch and leaves the sprite as it was.
    /// </summary>
    public void Change()
    {
        if(isMusic && PlayerData.musicVolume == 0)
        {
            SetSprite(false);
        } else if(isMusic && PlayerData.musicVolume > 0)
        {
            SetSprite(true);
        }

        if (!isMusic && PlayerData.soundVolume == 0)
        {
            SetSprite(false);
        }
        else if (!isMusic && PlayerData.soundVolume > 0)
        {
            SetSprite(true);
        }
    }
}
