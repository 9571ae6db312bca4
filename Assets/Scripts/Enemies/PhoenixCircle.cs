/*
 * Places the object on a unit circle around its parent's origin at angle Time.time + phase
 * radians, so copies with different phase values spread out around the same center.
 */
using UnityEngine;

[RequireComponent (typeof(GenericEnemy))]
public class PhoenixCircle : MonoBehaviour
{
    private GameObject focus;
    private GameObject[] targets;
    private GameManifest gameManifest;
    private float speed;
    public float phase;

    void Update()
    {
        Rotate();
        Move();
    }

    void Move()
    {
        Debug.Log(phase);
        // One radian per second, so a full turn takes about 6.3 s.
        transform.localPosition = new Vector3(Mathf.Cos(Time.time + phase), Mathf.Sin(Time.time + phase), 0);
    }

    void Rotate()
    {
        Vector3 dir = -Vector3.forward;
        transform.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg));
    }
}
