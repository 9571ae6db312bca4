/*
 * Cross-fades a cycle of UISprite backgrounds. Each frame the active sprite loses speed from its
 * alpha and the next one gains it. When the active alpha drops below zero, both indices move
 * forward. The step is per frame, not per second, so at 0.05 a fade takes about 20 frames and runs
 * faster at higher frame rates.
 */
using UnityEngine;

public class WaterBackground : MonoBehaviour
{
    public GameObject[] backgrounds;
    int activeID = 0;
    int nextID = 1;
    public float speed = 0.05f;

    void Start ()
    {
	
	}
	
	void Update ()
    {
        UISprite current = backgrounds[activeID].GetComponent<UISprite>();
        UISprite next = backgrounds[nextID].GetComponent<UISprite>();

        // Colour is forced to white, and only alpha changes.
        current.color = new Color(1, 1, 1, current.color.a - speed);
        next.color = new Color(1, 1, 1, next.color.a + speed);

        if(current.color.a < 0)
        {
            // Moves activeID to the following sprite and nextID to the one after it, wrapping
            // nextID to 0 past the end.
            if(activeID + 1 < backgrounds.Length)
            {
                activeID++;
                if (nextID + 1 < backgrounds.Length)
                    nextID++;
                else
                    nextID = 0;
            }
            else
            {
                activeID = 0;
                nextID++;
            }
        }
	}

    
}
