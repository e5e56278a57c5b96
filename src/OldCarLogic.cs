/*
 * Drives a four-wheel car through Wheel components: Init must run first, caching the Rigidbody,
 * initialising the wheels and building the sets that receive torque, that steer, and all four. Gas
 * and steer inputs scale maxTorque and maxSteerAngle across those sets, and SetNitro multiplies
 * the body's velocity by a small factor each call.
 */
using UnityEngine;

public class OldCarLogic : MonoBehaviour, ICarLogic {
	private Wheel[] wheels;
	private Wheel[] rotateWheels;
	private Wheel[] allwheels;
	[Header("Тип привода")]
	[SerializeField]
	private TypePrivod typePrivod;
	[Header("Какие колеса поворачиваются")]
	[SerializeField]
	private TypePrivod typeRotateWheels;
	[Header("Передние колеса")]
	[SerializeField]
	private Wheel forwardLeftWheel;
	[SerializeField]
	private Wheel forwardRighttWheel;
	[Header("Задние колеса")]
	[SerializeField]
	private Wheel backLeftWheel;
	[SerializeField]
	private Wheel backRighttWheel;
	[Header("Сопротивление")]
	[SerializeField]
	private Vector3 Drag;
	[Header("Базовые параметры авто")]
	[SerializeField]
	private float mulBoost = 5f;
	[SerializeField]
	private float maxSteerAngle = 25f;
	private float maxTorque;
	private Rigidbody rb;

	public void Init() {
		rb = GetComponent<Rigidbody>();
		InitAllWheels();

		wheels = GetPrivodWheels(typePrivod);
		rotateWheels = GetPrivodWheels(typeRotateWheels);

		allwheels = GetPrivodWheels(TypePrivod.Full);
	}

	public void SetMaxMobility(float mobility) {
		for(int i = 0; i < allwheels.Length; i++) {
			// Mobility 0–100 maps to 1–10, e.g. mobility 50 gives 5.5.
			allwheels[i].SetMoility((mobility / 100f * 9f + 1));
		}
	}

	public void SetMaxTorque(float torque) {
		// Torque 2 with mulBoost 5 gives maxTorque 1000.
		maxTorque = torque * mulBoost * 100f;
	}

	public void SetGas(float gas) {
		for(int i = 0; i < wheels.Length; i++) {
			// Gas acts as a multiplier: gas 0.5 with maxTorque 1000 gives each driven wheel 500.
			wheels[i].motorTorque = maxTorque * gas;
		}
	}

	public void SetSteerAngle(float angle) {
		for(int i = 0; i < rotateWheels.Length; i++) {
			rotateWheels[i].steerAngle = maxSteerAngle * angle;
		}
	}

	public void SetNitro() {
		// The factor compounds per call: 100 calls raise speed by about 35%.
		rb.velocity *= 1.003f;
	}

	private void InitAllWheels() {
		forwardLeftWheel.Init();
		forwardRighttWheel.Init();
		backLeftWheel.Init();
		backRighttWheel.Init();
	}

	private Wheel[] GetPrivodWheels(TypePrivod value) {
		// Values outside the three listed cases return null.
		Wheel[] selectedWheels = null;
		switch(value) {
			case TypePrivod.Forward:
				selectedWheels = new Wheel[] { forwardLeftWheel, forwardRighttWheel };
				break;
			case TypePrivod.Back:
				selectedWheels = new Wheel[] { backLeftWheel, backRighttWheel };
				break;
			case TypePrivod.Full:
				selectedWheels = new Wheel[] { forwardLeftWheel, forwardRighttWheel, backLeftWheel, backRighttWheel };
				break;
		}
		return selectedWheels;
	}

	public enum TypePrivod {
		Forward,
		Back,
		Full
	}
}
