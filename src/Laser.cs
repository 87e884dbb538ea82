using UnityEngine;

/// <summary>
/// Casts bounceCount rays from the spawn point and draws them for debugging.
/// </summary>
public class Laser : Weapon
{
    [SerializeField] private int bounceCount = 3;

    protected override void Start() 
    {
        base.Start();
    }

    void Update() 
    {

    }

    public override void Shoot() 
    {
        base.Shoot();
        Debug.Log("Shoot my laser please");
        GenerateLaser();
    }

    private void GenerateLaser()
    {
        for (int i = 0; i < bounceCount; i++)
        {
            // The rays point where the barrel aims, the weapon's local down.
            RaycastHit2D hit = Physics2D.Raycast(projectileSpawnPoint.position, -projectileSpawnPoint.up);
            Debug.DrawRay(projectileSpawnPoint.position, -projectileSpawnPoint.up * 3, Color.green, 1000f);
        }
    }
}
