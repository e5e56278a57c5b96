/*
 * Pulses the object's scale in an endless loop: it shrinks to half over 0.7 seconds, then springs
 * back with an elastic ease. SetUpdate(true) keeps it running while time scale is zero. The
 * sequence is rebuilt on each enable and killed on disable.
 */
using DG.Tweening;
using UnityEngine;

public class ImportantIcon : MonoBehaviour
{
    DG.Tweening.Sequence animationSeq;
    Transform myTransform;

    private void Awake()
    {
        myTransform = transform;
    }

    void OnEnable()
    {
        animationSeq = DOTween.Sequence();
        animationSeq.SetUpdate(true);

        myTransform.localScale = Vector3.one;
        animationSeq.Append(myTransform.DOScale(0.5f, 0.7f).SetEase(Ease.Linear));
        animationSeq.Append(myTransform.DOScale(1, 1).SetEase(Ease.OutElastic));
        animationSeq.SetLoops(-1);
    }

    private void OnDisable()
    {
        if (animationSeq != null)
            animationSeq.Kill(false);
    }
}
