using UnityEngine;
using DG.Tweening;

public class Sound3dItem : MonoBehaviour {

    public System.Action<Transform> PlaySoundIsStoppedEvent;
    AudioSource source;
    bool _isPlaying = false;

    Tween tweenPlay;

    public bool isPlaying { get { return _isPlaying; } }

    public void Init() {
        source = GetComponent<AudioSource>();
    }

    public void Play(AudioClip clip, float playTime) {
        source.clip = clip;
        source.volume = PlayerData.soundVolume;
        source.Play();

        // Playback length comes from playTime, not the clip length; the delayed call stops the
        // source after that many seconds.
        tweenPlay = DOVirtual.DelayedCall(playTime, () => { StopPlay(); });

        _isPlaying = true;
    }

    public float Volume {
        set {
            // The passed value is ignored; the volume is always read back from
            // PlayerData.soundVolume.
            source.volume = PlayerData.soundVolume;
        }
    }

    public void StopPlay() {
        source.Stop();

        _isPlaying = false;
        tweenPlay = null;

        if(PlaySoundIsStoppedEvent != null)
            PlaySoundIsStoppedEvent(transform);
        // The handler is cleared after one call, so each Play needs a fresh subscription.
        PlaySoundIsStoppedEvent = null;
    }

    public void HardStop() {
        // Killing without completing stops the delayed call from firing StopPlay a second time.
        tweenPlay.Kill(false);

        StopPlay();
    }
}
