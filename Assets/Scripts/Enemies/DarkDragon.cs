/*
 * Drives a boss enemy that shares its object with a GenericEnemy and copies that component's speed
 * once in Awake. Each frame it picks the nearest player, turns to face them, slides along world x
 * and fires bullets on a timer whose rate two scheduled Invoke calls double. Its horizontal speed
 * flips sign whenever the renderer stops being visible, so it swings back and forth across the
 * screen. Start switches the music to the boss track, and OnDestroy switches it back and plays two
 * sounds through the first player's PlayerCollisions component.
 */
using UnityEngine;

[RequireComponent(typeof(GenericEnemy))]
public class DarkDragon : MonoBehaviour
{
    public float newTargetDelay = 5;
    public float atkSpeed = 1;
    public float canonDistance;
    public GameObject bulletPrefab;

    public float timerEnrageLevel1 = 15;
    public float timerEnrageLevel2 = 30;

    // Sounds
    public AudioSource laughSound, explosionSound, shootSound;

    private GameManifest gameManifest;
    private float lastShot;
    private GameObject focus;
    private GameObject[] targets;
    private float speed;
    private Vector3 moveDir;
    private MusicController musicController;

    void Awake()
    {
        // Speed is read only once, so later changes to GenericEnemy.speed don't reach this object,
        // and OnBecameInvisible flips only this local copy.
        speed = GetComponent<GenericEnemy>().speed;
        gameManifest = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManifest>();
        musicController = GameObject.FindGameObjectWithTag("MusicController").GetComponent<MusicController>();
    }

    void Start()
    {        
        targets = gameManifest.players;
        SetFireTarget();
        musicController.PlayMusic("boss");

        // Delayed by 0.2 s, so the height is set after the object has had its first frames.
        Invoke("Reposition", 0.2f);

        // Two doublings measured from Start: with atkSpeed 1, the rate becomes 2 shots per second
        // at 15 s and 4 per second at 30 s.
        Invoke("DoubleAtkSpeed", timerEnrageLevel1);
        Invoke("DoubleAtkSpeed", timerEnrageLevel2);
    }

    void DoubleAtkSpeed()
    {
        atkSpeed *= 2;
    }

    void Reposition()
    {
        // Only y is overwritten, to -0.2; x and z keep their values.
        transform.position = new Vector3(transform.position.x, -0.2f, transform.position.z);
    }

    void Update()
    {
        SetFireTarget();
        Rotate();
        Move();
        Shoot();
    }

    void OnDestroy()
    {
        // Get back to normal music
        musicController.PlayMusic("main");

        // Play sounds
        gameManifest.players[0].GetComponent<PlayerCollisions>().explosionSound.Play();
        gameManifest.players[0].GetComponent<PlayerCollisions>().laughSound.Play();
    }

    void SetFireTarget()
    {
        float minDist = Mathf.Infinity;
        // Any finite distance beats the Infinity start, so focus is set whenever targets has an
        // entry; on equal distances the earlier player wins because the test is strictly
        // less-than.
        for (int i = 0; i < targets.Length; i++)
        {
            float dist = Vector3.Distance(transform.position, targets[i].transform.position);
            if (dist < minDist)
            {
                focus = targets[i];
                minDist = dist;
            }
        }
    }

    void Shoot()
    {
        // A shot needs more than 1/atkSpeed seconds since lastShot; with atkSpeed 2 that is 0.5 s.
        // lastShot starts at 0, so the first shot waits until Time.time passes one interval.
        if (lastShot < Time.time - (1.0f / atkSpeed))
        {
            // The z angle becomes a unit vector along the local x axis, and the bullet spawns
            // canonDistance units out along it from the center.
            Vector2 canonDir = new Vector2(Mathf.Cos(transform.rotation.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad));
            Vector2 canonPos = new Vector2(transform.position.x + canonDistance * canonDir.x, transform.position.y + canonDistance * canonDir.y);

            Instantiate(bulletPrefab, canonPos, transform.rotation);
            shootSound.Play();

            lastShot = Time.time;
        }
    }

    void Move()
    {
        // Moves along world x only, whatever the facing set by Rotate; the sign of speed picks
        // left or right.
        transform.Translate(new Vector3(speed * Time.deltaTime, 0), Space.World);
    }

    void Rotate()
    {
        Vector3 dir = focus.transform.position - transform.position;
        // Atan2 gives the angle of the vector toward the focus, so the local x axis, which Shoot
        // uses as the cannon direction, points at that player.
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg));
    }

	private void OnBecameInvisible()
	{
		// Reverses horizontal travel each time the renderer stops being visible.
		speed *= -1;
	}
}
