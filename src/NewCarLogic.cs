/*
 * Adapts ICarLogic calls to an RCC_CarControllerV3 on the same object: torque is scaled, gas and
 * steering are passed straight through, and mobility sets wheel grip. Init must run first. It
 * hooks the controller's damage event and routes every child PartCarBase collision into the
 * controller. Damage is then spread across those parts, weighted by their distance from the
 * contact.
 */
using UnityEngine;

public class NewCarLogic : MonoBehaviour, ICarLogic
{
    RCC_CarControllerV3 carCore;
    PartCarBase[] arrayParts;
    Rigidbody rb;

    public void Init()
    {
        carCore = GetComponent<RCC_CarControllerV3>();
        carCore.DamageEvent += DamageHandler;
        arrayParts = GetComponentsInChildren<PartCarBase>(true);
        for (int i = 0; i < arrayParts.Length; i++)
        {
            // Lets collisions on child parts reach the controller as if they hit the car body.
            arrayParts[i].CollisionEvent += carCore.OnCollisionEnter;
        }

        rb = GetComponent<Rigidbody>();
    }

    public void SetMaxMobility(float mobility)
    {
        Debug.Log(mobility);

        var listWheels = GetComponentsInChildren<WheelCollider>(true);
        for (int i = 0; i < listWheels.Length; i++)
        {
            var friction = listWheels[i].sidewaysFriction;
            // Maps mobility to stiffness; e.g. 0 gives 1, 50 gives 8 and 100 gives 15.
            // WheelFrictionCurve is a struct, so the copy must be assigned back.
            friction.stiffness = mobility / 100f * 14f + 1;
            listWheels[i].sidewaysFriction = friction;

            Debug.Log(listWheels[i].sidewaysFriction.stiffness);
        }
    }

    public void SetMaxTorque(float torque)
    {
        // e.g. a torque of 5 becomes 50000 engine torque.
        carCore.engineTorque = torque * 10000;
    }

    public void SetGas(float gas)
    {
        carCore.gasInput = gas;
    }

    public void SetSteerAngle(float angle)
    {
        carCore.steerInput = angle;
    }

    public void SetNitro()
    {
 
    }

    void DamageHandler(Collision collision, ContactPoint contact, float ForceDamage)
    {
        // Hits on a Manikin damage no parts.
        if (!collision.collider.CompareTag("Manikin"))
        {
            for (int i = 0; i < arrayParts.Length; i++)
            {
                Debug.DrawLine(contact.point, arrayParts[i].transform.position);
                // Linear falloff: full force at the contact and none at 15 units or more; e.g. a
                // part 6 units away takes 9/15, or 0.6, of ForceDamage.
                arrayParts[i].TakeDamage(ForceDamage * (15f - Mathf.Clamp(Vector3.Distance(contact.point, arrayParts[i].transform.position), 0f, 15)) / 15f);
            }
        }
    }
}
