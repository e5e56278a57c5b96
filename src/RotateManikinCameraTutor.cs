/*
 * Only when PlayerData reports exactly four passed races, enabling fades the hint in for 1 s,
 * holds it 2 s and fades it out on unscaled time. Disabling ends it and hides it.
 */
using UnityEngine;
using DG.Tweening;

public class RotateManikinCameraTutor : MonoBehaviour {

    [SerializeField]
    CanvasGroup cg;


    Sequence anim;

    public void OnEnable() {
        if(PlayerData.GetCountPassRaces == 4) {
            anim = DOTween.Sequence().SetUpdate(true);

            anim.Append(cg.DOFade(1, 1))
                .Append(cg.DOFade(0, 1).SetDelay(2))
                .OnComplete(() => { anim = null; });
        }
    }
    public void OnDisable() {
        if(anim != null) anim.Kill(true);
        cg.alpha = 0;
    }
}
