/*
 * Relays car-layer contacts to listeners. Each child collider gets a ChildBlockScript whose tag
 * report is re-raised as SomebodyHitEvent, while a trigger entered by a Car-layer rigidbody raises
 * ZoneCollisionEnterEvent.
 */
using UnityEngine;

public class BlockScript : MonoBehaviour
{
    public event System.Action<string> SomebodyHitEvent;
    public event System.Action ZoneCollisionEnterEvent;

    void Awake()
    {
        var cols = GetComponentsInChildren<Collider>();
        for (int i = 0; i < cols.Length; i++)
        {
            cols[i].gameObject.AddComponent<ChildBlockScript>().CollisionEvent += (string value) =>
            {
                if (SomebodyHitEvent != null)
                    SomebodyHitEvent(value);
            };
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.attachedRigidbody != null && col.attachedRigidbody.gameObject.layer == LayerMask.NameToLayer("Car"))
            if (ZoneCollisionEnterEvent != null)
                ZoneCollisionEnterEvent();
    }

    /// <summary>
    /// Reports only whether any handler is subscribed, not whether a zone entry has happened.
    /// </summary>
    public bool CheckZone()
    {
        return ZoneCollisionEnterEvent != null;
    }
    public bool CheckHit()
    {
        return SomebodyHitEvent != null;
    }
}
