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
                // Detonating destroys the missile, whose handler below hands the Canon back.
                nuke.Detonate();
            }
        }
    }

    public override void Shoot()
    {
        base.Shoot();

        // The fire key is read from the owner at shot time, so it matches whatever key fired the
        // missile.
        playerFiringButton = owner.GetComponent<PlayerShoot>().GetFireInput();

        GameObject newMissile = Instantiate(projectile, projectileSpawnPoint.position, projectileSpawnPoint.rotation);
        nuke = newMissile.GetComponent<NukeMissile>();
        nuke.NukeDestroyed += HandleNukeDestroyed;
        Rigidbody2D bulletRB = newMissile.GetComponent<Rigidbody2D>();


        bulletRB.velocity = -newMissile.transform.up * bulletSpeed;
        canShoot = false;
        canBeDetonated = true;
        timeCounter = minTimeToDetonate;
    }

    private void HandleNukeDestroyed()
    {
        Debug.Log("Nuke was destroyed");
        // The missile is spent however it went, so a Nuke still mounted hands the Canon back and
        // no key reaches the spent missile.
        if (this)
        {
            owner.ResetWeapon();
        }
        // Unsubscribe from the event
        nuke.NukeDestroyed -= HandleNukeDestroyed;
    }
}
