/*
 * Reads the owning player's fire key and triggers the mounted weapon whenever its CanShoot allows.
 * Single-shot weapons fire once per key press, and rapid-fire weapons fire on every frame the key
 * is held.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    [SerializeField] private GameObject bulletPrefab;
    [SerializeField] private Transform bulletSpawnpoint;
    [SerializeField] private float bulletSpeed = 90f;

    private Bullet bullet;
    private Player player;
    private KeyCode firingButton;

    public bool canShoot { get; set; }

    void Start()
    {
        player = transform.GetComponent<Player>();
        // The key is fixed once in Start, so PlayerID must be set before then, as GameManager does
        // right after spawning.
        firingButton = GetFireInput();
    }

    void Update()
    {
        if (player.CurrentWeaponScript.FireTypeProp == Weapon.FireType.SingleShot)
        {
            
            if (Input.GetKeyDown(firingButton) && player.CurrentWeaponScript.CanShoot())
            {
                player.CurrentWeaponScript.Shoot();
            }
        } else if (player.CurrentWeaponScript.FireTypeProp == Weapon.FireType.RapidFire)
        {
            if (Input.GetKey(firingButton) && player.CurrentWeaponScript.CanShoot())
            {
                player.CurrentWeaponScript.Shoot();
            }
        }
    }

    public KeyCode GetFireInput()
    {
        if (player.PlayerID == Player.PlayerType.Player1)
        {
           return KeyCode.F;
        }
        Debug.Log("Player Two tries to fire");
        return KeyCode.Return;
    }
}
