/*
 * Drives a tutorial through tutorStep, which starts at 1. In LateUpdate, once the race distance
 * falls below half the start distance, step 2 starts the nitro button's scale pulse, an unscaled
 * slow-down and a fade-in. When that fade completes, step 3 is set and the button is enabled.
 * PressNitro at step 3 moves to step 4, reports analytics step 2 and restores normal time.
 * PressGaz at step 0 plays the phone-and-rudder tilt hint built in Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TutorialController : MonoBehaviour {
    [SerializeField]
    CanvasGroup NitroTutor, NitroButton;
    [SerializeField]
    RepeateScale NitroScaleRepete;

    [SerializeField]
    CanvasGroup PhoneImage;
    [SerializeField]
    Image RudderImage;

    Transform phoneTranform;
    Transform rudderTranform;

    Sequence PhoneRotate, ShowHide;

    int tutorStep = 1;

    public void Awake() {
        PhoneImage.alpha = 0;
        // The phone and rudder images start invisible, and ShowHide is the only thing that reveals
        // them.
        RudderImage.color = Color.white.SetAlpha(0);

        phoneTranform = PhoneImage.transform;
        rudderTranform = RudderImage.transform;
        // Both sequences are built paused and start only from PressGaz.
        PhoneRotate = DOTween.Sequence();
        PhoneRotate.Pause()
            .Append(DOVirtual.Float(0, 30, 1, value => {
                phoneTranform.localEulerAngles = rudderTranform.localEulerAngles = new Vector3(0, 0, value);
            }))
            .Append(DOVirtual.Float(30, -30, 2, value => {
                phoneTranform.localEulerAngles = rudderTranform.localEulerAngles = new Vector3(0, 0, value);
            }))
            .Append(DOVirtual.Float(-30, 0, 1, value => {
                phoneTranform.localEulerAngles = rudderTranform.localEulerAngles = new Vector3(0, 0, value);
            }))
            .SetEase(Ease.Linear).SetLoops(-1).SetUpdate(true);

        // Fades both images in over 0.5 s, holds them for 4 s, then fades them out. Unlike
        // PhoneRotate, it runs on scaled time.
        ShowHide = DOTween.Sequence();
        ShowHide.Pause()
            .Append(DOVirtual.Float(0, 1, .5f, value => {
                PhoneImage.alpha = value;
                RudderImage.color = RudderImage.color.SetAlpha(value);
            }))
            .Append(DOVirtual.Float(1, 0, .5f, value => {
                PhoneImage.alpha = value;
                RudderImage.color = RudderImage.color.SetAlpha(value);
            }).SetDelay(4))
            .OnComplete(() => {
                // Killing both ends the endless rotation together with the fade. A killed sequence
                // cannot be restarted, so the hint plays only once.
                ShowHide.Kill();
                PhoneRotate.Kill();
            });
    }

    public void Start() {
        Analitics.TutorialStep(1);
    }

    public void PressGaz() {
        if(tutorStep == 0) {
            tutorStep += 1;
            PhoneRotate.Restart(true);
            ShowHide.Restart(true);
        }
    }

    public void PressNitro() {
        if(tutorStep == 3) {
            Analitics.TutorialStep(2);
            tutorStep += 1;
            // Undoes the 0.2 slow-down set by the LateUpdate sequence.
            Time.timeScale = 1;
        }
    }

    public void PressGoHome() {
        Analitics.TutorialStep(3);
    }

    private void LateUpdate() {
        if(tutorStep == 1) {
            // With a start distance of 1000, this fires once distance drops below 500.
            if(MainGameController.current.gameController.distance < MainGameController.current.gameController.GetStartDistance() / 2f) {             
                tutorStep += 1;
                NitroScaleRepete.StartRepeate();
                // Over 0.5 s of unscaled time, the game slows from 1 to 0.2 while the nitro hint
                // and button fade in.
                DOTween.Sequence()
                    .Append(DOVirtual.Float(1, 0.2f, .5f, value => { Time.timeScale = value; }).SetUpdate(true))
                    .Join(DOVirtual.Float(0, 1, .5f, value => {
                        NitroTutor.alpha = NitroButton.alpha = value;
                    }).SetUpdate(true))
                    .SetUpdate(true).SetEase(Ease.Linear)
                    .OnComplete(() => {
                        // Step 3 is reached only when the fade ends, and that is the step
                        // PressNitro waits for.
                        tutorStep += 1;
                        NitroButton.blocksRaycasts = true;
                    });
            }
        }
    }
}
