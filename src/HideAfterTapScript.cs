using UnityEngine;
using DG.Tweening;


public class HideAfterTapScript : MonoBehaviour {

	CanvasGroup HideObject;
	Tweener hideTween;

	void Awake()
	{
		HideObject = GetComponent<CanvasGroup> ();
	}

	public void Hide() {
		// Fades only once, because hideTween is never cleared and the finished tween is kept.
		if (gameObject.activeInHierarchy && HideObject.alpha == 1f && hideTween == null) {
			// SetUpdate(true) uses unscaled time, so the half-second fade still runs when time
			// scale is zero.
			hideTween = HideObject.DOFade(0,0.5F).SetEase (Ease.Linear).SetUpdate(true).SetAutoKill(false);
		}
	}

}
