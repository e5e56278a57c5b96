/*
 * Scores and tracks one ragdoll body part. Awake reads this part's hit thresholds, cost, mass and
 * centre of mass from ManikinSetting. Contacts with objects not tagged Manikin update IsFly; once
 * HitEvent has a subscriber, each such contact is also scored by its impulse and flashes hitDraw
 * red. LateUpdate treats the part as torn off when it is more than 4 units from its joint's
 * connected body: it raises PartBodyCameOffEvent, removes the joint, unparents the part and marks
 * the part's hierarchy as came off.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class ManikinHitDetecter : MonoBehaviour
{
    public BodyPartParametr bodyPart;
    private float cost;
    private float minForceHit;
    private float maxForceHit;
    private float range;
    private float nowHitCoef;
    private float nowForceHit;
    [SerializeField]
    private Renderer hitDraw;

    public event Action<string, Transform> HitEvent;
    public event Action<ManikinHitDetecter> PartBodyCameOffEvent;

    private float _nowScore;
    private bool _IsFly;
    private bool _IsCameOff;
    private Tweener damaging;
    private Transform myTransform;
    private CharacterJoint cj;
    private Transform connectedBody;
    private ManikinHitDetecter[] childPartsBody;

    public bool IsFly
    {
        get
        {
            return _IsFly;
        }
    }
    public bool IsCameOff
    {
        get
        {
            return _IsCameOff;
        }
    }
    public float nowScore
    {
        get
        {
            return _nowScore;
        }
    }

    private void Awake()
    {
        myTransform = transform;
        var partBody = ManikinSetting.Get(bodyPart);
        cost = partBody.hit.cost;
        minForceHit = partBody.hit.minForceHit;
        maxForceHit = partBody.hit.maxForceHit;
        var part = ManikinSetting.Get(bodyPart);
        GetComponent<RigidBodyCenterOfMass>().SetCenter(part.centerOfMass);
        var rigidBody = GetComponent<Rigidbody>();
        rigidBody.mass = ManikinSetting.GetMass(bodyPart);
        rigidBody.drag = 0.1f;
        range = maxForceHit - minForceHit;
        // A part counts as airborne until its first contact.
        _IsFly = true;

        cj = GetComponent<CharacterJoint>();
        // With true, inactive children are included. GetComponentsInChildren also returns this
        // component itself, so the detach loop below covers this part as well.
        childPartsBody = GetComponentsInChildren<ManikinHitDetecter>(true);
        if (cj != null)
            connectedBody = cj.connectedBody.transform;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (IsCameOff)
            return;
        if (!col.transform.CompareTag("Manikin"))
        {
            // Before any subscriber exists, a contact only clears IsFly and scores nothing.
            if (HitEvent != null)
            {
                nowForceHit = col.impulse.magnitude;
                if (nowForceHit < minForceHit)
                    return;
                if (nowForceHit > maxForceHit)
                {
                    nowForceHit = maxForceHit;
                }
                // The impulse is mapped linearly into 0..1. With min 10 and max 50, an impulse of
                // 30 gives 0.5 and adds half the cost. An impulse of 80 is clamped to 50 and gives
                // 1.
                nowHitCoef = (nowForceHit - minForceHit) / range;
                _nowScore += cost * nowHitCoef;
                HitEvent(bodyPart, myTransform);
                // Killing the running fade first keeps two fades from driving the same material at
                // once.
                if (damaging != null)
                    damaging.Kill(false);
                hitDraw.material.color = new Color32(144, 0, 0, (byte)(255f * nowHitCoef));
                // Both alpha and fade time scale with the coefficient. A coefficient of 1 starts
                // fully opaque and fades over about 1.49 s; 0.5 starts half opaque and fades over
                // about 0.75 s.
                damaging = hitDraw.material.DOFade(0, 255f * nowHitCoef / 256f * 1.5f);
            }
            _IsFly = false;
        }
    }

    private void OnCollisionExit(Collision col)
    {
        if (!col.transform.CompareTag("Manikin"))
            _IsFly = true;
    }
    private void OnCollisionStay(Collision col)
    {
        if (!col.transform.CompareTag("Manikin"))
            _IsFly = false;
    }
    public void SetCameOff()
    {
        _IsCameOff = true;
        var parts = GetComponentsInChildren<Transform>();
        for (int i = 0; i < parts.Length; i++)
            parts[i].tag = "BreakedPartCar";
    }

    private void LateUpdate()
    {
        if (cj != null && Vector3.Distance(myTransform.position, connectedBody.position) > 4)
        {
            if (PartBodyCameOffEvent != null)
                PartBodyCameOffEvent(this);
            Destroy(cj);
            cj = null;
            myTransform.SetParent(null);
            // A part that was already marked came off through a parent's detachment gets no bonus.
            // Otherwise 1000 is added per entry, and the entries include this part itself.
            if (IsCameOff)
                return;
            for (int i = 0; i < childPartsBody.Length; i++)
            {
                _nowScore += 1000;
                childPartsBody[i].SetCameOff();
            }
        }
    }
}
