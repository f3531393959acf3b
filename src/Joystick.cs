/*
 * Base class for on-screen joysticks, with empty pointer handlers. Subclasses override the
 * handlers to fill inputVector. Horizontal and Vertical expose its axes, which in the shown
 * subclasses stay within -1 to 1 because the vector's length is capped at 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    [Header("Components")]
    public RectTransform background;
    public RectTransform handle;

    [Header("Options")]
    [Range(0, 2)]
    public float handleLimit = 1;

    [HideInInspector]
    public Vector2 inputVector = Vector2.zero;

    public float Horizontal { get { return inputVector.x; } }
    public float Vertical { get { return inputVector.y; } }

    public virtual void OnDrag(PointerEventData eventData)
    {

    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {

    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {

    }
}
