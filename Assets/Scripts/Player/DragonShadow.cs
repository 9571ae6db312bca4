/*
 * Controls a temporary ally summoned for a player. It chases its Focus in local space, fires
 * bullets credited to its Owner, and explodes after lifeTime seconds, when the focus dies, or when
 * it is hit. Start moves it onto the owner's bullet layer, and its bullets copy that layer. Owner
 * must be set before Start and Focus before the first Update, since both are dereferenced there.
 */
using UnityEngine;

public class DragonShadow : MonoBehaviour
{
    public int meleeDamage = 5;
    public int scoreValue = 10;
    public float speed;
    public float explosionSize = 1f;
    public float atkSpeed = 1;
    public int lifeTime = 10;
    public GameObject explosionPrefab;
    public GameObject bulletPrefab;
    public float canonDistance;

    private GameObject focus;
    private GameObject owner;

    public GameObject Focus
    {
        get { return focus; }
        set { focus = value; }
    }

    public GameObject Owner
    {
        get { return owner; }
        set { owner = value; }
    }

   
    private GameManifest gameManifest;
    private float lastShot;
    private float spawnTime;

    void Awake()
    {
        gameManifest = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManifest>();
    }

    void Start()
    {
        // The layer name is built from the owner's ID: ID 1 gives "Player1Bullet".
        gameObject.layer = LayerMask.NameToLayer("Player" + Owner.GetComponent<PlayerManifest>().ID + "Bullet");
        spawnTime = Time.time;
    }

    void Update()
    {
        Rotate();
        Move();
        Shoot();

        // lifeTime is counted in whole seconds from Start; expiry goes through Hit, which destroys
        // the shadow and spawns the explosion.
        if (Time.time > spawnTime + lifeTime)
        {
            Hit(new HitInfo());
        }

        // When the chased player dies, the shadow goes with it.
        if (focus.GetComponent<PlayerCollisions>().IsDead())
        {
            Hit(new HitInfo());
        }
    }

    void Move()
    {
        // Local-space move along the facing set by Rotate, so the shadow homes in on Focus.
        transform.Translate(new Vector2(speed * Time.deltaTime, 0));
    }

    void Rotate()
    {
        Vector3 dir = Focus.transform.position - transform.position;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg));
    }

    void Shoot()
    {
        if (lastShot < Time.time - (1.0f / atkSpeed))
        {
            Vector2 canonDir = new Vector2(Mathf.Cos(transform.rotation.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad));
            Vector2 canonPos = new Vector2(transform.position.x + canonDistance * canonDir.x, transform.position.y + canonDistance * canonDir.y);

            GameObject bullet = Instantiate(bulletPrefab, canonPos, transform.rotation) as GameObject;

            // Affect bullet to owner
            bullet.GetComponent<Bullet>().player = owner;

            // Set bullet layer
            bullet.layer = gameObject.layer;

            lastShot = Time.time;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        HitInfo infos = new HitInfo();
        infos.damage = meleeDamage;
        // Melee hits are tagged with the owner, and the owner also receives scoreValue points.
        infos.player = owner;
        collision.collider.gameObject.SendMessage("Hit", infos);
        Owner.SendMessage("AddScore", scoreValue);
    }

    void Hit(HitInfo infos)
    {
        // Any Hit ends the shadow, even an empty HitInfo with no damage, since it has no health.
        Destroy(gameObject);
        GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
        explosion.GetComponent<Explosion>().SetSize(explosionSize);
    }
}
