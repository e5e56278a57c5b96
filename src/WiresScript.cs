/*
 * Attaches an oil-blood effect to each wire at Init and shows the wire whose part name matches a
 * requested body part.
 */
using UnityEngine;

public class WiresScript : MonoBehaviour
{
    [SerializeField]
    private WiresObject[] Wires;

    [SerializeField]
    private GameObject ManikinOilBlood;

    [System.Serializable]
    public struct WiresObject
    {
        public BodyPartParametr name;
        public GameObject wire;
    }

    public void Init()
    {
        for (int i = 0; i < Wires.Length; i++)
        {
            var oilBlood = Instantiate(ManikinOilBlood);
            oilBlood.transform.SetParent(Wires[i].wire.transform);
            oilBlood.transform.localPosition = Vector3.zero;
            // Local values are set after parenting so the effect sits at the wire's origin, turned
            // 270 degrees about X, at unit scale.
            oilBlood.transform.localEulerAngles = Vector3.zero.SetX(270);
            oilBlood.transform.localScale = Vector3.one;
        }

    }

    public void ShowWires(BodyPartParametr partbody)
    {
        for (int i = 0; i < Wires.Length; i++)
        {
            // Only the first match is activated; wires are never hidden here.
            if (Wires[i].name.part == partbody.part)
            {

                Wires[i].wire.SetActive(true);
                break;
            }
            
        }
    }
}
