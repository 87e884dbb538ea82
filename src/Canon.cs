/*
 * Fires one Bullet per shot and blocks further shots until that bullet reports its destruction, so
 * only one bullet from this canon is live at a time. Shoot subscribes to the new bullet's event,
 * and the handler reopens canShoot and unsubscribes.
 */
using UnityEngine;

public class Canon : Weapon 
{
    [SerializeField] private float bulletSpeed = 50f;
    private Transform bulletSpawnpoint;

    private Bullet bullet;

    protected override void Start() 
    {
        base.Start();
    }

    void Update() 
    {

    }

    public override void Shoot() 
    {
        base.Shoot();
        GameObject newBullet = Instantiate(projectile, projectileSpawnPoint.position, projectileSpawnPoint.rotation);
        bullet = newBullet.GetComponent<Bullet>();
        bullet.BulletDestroyed += HandleBulletDestroyed;
        // Velocity is set once, so it is bulletSpeed itself, not scaled by the frame time.
        newBullet.GetComponent<Rigidbody2D>().velocity = -newBullet.transform.up * bulletSpeed;
        canShoot = false;
    }

    private void HandleBulletDestroyed()
    {
        Debug.Log("Bullet was destroyed");
        canShoot = true;
        bullet.BulletDestroyed -= HandleBulletDestroyed;
    }
}
