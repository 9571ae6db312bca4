/*
 * Defines the hit payload sent between objects and a bullet moving along its local x axis. On
 * contact it sends Hit with its damage and shooter to what it struck; when struck itself it is
 * destroyed and leaves a small explosion.
 */
using UnityEngine;

public class HitInfo {
	public GameObject player;
	public int damage = 1;
}

public class Bullet : MonoBehaviour {

	public GameObject player;
	public GameObject explosionPrefab;

	public float speed = 10.0f;
	public int damage = 1;
	public float explosionSize = 0.25f;

	void Update () {
		Move();
	}

	private void Move() {
		transform.Translate(new Vector2(speed * Time.deltaTime, 0));
	}

	private void Hit(HitInfo infos) {
		Destroy(gameObject);

		GameObject obj = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
		obj.GetComponent<Explosion>().SetSize(explosionSize);
	}

	private void OnCollisionEnter2D(Collision2D collision) {
		HitInfo hitInfo = new HitInfo ();
		hitInfo.damage = damage;
		hitInfo.player = player;
		// Without DontRequireReceiver, a target with no Hit method makes Unity log an error.
		collision.collider.gameObject.SendMessage("Hit", hitInfo);
	}

	private void AddScore(int value) {
		if (player != null) {
			player.SendMessage("AddScore", value);
		}
	}

}
