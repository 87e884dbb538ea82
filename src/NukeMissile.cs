/*
 * Is a missile that kills a player it touches or, after timeToDetonate seconds, bursts into
 * fragCount fragments flying in random directions. Both endings raise the instance event
 * NukeDestroyed and the static BigBoom, which the camera shake listens to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NukeMissile : MonoBehaviour
{
    [SerializeField] private float timeToDetonate = 4f;
    [SerializeField] private int fragCount = 100;
    [SerializeField] private float fragSpeed = 1f;
    [SerializeField] private GameObject fragmentPrefab;

    public event System.Action NukeDestroyed;
    public static event System.Action BigBoom;

    void Start()
    {
        StartCoroutine(CountDown());    
    }

    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            other.gameObject.GetComponent<Player>().KillPlayer();
            DestroyBullet();
        }
    }

    IEnumerator CountDown()
    {
        yield return new WaitForSeconds(timeToDetonate);
        Detonate();
    }

    public void Detonate()
    {
        DestroyBullet();
        for (int i = 0; i < fragCount; i++)
        {
            var fragment = Instantiate(fragmentPrefab, transform.position, transform.rotation);
            // Random.onUnitSphere is a 3D unit vector; the conversion to Vector2 drops z, so each
            // fragment moves at fragSpeed or less.
            fragment.GetComponent<Rigidbody2D>().velocity = Random.onUnitSphere * fragSpeed;
        }
    }

    private void DestroyBullet()
    {
        NukeDestroyed?.Invoke();
        BigBoom?.Invoke();
        Destroy(gameObject);
    }
}
