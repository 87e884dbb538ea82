/*
 * A Weapon that fires spread bullets on a cooldown until its ammo runs out. Shoot spawns a bullet,
 * gives it a randomly bent velocity, spends one round and restarts the timer. Update counts the
 * timer down to re-enable canShoot, and at zero ammo asks the owner to ResetWeapon.
 */
using UnityEngine;

public class Minigun : Weapon
{
    [SerializeField]
    private float bulletSpeed = 50f;

    [SerializeField]
    private int ammo = 40;

    [SerializeField]
    private float timeUntilNextShot = .2f;

    private Transform bulletSpawnpoint;

    private MiniBullet bullet;

    [Header("Aim offset")]
    [SerializeField]
    private float xOffset = 0.5f;
    [SerializeField]
    private float yOffset = 0.5f;

    private float timeCounter;

    protected override void Start()
    {
        base.Start();
    }

    private void Update()
    {
        if (ammo > 0)
        {
            // With timeUntilNextShot at 0.2 and about 60 frames a second, the countdown takes
            // roughly 12 frames before canShoot returns.
            if (timeCounter <= 0)
            {
                canShoot = true;
            }
            else
            {
                timeCounter -= Time.deltaTime;
            }
        }
        else
        {
            owner.ResetWeapon();
        }
    }

    public override void Shoot()
    {
        base.Shoot();

        GameObject newBullet = Instantiate(projectile, projectileSpawnPoint.position, projectileSpawnPoint.rotation);
        bullet = newBullet.GetComponent<MiniBullet>();
        bullet.BulletDestroyed += HandleBulletDestroyed;
        Rigidbody2D bulletRB = newBullet.GetComponent<Rigidbody2D>();

        // The spread offset is random per shot and bends the forward direction before both are
        // scaled by bulletSpeed.
        Vector3 offset = new Vector3(Random.Range(-xOffset, xOffset), Random.Range(-yOffset, yOffset));
        // With transform.up at (0,1) and an offset of (0.3,-0.1), this gives (0.3,-1.1) times 50,
        // so (15,-55), which means spread also changes a bullet's speed.
        bulletRB.velocity = (-newBullet.transform.up + offset) * bulletSpeed;
        canShoot = false;
        ammo--;
        timeCounter = timeUntilNextShot;
    }

    private void HandleBulletDestroyed()
    {
        Debug.Log("Bullet was destroyed");
        // Unsubscribe from the event
        bullet.BulletDestroyed -= HandleBulletDestroyed;
    }
}
