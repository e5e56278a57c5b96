/*
 * Switches between a driving camera rig and a flying camera rig. Init links each rig to its watch
 * point and its list of poses, and publishes this instance as current. StartMode then enables one
 * rig, disables the other and points the audio-listener follower at the active one. Init must run
 * before StartMode, because the rigs need their pose lists.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public static CameraController current;

    public CameraScript cameraDriveMode;
    public CameraScript cameraFlyMode;
    public FollowTransformPositionScript AudioListiner;

    public CameraScript GetCameraDriveMode {
        get { return cameraDriveMode; }
    }

    public CameraScript GetCameraFlyMode {
        get { return cameraFlyMode; }
    }

    public void Init (Transform WatchPointDriveMode, Transform[] cameraPositionsDriveMode, Transform WatchPointFlyMode) {
        // current is set here rather than on load, so it stays null until Init runs.
        current = this;
        cameraDriveMode.Init (WatchPointDriveMode, cameraPositionsDriveMode);
        // The fly rig's only pose is its watch point, so stepping it always returns to that pose.
        cameraFlyMode.Init (WatchPointFlyMode, new Transform[] { WatchPointFlyMode });
    }
    public void StartMode (TypeCameraMode mode) {
        switch (mode) {
            case TypeCameraMode.Drive:
                AudioListiner.SetTarget = cameraDriveMode.transform;
                cameraDriveMode.gameObject.SetActive (true);
                cameraFlyMode.gameObject.SetActive (false);
                break;
            case TypeCameraMode.Fly:
                AudioListiner.SetTarget = cameraFlyMode.transform;
                cameraDriveMode.gameObject.SetActive (false);
                cameraFlyMode.gameObject.SetActive (true);
                break;
            default:
                break;
        }
        // This advances the drive rig's pose in both modes, including Fly.
        cameraDriveMode.NextCameraPosition ();
    }
    public void ChangeNextCameraPosition () {
        cameraDriveMode.NextCameraPosition ();
    }
}
