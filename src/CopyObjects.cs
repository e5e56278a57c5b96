/*
 * Base class for components that copy state from Example; Copy does nothing here.
 */
using UnityEngine;


public class CopyObjects : MonoBehaviour
{
    public Transform Example;
    public virtual void Copy()
    {

    }
}
