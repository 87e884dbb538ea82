/*
 * Spawns pickups forever: each loop waits a random time between the min and max interval. It then
 * places itemPrefab on a random map tile's spawn point and gives it a randomly chosen WeaponItem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawnManager : Singelton<ItemSpawnManager>
{
    [SerializeField] private GameObject itemPrefab;
    [SerializeField] private WeaponItem[] weaponItems;
    [SerializeField] private float minitemSpawnInterval = 3f;
    [SerializeField] private float maxitemSpawnInterval = 8f;
    private float itemSpawnInterval;

    void Start()
    {
        StartCoroutine(SpawnItemInterval());
    }


    void Update()
    {

    }

    private void SpawnItem()
    {
        Transform spawnPoint = MapManager.Instance.GetRandomTileSpawn();
        // Random.Range with int arguments excludes the upper bound, so every index from 0 to
        // Length - 1 can be picked.
        WeaponItem weaponItem = weaponItems[Random.Range(0, weaponItems.Length)];
        GameObject newItem = Instantiate(itemPrefab, spawnPoint.position, Quaternion.identity);
        Item item = newItem.GetComponent<Item>();
        item.ReadItemData(weaponItem);
    }

    IEnumerator SpawnItemInterval()
    {
        while (true)
        {
            itemSpawnInterval = Random.Range(minitemSpawnInterval, maxitemSpawnInterval);
            yield return new WaitForSeconds(itemSpawnInterval);
            SpawnItem();
        }
    }
}
