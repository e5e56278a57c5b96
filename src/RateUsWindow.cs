/*
 * Slides the rate-us panel vertically when it opens and closes, and handles its buttons. Yes and
 * No switch to a thanks panel and record that rating is done. Later closes and postpones the
 * prompt. Yes, No and Later each report the choice to analytics.
 */
using UnityEngine;
using DG.Tweening;

public class RateUsWindow : BaseWindow {
	[SerializeField]RectTransform content;

	[SerializeField]CanvasGroup mainContent;
	[SerializeField]CanvasGroup afterContent;

	[SerializeField]URLButton bYes;

	public override bool OpenWindow(float sec){
		if (base.OpenWindow(sec)){
			content.anchoredPosition = new Vector2(content.anchoredPosition.x, 0f);
			DOVirtual.Float(
				0f, 1251f, sec, (value) => {
					content.anchoredPosition = new Vector2(content.anchoredPosition.x, value);
				}
			);
			return true;
		}
		return false;
	}

	public override bool CloseWindow(float sec){
		if (base.CloseWindow(sec)) {
			// Jumps to the open height 1251 first, so the slide back to 0 always starts from the
			// fully open spot.
			content.anchoredPosition = new Vector2(content.anchoredPosition.x, 1251f);
			DOVirtual.Float(
				1251f, 0f, sec, (value) => {
					content.anchoredPosition = new Vector2(content.anchoredPosition.x, value);
				}
			);
			return true;
		}
		return false;
	}

	public void PressYes(){
		ShowThanks();
		bYes.GoToUrl();
		PlayerData.RateUs = true;
		Analitics.RateUs("YES");
	}
	public void PressNo(){
		ShowThanks();
		PlayerData.RateUs = true;
		Analitics.RateUs("NO");
	}
	public void PressLater(){
		CloseWindow(0.5f);
		// With 12 races passed, the prompt is due again at 17.
		PlayerData.NextRateUsRacing = PlayerData.GetCountPassRaces+5;
		Analitics.RateUs("LATER");
	}
	public void PressOk(){
		CloseWindow(0.5f);
	}

	void ShowThanks(){
		mainContent.DOFade(0f, 0.1f);
		// Raycasts turn on only after the fade ends, so the thanks panel cannot be clicked while
		// it is still see-through.
		afterContent.DOFade(1f, 0.3f).OnComplete(()=>{
			afterContent.blocksRaycasts = true;
		});
	}
}
