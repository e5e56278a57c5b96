// Stand-in for the game's customised Realistic Car Controller V3 (RCC_CarControllerV3): holds the inputs; collisions raise DamageEvent.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public delegate void onDamage(Collision collision, ContactPoint contact, float damage);

    public event onDamage DamageEvent;

    public float engineTorque;
    public float gasInput;
    public float steerInput;

    public void OnCollisionEnter(Collision collision)
    {
        if (DamageEvent == null || collision.contacts == null || collision.contacts.Length == 0)
        {
            return;
        }
        DamageEvent(collision, collision.contacts[0], collision.impulse.magnitude);
    }
}
