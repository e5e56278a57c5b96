using UnityEngine;
public class CopyTransformScript : CopyObjects
{
    public override void Copy()
    {
        // Includes this object's own transform, matched index by index with Example's hierarchy.
        var countTransform = transform.GetComponentsInChildren<Transform>();
        var countTransformEx = Example.GetComponentsInChildren<Transform>();
        if (countTransformEx.Length != countTransform.Length)
        {
            Debug.LogError("Не совпадение количества transforms");
            return;
        }
        for (int i = 0; i < countTransformEx.Length; i++)
        {
            // Copies world position and rotation but local scale, so differing parent scales give
            // different world sizes.
            countTransform[i].position = countTransformEx[i].position;
            countTransform[i].rotation = countTransformEx[i].rotation;
            countTransform[i].localScale = countTransformEx[i].localScale;
        }
    }
}
