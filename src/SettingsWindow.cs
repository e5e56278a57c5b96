/*
 * Slides the settings panel in and out, and toggles music and sound between off and a fixed level.
 * Each toggle saves the value in PlayerData and applies it to the audio at once. Both slides take
 * 0.3 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class SettingsWindow : BaseWindow {
	Sequence animOpenClose;

	[SerializeField]RectTransform Content;

	public override bool CloseWindow(float sec){
		if (base.CloseWindow(sec)){
			animOpenClose = DOTween.Sequence();
			// Unscaled time keeps the slide moving even while Time.timeScale is zero, for example
			// when the game is paused.
			animOpenClose.SetUpdate(true);
			animOpenClose.Append(DOVirtual.Float(0f, -800f, 0.3f, (value) => {
				Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, value);
			}).SetEase(Ease.Linear));
			animOpenClose.OnComplete(()=>{
				animOpenClose = null;
			});
			return true;
		}
		return false;
	}

	public override bool OpenWindow(float sec){
		if (base.OpenWindow(sec)){
			animOpenClose = DOTween.Sequence();
			animOpenClose.SetUpdate(true);
			animOpenClose.Append(DOVirtual.Float(-800f, 0f, 0.3f, (value) => {
				Content.anchoredPosition = new Vector2(Content.anchoredPosition.x, value);
			}).SetEase(Ease.OutBack));
			animOpenClose.OnComplete(()=>{
				animOpenClose = null;
			});
			return true;
		}
		return false;
	}

	public void PressMusic(){
		// Music toggles between 0 and 0.1, so turning it back on never restores any louder level.
		if (PlayerData.musicVolume == 0f) {
			var val = 0.1f;

			PlayerData.musicVolume = val;
			MainMusic.volume = val;
		}else {
			var val = 0f;

			PlayerData.musicVolume = val;
			MainMusic.volume = val;
		}
	}
	public void PressSound(){
		if (PlayerData.soundVolume == 0f) {
			var val = 1f;

			PlayerData.soundVolume = val;
			// AudioListener.volume is Unity's global volume, so this affects every audio source.
			AudioListener.volume = val;
		}else {
			var val = 0f;

			PlayerData.soundVolume = val;
			AudioListener.volume = val;
		}
	}
}
