/*
 * Reads input axes prefixed with the PlayerManifest ID, turning the player toward the right stick
 * every frame and moving it by the left stick in physics steps while feeding the Animator's speed
 * parameter.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public float speed = 10.0f;
	private Rigidbody2D body;
	private int ID;

	void Start() {
		ID = GetComponent<PlayerManifest>().ID;
	}
	
	void Update () {
		Rotate();
	}

	void FixedUpdate() {
		Move();
	}

	void Rotate() {
		// A centered right stick keeps the last facing.
		if ((Input.GetAxis(ID + "_Right Analog X") != 0) || (Input.GetAxis(ID + "_Right Analog Y") != 0)) {
			float angle = Mathf.Atan2(Input.GetAxis(ID + "_Right Analog Y"), Input.GetAxis(ID + "_Right Analog X")) * -1;
			transform.localEulerAngles = new Vector3(0, 0, angle * Mathf.Rad2Deg);
		}
	}

	void Move() {
		Vector2 input = new Vector2(Input.GetAxis(ID + "_Left Analog X"), Input.GetAxis(ID + "_Left Analog Y"));
		Vector2 velocity = new Vector2(input.x * speed * Time.deltaTime, input.y * speed * Time.deltaTime);

		transform.Translate (velocity);
		GetComponent<Animator>().SetFloat("speed", Mathf.Abs(velocity.x) + Mathf.Abs(velocity.y));
	}

}
