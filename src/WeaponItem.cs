/*
 * An asset that pairs a weapon prefab with the sprite its pickup shows.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Weapon/WeaponItem")]
public class WeaponItem : ScriptableObject
{
    public GameObject weapon;
    public Sprite itemSprite;
}
