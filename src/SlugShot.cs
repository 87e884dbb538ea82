using UnityEngine;

/// <summary>
/// Single slug, detonated with the fire key after a short delay, then the owner's default weapon
/// returns.
/// </summary>
public class SlugShot : Weapon
{
    [SerializeField]
    private float bulletSpeed = 50f;

    private float minTimeToDetonate = 0.5f;

    private Transform bulletSpawnpoint;

    private Slug slug;

    private bool canBeDetonated;

    private float timeCounter;

    private KeyCode playerFiringButton;

    protected override void Start()
    {
        base.Start();
        // The fire key is read once at start, so later changes to the owner's input are not picked
        // up.
        playerFiringButton = owner.GetComponent<PlayerShoot>().GetFireInput();
    }

    private void Update()
    {
        // Waits until the minimum delay has passed before listening for the detonation key.
        if(timeCounter > 0 && canBeDetonated)
        {
            timeCounter -= Time.deltaTime;
        }
        else
        {
            if (Input.GetKeyDown(playerFiringButton))
            {
                // Detonating destroys the slug, whose handler below hands the Canon back.
                slug.Detonate();
            }
        }
    }

    public override void Shoot()
    {
        base.Shoot();

        GameObject newSlug = Instantiate(projectile, projectileSpawnPoint.position, projectileSpawnPoint.rotation);
        slug = newSlug.GetComponent<Slug>();
        slug.SlugDestroyed += HandleSlugDestroyed;
        Rigidbody2D bulletRB = newSlug.GetComponent<Rigidbody2D>();


        bulletRB.velocity = -newSlug.transform.up * bulletSpeed;
        canShoot = false;
        canBeDetonated = true;
        timeCounter = minTimeToDetonate;
    }

    private void HandleSlugDestroyed()
    {
        Debug.Log("Slug was destroyed");
        // The slug is spent however it went, so a SlugShot still mounted hands the Canon back and no
        // key reaches the spent slug.
        if (this)
        {
            owner.ResetWeapon();
        }
        // Unsubscribe from the event
        slug.SlugDestroyed -= HandleSlugDestroyed;
    }
}
