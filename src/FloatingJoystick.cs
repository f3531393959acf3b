/*
 * Makes a joystick that is hidden until the player touches the screen, then appears centred where
 * the press happened. The press point becomes the centre for later drags, and input is that offset
 * scaled by half the background width, capped at length 1. Releasing the pointer hides the
 * joystick and zeroes the input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : Joystick
{
    private Vector2 joystickCenter = Vector2.zero;


    void Start()
    {
        background.gameObject.SetActive(false);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        Vector2 direction = eventData.position - joystickCenter;
        // Same mapping as the fixed joystick: width 200 and a 50 px offset give 0.5 on that axis.
        inputVector = ( direction.magnitude > background.sizeDelta.x / 2f ) ? direction.normalized : direction / ( background.sizeDelta.x / 2f );

        handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        background.gameObject.SetActive(true);
        background.position = eventData.position;
        // The handle is re-centred here rather than on release, so it never shows a leftover
        // offset when it reappears.
        handle.anchoredPosition = Vector2.zero;
        joystickCenter = eventData.position;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        background.gameObject.SetActive(false);

        inputVector = Vector2.zero;
    }
}
