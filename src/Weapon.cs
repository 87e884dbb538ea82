/*
 * Is the base for mounted weapons: on Start it finds the Player at the root of its hierarchy,
 * opens canShoot and picks its sprite by that player's number. Subclasses override Shoot and
 * manage canShoot. PlayerShoot reads FireTypeProp and CanShoot to decide when to call Shoot.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    //Weapon appearance
    [SerializeField] private SpriteRenderer sprite;
    [SerializeField] private Sprite[] sprites;

    public enum FireType { SingleShot, RapidFire }

    [SerializeField] protected GameObject projectile;
    [SerializeField] protected Sprite CanonSprite;
    [SerializeField] protected Transform projectileSpawnPoint;
    [SerializeField] protected FireType fireType;

    protected bool canShoot;
    protected Player owner;

    public FireType FireTypeProp => fireType;

    void Awake()
    {

    }
    protected virtual void Start()
    {
        //Detect the owning player
        owner = transform.root.GetComponent<Player>();
        Debug.Log(owner.PlayerID);
        canShoot = true;
        SetWeaponSprite();
    }

    protected virtual void Update()
    {

    }

    public virtual void Shoot()
    {
        Debug.Log("Shoot weapon");
    }

    public bool CanShoot()
    {
        return canShoot;
    }

    private void SetWeaponSprite()
    {
        // Player1 uses sprites[0]; any other id uses sprites[1].
        if (owner.PlayerID == Player.PlayerType.Player1)
        {
            sprite.sprite = sprites[0];
        }else
        {
            sprite.sprite = sprites[1];
        }
    }

    public void DestroyWeapon()
    {
        Destroy(gameObject);
    }
}
