/*
 * Orbits a pivot from two input axes and moves this object along its local Z from a third. Each
 * LateUpdate it adds the Mouse Y and Mouse X axes to a target Euler angle, clamps only the X tilt,
 * and eases the pivot's rotation toward that target. The local Z follows the DistanceFinger axis,
 * held between minPositionCameraZ and maxPositionCameraZ.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    [SerializeField] private float minX, maxX;                         // Минимальный и максимальный угол поворота камеры по оси X (вверх/вниз)
    [SerializeField] private float minPositionCameraZ, maxPositionCameraZ;
    public Transform CenterCameraRotation;
    [HideInInspector]
    public FollowTransformRotationScript cameraRotationFollow;
    Transform myTransform;

    private Vector3 RotateTo = Vector3.zero;
    private Quaternion m_CameraTargetRot;
    public Transform cameraTransform;

    void Awake()
    {
        myTransform = transform;
        cameraRotationFollow = GetComponent<FollowTransformRotationScript>();

        m_CameraTargetRot = CenterCameraRotation.rotation;
        RotateTo = CenterCameraRotation.eulerAngles;
    }

    /// <summary>
    /// Snaps the pivot onto the follow script's target. It is run from the component's context
    /// menu.
    /// </summary>
    [ContextMenu("Move Center to Default position")]
    void MoveCenterToDefault()
    {
        CenterCameraRotation.position = cameraRotationFollow.TargetTransform.position;
    }

    void LateUpdate()
    {
        RotateTo += new Vector3(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse Y"),
                                     UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X"), 0);
        // Y accumulates without bounds, so horizontal orbit is unlimited, while X is held between
        // minX and maxX.
        RotateTo = ClampXAngle(RotateTo);

        // A Slerp factor of 2 × deltaTime covers that fraction of the remaining angle each frame,
        // about 3% at 60 fps. The approach therefore slows as it nears the target instead of
        // moving at a fixed speed.
        CenterCameraRotation.eulerAngles = Quaternion.Slerp(CenterCameraRotation.rotation, Quaternion.Euler(RotateTo), 2f * Time.deltaTime).eulerAngles;
        myTransform.localPosition = myTransform.localPosition.SetZ(Mathf.Clamp(myTransform.localPosition.z + UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("DistanceFinger"), minPositionCameraZ, maxPositionCameraZ));
    }

    Vector3 ClampXAngle(Vector3 input)
    {
        return new Vector3(Mathf.Clamp(input.x, minX, maxX), input.y, input.z);
    }
}
