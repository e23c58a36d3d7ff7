// A stand-in for Unity's UI, TextMeshPro, event system and Input System packages, not the packages
// themselves: the members that the project's scripts call. The host plays the input module's part.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }
}

namespace TMPro
{
    using UnityEngine;

    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IMoveHandler : IEventSystemHandler
    {
        void OnMove(AxisEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down,
        None
    }

    public class BaseEventData
    {
        public GameObject selectedObject;

        public BaseEventData(EventSystem eventSystem)
        {
        }

        public void Reset()
        {
        }
    }

    public class AxisEventData : BaseEventData
    {
        public Vector2 moveVector;
        public MoveDirection moveDir;

        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    /// <summary>
    /// Keeps the selected object and sends it OnSelect and OnDeselect.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject)
            {
                return;
            }
            var data = new BaseEventData(this);
            ExecuteEvents.Execute(currentSelectedGameObject, data, ExecuteEvents.deselectHandler);
            currentSelectedGameObject = selected;
            ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }

        private void OnEnable()
        {
            current = this;
        }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);

        public static readonly EventFunction<IMoveHandler> moveHandler = (h, d) => h.OnMove((AxisEventData)d);
        public static readonly EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);
        public static readonly EventFunction<ISelectHandler> selectHandler = (h, d) => h.OnSelect(d);
        public static readonly EventFunction<IDeselectHandler> deselectHandler = (h, d) => h.OnDeselect(d);

        /// <summary>
        /// Sends the event to each active handler on the target; false when there is none.
        /// </summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> function) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            var handled = false;
            foreach (var component in new List<Component>(target.components))
            {
                if (component is T handler && (!(component is Behaviour behaviour) || behaviour.enabled))
                {
                    function(handler, eventData);
                    handled = true;
                }
            }
            return handled;
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public struct CallbackContext
        {
            private readonly object _value;

            public CallbackContext(bool performed, object value)
            {
                this.performed = performed;
                _value = value;
            }

            public bool performed { get; }

            public TValue ReadValue<TValue>() where TValue : struct
            {
                // A value of another type gives the type's default here; Unity throws when the
                // requested type does not match the control's.
                return _value is TValue value ? value : default(TValue);
            }
        }
    }

    public class InputDevice
    {
    }

    public enum InputDeviceChange
    {
        Added,
        Removed
    }

    public class Gamepad : InputDevice
    {
        public static Gamepad current { get; internal set; }
    }

    public class KeyControl
    {
        /// <summary>
        /// Always false here, so no key ever reads as pressed; Unity's reports a press made during
        /// the current frame.
        /// </summary>
        public bool wasPressedThisFrame { get { return false; } }
    }

    public class Keyboard : InputDevice
    {
        /// <summary>
        /// A keyboard is always present here; Unity's current is null until a keyboard has been
        /// added.
        /// </summary>
        public static Keyboard current { get; } = new Keyboard();

        public KeyControl escapeKey { get; } = new KeyControl();
    }

    public class TouchControl
    {
        public bool isInProgress { get { return false; } }
    }

    /// <summary>
    /// No touch screen is attached here, so current stays null.
    /// </summary>
    public class Touchscreen : InputDevice
    {
        public static Touchscreen current { get { return null; } }

        public TouchControl primaryTouch { get; } = new TouchControl();
    }

    public static class InputSystem
    {
        public static event Action<InputDevice, InputDeviceChange> onDeviceChange;

        public static TDevice AddDevice<TDevice>() where TDevice : InputDevice, new()
        {
            var device = new TDevice();
            if (device is Gamepad gamepad)
            {
                Gamepad.current = gamepad;
            }
            onDeviceChange?.Invoke(device, InputDeviceChange.Added);
            return device;
        }

        public static void RemoveDevice(InputDevice device)
        {
            if (device == Gamepad.current)
            {
                Gamepad.current = null;
            }
            onDeviceChange?.Invoke(device, InputDeviceChange.Removed);
        }
    }
}
