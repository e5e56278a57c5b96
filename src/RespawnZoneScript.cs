/*
 * Reports a Car-layer rigidbody entering this trigger to GameController.current, passing false.
 */
using UnityEngine;

public class RespawnZoneScript : MonoBehaviour
{
     void OnTriggerEnter(Collider col)
     {
        if (LayerMask.LayerToName(col.attachedRigidbody.gameObject.layer) == "Car")
         {
          GameController.current.CarEnterRespawnZone(false);
         }
     }
}
