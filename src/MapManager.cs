/*
 * Collects every object tagged MapTile once in Awake. It then serves a random tile, or the child
 * named Spawn of a random tile, to the spawners.
 */
using UnityEngine;

public class MapManager : Singelton<MapManager>
{
    private GameObject[] mapTiles;
    public bool hasMapTiles { get; set; }
    public GameObject[] MapTiles { get => mapTiles; }

    void Awake()
    {
        GetAllMapTiles();
    }
    void Start()
    {
    }


    void Update()
    {

    }

    private void GetAllMapTiles()
    {
        mapTiles = GameObject.FindGameObjectsWithTag("MapTile");
        Debug.Log(mapTiles.Length);
    }
    public GameObject GetRandomTile()
    {
        return mapTiles[Random.Range(0, mapTiles.Length)];
    }

    public Transform GetRandomTileSpawn()
    {
        // Returns null when the chosen tile has no direct child named Spawn.
        return mapTiles[Random.Range(0, mapTiles.Length)].transform.Find("Spawn");
    }
}
