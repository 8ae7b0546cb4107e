// Stand-in for the CnControls joystick add-on, written for this project: the host holds the stick
// and the scripts read its axes.
namespace CnControls
{
    public static class CnInputManager
    {
        internal static float horizontal, vertical;

        public static float GetAxis(string axisName) => axisName == "Horizontal" ? horizontal : axisName == "Vertical" ? vertical : 0;
    }

    public class SimpleJoystick : UnityEngine.MonoBehaviour
    {
        /// <summary>Holds the stick at x, y, each from -1 to 1.</summary>
        public void Hold(float x, float y)
        {
            CnInputManager.horizontal = x;
            CnInputManager.vertical = y;
        }

        /// <summary>Lets the stick go.</summary>
        public void OnPointerUp(object eventData) => Hold(0, 0);
    }
}
