using UnityEngine;

/// <summary>
/// Single-bullet cannon: firing is blocked until the last bullet is destroyed.
/// </summary>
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
        // Multiplying by the frame time makes muzzle speed depend on frame rate, e.g. 50 × 0.016 ≈
        // 0.8 at 60 fps.
        newBullet.GetComponent<Rigidbody2D>().velocity = -newBullet.transform.up * bulletSpeed * Time.deltaTime;
        // Cleared until the bullet's BulletDestroyed event re-enables firing.
        canShoot = false;
    }

    private void HandleBulletDestroyed()
    {
        Debug.Log("Bullet was destroyed");
        canShoot = true;
        // Unsubscribes from the tracked bullet, the only one alive while firing is blocked.
        bullet.BulletDestroyed -= HandleBulletDestroyed;
    }
}
