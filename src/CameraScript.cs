/*
 * Moves a camera to one of a list of local poses and sets how fast its follower tracks a target.
 * NextCameraPosition cycles through the poses, ResetState re-applies the last one, and FixedUpdate
 * ties follow speed to the index.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

    [SerializeField] private Camera camera;
    [SerializeField] private FollowTransformPositionScript followComponent;

    private Transform[] positions;
    private int indexNowCamera;

    public void Init (Transform TargetFollow, Transform[] cameraPositions) {
        followComponent.TargetTransform = TargetFollow;
        positions = cameraPositions;
    }

    public Camera GetCamera {
        get { return camera; }
    }

    public void NextCameraPosition () {
        // Init must supply positions first. The index wraps before use, so with 3 poses successive
        // calls pick 0, 1, 2, 0.
        indexNowCamera = indexNowCamera % positions.Length;

        camera.transform.localPosition = positions[indexNowCamera].localPosition;
        camera.transform.localRotation = positions[indexNowCamera].localRotation;

        followComponent.Speed = indexNowCamera == 0 ? 0 : 0.5f;
        indexNowCamera++;
    }

    public void ResetState () {
        // indexNowCamera is one past the last applied pose. At 0 this wraps to the last pose.
        int indexCheck = indexNowCamera - 1;
        if (indexCheck < 0)
            indexCheck = positions.Length - 1;

        camera.transform.localPosition = positions[indexCheck].localPosition;
        camera.transform.localRotation = positions[indexCheck].localRotation;
        followComponent.Speed = 0;
    }

    public void FixedUpdate () {
        // This runs each physics step and overrides the other speeds: 0 while the index is 0 or 1,
        // otherwise 0.5.
        followComponent.Speed = indexNowCamera - 1 <= 0 ? 0 : 0.5f;
    }
}
