/*
 * Runs the main menu: fixes the window at 1280×720, shows for each of the two player slots whether
 * a joystick is present, and loads the "Main" scene when either player presses Start while at
 * least two joysticks are reported.
 */
using UnityEngine;
using XInputDotNetPure;

public class MainMenuController : MonoBehaviour
{
    public GameObject[] connectedStates;
    public GameObject[] nonConnectedStates;
    public GameObject startButton;

    int nbConnected = 0;

	void Start ()
    {
        Screen.SetResolution(1280, 720, false);   
	}
	
	void Update ()
    {
        UpdateGUI();
        CheckIfStart();
	}

    void UpdateGUI()
    {
        // Display lines
        nbConnected = Input.GetJoystickNames().Length;
        // Slot i counts as connected when more than i joysticks are reported; with one pad, slot 0
        // shows connected and slot 1 doesn't. Both arrays need at least two entries.
        for (int i = 0; i < 2; i++)
        {
            if (i < nbConnected)
            {
                connectedStates[i].SetActive(true);
                nonConnectedStates[i].SetActive(false);
            }
            else
            {
                connectedStates[i].SetActive(false);
                nonConnectedStates[i].SetActive(true);
            }
        }

        // Display start option
        if (nbConnected >= 2)
            startButton.SetActive(true);
        else
            startButton.SetActive(false);
    }

    void CheckIfStart()
    {
        if (Input.GetButtonDown("1_Start") || Input.GetButtonDown("2_Start"))
        {
            // nbConnected is the count UpdateGUI computed earlier in this same frame.
            if (nbConnected >= 2)
            {
                Application.LoadLevel("Main");
            }
        }
    }
}
