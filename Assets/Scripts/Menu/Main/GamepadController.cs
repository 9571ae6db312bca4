/*
 * Loads the "Menu" scene whenever fewer joysticks are reported than were present at Start, so
 * losing a pad mid-game ends the match.
 */
using UnityEngine;
using XInputDotNetPure;

public class GamepadController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        nbConnected = Input.GetJoystickNames().Length;       
    }

    float nbConnected;

    void Update()
    {
        if (Input.GetJoystickNames().Length < nbConnected)
        {
            Application.LoadLevel("Menu");
        }
    }
}
