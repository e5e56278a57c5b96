/*
 * Drives the mannequin from car seat to landing. Init shows the simple model, prepares the ragdoll
 * and super power, and listens for parts tearing off; Init must run first because it fills
 * hitDetecters. TakeCollision unparents the mannequin, launches the ragdoll with an impulse based
 * on car speed, and only then subscribes to part hits. LateUpdate adds to flyTime while every
 * attached part is airborne, and uses ragdoll speed thresholds of 2 to signal landing or take-off
 * through ManikinEndFlyEvent. The score is the sum of all part scores.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ManikinScript : MonoBehaviour
{
    [Header("Маникены")]
    public RagdollManikin ragdollManicken;
    public GameObject SimpleManicken;

    [HideInInspector]
    public ISuperPowerLogic superPowerLogic;

    [Header("Вращающиеся от поворота элементы")]
    [SerializeField]
    private RotateWheelDriverObject[] rotateObjects;

    [Header("Звуки")]
    [SerializeField]
    private SoundName ScreamSound;
    [SerializeField]
    private SoundName[] HitManikinSounds;
    [SerializeField]
    private SoundName PartBodyCameOffSound;

    public Action<float> FlyTimeChangedAction;
    public event Action<float> ManikinGetHitEvent;
    public event Action<bool> ManikinEndFlyEvent;

    private ManikinHitDetecter[] hitDetecters;
    private bool checkFly;
    [HideInInspector]
    public float flyTime;

    public void Init()
    {
        superPowerLogic = ragdollManicken.GetComponent<ISuperPowerLogic>();
        superPowerLogic.Init(4f);
        SimpleManicken.SetActive(true);
        ragdollManicken.gameObject.SetActive(false);
        ragdollManicken.Init();
        hitDetecters = GetComponentsInChildren<ManikinHitDetecter>(true);
        for (int i = 0; i < hitDetecters.Length; i++)
        {
            hitDetecters[i].PartBodyCameOffEvent += PartBodyCameOffHandler;
        }
        for (int i = 0; i < rotateObjects.Length; i++)
        {
            rotateObjects[i].Init();
        }
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < rotateObjects.Length; i++)
        {
            // Each GetSteerAngle call advances the shared easing, so later objects in the array
            // get a slightly further-eased angle. The angle is scaled by -13 to turn it into a
            // rotation.
            rotateObjects[i].SetRotateAngle(-13 * ControlLogic.GetSteerAngle());
        }
    }

    public Transform GetWatchFollowTransform()
    {
        return ragdollManicken.Body.transform;
    }
    public Vector3 GetPositionManikin()
    {
        return ragdollManicken.Body.transform.position;
    }
    public float GetScores()
    {
        float score = 0;
        for (int i = 0; i < hitDetecters.Length; i++)
        {
            score += hitDetecters[i].nowScore;
        }
        return score;
    }
    public float GetFlyTime()
    {
        return flyTime;
    }

    public void SwitchTypeManicen()
    {
        SimpleManicken.SetActive(false);
        ragdollManicken.gameObject.SetActive(true);
    }

    public void TakeCollision(float currentSpeedCar)
    {
        transform.SetParent(null);
        ragdollManicken.Body.AddForce(MagicNumbers.GetForceFlyManikin(currentSpeedCar), ForceMode.Impulse);
        // The hit subscription happens here, so parts score only after the car collision. Calling
        // this again adds a second subscription per part.
        StartWatchHitsAndFly();
    }

    private void StartWatchHitsAndFly()
    {
        if (Everyplay.IsRecording())
        {
            DOVirtual.DelayedCall(UnityEngine.Random.Range(1f, 3f), () => Everyplay.TakeThumbnail());
        }
        Sounder.Play3D(ScreamSound, 1f, ragdollManicken.Body.transform, Vector3.zero);
        for (int i = 0; i < hitDetecters.Length; i++)
        {
            hitDetecters[i].HitEvent += HitHandler;
        }
        checkFly = true;
    }

    private bool ManikinIsFly()
    {
        // Parts that came off are skipped. If all parts came off, the mannequin counts as flying.
        bool flyValue = true;
        for (int i = 0; i < hitDetecters.Length; i++)
        {
            if (hitDetecters[i].IsCameOff)
                continue;
            flyValue &= hitDetecters[i].IsFly;
        }
        return flyValue;
    }
    private void HitHandler(string bodyPartHit, Transform hitTransform)
    {
        // The int overload of Random.Range excludes its upper bound, so every index stays valid.
        Sounder.Play3D(HitManikinSounds[UnityEngine.Random.Range(0, HitManikinSounds.Length)], 1f, hitTransform, Vector3.zero);
        if (ManikinGetHitEvent != null)
            ManikinGetHitEvent(GetScores());
    }
    private void PartBodyCameOffHandler(ManikinHitDetecter partBody)
    {
        // Unsubscribing stops a detached part from reporting further hits. It then reports the
        // detachment itself as a hit. That total does not yet include the 1000-per-child bonus,
        // because the part raises this event before adding the bonus.
        partBody.HitEvent -= HitHandler;
        partBody.PartBodyCameOffEvent -= PartBodyCameOffHandler;
        ragdollManicken.TurnOnWires(partBody.bodyPart);
        Sounder.Play2D(PartBodyCameOffSound);
        HitHandler(partBody.bodyPart.part, partBody.transform);
    }

    void LateUpdate()
    {
        Debug.Log("FLY?: " + ManikinIsFly());
        // While flying, the fly timer runs. On ground contact, the flight ends with true once both
        // linear and angular speed drop below 2.
        if (checkFly && ManikinIsFly())
        {
            flyTime += Time.deltaTime;
            FlyTimeChangedAction(flyTime);
        }
        else if (checkFly && ragdollManicken.velocityMagnitude < 2
            && ragdollManicken.angularVelocityMagnitude < 2 && ManikinEndFlyEvent != null)
        {
            checkFly = false;
            ManikinEndFlyEvent(true);
        }
        else if (!checkFly && ragdollManicken.velocityMagnitude >= 2
            && ragdollManicken.angularVelocityMagnitude >= 2 && ManikinEndFlyEvent != null)
        {
            // If the ragdoll speeds up again to 2 or more on both measures, fly checking restarts
            // and false is reported.
            checkFly = true;
            ManikinEndFlyEvent(false);
        }
    }

}
