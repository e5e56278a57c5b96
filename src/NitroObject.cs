/*
 * Scales a nitro flame and a ConstantForce push by one value: flame colour and start speed lerp
 * between set bounds, and force magnitude runs from 0 to maxPowerNitro along one axis. Awake picks
 * the axis builder, so it must run before SetNitro.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class NitroObject : MonoBehaviour {
	[SerializeField]
	private ParticleSystem fire;
	[SerializeField]
	private ConstantForce forceObject;
	[SerializeField]
	private float minStartSpeed;
	[SerializeField]
	private float maxStartSpeed;
	[SerializeField]
	private Color minColor;
	[SerializeField]
	private Color maxColor;
	[SerializeField]
	private float maxPowerNitro;
	[SerializeField]
	private bool isConstantForce;
	[SerializeField]
	private AxisConstraint axis = AxisConstraint.Z;
	[SerializeField]
	private float axisDirection = 1;
	[Range(0, 1)]
	[SerializeField]
	private float value;
	private Func<float, Vector3> GetNewForce;
	private Rigidbody rb;

	public void Awake() {
		rb = GetComponent<Rigidbody>();
		// Only X, Y and Z get a builder; any other axis gives zero force.
		switch (axis) {
			default:
				GetNewForce = (_) => { return Vector3.zero; };
				break;
			case AxisConstraint.X:
				GetNewForce = GetNewForceX;
				break;
			case AxisConstraint.Y:
				GetNewForce = GetNewForceY;
				break;
			case AxisConstraint.Z:
				GetNewForce = GetNewForceZ;
				break;
		}
	}

	public void SetNitro(float newValue) {
		this.value = newValue;
		var main = fire.main;
		main.startColor = Color.Lerp(minColor, maxColor, value);
		main.startSpeed = Mathf.Lerp(minStartSpeed, maxStartSpeed, value);
		// Lerp clamps value to 0–1. Without isConstantForce each call adds to the force, e.g.
		// maxPowerNitro 100 and value 0.5 add 50 per call; with it, the force is replaced.
		if(!isConstantForce) {
			forceObject.relativeForce += GetNewForce(Mathf.Lerp(0, maxPowerNitro, value));
		} else {
			forceObject.relativeForce = GetNewForce(Mathf.Lerp(0, maxPowerNitro, value));
		}
		// Zero or below clears the whole force, accumulated part included.
		if(newValue <= 0) {
			SetEmptyNitro();
		}
	}

	private void SetEmptyNitro() {
		forceObject.relativeForce = new Vector3(0f, 0f, 0f);
	}

	private Vector3 GetNewForceX(float force) {
		// force is the magnitude; axisDirection sets its sign along the axis.
		return new Vector3(force * axisDirection, 0, 0);
	}
	private Vector3 GetNewForceY(float force) {
		return new Vector3(0, force * axisDirection, 0);
	}
	private Vector3 GetNewForceZ(float force) {
		return new Vector3(0, 0, force * axisDirection);
	}
}
