/*
 * Heads-up display for a flight run. The display shows damage score, flight time, height and
 * distance as text. A gated, one-shot fade-and-shrink badge marks a new record in each category.
 * The super-power button's fill level passes through to that button, and its presses are forwarded
 * to subscribers. Init hides the badges and zeroes the texts. OnDisable stops any badge sequences
 * still alive.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ManikinFlyWindow : BaseWindow
{
    [SerializeField] private Text                   damageText;
    [SerializeField] private Text                   flyTimeText;
    [SerializeField] private Text                   heightText;
    [SerializeField] private Text                   distanceText;
    [SerializeField] private CanvasGroup            damageNewRecord;
    [SerializeField] private CanvasGroup            heightNewRecord;
    [SerializeField] private CanvasGroup            distanceNewRecord;
    [SerializeField] private CanvasGroup            flyTimeNewRecord;
    [SerializeField] private NitroSuperPowerButton  jetBackPackButton;

    [SerializeField] private SoundName bzinBdish;

    private Sequence scoreSeq;
    private Color white;
    private Color yellow;
    private CopyTextScript score;
    /// <summary>
    /// A non-null value means that badge has already been started. Nothing in this class sets it
    /// back to null, so each badge plays at most once per window instance.
    /// </summary>
    private Sequence damageNewRecordTweener;
    private Sequence heightNewRecordTweener;
    private Sequence distanceNewRecordTweener;
    private Sequence flyTimeNewRecordTweener;

    public System.Action<bool> SuperButtonEvent;


    public override void Init()
    {
        base.Init();

        // Badges begin invisible and only become visible through StartAnimNewRecord.
        flyTimeNewRecord.alpha = distanceNewRecord.alpha = heightNewRecord.alpha =  damageNewRecord.alpha =  0;
        score = damageText.GetComponent<CopyTextScript>();
        SetFlyTime(0);
        white = Color.white;
        yellow = Color.yellow;


        SetNewScore(0);
        SetFlyTime(0);
        SetHeight(0);
        SetDistance(0);
    }

    public void SetNewScore(float nowScore)
    {
        // The "##0" format drops the fraction with rounding, so 12.6 shows as "13" and 0 shows as
        // "0".
        damageText.text = string.Format("{0:##0}", nowScore);
    }

    public void SetFlyTime(float time)
    {
        // Two fixed decimals with rounding, so 3.456 shows as "3.46". The same format applies to
        // height and distance.
        flyTimeText.text = string.Format("{0:0.00}", time);
    }
    public void SetHeight(float value)
    {
        heightText.text = string.Format("{0:0.00}", value);
    }

    public void SetDistance(float value)
    {
        distanceText.text = string.Format("{0:0.00}", value);
    }

    public void SetNewRecord(RecordInfo value)
    {
        // Each case returns early if its sequence already exists, so repeated record calls during
        // a run do not replay the sound or restart the animation.
        switch (value)
        {
            case RecordInfo.Damage:
                if (damageNewRecordTweener != null)
                    return;
                StartAnimNewRecord(damageNewRecord, ref damageNewRecordTweener);
                break;
            case RecordInfo.Height:
                if (heightNewRecordTweener != null)
                    return;
                StartAnimNewRecord(heightNewRecord, ref heightNewRecordTweener);
                break;
            case RecordInfo.Distance:
                if (distanceNewRecordTweener != null)
                    return;
                StartAnimNewRecord(distanceNewRecord, ref distanceNewRecordTweener);
                break;
            case RecordInfo.FlyTime:
                if (flyTimeNewRecordTweener != null)
                    return;
                StartAnimNewRecord(flyTimeNewRecord, ref flyTimeNewRecordTweener);
                break;
        }
    }

    private void StartAnimNewRecord(CanvasGroup newRecordCanvasGroup, ref Sequence tween)
    {
        // SetUpdate(true) runs the sequence independently of Time.timeScale, so it still plays
        // while the game is paused or slowed. SetAutoKill(false) keeps the sequence object after
        // it completes so OnDisable can kill it.
        tween = DOTween.Sequence().SetUpdate(true).SetEase(Ease.Linear).SetAutoKill(false);
        Sounder.Play2D(bzinBdish);

        // The badge starts at three times its size. Join makes the scale run in parallel with the
        // 0.5 s fade, so the badge shrinks to normal size as it appears.
        newRecordCanvasGroup.transform.localScale = Vector3.one * 3;
        tween.Append(newRecordCanvasGroup.DOFade(1, 0.5f));
        tween.Join(newRecordCanvasGroup.transform.DOScale(1, 0.5f));
    }

    private void OnDisable()
    {
        // Only sequences that were started are killed. The fields keep their references
        // afterwards.
        if (damageNewRecordTweener != null)
            damageNewRecordTweener.Kill();
        if (heightNewRecordTweener != null)
            heightNewRecordTweener.Kill();
        if (distanceNewRecordTweener != null)
            distanceNewRecordTweener.Kill();
        if (flyTimeNewRecordTweener != null)
            flyTimeNewRecordTweener.Kill();
    }

    public void SetNowAmmountSuperPower(float nowAmmount)
    {
        jetBackPackButton.SetAmmountSuperPower(nowAmmount);
    }

    public void PressSuperButton(bool value)
    {
        // The press state is forwarded only when there is a subscriber. Without one, the press is
        // ignored.
        if (SuperButtonEvent != null)
            SuperButtonEvent(value);
    }
}
