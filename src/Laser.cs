using UnityEngine;

/// <summary>
/// Casts rays from the spawn point and draws them for debugging; bounceCount is not read.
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
        for (int i = 0; i < 3; i++)
        {
            // The second argument is a direction; adding the spawn position makes the ray depend
            // on where the weapon stands.
            RaycastHit2D hit = Physics2D.Raycast(projectileSpawnPoint.position, (Vector2)projectileSpawnPoint.position + new Vector2(5, 5));
            Debug.DrawRay(projectileSpawnPoint.position, (Vector2)projectileSpawnPoint.position * 3, Color.green, 1000f);
        }
    }
}
