/*
 * Holds the ragdoll's camera-tracked body and its wire scripts, forwarding Init and TurnOnWires to
 * every wire script and pulling the body down when it climbs too high.
 */
using UnityEngine;

public class RagdollManikin : MonoBehaviour
{
    [Header("Точка наблюдения для камеры")]
    public Rigidbody Body;

    [Header("Провода")]
    [SerializeField]
    private WiresScript[] wires;

    

    public void Init()
    {
        for (int i = 0; i < wires.Length; i++)
            wires[i].Init();
    }

    public void TurnOnWires(BodyPartParametr bodyPart)
    {
        for (int i = 0; i < wires.Length; i++)
            wires[i].ShowWires(bodyPart);
    }

    void FixedUpdate()
    {
        // Above a height of 500, a downward impulse of 1500 is applied on every physics step until
        // the body drops below that height.
        if (Body.transform.position.y > 500)
        {
            Debug.Log(Body.transform.position);
            Body.AddForce(new Vector3(0, -1500, 0), ForceMode.Impulse);
        }
    }

    public float velocityMagnitude
    {
        get {
            return Body.velocity.magnitude;
        }
    }

    public float angularVelocityMagnitude
    {
        get
        {
            return Body.angularVelocity.magnitude;
        }
    }
}
