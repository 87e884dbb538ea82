/*
 * Works like a smaller nuke: it kills a player it touches, or after timeToDetonate seconds spawns
 * fragCount fragments at its position with random velocities. Both paths raise SlugDestroyed and
 * destroy the object, but no camera-shaking event is raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slug : MonoBehaviour
{
    [SerializeField] private float timeToDetonate = 4f;
    [SerializeField] private int fragCount = 5;
    [SerializeField] private float fragSpeed = 1f;
    [SerializeField] private GameObject fragmentPrefab;

    public event System.Action SlugDestroyed;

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
        for(int i = 0; i < fragCount; i++)
        {
            var fragment = Instantiate(fragmentPrefab, transform.position, transform.rotation);
            // Each speed is at most fragSpeed, because the z part of the 3D unit vector is
            // dropped.
            fragment.GetComponent<Rigidbody2D>().velocity = Random.onUnitSphere * fragSpeed;
        }
    }

    private void DestroyBullet()
    {
        SlugDestroyed?.Invoke();
        Destroy(gameObject);
    }
}
