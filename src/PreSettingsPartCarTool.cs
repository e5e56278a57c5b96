/*
 * An editor setup step that turns each listed renderer into a breakable part. For each one it adds
 * a fixRB child from the prefab with an empty collider child, a kinematic rigidbody, a limited
 * hinge connected to bodyForConnect, and a PartCarBase bound to the same body.
 */
using UnityEngine;

public class PreSettingsPartCarTool : MonoBehaviour
{
    public Renderer[] PartsOfCar;

    public GameObject prefabFixRB;
    public Rigidbody bodyForConnect;
    
    public void StartSetting()
    {

        foreach (var part in PartsOfCar)
        {
            var fix = Instantiate(prefabFixRB).transform;
            fix.SetParent(part.transform);
            fix.localPosition = fix.localPosition = Vector3.zero;
            fix.localScale = Vector3.one;
            fix.name = "fixRB";

            var col = new GameObject("collider");
            col.transform.SetParent(fix);
            col.transform.localPosition = col.transform.localPosition = Vector3.zero;
            col.transform.localScale = Vector3.one;
            
            
            var part_rb = part.gameObject.AddComponent<Rigidbody>();
            part_rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            // The rigidbody stays kinematic until PartCarBase activates the part.
            part_rb.isKinematic = true;
            var part_hj = part.gameObject.AddComponent<HingeJoint>();
            
            
            part_hj.connectedBody = bodyForConnect;

            part_hj.useLimits = true;
            
            part.gameObject.AddComponent<PartCarBase>().SetConnectBody(bodyForConnect);
        }
        
        
        // Removing the tool itself means the setup runs only once for this component.
        DestroyImmediate(this);
    }
  
}
