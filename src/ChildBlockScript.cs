/*
 * Reports the other object's tag through CollisionEvent when a rigidbody on the Car layer collides
 * with this collider.
 */
using UnityEngine;
using System;

public class ChildBlockScript : MonoBehaviour
{
    public event Action<string> CollisionEvent;

    void OnCollisionEnter(Collision body)
    {
        if (body.rigidbody != null && body.rigidbody.gameObject.layer == LayerMask.NameToLayer("Car"))
            CollisionEvent(body.transform.tag);
    }
}
