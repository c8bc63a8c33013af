using UnityEngine;
using HedgehogTeam.EasyTouch;

public class ButtonAttack : MonoBehaviour
{

    public UIGamePlayController _Input;

    public PlayerControl _Player;

    
    // Start is called before the first frame update
    void Start()
    {
        _Player = _Input._Player;
    }

    void OnEnable()
    {
        EasyTouch.On_TouchDown += On_TouchDown;
    }
    /// <summary>
    /// Unsubscribes when disabled (and so before destroy); a disabled button reacts to no touch.
    /// </summary>
    void OnDisable()
    {
        EasyTouch.On_TouchDown -= On_TouchDown;
    }
    void On_TouchDown(Gesture gesture)
    {
        if (gesture.isOverGui)
        {
            // Reacts only when the touch lands on this button or one of its children.
            if(gesture.pickedUIElement == gameObject || gesture.pickedUIElement.transform.IsChildOf(transform))
            {
                if (_Player.isPlayer)
                {
                    _Player.PlayerAttack();
                    _Player.isButtonDown = true;
                }
            }
        }
    }

    public void ButtonUp()
    {
        _Player.isButtonDown = false;
        // In tutorial step 0, releasing the button skips the remaining part-1 counter and moves on
        // to step 1_2.
        if (TutorialIndex.Instance.TutIndex == 0 && _Input.countTut1 < 7)
        {
            _Input.countTut1 = 7;
            _Input.Tut1_2();
        }
    }

}
