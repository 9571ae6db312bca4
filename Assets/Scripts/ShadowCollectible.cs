/*
 * Runs a pickup that starts hidden, appears after startDelay seconds, and on touch hands a shadow
 * bullet to the player who touched it before hiding again. Each respawn attempt shows it only
 * while neither player holds a shadow bullet; otherwise it retries every 5 seconds.
 */
using UnityEngine;

public class ShadowCollectible : MonoBehaviour
{
    public int startDelay;
    public GameObject explosionPrefab;
    public int repopDelay = 10;
    public GameManifest gameManifest;

	void Start ()
    {
        gameObject.SetActive(false);
        Invoke("Spawn", startDelay);
	}

	void OnTriggerEnter2D(Collider2D other)
    {
        gameObject.SetActive(false);
        Invoke("Spawn", repopDelay);
        Instantiate(explosionPrefab, transform.position, transform.localRotation);
        // Whatever enters the trigger must carry a PlayerShoot component.
        other.gameObject.GetComponent<PlayerShoot>().HasShadowBullet = true;
    }

    void Spawn()
    {
        // Reads players 0 and 1 from the GameManifest assigned in the inspector.
        if (gameManifest.players[0].GetComponent<PlayerShoot>().HasShadowBullet || gameManifest.players[1].GetComponent<PlayerShoot>().HasShadowBullet)
            Invoke("Spawn", 5);
        else
            gameObject.SetActive(true);
    }
}
