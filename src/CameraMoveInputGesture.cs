using UnityEngine;

/// <summary>
/// 景品獲得演出中、カメラを景品に向け、ドラッグで景品の周りを回す
/// Otherwise a horizontal drag turns the camera sphere around the machine.
/// </summary>
public class CameraMoveInputGesture : MonoBehaviour
{
    /// <summary>
    /// The camera that is turned and orbited.
    /// </summary>
    [SerializeField]
    Transform cameraTransform;
    /// <summary>
    /// Degrees turned per pixel dragged.
    /// </summary>
    [SerializeField]
    float rotateSpeed = 0.3f;

    Transform target;
    Vector3 homePosition;
    Quaternion homeRotation;
    GestureInfo gesture = new GestureInfo();
    Vector3 downPosition;

    public void ChangeTarget(GameObject targetObj)
    {
        if (target == null)
        {
            homePosition = cameraTransform.localPosition;
            homeRotation = cameraTransform.localRotation;
        }
        target = targetObj.transform;
        LookAtTarget();
    }

    public void DoneShowPrize()
    {
        target = null;
        cameraTransform.localPosition = homePosition;
        cameraTransform.localRotation = homeRotation;
    }

    void LookAtTarget()
    {
        cameraTransform.rotation = Quaternion.LookRotation(target.position - cameraTransform.position);
    }

    void ReadGesture()
    {
        Vector3 position = Input.mousePosition;
        gesture.IsDown = Input.GetMouseButtonDown(0);
        gesture.IsUp = Input.GetMouseButtonUp(0);
        if (gesture.IsDown)
        {
            downPosition = position;
        }
        gesture.IsDrag = Input.GetMouseButton(0) && !gesture.IsDown;
        gesture.DeltaPosition = gesture.IsDrag ? position - gesture.ScreenPosition : Vector3.zero;
        gesture.DragDistance = position - downPosition;
        gesture.ScreenPosition = position;
        gesture.DeltaTime = Time.unscaledDeltaTime;
    }

    /// <summary>
    /// A horizontal drag turns the camera around the world up axis through the prize, a vertical
    /// drag around the camera's right axis; the camera keeps facing the prize as it moves.
    /// </summary>
    void LateUpdate()
    {
        ReadGesture();
        if (target == null)
        {
            // Outside the reveal, a horizontal drag turns the camera sphere and dismisses the gesture hint.
            if (gesture.IsDrag && gesture.DeltaPosition.x != 0 && CatcherManager.instance)
            {
                Transform sphere = CatcherManager.instance.camSphere.transform;
                sphere.rotation = Quaternion.AngleAxis(gesture.DeltaPosition.x * rotateSpeed, Vector3.up) * sphere.rotation;
                CatcherManager.instance.disableGestureImage();
            }
            return;
        }
        if (gesture.IsDrag)
        {
            Quaternion turn = Quaternion.AngleAxis(gesture.DeltaPosition.x * rotateSpeed, Vector3.up) *
                Quaternion.AngleAxis(-gesture.DeltaPosition.y * rotateSpeed, cameraTransform.right);
            cameraTransform.position = target.position + turn * (cameraTransform.position - target.position);
        }
        LookAtTarget();
    }
}
