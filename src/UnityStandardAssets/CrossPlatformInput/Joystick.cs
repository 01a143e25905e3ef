using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>
    /// On-screen stick. Dragging moves the handle up to MovementRange from its rest position, and
    /// GetAxis returns the resulting values.
    /// </summary>
    public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        public enum AxisOption
        {
            // Options for which axes to use
            Both, // Use both
            OnlyHorizontal, // Only horizontal
            OnlyVertical // Only vertical
        }

        public int MovementRange = 100;
        public AxisOption axesToUse; // The options for the axes that the still will use
        public string horizontalAxisName = "Horizontal"; // The name given to the horizontal axis for the cross platform input
        public string verticalAxisName = "Vertical"; // The name given to the vertical axis for the cross platform input

        Vector3 m_StartPos;
        bool m_UseX; // Toggle for using the x axis
        bool m_UseY; // Toggle for using the Y axis
        CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
        CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input

        private bool AxisSet;
       
        private float xValue;
        private float yValue;

        void OnEnable() {
            // The axes are created on the first enable only, not on each re-enable.
            if(!AxisSet)
                CreateVirtualAxes();
        }

        void Start()
        {
            // The rest position is taken in Start, and every drag and Reset is measured from it.
            m_StartPos = transform.position;
        }

        void UpdateVirtualAxes(Vector3 value)
        {
            // Turns the handle offset into a value per axis, with right and up positive. For
            // example, with range 100, a handle 50 px right gives xValue 0.5.
            var delta = m_StartPos - value;
            delta.y = -delta.y;
            delta /= MovementRange;
            if (m_UseX)
            {
                xValue = -delta.x;
            }

            if (m_UseY)
            {
                yValue =  delta.y;
            }
        }

        /// <summary>
        /// Returns the last computed values, which hold until the next drag or release.
        /// </summary>
        public void GetAxis(out float x, out float y) {
            x = xValue;
            y = yValue;
        }

        void CreateVirtualAxes()
        {
            // set axes to use
            m_UseX = (axesToUse == AxisOption.Both || (axesToUse == AxisOption.OnlyHorizontal));
            m_UseY = (axesToUse == AxisOption.Both || (axesToUse == AxisOption.OnlyVertical));

            // create new axes based on input axes
            if (m_UseX)
            {
                m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
            }
            if (m_UseY)
            {
                m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
            }
            AxisSet = true;
        }

        public void OnDrag(PointerEventData data)
        {
            // Drags with no touch, such as the mouse in the editor, are ignored.
            if (Input.touchCount == 0)
                return;
            Vector3 newPos = Vector3.zero;

            if (m_UseX)
            {
                float delta = data.position.x - m_StartPos.x;
                newPos.x = delta;
            }

            if (m_UseY)
            {
                float delta = data.position.y - m_StartPos.y;
                newPos.y = delta;
            }
            // ClampMagnitude limits the offset to a circle. For example, an offset of (100, 100)
            // with range 100 becomes about (71, 71).
            transform.position = Vector3.ClampMagnitude(newPos, MovementRange) + m_StartPos;
            UpdateVirtualAxes(transform.position);
        }

        /// <summary>
        /// Runs on release or ForceQuit; the handle returns and both axes read 0.
        /// </summary>
        private void Reset() {
            transform.position = m_StartPos;
            UpdateVirtualAxes(m_StartPos);
        }

        public void OnPointerUp(PointerEventData data)
        {
            Reset();
        }

        public void ForceQuit() {
            Reset();
        }

        public void OnPointerDown(PointerEventData data) { }
    }
}
