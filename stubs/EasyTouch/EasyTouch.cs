// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): there is no touch screen, so On_TouchDown fires only when the host or
// a test delivers a touch through RaiseTouchDown.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public bool isOverGui;
        public GameObject pickedUIElement;
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchDownHandler(Gesture gesture);
        public static event TouchDownHandler On_TouchDown;

        // Stand-in only: a finger touching down, as the touch screen would report it.
        public static void RaiseTouchDown(Gesture gesture) { On_TouchDown?.Invoke(gesture); }
    }
}
