/*
 * A level-select window that, on Init, creates one button per level listed in LevelsList and
 * slides its panel sideways when opened or closed. Both transitions share the animOpenClose
 * sequence, which is reset to null when it completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChooseLevelWindow : BaseWindow
{
	Sequence animOpenClose;
	[SerializeField] RectTransform panelLevels;
	[SerializeField] Transform parentForLevels;

	[SerializeField] GameObject prefabLevels;

	#region OPEN|CLOSE
	public override void Init(){
		base.Init ();

		GenerateLevelButtons ();
	}
	public override bool CloseWindow (float sec)
	{
		if(base.CloseWindow(sec)){
			animOpenClose = DOTween.Sequence ();
			// SetUpdate(true) runs the tween on unscaled time, so it still plays when
			// Time.timeScale is zero.
			animOpenClose.SetUpdate (true);
			// Slides both offsets from 0 to 600 over 0.4 seconds, pushing the panel out
			// horizontally.
			animOpenClose.Append (DOVirtual.Float(0f, 600f, 0.4f, (value) => {
				panelLevels.offsetMin = panelLevels.offsetMax = new Vector2(value, 0f);
			}).SetEase(Ease.Linear));
			animOpenClose.OnComplete(()=>{
				animOpenClose = null;
			});

			return true;
		}

		return false;
	}
	public override bool OpenWindow (float sec)
	{
		if(base.OpenWindow(sec)){
			// A close still running is killed and the panel snaps off-screen, so the slide always
			// starts from 600.
			panelLevels.offsetMin = panelLevels.offsetMax = new Vector2(600f, 0f);

			animOpenClose.Kill ();
			animOpenClose = DOTween.Sequence ();
			animOpenClose.SetUpdate (true);
			animOpenClose.Append (DOVirtual.Float(600f, 0f, 0.4f, (value) => {
				panelLevels.offsetMin = panelLevels.offsetMax = new Vector2(value, 0f);
			}).SetEase(Ease.Linear).SetDelay(0.15f));
			animOpenClose.OnComplete(()=>{
				animOpenClose = null;
			});

			return true;
		}

		return false;
	}
	#endregion	

	public void GenerateLevelButtons(){
		for (int i = 0; i < LevelsList.GetCountLevels; i++) {
			LevelsList.LevelItem item_level = LevelsList.GetLevelInfoIndex (i);
			// Entries with id -1 get no button.
			if (item_level.id_level == -1)
				continue;

			GameObject obj_levels = GameObject.Instantiate (prefabLevels, parentForLevels);
			LevelButon Begin_button = obj_levels.GetComponent<LevelButon> ();
			// Forces unit scale on each spawned button.
			Begin_button.transform.localScale = Vector3.one;

			Begin_button.Init (item_level.id_level);
		}
	}
}
