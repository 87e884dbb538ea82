/*
 * Behaves like a bouncing bullet with a time limit: it counts down bounceRate on each wall contact
 * and kills the first player it touches. It also ends itself after timeUntilDestruction seconds.
 * Every ending goes through DestroyBullet, which raises BulletDestroyed before the object is
 * removed.
 */
using System.Collections;
using UnityEngine;

public class MiniBullet : MonoBehaviour
{
    [SerializeField] private float speed = 12f;
    [SerializeField] private int bounceRate = 8;
    [SerializeField] private float timeUntilDestruction = 12f;
    [SerializeField] private Rigidbody2D rigid;

    private bool gameObjectIsActive = true;

    public event System.Action BulletDestroyed;

    void Start()
    {
        StartCoroutine(DestroyAfterTime());
    }

    void Update()
    {

    }

    //Collision detection for walls
    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Wall"))
        {
            bounceRate--;
            // With the default of 8, the eighth wall contact ends it.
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
            // Set before the kill so a second overlap cannot kill again.
            gameObjectIsActive = false;
            Debug.Log("Player hit");
            other.gameObject.GetComponent<Player>().KillPlayer();
            DestroyBullet();
        }
    }

    IEnumerator DestroyAfterTime()
    {
        yield return new WaitForSeconds(timeUntilDestruction);
        DestroyBullet();
    }

    private void DestroyBullet()
    {
        BulletDestroyed?.Invoke();
        Destroy(this.gameObject);
    }
}
