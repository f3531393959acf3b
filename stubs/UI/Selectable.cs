// Stands in for UnityEngine.UI's Button, Toggle, ToggleGroup and Slider: clicks and values fire their events; a slider follows a drag.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable() { return interactable && isActiveAndEnabled; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here, whereas Unity's Button reacts only to the left
            // button.
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.toggles.Remove(this);
                m_Group = value;
                // Joining a group while on leaves the group's other toggles on here, whereas
                // Unity's Toggle tells the group, which switches them off.
                OnEnable();
            }
        }

        // Turning one toggle of a group on turns the others off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    foreach (Toggle t in m_Group.toggles.ToArray()) if (t != this) t.isOn = false;
                }
                onValueChanged.Invoke(value);
            }
        }

        void OnEnable()
        {
            if (m_Group != null && isActiveAndEnabled && !m_Group.toggles.Contains(this)) m_Group.toggles.Add(this);
        }

        void OnDisable()
        {
            if (m_Group != null) m_Group.toggles.Remove(this);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsInteractable()) return;
            if (!(m_IsOn && m_Group != null && !m_Group.allowSwitchOff)) isOn = !m_IsOn;
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }

        public float minValue = 0, maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_Value;

        public float value
        {
            get { return m_Value; }
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (m_Value == value) return;
                m_Value = value;
                onValueChanged.Invoke(value);
            }
        }

        // A finger on the handle carries it along the slider's width.
        public void OnDrag(PointerEventData eventData)
        {
            // The value moves by the drag's delta scaled to the slider's width, whereas Unity sets
            // it from where the pointer lies in the slider's area and checks for the left button.
            if (IsInteractable()) value += eventData.delta.x / (((RectTransform)transform).rect.width * transform.lossyScale.x) * (maxValue - minValue);
        }
    }
}
