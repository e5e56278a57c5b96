/*
 * Turns pointer drags on this UI Image and two-finger pinches into three CrossPlatformInputManager
 * virtual axes. A pointer press records in shared static state which controller owns the drag.
 * Update then writes the owner's screen-normalised pointer movement to the horizontal and vertical
 * axes, or writes the pinch change to the distance axis. The axes are registered or reused on
 * enable and removed on disable. After more than a second without any drag, a constant horizontal
 * value from SpeedAutoDrag is fed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

[RequireComponent(typeof(Image))]
public class SwipeController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
  public bool IsActionObject;
  [SerializeField]
  private string horizontalAxisName = "Mouse X";
  [SerializeField]
  private string verticalAxisName = "Mouse Y";
  [SerializeField]
  private string distanceFingerAxisName = "DistanceFinger";

  private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;
  private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;
  private CrossPlatformInputManager.VirtualAxis m_DistanceFingerAxis;

  private Vector2 EventDataLastPosition = Vector2.zero;
  /// <summary>
  /// Static fields are shared by every SwipeController, and only the instance whose ID matches
  /// DraggedIdSwipeObject feeds its drag; -1 means no owner.
  /// </summary>
  private static bool IsDrag;

  private static int DraggedIdSwipeObject;

  private int EventDataID;


  [SerializeField]
  private float SpeedAutoDrag;

  private float timer;

  private void Awake() {
    // With timer at -10, unscaled time minus timer already exceeds 1, so the idle value applies
    // from the first frame.
    timer = -10;
  }

  private void OnEnable() {
    CreateVirtualAxis();
  }

  private void CreateVirtualAxis() {
    // An axis that already exists is reused, so controllers with the same names write to one axis
    // object.
    if (!CrossPlatformInputManager.AxisExists(horizontalAxisName)) {
      m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
      CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
    } else {
      m_HorizontalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(horizontalAxisName);
    }

    if (!CrossPlatformInputManager.AxisExists(verticalAxisName)) {
      m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
      CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
    } else {
      m_VerticalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(verticalAxisName);
    }

    if (!CrossPlatformInputManager.AxisExists(distanceFingerAxisName)) {
      m_DistanceFingerAxis = new CrossPlatformInputManager.VirtualAxis(distanceFingerAxisName);
      CrossPlatformInputManager.RegisterVirtualAxis(m_DistanceFingerAxis);
    } else {
      m_DistanceFingerAxis = CrossPlatformInputManager.VirtualAxisReference(distanceFingerAxisName);
    }
  }

  public void OnPointerDown(PointerEventData eventData) {
    // A second finger landing ends the drag so the pinch is not read as a swipe.
    if (Input.touchCount == 2) {
      OnPointerUp(eventData);
      return;
    }
    IsDrag = true;
    DraggedIdSwipeObject = this.gameObject.GetInstanceID();
    EventDataID = eventData.pointerId;
    // The pointer's own position: pointer ids are no touch slots (the mouse's is -1).
    EventDataLastPosition = eventData.position;
  }

  public void OnPointerUp(PointerEventData eventData) {
    // Releasing on any controller clears the shared drag for all of them.
    IsDrag = false;
    DraggedIdSwipeObject = -1;
  }

  private void Update() {
    if (Input.touchCount == 2) {
      UpdateDistanceFingers();
    } else {
      UpdateDrag();
      // Outside a pinch the distance axis is held at 0.
      UpdateDistanceFinger(0);
    }
  }

  private void UpdateDistanceFingers() {
    Touch touchZero = Input.GetTouch(0);
    Touch touchOne = Input.GetTouch(1);
    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

    // The value is positive when the fingers close: a gap going from 200 to 180 gives 20, and 2 on
    // the axis.
    UpdateDistanceFinger(prevTouchDeltaMag - touchDeltaMag);
  }

  private void UpdateDrag() {
    if (!IsDrag) {
      UpdateVirtualAxis(Vector2.zero);
      UpdateTimer();
      return;
    }
    // Refreshed every frame while any drag is active, so the idle value waits one second after
    // release.
    timer = Time.unscaledTime;
    // Non-owners leave their axes untouched this frame.
    if (DraggedIdSwipeObject != this.gameObject.GetInstanceID()) return;

    // With one finger down (two make a pinch) the mouse position follows that touch.
    var delta = ((Vector2)Input.mousePosition - EventDataLastPosition);

    // After dividing by the screen size, a full-width move gives 1.
    delta.x = delta.x / Screen.width;
    delta.y = delta.y / Screen.height;
    EventDataLastPosition = Input.mousePosition;
    UpdateVirtualAxis(delta);
  }

  private void UpdateVirtualAxis(Vector2 delta) {
    // For delta (0.1, 0): times 6 gives 0.6, which is under the 2.5 cap, times 17 gives 10.2, and
    // the horizontal axis gets 13.77. Scaled magnitudes below 0.002 become zero.
    delta *= 6f;

    if (delta.magnitude > 2.5f) {
      delta = delta.normalized * 2.5f;
    }
    if (delta.magnitude < 0.002f) {
      delta = new Vector3(0, 0, 0);
    }
    delta = delta * 17;
    m_HorizontalVirtualAxis.Update(delta.x * 1.35f);
    m_VerticalVirtualAxis.Update(delta.y);
  }

  private void UpdateDistanceFinger(float distance) {
    m_DistanceFingerAxis.Update(distance * 0.1f);
  }

  void OnDisable() {
    // Axes are removed by name whether this instance registered or reused them.
    if (CrossPlatformInputManager.AxisExists(horizontalAxisName))
      CrossPlatformInputManager.UnRegisterVirtualAxis(horizontalAxisName);

    if (CrossPlatformInputManager.AxisExists(verticalAxisName))
      CrossPlatformInputManager.UnRegisterVirtualAxis(verticalAxisName);

    if (CrossPlatformInputManager.AxisExists(distanceFingerAxisName))
      CrossPlatformInputManager.UnRegisterVirtualAxis(distanceFingerAxisName);
  }

  void UpdateTimer() {
    if (Time.unscaledTime - timer > 1) {
      // With SpeedAutoDrag 50 the input is -0.005, which gives about -0.69 on the horizontal axis.
      UpdateVirtualAxis(new Vector2(-SpeedAutoDrag / 10000, 0));
    }
  }
}
