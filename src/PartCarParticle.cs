/*
 * A part variant whose states only switch effects: activating shows particle1, and breaking swaps
 * particle1 for particle2 after a random 1 to 3 seconds. Neither override calls the base, so no
 * hinge, physics or BreakedEvent change happens.
 */
using DG.Tweening;
using UnityEngine;

public class PartCarParticle : PartCarBase
{
    [SerializeField] private GameObject particle1;
    [SerializeField] private GameObject particle2;

    protected override void Activate()
    {
        if (status==StatusPartCar.Activated || status==StatusPartCar.Breaked)
        {
            return;
        }
        
        particle1.SetActive(true);
        
        status = StatusPartCar.Activated;

  
        
    }
    
    protected override void Break()
    {
        
        if (status == StatusPartCar.Breaked)
        {
            return;
        }
        
        DOVirtual.DelayedCall(Random.Range(1f, 3f), () =>
        {
            particle1.SetActive(false);
            particle2.SetActive(true);
        }, true);


        status = StatusPartCar.Breaked; 
        
 
    }
}
