using UnityEngine;
using DG.Tweening;

public class Sound3dItem : MonoBehaviour {

    public System.Action<Transform> PlaySoundIsStoppedEvent;
    AudioSource source;
    bool _isPlaying = false;

    Tween tweenPlay;
    Transform target;
    Vector3 localPoint;

    // A play whose delayed stop was killed (as DOTween.KillAll does before a scene load) no longer
    // counts, so the source is free again.
    public bool isPlaying { get { return _isPlaying && tweenPlay.IsActive(); } }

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

    /// <summary>
    /// Keeps the source at localPoint of target until it stops, without making it target's child.
    /// </summary>
    public void Follow(Transform target, Vector3 localPoint) {
        this.target = target;
        this.localPoint = localPoint;
        LateUpdate();
    }

    void LateUpdate() {
        if(target != null)
            transform.position = target.TransformPoint(localPoint);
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
        target = null;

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
