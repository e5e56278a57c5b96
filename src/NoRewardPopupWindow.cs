/*
 * Shows a popup whose content panel slides on its y anchor between 0 and 1251 over the given
 * seconds, using DOTween with SetUpdate(true) so the slide still runs when time scale is zero.
 * PressYes stores Yes and closes over half a second, and GetResult reads that value.
 */
using DG.Tweening;
using UnityEngine;

public class NoRewardPopupWindow : BaseWindow
{
    [SerializeField] private RectTransform content;
    
    [Header("Звуки")]
    [SerializeField] private SoundName OnOpenSound;
    [SerializeField] private bool playOpenSound;

    /// <summary>
    /// Keeps its enum default until PressYes sets it.
    /// </summary>
    PopupResult result;

    public PopupResult GetResult()
    {
        return result;
    }

    public void PressYes()
    {
        result = PopupResult.Yes;
        CloseWindow(0.5f);
    }

    public override bool OpenWindow(float sec)
    {
        // The sound and slide happen only if the base open succeeds.
        if (base.OpenWindow(sec))
        {
            if (playOpenSound) { Sounder.Play2D(OnOpenSound); }

            content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0);
            DOVirtual.Float(0, 1251, sec, value =>
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, value);
            })
            .SetUpdate(true);

            return true;
        }
        return false;
    }

    public override bool CloseWindow(float sec)
    {
        if (base.CloseWindow(sec))
        {
            // Jumping to 1251 first gives the reverse slide a fixed start.
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, 1251);
            DOVirtual.Float(1251, 0, sec, value =>
            {
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, value);
            })
            .SetUpdate(true);

            return true;
        }
        return false;
    }
}
