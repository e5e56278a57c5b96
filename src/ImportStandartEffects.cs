/*
 * Adds or removes four standard image-effect components on this GameObject from the Inspector
 * context menu. Create adds only the ones that are missing, and Remove destroys only the ones that
 * are present. Running either command twice therefore neither duplicates components nor fails on
 * absent ones.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class ImportStandartEffects : MonoBehaviour
{
    [ContextMenu("Create")]
    void Import()
    {
      
        AddToTransformIfNotHave<ContrastEnhance>();
        AddToTransformIfNotHave<VignetteAndChromaticAberration>();
        AddToTransformIfNotHave<ScreenSpaceAmbientOcclusion>();
        AddToTransformIfNotHave<BloomOptimized>();
    }
    [ContextMenu("Remove")]
    void remove()
    {
        DestroyComponent<ContrastEnhance>();
        DestroyComponent<VignetteAndChromaticAberration>();
        DestroyComponent<ScreenSpaceAmbientOcclusion>();
        DestroyComponent<BloomOptimized>();
    }
    void AddToTransformIfNotHave<T>() where T:MonoBehaviour
    {
        var component = GetComponent<T>();
        if (component != null) return;
        gameObject.AddComponent<T>();
    }
    void DestroyComponent<T>() where T : MonoBehaviour
    {
        var component = GetComponent<T>();
        if (component == null) return;
        // DestroyImmediate removes the component at once rather than at the end of the frame.
        DestroyImmediate(component);
    }
}
