using UnityEngine;
public class CopyManikinState : CopyObjects
{
    public override void Copy()
    {
        // Parts are paired by order in the hierarchy, so both objects need the same structure and
        // ordering.
        var countComponents = transform.GetComponentsInChildren<ManikinHitDetecter>();
        var countComponentsExample = Example.GetComponentsInChildren<ManikinHitDetecter>();
        if (countComponentsExample.Length != countComponents.Length)
        {
            Debug.LogError("Не совпадение количества частей");
            return;
        }
        for (int i = 0; i < countComponentsExample.Length; i++)
        {
            // The parent is set first because moving it would shift the child's world pose
            // afterwards.
            countComponents[i].transform.parent.position = countComponentsExample[i].transform.parent.position;
            countComponents[i].transform.parent.rotation = countComponentsExample[i].transform.parent.rotation;
            countComponents[i].transform.parent.localScale = countComponentsExample[i].transform.parent.localScale;

            countComponents[i].transform.position = countComponentsExample[i].transform.position;
            countComponents[i].transform.rotation = countComponentsExample[i].transform.rotation;
            countComponents[i].transform.localScale = countComponentsExample[i].transform.localScale;
        }
    }
}
