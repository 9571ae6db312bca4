/*
 * Spawns one dragon shadow when the shot lands or leaves view. A collision makes the struck object
 * the focus with the shooter as owner; leaving view makes the shooter the focus and the other
 * player the owner. No new shadow appears while an object named "Shadow" exists.
 */
using UnityEngine;

public class ShadowBullet : MonoBehaviour {

	public GameObject explosionPrefab;
	public GameObject player;

	public float speed = 10.0f;
	public float explosionSize = 0.3f;

	private GameObject[] players;

	void Awake() {
		players = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManifest>().players;
	}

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
		SpawnShadow(collision.collider.gameObject, player);
	}

	private void OnBecameInvisible() {
		// Picks whichever of the first two players is not the shooter.
		GameObject ally = (players[0] == player) ? players[1] : players[0];
		SpawnShadow(player, ally);
	}

	private void SpawnShadow(GameObject target, GameObject ally) {
		if (!GameObject.Find("Shadow")) {
			GameObject objTemplate = target.GetComponent<PlayerManifest>().shadowPrefab;
			GameObject obj = Instantiate(objTemplate, Vector3.zero, objTemplate.transform.localRotation) as GameObject;
			obj.name = "Shadow";
			obj.GetComponent<DragonShadow>().Focus = target;
			obj.GetComponent<DragonShadow>().Owner = ally;
		}
	}
}
