using UnityEngine;

/// <summary>
/// Fires one missile; the fire key detonates it once the delay has passed, then the default weapon
/// returns.
/// </summary>
public class Nuke : Weapon
{
    [SerializeField]
    private float bulletSpeed = 40f;

    private float minTimeToDetonate = 0.5f;

    private Transform bulletSpawnpoint;

    private NukeMissile nuke;

    private bool canBeDetonated;

    private float timeCounter;

    private KeyCode playerFiringButton;

    protected override void Start()
    {
        base.Start();
    }

    private void Update()
    {
        // Detonation is accepted only after the counter has run out, so the key press that fired
        // cannot also detonate.
        if (timeCounter > 0 && canBeDetonated)
        {
            timeCounter -= Time.deltaTime;
        }
        else
        {
            if (Input.GetKeyDown(playerFiringButton))
            {
                nuke.Detonate();
                owner.ResetWeapon();
            }
        }
    }

    public override void Shoot()
    {
        base.Shoot();

        // The fire key is read from the owner at shot time, so it matches whatever key fired the
        // missile.
        playerFiringButton = owner.GetComponent<PlayerShoot>().GetFireInput();

        GameObject newSlug = Instantiate(projectile, projectileSpawnPoint.position, projectileSpawnPoint.rotation);
        nuke = newSlug.GetComponent<NukeMissile>();
        nuke.NukeDestroyed += HandleSlugDestroyed;
        Rigidbody2D bulletRB = newSlug.GetComponent<Rigidbody2D>();


        bulletRB.velocity = -newSlug.transform.up * bulletSpeed * Time.deltaTime;
        canShoot = false;
        canBeDetonated = true;
        timeCounter = minTimeToDetonate;
    }

    private void HandleSlugDestroyed()
    {
        Debug.Log("Nuke was destroyed");
        // Shooting is re-enabled when the missile goes away.
        canShoot = true;
        // Unsubscribe from the event
        nuke.NukeDestroyed -= HandleSlugDestroyed;
    }
}
