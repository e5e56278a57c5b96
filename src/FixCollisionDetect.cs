/*
 * Each LateUpdate pins this object back to zero local position and rotation, so its Rigidbody only
 * reports collisions, which it forwards to CollisionEvent; StopFix destroys the Rigidbody.
 */
using System;
using UnityEngine;

public class FixCollisionDetect : MonoBehaviour {
	private Rigidbody rb;
	private Transform myTransform;
	public Action<Collision> CollisionEvent;
	private Vector3 zero = Vector3.zero;

	private void Awake() {
		rb = GetComponent<Rigidbody>();
		myTransform = transform;
	}

	private void LateUpdate() {
		myTransform.localPosition = zero;
		myTransform.localEulerAngles = zero;
	}

	private void OnCollisionEnter(Collision collision) {
		if(CollisionEvent != null) {
			CollisionEvent.Invoke(collision);
		}
	}

	public void StopFix() {
		Destroy(rb);
	}
}
