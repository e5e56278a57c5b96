/*
 * A MonoBehaviour whose Start and Update run no code.
 */
using DG.Tweening;
using UnityEngine;

public class ContextColorPreviewAnim : MonoBehaviour
{
    void Start()
    {         
    }

    void Update()
    {
        
    }
}
