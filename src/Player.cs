/*
 * Represents one tank: it carries its player number and matching chassis sprite and mounts a
 * weapon instance under cannonMountpoint. KillPlayer stops movement and raises OnPlayerKilled,
 * PlayerExplosion and PlayerDeath in that order, then destroys the tank. GameManager ends the
 * round on PlayerDeath.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public enum PlayerType
    {
        Player1 = 1,
        Player2 = 2
    }

    [SerializeField] private Sprite[] chassieSprites;
    [SerializeField] private SpriteRenderer chassie;
    [SerializeField] private Transform cannonMountpoint;
    [SerializeField] private int playerId;
    [SerializeField] private GameObject startingWeapon;
    private GameObject currentWeapon;
    private bool isKilled;


    public PlayerType PlayerID { get; set; }
    public Weapon CurrentWeaponScript { get; set; }
    public GameObject CurrentWeapon { get => currentWeapon; }

    public event System.Action<PlayerType> OnPlayerKilled;
    public static event System.Action PlayerExplosion;
    public static event System.Action<PlayerType> PlayerDeath;

    void Start()
    {
        // Skipped when SetCurrentWeapon already ran before Start, so an earlier weapon is not
        // replaced by the starting one.
        if (!currentWeapon)
        {
            SetCurrentWeapon(startingWeapon);
        }
    }


    void Update()
    {

    }

    //Player Info
    public void SetPlayerInfo(int playerNumber)
    {
        PlayerID = (PlayerType)playerNumber;
        // playerNumber 1 picks chassieSprites[0] and 2 picks chassieSprites[1]; the cast to
        // PlayerType relies on the same 1-based numbering.
        chassie.sprite = chassieSprites[playerNumber - 1];
    }

    //Player Death
    public void KillPlayer()
    {
        // A tank dies once, however many shots touch it before Destroy takes effect.
        if (isKilled)
        {
            return;
        }
        isKilled = true;
        Debug.Log("Player killed");
        transform.GetComponent<PlayerMovement>().DisablePlayerMovement();
        OnPlayerKilled?.Invoke(PlayerID);
        PlayerExplosion?.Invoke();
        PlayerDeath?.Invoke(PlayerID);
        Destroy(gameObject);
    }

    //Player weapon
    public void SetCurrentWeapon(GameObject newWeapon)
    {
        if (currentWeapon)
        {
            // The previous weapon is destroyed through its script before the new one is created,
            // so the mount does not keep both.
            CurrentWeaponScript.DestroyWeapon();
        }
        currentWeapon = Instantiate(newWeapon, cannonMountpoint.position, cannonMountpoint.rotation);
        currentWeapon.transform.parent = cannonMountpoint;
        CurrentWeaponScript = currentWeapon.GetComponent<Weapon>();
        currentWeapon.transform.position = cannonMountpoint.position;
    }

    public void ResetWeapon()
    {
        Debug.Log($"{PlayerID} has weapon reset");
        SetCurrentWeapon(startingWeapon);
    }
}
