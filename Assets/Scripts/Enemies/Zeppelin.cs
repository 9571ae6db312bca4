/*
 * Drives a gunship that locks a travel direction toward the nearest player at Start and moves
 * along it in world space. Every frame it re-aims at whichever player is closest and fires on a
 * timer. When the renderer stops being visible, the travel direction is recomputed toward the
 * current focus, turning it back toward the players. Speed is copied from the GenericEnemy on the
 * same object.
 */
using UnityEngine;

[RequireComponent(typeof(GenericEnemy))]
public class Zeppelin : MonoBehaviour
{
    public float newTargetDelay = 5;
    public float atkSpeed = 1;
    public float canonDistance;
    public GameObject bulletPrefab;

    private GameManifest gameManifest;
    private float lastShot;
    private GameObject focus;
    private GameObject[] targets;
    private float speed;
    private Vector3 moveDir;

    void Awake()
    {
        speed = GetComponent<GenericEnemy>().speed;
        gameManifest = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManifest>();
    }

    void Start()
    {        
        targets = gameManifest.players;
        SetFireTarget();
        // SetMovementTarget reads focus, which SetFireTarget has just filled.
        SetMovementTarget();
    }

    void Update()
    {
        SetFireTarget();
        Rotate();
        Move();
        Shoot();
    }

    void SetFireTarget()
    {
        // With at least one player, focus is set because any finite distance beats Infinity; equal
        // distances keep the earlier player.
        float minDist = Mathf.Infinity;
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

    void SetMovementTarget()
    {
        moveDir = focus.transform.position - transform.position;
        moveDir.Normalize();
    }

    void Shoot()
    {
        if (lastShot < Time.time - (1.0f / atkSpeed))
        {
            // The z angle becomes a unit vector scaled by canonDistance; at 90° with canonDistance
            // 0.5 the bullet spawns 0.5 units above the center.
            Vector2 canonDir = new Vector2(Mathf.Cos(transform.rotation.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad));
            Vector2 canonPos = new Vector2(transform.position.x + canonDistance * canonDir.x, transform.position.y + canonDistance * canonDir.y);

            Instantiate(bulletPrefab, canonPos, transform.rotation);
            lastShot = Time.time;
        }
    }

    void Move()
    {
        // World-space move, so the aim set by Rotate doesn't change the path.
        transform.Translate(new Vector3(speed * moveDir.x * Time.deltaTime, speed * moveDir.y * Time.deltaTime), Space.World);
    }

    void Rotate()
    {
        Vector3 dir = focus.transform.position - transform.position;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg));
    }

	private void OnBecameInvisible()
	{
		SetMovementTarget();
	}
}
