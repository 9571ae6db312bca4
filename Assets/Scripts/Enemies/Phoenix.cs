/*
 * Steers an enemy that homes in on the nearest player. Each frame it picks the closest entry in
 * GameManifest.players, turns its local x axis toward it and advances along that axis at the speed
 * copied from GenericEnemy. Because Translate works in local space here, rotating before moving
 * makes the path follow the target.
 */
using UnityEngine;

[RequireComponent (typeof(GenericEnemy))]
public class Phoenix : MonoBehaviour
{
    private GameObject focus;
    private GameObject[] targets;
    private GameManifest gameManifest;
    private float speed;

    void Awake()
    {
        speed = GetComponent<GenericEnemy>().speed;
        gameManifest = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameManifest>();
    }

    void Start()
    {
        targets = gameManifest.players;
    }

    void Update()
    {
        SetTarget();
        Rotate();
        Move();
    }

    void SetTarget()
    {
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

    void Move()
    {
        // Local-space move along the facing that Rotate set just before.
        transform.Translate(new Vector2(speed * Time.deltaTime, 0));
    }

    void Rotate()
    {
        Vector3 dir = focus.transform.position - transform.position;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg));
    }
}
