/*
 * Sizes and places one arena wall around the camera's view, chosen by sideIndex: 0 left, 1 right,
 * 2 top, 3 bottom. sideOptions lists the matching names in that order.
 */
using UnityEngine;

public class ArenaWall : MonoBehaviour
{
    public string[] sideOptions = { "Left", "Right", "Top", "Bottom" };
    public int sideIndex;
    private Vector2 arenaSize;

	void Awake ()
    {
        Vector3 scrSize = new Vector3(Screen.width, Screen.height, 0);
        // Top-right screen corner in world units; for a camera centred on the origin these are the
        // half-width and half-height of the view, about 8.9 and 5 for a 16:9 view of size 5.
        arenaSize = Camera.main.ScreenToWorldPoint(scrSize);
    }

    void Start ()
    {
        SetWalls();
	}

    // Set the walls to the defined sides
    void SetWalls()
    {
        switch (sideIndex)
        {
            case 0: // Left
                transform.localScale = new Vector3(1, arenaSize.y * 2, 1);
                // Walls are one unit thick, so moving the centre 0.5 past the edge puts the inner
                // face on the screen border. The y scale of twice the half-height spans the whole
                // side.
                transform.position = new Vector3((arenaSize.x + 0.5f) * -1, 0, 0);
                break;
            case 1: // Right
                transform.localScale = new Vector3(1, arenaSize.y * 2, 1);
                transform.position = new Vector3(arenaSize.x + 0.5f, 0, 0);
                break;
            case 2: // Top
                transform.localScale = new Vector3(arenaSize.x * 2, 1, 1);
                transform.position = new Vector3(0, arenaSize.y + 0.5f, 0);
                break;
            case 3: // Bottom
                transform.localScale = new Vector3(arenaSize.x * 2, 1, 1);
                transform.position = new Vector3(0, (arenaSize.y + 0.5f) * -1, 0);
                break;

            // Any other index leaves the transform as placed in the scene.
            default:
                break;
        }
    }
}
