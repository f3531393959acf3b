/*
 * Turns a drag on a joystick image that stays in one place into a direction vector. Start records
 * the handle's resting position and the background's screen position. Each drag measures the
 * pointer's distance from that point, scales it by half the background width, and caps its length
 * at 1. Releasing the pointer zeroes the input and returns the handle to rest.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FixedJoystick : Joystick
{
    [Header("Fixed Joystick")]
    private Vector2 joystickPosition = Vector2.zero;
    public Camera cam;

    private Vector2 handlePositionOrg = Vector2.zero;

    void Start()
    {
        handlePositionOrg = handle.anchoredPosition;
        // The screen point is read only once here, so if the background moves later, drags are
        // still measured from where it started.
        joystickPosition = RectTransformUtility.WorldToScreenPoint(cam, background.position);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        Vector2 direction = eventData.position - joystickPosition;
        // Half the width is the radius. With width 200 and a drag 50 px right, this gives (0.5,0);
        // at 300 px right it gives (1,0).
        inputVector = (direction.magnitude > background.sizeDelta.x / 2f) ? direction.normalized : direction / (background.sizeDelta.x / 2f);

        // With handleLimit 1 the handle reaches the rim at full input. Values above 1 let it
        // travel past the rim.
        handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // A press is treated as a drag, so a tap gives input at once.
        OnDrag(eventData);

    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        inputVector = Vector2.zero;
        handle.anchoredPosition = handlePositionOrg;
    }
}
