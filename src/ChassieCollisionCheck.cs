/*
 * Raises CollisionEntered whenever this object's collider physically touches an object tagged
 * Wall.
 */
using UnityEngine;

public class ChassieCollisionCheck: MonoBehaviour
{
    public event System.Action CollisionEntered;

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Wall"))
        {
            CollisionEntered?.Invoke();
        }
    }
}
