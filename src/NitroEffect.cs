/*
 * Maps a nitro amount onto the drive camera's field of view and onto two UI bars, each sized to
 * half the parent's width and shifted in opposite directions.
 */
using UnityEngine;

public class NitroEffect : MonoBehaviour {
	[SerializeField]
	private RectTransform ParentRect;
	[SerializeField]
	private RectTransform left;
	[SerializeField]
	private RectTransform right;
	private float _distance;
	private float ammountNitro;

	private void Awake() {
		_distance = ParentRect.rect.width / 2f;
		left.sizeDelta = left.sizeDelta.SetX(_distance);
		right.sizeDelta = right.sizeDelta.SetX(_distance);
	}

	public void SetNitroEffect(float ammount) {
		// E.g. parent width 400 and amount 0.5 give field of view 85, left at x 100 and right at x
		// −100.
		CameraController.current.cameraDriveMode.GetCamera.fieldOfView = 80 + 10 * ammount;
		left.anchoredPosition = left.anchoredPosition.SetX(_distance * ammount);
		right.anchoredPosition = right.anchoredPosition.SetX(-_distance * ammount);
	}
}
