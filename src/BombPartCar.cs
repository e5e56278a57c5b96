/*
 * Car part that detonates its bomb once, when the game controller reports the car beaten in the
 * end block, swapping the bomb model for the explosion object.
 */
using UnityEngine;

public class BombPartCar : PartCarBase {
	[SerializeField]
	private Transform ExplosionPosition;
	[SerializeField]
	private GameObject Bomb;
	[SerializeField]
	private GameObject Explosion;
	[SerializeField]
	private SoundName ExplosionSound;
	
	private void Start() {
		GameController.current.CarBeatedInEndBlockEvent += StartExplosion;
	}

	protected override void Activate() {
		base.Activate();
	}

	protected override void Break() {
		if(status == StatusPartCar.Breaked) {
			return;
		}
		status = StatusPartCar.Breaked;
	}

	private void StartExplosion() {
		// Unsubscribing first keeps the blast one-shot if the event fires again.
		GameController.current.CarBeatedInEndBlockEvent -= StartExplosion;
		MineScript.ExlosionMethod(transform, Bomb.transform.position, 350000f, 100f, ExplosionSound, 3, true);
		Bomb.SetActive(false);
		Explosion.SetActive(true);
	}

}
