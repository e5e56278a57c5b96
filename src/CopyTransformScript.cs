/*
 * Copies world position, rotation and local scale from each Transform under Example to the
 * Transform at the same index under this object. GetComponentsInChildren includes each root
 * itself, so the two roots are paired too.
 */
using UnityEngine;
public class CopyTransformScript : CopyObjects
{
    public override void Copy()
    {
        var transforms = transform.GetComponentsInChildren<Transform>();
        var exampleTransforms = Example.GetComponentsInChildren<Transform>();
        // Pairing is by index, so both hierarchies must have the same shape; a count mismatch logs
        // an error and copies nothing.
        if (exampleTransforms.Length != transforms.Length)
        {
            Debug.LogError("Не совпадение количества transforms");
            return;
        }
        for (int i = 0; i < exampleTransforms.Length; i++)
        {
            transforms[i].position = exampleTransforms[i].position;
            transforms[i].rotation = exampleTransforms[i].rotation;
            transforms[i].localScale = exampleTransforms[i].localScale;
        }
    }
}
