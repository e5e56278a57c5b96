/*
 * Drives a car by relaying speed, gas and steering to the ICarLogic and ISuperPowerLogic
 * components on the same object. Init must run before physics steps, because FixedUpdate uses the
 * rigidbody and the super power logic it fetches. Each physics step measures speed, feeds the
 * engine sound a fraction of the top speed and softly caps speed. It also forwards the steering
 * input. Collisions play a hit sound or push back against a Manikin, and the other public members
 * expose glass breaking, camera anchors and a velocity reset.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(Rigidbody))]
public class CarController : MonoBehaviour
{
    Rigidbody rb;
    ICarLogic carLogic;
    [HideInInspector]
    public ISuperPowerLogic superPowerLogic;

    #region SerializeField
    [Header("Стекло")]
    [SerializeField] GameObject glassParticle;
    [SerializeField] Renderer glass;
    [SerializeField] Material glassMaterial;
    [SerializeField] SoundName glassSound;

    [Header("Двигатель")]
    [SerializeField] EngineSound EngineSound;

    [Header("Другое")]
    [SerializeField] SoundName[] HitCarSounds;
    [SerializeField] Transform PivotForCamera;
    [SerializeField] Transform[] CamerasPositions;
    #endregion

    float _currentSpeed;
    public float currentSpeed => _currentSpeed;


    float maxTorque;
    float maxSpeed;
    float fullMaxSpeed;

    float gasPressed = 0;
    float MaxAngle = 35;

    float fullNitroTime = 2;


    /// <summary>
    /// nowMaxSpeed sets both the soft speed cap and the torque, while maxSpeedTotal only scales the
    /// engine sound.
    /// </summary>
    public void Init(float nowMaxSpeed, float maxSpeedTotal, float nitroTime, float mobility)
    {
        rb = GetComponent<Rigidbody>();
        carLogic = GetComponent<ICarLogic>();
        carLogic.Init();
        carLogic.SetMaxMobility(mobility);
        maxSpeed = nowMaxSpeed;
        carLogic.SetMaxTorque(maxSpeed);

        superPowerLogic = GetComponent<ISuperPowerLogic>();
        superPowerLogic.Init(nitroTime);
        fullMaxSpeed = maxSpeedTotal;

        // Gives a running start at half the cap along world Z; e.g. nowMaxSpeed 100 gives a
        // velocity of 50.
        rb.velocity = Vector3.forward * maxSpeed / 2;
    }

    public void SetGasDown(float gas)
    {
        gasPressed = gas;
        carLogic.SetGas(gas);
    }

    void Drive()
    {
        carLogic.SetSteerAngle(ControlLogic.GetSteerAngle());
    }

    void FixedUpdate()
    {
        // Converts the rigidbody speed with the 0.092 factor and MagicNumbers.KMPH into the units
        // that maxSpeed and fullMaxSpeed use.
        _currentSpeed = rb.velocity.magnitude * 0.092f * MagicNumbers.KMPH;
        // Passes a fraction of the overall top speed; e.g. 60 out of 120 gives 0.5.
        EngineSound.SpeedChanged(_currentSpeed / fullMaxSpeed);

        // Soft cap: with gas at least half pressed, above maxSpeed and with no super power active,
        // speed drops 1% per physics step, so an active super power lets the car exceed the cap.
        if (gasPressed >= 0.5f && _currentSpeed > maxSpeed && !superPowerLogic.IsActivated)
            rb.velocity *= 0.99f;

        Drive();
        // Forward keyboard input overwrites gasPressed from ControlLogic. It does not call SetGas,
        // so it only affects the cap check above.
        if (Input.GetAxis("Vertical") > 0)
            gasPressed = ControlLogic.GetGasInputAccess(Mathf.Abs(Input.GetAxis("Vertical")) > 0);
    }

    void LateUpdate()
    {
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!collision.transform.CompareTag("Manikin"))
        {
            // Uses only the first contact point to place the sound.
            PlayDamageSound(collision.contacts[0].point);
        }
        else
        {
            // Applies the collision impulse back in the opposite direction when hitting a Manikin.
            rb.AddForce(collision.impulse * -1, ForceMode.Impulse);
        }
    }


    public float GetGlassPositionAxisZ => glass.transform.position.z;

    /// <summary>
    /// Finds the renderer slot whose shared material has the same name as glassMaterial. Reading
    /// materials gives per-renderer instances, so the 0.2 s fade affects only this car. If several
    /// slots match, the last one is faded.
    /// </summary>
    public void BeatGlass()
    {
        Material _glassMaterial = null;

        Debug.Log(true);

        for (int i = 0; i < glass.sharedMaterials.Length; i++)
        {
            if (glass.sharedMaterials[i].name == glassMaterial.name)
            {
                _glassMaterial = glass.materials[i];
            }
        }

        if (_glassMaterial != null)
            _glassMaterial.DOFade(0f, 0.2f);

        Sounder.Play3D(glassSound, 1, glass.transform, Vector3.zero);

        glassParticle.SetActive(true);
    }

    void PlayDamageSound(Vector3 point)
    {
        // Converts the hit point into the car's local space so the sound follows the car from the
        // impact spot.
        Sounder.Play3D(HitCarSounds[Random.Range(0, HitCarSounds.Length)], 1, transform, transform.InverseTransformPoint(point));
    }

    public Transform watchCameraPoint => PivotForCamera;
    public Transform[] GetCameraPositions => CamerasPositions;

    public void SetZeroVelocity()
    {
        // Clears both linear and angular velocity.
        rb.velocity = rb.angularVelocity = Vector3.zero;
    }

}
