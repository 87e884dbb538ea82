/*
 * Is a spinning shard that kills any player it enters and ends after wallhits wall collisions or
 * after timeUntilCleanUp seconds. It raises BulletDestroyed when it goes. Entering a wall trigger
 * freezes its motion for one second, then restores the saved linear and angular velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NukeFragment : MonoBehaviour
{
    [SerializeField] private int wallhits = 3;
    [SerializeField] private float timeUntilCleanUp = 10f;
    [SerializeField] private GameObject sprite;
    [SerializeField] private float spriteRotateSpeed = 2f;

    private Vector2 savedVelocity;
    private float savedVelocityAngle;
    private Rigidbody2D rigid;

    public event System.Action BulletDestroyed;

    void Start()
    {
        rigid = transform.GetComponent<Rigidbody2D>();
        StartCoroutine(CleanUpGameObject());
    }

    void Update()
    {
        // Scaled by deltaTime, so spriteRotateSpeed is in degrees per second; the default of 2
        // turns the sprite about 2 degrees each second.
        sprite.transform.Rotate(0, 0, spriteRotateSpeed * Time.deltaTime);
    }

    //Collision detection for walls
    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.CompareTag("Wall"))
        {
            wallhits--;
            // With the default of 3, the third wall collision destroys the fragment.
            if (wallhits == 0)
            {
                DestroyBullet();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A fragment already frozen by an overlapping wall trigger keeps the velocity saved first.
        if(other.gameObject.CompareTag("Wall") && rigid.velocity != Vector2.zero)
        {
            savedVelocity = rigid.velocity;
            savedVelocityAngle = rigid.angularVelocity;
            StartCoroutine(StopFragmentMovement());
        }
        if (other.gameObject.CompareTag("Player"))
        {
            Debug.Log("Player hit");
            other.gameObject.GetComponent<Player>().KillPlayer();
            DestroyBullet();
        }
    }

    IEnumerator StopFragmentMovement()
    {
        Debug.Log("Freeze velocity");
        // Only linear velocity is zeroed here; angular velocity keeps running until it is
        // overwritten with the saved value after the wait.
        rigid.velocity = Vector2.zero;
        yield return new WaitForSeconds(1f);
        rigid.angularVelocity = savedVelocityAngle;
        rigid.velocity = savedVelocity;
        Debug.Log("Velocity reset");
    }

    IEnumerator CleanUpGameObject()
    {
        yield return new WaitForSeconds(timeUntilCleanUp);
        DestroyBullet();
    }

    private void DestroyBullet()
    {
        BulletDestroyed?.Invoke();
        Destroy(gameObject);
    }
}
