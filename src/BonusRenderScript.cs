/*
 * Forwards Unity's became-visible and became-invisible callbacks to subscribers as true or false;
 * with no subscriber nothing happens.
 */
using System;
using UnityEngine;

public class BonusRenderScript : MonoBehaviour {

	public Action<bool> CameraSeeEvent;

	private void OnBecameVisible() {
		if(CameraSeeEvent != null) {
			CameraSeeEvent.Invoke(true);
		}
	}

	private void OnBecameInvisible() {
		if(CameraSeeEvent != null) {
			CameraSeeEvent.Invoke(false);
		}
	}

}
