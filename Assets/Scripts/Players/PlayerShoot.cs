/*
 * Fires from a point canonDistance ahead along the player's facing: a negative trigger axis fires
 * regular bullets, a positive one fires one shadow bullet when HasShadowBullet is set, then clears
 * it. Each kind has its own cooldown of 1 / atkSpeed seconds, and each bullet records the shooter
 * for scoring.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour {

	public float canonDistance;
	public float atkSpeed = 1.0f;
	
	public GameObject bulletPrefab;
	public GameObject shadowBulletPrefab;

	public AudioSource shootSound;

	private float lastShot;
	private float lastShotShadow;
	private int ID;
	private bool hasShadowBullet;

	public bool HasShadowBullet
	{
		get { return hasShadowBullet; }
		set { hasShadowBullet = value; }
	}

	void Start () {
		ID = GetComponent<PlayerManifest>().ID;
		// Backdating by one cooldown lets the player fire on the first frame. Example: atkSpeed 2
		// gives 0.5 seconds between shots.
		lastShot = Time.time - (1 / atkSpeed);
		lastShotShadow = Time.time - (1 / atkSpeed);
	}
	
	void Update () {
		Shoot();
		ShootShadowBullet();
	}

	private void Shoot() {
		if ((Input.GetAxis(ID + "_Triggers") < 0) && (lastShot < Time.time - (1 / atkSpeed))) {
			// Unit vector of the z rotation, matching the local x axis the bullets move along.
			Vector2 direction = new Vector2(Mathf.Cos(transform.rotation.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad));
			Vector2 pos = new Vector2(transform.position.x + canonDistance * direction.x, transform.position.y + canonDistance * direction.y);

			GameObject obj = Instantiate(bulletPrefab, pos, transform.rotation) as GameObject;
			obj.GetComponent<Bullet>().player = gameObject;
			lastShot = Time.time;

			shootSound.Play();
		}
	}

	private void ShootShadowBullet() {
		if ((Input.GetAxis(ID + "_Triggers") > 0) && (lastShotShadow < Time.time - (1 / atkSpeed)) && HasShadowBullet) {
			HasShadowBullet = false;
			Vector2 direction = new Vector2(Mathf.Cos(transform.rotation.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad));
			Vector2 pos = new Vector2(transform.position.x + canonDistance * direction.x, transform.position.y + canonDistance * direction.y);
			
			GameObject obj = Instantiate(shadowBulletPrefab, pos, transform.rotation) as GameObject;
			obj.GetComponent<ShadowBullet>().player = gameObject;
			// The layer name is built per shooter, for example "Player1Bullet" for ID 1.
			obj.layer = LayerMask.NameToLayer("Player" + ID + "Bullet");

			lastShotShadow = Time.time;
		}
	}

	private void StopVibration() {
		XInputDotNetPure.GamePad.SetVibration(XInputDotNetPure.PlayerIndex.One, 0, 0);
	}

}
