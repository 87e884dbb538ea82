/*
 * Is an empty MonoBehaviour whose methods do nothing.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    private void DestroyBullet()
    {

    }
}
