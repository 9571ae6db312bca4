/*
 * Holds the stats shared by the enemy types (speed, melee damage, score value, HP, explosion) and
 * handles damage and contact. Damage arrives as a "Hit" message; when HP reaches zero the object
 * is destroyed, an explosion of explosionSize spawns, and the shared enemy score in GameManifest
 * drops by scoreValue.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class GenericEnemy : MonoBehaviour
{
    public float speed = 1;
    public int meleeDamage = 1;
    public int scoreValue = 1;
    public int HP = 1;
    public float explosionSize = 1;
    public GameObject explosionPrefab;

    private GameManifest gameController;

    void Awake()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManifest>();
    }

    void Hit(HitInfo infos)
    {
        // Destroy takes effect only at the end of the frame, so this guard keeps a second hit in
        // the same frame from subtracting the score again.
        if (IsDead())
            return;
        HP -= infos.damage;

        if (IsDead())
        {
            Destroy(gameObject);
            GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
            explosion.GetComponent<Explosion>().SetSize(explosionSize);
            gameController.EnemyScore -= scoreValue;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        HitInfo infos = new HitInfo();
        infos.damage = meleeDamage;
        // On contact, the touched object gets a Hit carrying meleeDamage and an AddScore carrying
        // this enemy's scoreValue.
        collision.collider.gameObject.SendMessage("Hit", infos);
        collision.collider.gameObject.SendMessage("AddScore", scoreValue);
    }

    bool IsDead()
    {
        if (HP <= 0)
            return true;
        return false;
    }
}
