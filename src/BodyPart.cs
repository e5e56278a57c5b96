/*
 * Configures a body part's rigidbody on Awake, taking its centre of mass and mass from
 * ManikinSetting by its part key, and wraps that key string so it converts implicitly to and from
 * string.
 */
using UnityEngine;

public class BodyPart : MonoBehaviour
{
    public BodyPartParametr part;

    public void Awake()
    {
        ManikinSetting.PartBody setting = ManikinSetting.Get(part);
         GetComponent<RigidBodyCenterOfMass>().SetCenter(setting.centerOfMass);
        GetComponent<Rigidbody>().mass = ManikinSetting.GetMass(part);
    }
}

[System.Serializable]
public class BodyPartParametr
{
    public string part;

    public static implicit operator BodyPartParametr(string value)
    {
        return new BodyPartParametr() { part = value };
    }

    public static implicit operator string(BodyPartParametr value)
    {
        return value.part;
    }
}
