/*
 * Decrements its WaveGenerator's nbAlive when destroyed, so generator has to be assigned before
 * the object goes away.
 */
using UnityEngine;


public class GeneratedObject : MonoBehaviour
{
    public Vector2 direction;
    public WaveGenerator generator;

    void OnDestroy()
    {
        generator.nbAlive--;
    }
}
