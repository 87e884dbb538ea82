/*
 * Is a pickup on the board that shows the sprite of the WeaponItem given to it. It hands that
 * item's weapon prefab to the first player who touches it, then destroys itself. If no one picks
 * it up, it vanishes after a random lifetime between minLifeTime and maxLifeTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    [SerializeField] private float minLifeTime = 12f;
    [SerializeField] private float maxLifeTime = 32f;
    //Script aanroepen voor weapon item object
    private WeaponItem weaponItem;
    private SpriteRenderer spriteRenderer;
    private float lifeTime;

    void Awake() 
    {
        // Fetched in Awake so that ReadItemData, which the spawner calls right after Instantiate,
        // finds the renderer ready.
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        lifeTime = Random.Range(minLifeTime, maxLifeTime);
        StartCoroutine(DestroyItemAfterTime());
    }


    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Player player = other.GetComponent<Player>();
            Debug.Log(weaponItem);
            player.SetCurrentWeapon(weaponItem.weapon);
            DestroyItem();
        }
    }


    public void ReadItemData(WeaponItem item)
    {
        weaponItem = item;
        spriteRenderer.sprite = weaponItem.itemSprite;
    }

    IEnumerator DestroyItemAfterTime()
    {
        yield return new WaitForSeconds(lifeTime);
        DestroyItem();
    }

    private void DestroyItem()
    {
        Destroy(gameObject);
    }

}
