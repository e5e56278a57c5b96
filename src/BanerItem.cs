/*
 * Keeps the object's Rigidbody kinematic from Awake, then lets physics move it once a collider
 * tagged Manikin or Car enters its trigger.
 */
using UnityEngine;

public class BanerItem : MonoBehaviour
{
    private Rigidbody rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        
        
        if(other.gameObject.CompareTag("Manikin") || other.gameObject.CompareTag("Car"))
        {
            rb.isKinematic = false;
        }
    }
}
