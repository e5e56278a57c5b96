/*
 * Copies WatchTransform's local scale onto this object every LateUpdate while repeating. It saves
 * this object's own scale when repeating starts and puts it back on stop.
 */
using UnityEngine;

public class RepeateScale : MonoBehaviour
{

    [SerializeField]
    Transform WatchTransform;

    [SerializeField]
    bool AwakeRepeate = false;

    bool repeate = false;
    Vector3 DefaultScale;

    public void Start() { 
        if(AwakeRepeate) {
            StartRepeate();
        }
    }

    public void StartRepeate() {
        // Calling this again while already repeating saves the copied scale instead.
        DefaultScale = transform.localScale;
        repeate = true;
    }

    public void StopRepeate() {
        if(!repeate) return;

        repeate = false;
        transform.localScale = DefaultScale;
    }

    private void LateUpdate() {
        if(repeate)
            transform.localScale = WatchTransform.localScale;
    }
}
