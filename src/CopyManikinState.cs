/*
 * Copies a template's pose onto this object. Each ManikinHitDetecter under this transform is
 * paired with the one at the same index under Example. World position, rotation and local scale
 * are copied to both the detector's parent and the detector itself.
 */
using UnityEngine;
public class CopyManikinState : CopyObjects
{
    public override void Copy()
    {
        var hitDetecters = transform.GetComponentsInChildren<ManikinHitDetecter>();
        var hitDetectersExample = Example.GetComponentsInChildren<ManikinHitDetecter>();
        // Parts are paired only by index, so when the counts differ it logs an error and copies
        // nothing.
        if (hitDetectersExample.Length != hitDetecters.Length)
        {
            Debug.LogError("Не совпадение количества частей");
            return;
        }
        for (int i = 0; i < hitDetectersExample.Length; i++)
        {
            // The parent is written first because moving it also moves the detector. The
            // detector's own world values are then written over the result.
            hitDetecters[i].transform.parent.position = hitDetectersExample[i].transform.parent.position;
            hitDetecters[i].transform.parent.rotation = hitDetectersExample[i].transform.parent.rotation;
            hitDetecters[i].transform.parent.localScale = hitDetectersExample[i].transform.parent.localScale;

            hitDetecters[i].transform.position = hitDetectersExample[i].transform.position;
            hitDetecters[i].transform.rotation = hitDetectersExample[i].transform.rotation;
            hitDetecters[i].transform.localScale = hitDetectersExample[i].transform.localScale;
        }
    }
}
