/*
 * Moves as a physics bullet that counts wall bounces and kills the first player it touches, then
 * raises BulletDestroyed before removing itself so the weapon that fired it can react.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField] private float speed = 12f;
    [SerializeField] private int bounceRate = 8;
    [SerializeField] private Rigidbody2D rigid;

    private bool gameObjectIsActive = true;

    public event System.Action BulletDestroyed;

    void Start()
    {

    }

    void Update()
    {

    }

    //Collision detection for walls
    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.CompareTag("Wall"))
        {
            bounceRate--;
            // With the default of 8, the eighth wall contact ends the bullet, while a starting
            // value of zero or less never reaches zero here.
            if (bounceRate == 0)
            {
                DestroyBullet();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("Something hit");
        if (other.gameObject.CompareTag("Player") && gameObjectIsActive)
        {
            // Cleared before the kill so a second overlap cannot kill again or raise the event
            // twice.
            gameObjectIsActive = false;
            Debug.Log("Player hit");
            other.gameObject.GetComponent<Player>().KillPlayer();
            DestroyBullet();
        }
    }

    private void DestroyBullet()
    {
        BulletDestroyed?.Invoke();
        Destroy(this.gameObject);
    }
}
