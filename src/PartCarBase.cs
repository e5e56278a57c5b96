/*
 * Models a car part with hit points that moves from fixed (None) to hanging on a hinge (Activated)
 * to detached (Breaked). Collisions, whether direct or forwarded from a child FixCollisionDetect,
 * are passed on through CollisionEvent until the part breaks. BreakedEvent reports the break to
 * listeners.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PartCarBase : MonoBehaviour
{
    
    protected enum StatusPartCar
    {
        None,
        Activated,
        Breaked
    }

    [SerializeField] private Rigidbody ConnectedBody;
    [SerializeField] protected float life;
    private FixCollisionDetect fcd;
    
    private float halfLife;

    public Action<Collision> CollisionEvent;
    public Action<PartCarBase> BreakedEvent;

    [SerializeField]private bool collisionWithCarAfterBreak = true;
    
    private Rigidbody rb;
    private HingeJoint hj;
    private Transform[] childs;
    protected StatusPartCar status=StatusPartCar.None;
    
    public void OnCollisionEnter(Collision collision)
    {
        // Contact with a broken part pushes the connected body by the opposite impulse instead of
        // raising CollisionEvent.
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("BreakedPartCar"))
        {
            if (ConnectedBody != null)
            {
                ConnectedBody.AddForce(-collision.impulse, ForceMode.Impulse);
            }
            return;
        }

        if (status == StatusPartCar.Breaked)
        {
            return;
        }
        
        if (CollisionEvent!=null)
        {
            CollisionEvent(collision);
        }
    }

    public void AddImpulse(Collision collision)
    {
    }
    private void Awake()
    {
        halfLife = life / 2f;
        rb = GetComponent<Rigidbody>();
        hj = GetComponent<HingeJoint>();
        fcd = GetComponentInChildren<FixCollisionDetect>();
        if (fcd != null)
        {
            fcd.CollisionEvent += OnCollisionEnter;
            fcd.CollisionEvent += AddImpulse;
        }

        childs = transform.GetComponentsInChildren<Transform>(true);
    }

    public void TakeDamage(float damage)
    {
        
        
        if (status == StatusPartCar.Breaked)
        {
            return;
        }
        
        life -= damage;
        // Example with life 100 (halfLife 50): a hit of 60 leaves 40 and activates the part, and a
        // later hit of 50 leaves -10 and breaks it. A first hit that takes life to zero or below
        // only activates the part, so breaking needs a further hit.
        if (status==StatusPartCar.Activated && life<=0f)
        {
            Break();
        }
        else if (life < halfLife)
        {
            Activate();
        }
    }

    protected virtual void Activate()
    {
        if (status==StatusPartCar.Activated || status==StatusPartCar.Breaked)
        {
            return;
        }
        // After this, the child detector's collisions no longer reach this part.
        if (fcd != null)
        {
            fcd.CollisionEvent -= OnCollisionEnter;
            fcd.CollisionEvent -= AddImpulse;
            fcd.StopFix();
        }
        if (hj!=null)
        {
            // Connecting the hinge and clearing isKinematic lets physics swing the part from the
            // connected body.
            hj.connectedBody = ConnectedBody;
        }
        if (rb != null)
        {
            rb.isKinematic = false;
        }
        status = StatusPartCar.Activated;


    }
    
    protected virtual void Break()
    {
        
        if (status == StatusPartCar.Breaked)
        {
            return;
        }
        // Listeners run while the part is still parented and before its layers change.
        if (BreakedEvent!=null)
        {
            BreakedEvent(this);
        }
        for (int i = 0; i < childs.Length; i++)
        {
            // GetComponentsInChildren includes this object, so the part itself is relayered as
            // well.
            childs[i].gameObject.layer = collisionWithCarAfterBreak
                ? LayerMask.NameToLayer("BreakedPartCar")
                : LayerMask.NameToLayer("DestroyedBox");
            childs[i].gameObject.tag = "BreakedPartCar";
        }
        
        if (hj != null)
        {
            Destroy(hj);
        }

        // rb and ConnectedBody are used here without null checks, so both must be set.
        rb.isKinematic = false;
        rb.useGravity = true;
        transform.SetParent(null);
        
        rb.velocity = ConnectedBody.velocity;

        status = StatusPartCar.Breaked;
    }

    public void SetConnectBody(Rigidbody body)
    {
        ConnectedBody = body;
    }
    
    [ContextMenu("Break")]
    public void BreakNow()
    {
        // Activate runs first so the detector is unhooked and physics is enabled before the break.
        // It returns early if the part is already activated.
        Activate();
        Break();
    }
}
