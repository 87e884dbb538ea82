using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the "Menu" and "Test" scenes in code, as their scene files would, and registers them.
/// Art is blank placeholder sprites that carry a name; prefabs are inactive objects.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["Menu"] = BuildMenu;
        Engine.scenes["Test"] = BuildTest;
    }

    private static void BuildMenu()
    {
        Make("Main Camera");
        var title = Make("Title", null, 0, 3);
        Text(title, "Tank game");
        var fields = new System.Collections.Generic.List<object> { "titleContainer", title };
        foreach (int i in new[] { 1, 2 })
        {
            var panel = Make($"Player{i}Panel", null, i * 8 - 12, 0);
            fields.AddRange(new object[]
            {
                $"player{i}Container", panel,
                $"player{i}Text", Text(Make($"Player{i}Text", panel.transform), $"Player {i}: " + (i == 1 ? "F" : "Return")),
                $"player{i}Controlls", Make($"Player{i}Controls", panel.transform, 0, -1).AddComponent<Image>(),
                $"player{i}ReadyColor", Color.green
            });
            panel.SetActive(false);
        }
        title.SetActive(false);
        Set(Make("MenuUI").AddComponent<MenuUIController>(), fields.ToArray());
    }

    /// <summary>
    /// Three 4 by 4 tiles in a row, walled round, with two short walls hanging from the top.
    /// </summary>
    private static void BuildTest()
    {
        var fragment = Prefab("NukeFragment");
        fragment.AddComponent<Rigidbody2D>();
        Box(fragment, .1f, .1f, false);
        Set(fragment.AddComponent<NukeFragment>(), "sprite", Show(Make("FragmentSprite", fragment.transform), "Fragment").gameObject);
        // Shot speeds are a fifth of the scripts' defaults, to suit this small map: at 50 units a
        // second a shot would cross it in a quarter of a second and pass walls between fixed steps.
        var canon = MakeWeapon<Canon>("Canon", Projectile<Bullet>("Bullet", .2f), "bulletSpeed", 10f);
        var minigun = MakeWeapon<Minigun>("Minigun", Projectile<MiniBullet>("MiniBullet", .1f), "bulletSpeed", 10f, "fireType", Weapon.FireType.RapidFire);
        var nuke = MakeWeapon<Nuke>("Nuke", Projectile<NukeMissile>("NukeMissile", .3f, "fragmentPrefab", fragment), "bulletSpeed", 8f);
        var slugShot = MakeWeapon<SlugShot>("SlugShot", Projectile<Slug>("Slug", .25f, "fragmentPrefab", fragment), "bulletSpeed", 10f);
        var laser = MakeWeapon<Laser>("Laser", null);

        var player = Prefab("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        Box(player, .8f, .8f, true);
        var chassie = Make("Chassie", player.transform);
        Box(chassie, .7f, .7f, false);
        chassie.AddComponent<ChassieCollisionCheck>();
        Set(player.AddComponent<Player>(), "chassieSprites", new[] { Art("TankBlue"), Art("TankRed") },
            "chassie", chassie.AddComponent<SpriteRenderer>(), "cannonMountpoint", Make("CannonMount", player.transform).transform,
            "startingWeapon", canon);
        Set(player.AddComponent<PlayerMovement>(), "chassie", chassie);
        player.AddComponent<PlayerShoot>();

        var item = Prefab("Item");
        item.AddComponent<SpriteRenderer>();
        Box(item, .6f, .6f, true);
        item.AddComponent<Item>();

        Make("Main Camera").AddComponent<CameraController>();
        for (int x = -4; x <= 4; x += 4)
        {
            var tile = Make("MapTile", null, x, 0);
            tile.tag = "MapTile";
            Make("Spawn", tile.transform);
        }
        Wall(0, 2.25f, 12.5f, .5f);
        Wall(0, -2.25f, 12.5f, .5f);
        Wall(-6.25f, 0, .5f, 5);
        Wall(6.25f, 0, .5f, 5);
        Wall(-2, 1.5f, .5f, 1);
        Wall(2, 1.5f, .5f, 1);
        Make("MapManager").AddComponent<MapManager>();
        Set(Make("GameManager").AddComponent<GameManager>(), "playerPrefab", player,
            "player1ScoreText", Text(Make("Player1Score", null, -5, 3), "0"), "player2ScoreText", Text(Make("Player2Score", null, 5, 3), "0"));
        Set(Make("ItemSpawnManager").AddComponent<ItemSpawnManager>(), "itemPrefab", item,
            "weaponItems", new[] { Pickup(minigun), Pickup(nuke), Pickup(slugShot), Pickup(laser) });
        var pauseMenu = Make("PauseMenu");
        Text(pauseMenu, "Paused: ContinueGame or ExitGame");
        pauseMenu.SetActive(false);
        Set(Make("InGameMenu").AddComponent<InGameMenuController>(), "inGameMenu", pauseMenu);
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var made = new GameObject(name);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    private static GameObject Prefab(string name)
    {
        var prefab = Make(name);
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// A moving shot: a body, a solid box, its script and its sprite.
    /// </summary>
    private static GameObject Projectile<T>(string name, float size, params object[] fields) where T : Component
    {
        var prefab = Prefab(name);
        prefab.AddComponent<Rigidbody2D>();
        Box(prefab, size, size, false);
        Set(prefab.AddComponent<T>(), fields);
        Show(prefab, name);
        return prefab;
    }

    /// <summary>
    /// A weapon with one sprite for each player and a spawn point in front of the barrel, clear of
    /// its tank, and the fields given; the tank's front is its local down.
    /// </summary>
    private static GameObject MakeWeapon<T>(string name, GameObject projectile, params object[] fields) where T : Weapon
    {
        var weapon = Prefab(name);
        var script = weapon.AddComponent<T>();
        Set(script, "sprite", weapon.AddComponent<SpriteRenderer>(), "sprites", new[] { Art(name + "Blue"), Art(name + "Red") },
            "projectile", projectile, "projectileSpawnPoint", Make("projectileSpawnPoint", weapon.transform, 0, -.7f).transform);
        Set(script, fields);
        return weapon;
    }

    private static WeaponItem Pickup(GameObject weapon)
    {
        return new WeaponItem { name = weapon.name, weapon = weapon, itemSprite = Art(weapon.name + "Item") };
    }

    /// <summary>
    /// A wall: a solid box and a slightly larger trigger round it.
    /// </summary>
    private static void Wall(float x, float y, float width, float height)
    {
        var wall = Make("Wall", null, x, y);
        wall.tag = "Wall";
        Box(wall, width, height, false);
        Box(wall, width + .2f, height + .2f, true);
    }

    private static void Box(GameObject owner, float width, float height, bool trigger)
    {
        var box = owner.AddComponent<Collider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
    }

    private static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    private static SpriteRenderer Show(GameObject owner, string sprite)
    {
        var renderer = owner.AddComponent<SpriteRenderer>();
        renderer.sprite = Art(sprite);
        return renderer;
    }

    private static TMP_Text Text(GameObject owner, string text)
    {
        var shown = owner.AddComponent<TMP_Text>();
        shown.text = text;
        return shown;
    }

    /// <summary>
    /// Sets serialized fields by name, private ones of base classes included, as the engine's
    /// deserializer does.
    /// </summary>
    private static void Set(Component target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo field = null;
            for (var type = target.GetType(); field == null; type = type.BaseType)
            {
                field = type.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            field.SetValue(target, fields[i + 1]);
        }
    }
}
