/*
 * Handles a player's damage, death and respawn. Hit arrives by SendMessage; while shielded no
 * damage is taken, and at zero HP it spawns an explosion, hides and disables the player, rumbles
 * both gamepads for a second, and moves up to 100 points to the shooter or the enemy score.
 * Respawn three seconds later restores HP at the death position with a fresh three-second shield.
 */
using UnityEngine;

public class PlayerCollisions : MonoBehaviour {

	public GameObject explosionPrefab;
	public float explosionSize = 2.0f;

	public AudioSource explosionSound;
	public AudioSource laughSound;

	private bool shielded;

	private PlayerManifest manifest;
	private GameManifest gameController;

	private XInputDotNetPure.PlayerIndex pIndex;

	private Vector3 deathPos;

	void Awake () {
		manifest = gameObject.GetComponent<PlayerManifest>();
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManifest>();
	}
	
	void Start () {
		manifest.HP = manifest.startHP;

		gameObject.GetComponent<Animator>().SetBool("shielded", true);
		shielded = true;
		Invoke("Unshield", 3.0f); // Based on animation lenght
	}

	private void Hit(HitInfo infos) {
		// Ignoring hits while dead means the death effects and score loss happen once per life.
		if (IsDead()) {
			return;
		}
		if (!shielded) {
			manifest.HP -= infos.damage;
		}

		if (IsDead()) {

			GameObject exp = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
			exp.GetComponent<Explosion>().SetSize(explosionSize);

			explosionSound.Play();
			laughSound.Play();

			Die();
			Invoke("Respawn", 3.0f);

			// Vibration
			XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0.8f, 0.8f);
			XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.Two, 0.8f, 0.8f);
			Invoke("StopVibration", 1.0f);


			// Example: a score of 250 loses 100; a score of 40 loses 40.
			int nbPointsRemoved = (manifest.Score >= 100 ? 100 : manifest.Score);
			manifest.RemoveScore(nbPointsRemoved);

			if (infos.player != null) {
				infos.player.SendMessage("AddScore", nbPointsRemoved);
			} else {
				gameController.EnemyScore += nbPointsRemoved;
			}
		}
	}

	private void Respawn() {
		manifest.HP = manifest.startHP;

		GetComponent<PlayerMovement>().enabled = true;
		GetComponent<PlayerShoot>().enabled = true;
		transform.position = deathPos;

		gameObject.GetComponent<Animator>().SetBool("shielded", true);
		shielded = true;
		Invoke("Unshield", 3.0f); // Based on animation lenght
	}

	private void Die() {
		// deathPos is stored first so Respawn can return the player to the spot where it died.
		deathPos = transform.position;
		transform.position = new Vector3(80000, 80000, 1);

		GetComponent<PlayerMovement>().enabled = false; 
		GetComponent<PlayerShoot>().enabled = false;
	}

	private void Unshield() {
		shielded = false;
		gameObject.GetComponent<Animator>().SetBool("shielded", false);
	}

	private void OnCollisionEnter2D(Collision2D collision) {
		HitInfo hitInfo = new HitInfo();
		hitInfo.damage = manifest.meleeDamage;
		// HitInfo.player stays null here; a receiving PlayerCollisions then adds the points to
		// EnemyScore.
		collision.collider.gameObject.SendMessage("Hit", hitInfo, SendMessageOptions.DontRequireReceiver);
	}

	public bool IsDead() {
		return (manifest.HP <= 0) ? true : false;
	}

	private void StopVibration() {
		XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0, 0);
		XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.Two, 0, 0);
	}

}
