using DG.Tweening;
using UnityEngine;

public class EngineSound : MonoBehaviour {
	[SerializeField]
	private AudioSource engineSource;
	[SerializeField]
	private AudioSource nitroSource;
	[SerializeField]
	private float minPitch;
	[SerializeField]
	private float maxPitch;
	[SerializeField]
	private float startNitroPitch;
	private float nitroCurrentTime;
	private Tween nitroFade;

	private void ChangeVolume(float value) {
		engineSource.volume = value;
		nitroSource.volume = value;
	}

	private void Awake() {
		PlayerData.SoundVolumeChangedEvent += ChangeVolume;
		engineSource.pitch = minPitch;
		engineSource.volume = PlayerData.soundVolume;
		engineSource.Play();
		nitroSource.pitch = startNitroPitch;
		nitroSource.volume = PlayerData.soundVolume;
	}

	private void Start() {
		GameController.current.EndRaceEvent += NitroStop;
	}

	public void SpeedChanged(float pitchRange) {
		// pitchRange 0..1 maps linearly onto minPitch..maxPitch.
		engineSource.pitch = pitchRange * (maxPitch - minPitch) + minPitch;
	}

	public void NitroStart() {
		// Resumes the nitro clip where it last stopped instead of from the start. A fade still
		// running from NitroStop is killed so its completion does not stop the restarted clip.
		nitroFade.Kill();
		nitroSource.time = nitroCurrentTime;
		nitroSource.DOPitch(startNitroPitch, 0.06f);
		nitroSource.Play();
	}

	public void NitroStop() {
		nitroCurrentTime = nitroSource.time;
		// The pitch fade to 0 finishes by stopping the source; the Stop below already halts
		// playback right away.
		nitroFade = nitroSource.DOPitch(0, 0.06f).OnComplete(() => {
			nitroSource.Stop();
		});
		nitroSource.Stop();
	}

	private void OnDestroy() {
		PlayerData.SoundVolumeChangedEvent -= ChangeVolume;
		// Unsubscribes from both events so destroyed instances are not called back.
		GameController.current.EndRaceEvent -= NitroStop;
	}
}
