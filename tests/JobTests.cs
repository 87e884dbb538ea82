/*
 * Plays the game end to end by feeding Program.Step strings of key names, axis settings such as
 * P1_vertical=1, button names and durations in seconds. It then checks the live objects, the
 * printed screen from Engine.Screen, the scene name and Time.timeScale. Load, Round and Arm build
 * the starting state that most tests share: a freshly loaded scene, two tanks placed by hand, and
 * a chosen weapon mounted. Every test starts from Program.Main, Load or Round, because each test
 * relies on a freshly loaded scene.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the game, played through the example's scenes and steps as the program
/// joins them, then the rules the jobs rest on.
/// </summary>
public class JobTests
{
    private static void Load(string scene)
    {
        // Reset first, because earlier tests leave the scale at 0.2 after a round ends or at 0
        // while paused. Otherwise this test's timed steps would run slowed or frozen.
        Time.timeScale = 1;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Program.Step("");
    }

    /// <summary>
    /// The Test scene once both tanks and their Canons have started, the tanks placed as given:
    /// by default outside the walls, where no pickup or wall reaches them.
    /// </summary>
    private static (Player, Player) Round(float x1 = 0, float y1 = 20, float x2 = 40, float y2 = 20)
    {
        Load("Test");
        Program.Step("0.05");
        // Sorting by PlayerID makes the first tuple item always Player1, whatever order the spawns
        // came in.
        var players = Object.FindObjectsOfType<Player>().OrderBy(p => p.PlayerID).ToArray();
        // Positions are overwritten after spawning. For example, Round(-4, 0, 4, 0) puts both
        // tanks back on the outer tile spawns.
        players[0].transform.position = new Vector3(x1, y1);
        players[1].transform.position = new Vector3(x2, y2);
        return (players[0], players[1]);
    }

    /// <summary>
    /// Mounts the weapon that the scene's pickup of that name carries, and starts it.
    /// </summary>
    private static Player Arm(Player player, string weapon)
    {
        // Reads the private weaponItems field of the ItemSpawnManager singleton by reflection.
        // Renaming that field fails here at run time, not at compile time, and First throws if no
        // pickup has that name.
        var items = (WeaponItem[])typeof(ItemSpawnManager).GetField("weaponItems", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ItemSpawnManager.Instance);
        player.SetCurrentWeapon(items.First(i => i.name == weapon).weapon);
        Program.Step("");
        return player;
    }

    private static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    /// <summary>
    /// How fast the one shot of that kind moves down: its weapon's bulletSpeed, as the scene sets it.
    /// </summary>
    private static float DownSpeed<T>() where T : Component => -Assert.Single(Object.FindObjectsOfType<T>()).GetComponent<Rigidbody2D>().velocity.y;

    /// <summary>
    /// First throws if no text is named Player1Score or Player2Score, so a missing scoreboard fails
    /// the test here.
    /// </summary>
    private static string Score(int player) => Object.FindObjectsOfType<TMP_Text>().First(t => t.name == $"Player{player}Score").text;

    [Fact]
    public void StartMenuShowsTheTitleReadiesBothPlayersLoadsTestAndQuits()
    {
        var input = new StringReader("QuitGame\nStartGame\n");
        Console.SetIn(input);
        Program.Main();
        // Main took only the first line, QuitGame, and left StartGame unread for the Step below.
        Assert.Equal("StartGame", input.ReadLine());
        // The title appears between 2.9 s and 3.1 s, so the two steps bracket the moment it shows.
        Program.Step("2.9");
        Assert.DoesNotContain("Tank game", Engine.Screen());
        Program.Step("0.2");
        Assert.Contains("Tank game", Engine.Screen());
        Program.Step("StartGame");
        Program.Step("F");
        // Readying with F turns both player 1's label and its controls image green.
        Assert.Contains("\"Player 1: F\" RGBA(0.00, 1.00, 0.00", Engine.Screen());
        Assert.Contains("Player1Controls at (-4.0, -1.0): image RGBA(0.00, 1.00, 0.00", Engine.Screen());
        Program.Step("Return");
        Assert.Equal("Test", Engine.sceneName);
    }

    [Fact]
    public void ReadyKeysDoNothingBeforeStartGame()
    {
        Load("Menu");
        // The keys come before StartGame, so they must leave the labels white and the scene
        // unchanged.
        Program.Step("F Return 4");
        Program.Step("StartGame");
        Assert.Equal("Menu", Engine.sceneName);
        Assert.Contains("\"Player 1: F\" RGBA(1.00, 1.00, 1.00", Engine.Screen());
    }

    [Fact]
    public void RoundSpawnsTwoTanksAtTileSpawnsEachWithItsSpritesAndCanon()
    {
        Load("Test");
        Program.Step("0.05");
        var players = Object.FindObjectsOfType<Player>();
        Assert.Equal(2, players.Length);
        // Each tank stands on one of the three tile spawns; this does not check that they are on
        // different ones.
        Assert.All(players, p => Assert.Contains(p.transform.position, new[] { new Vector3(-4, 0), new Vector3(0, 0), new Vector3(4, 0) }));
        Assert.All(players, p => Assert.IsType<Canon>(p.CurrentWeaponScript));
        Assert.All(new[] { "TankBlue", "TankRed", "CanonBlue", "CanonRed" }, sprite => Assert.Contains("sprite " + sprite, Engine.Screen()));
    }

    [Fact]
    public void EachPlayersAxesDriveAndTurnItsOwnTank()
    {
        var (p1, p2) = Round(-4, 0, 4, 0);
        Program.Step("P1_vertical=1 P2_horizontal=1 0.1");
        // Driving for 0.1 s moves player 1 between 0.4 and 0.7 units down, while player 2's
        // horizontal axis only turns it, with no move.
        Assert.InRange(p1.transform.position.y, -0.7f, -0.4f);
        Assert.Equal(new Vector3(4, 0), p2.transform.position);
        Assert.True(p2.transform.rotation.angle < 0);
    }

    [Fact]
    public void WallBlocksATankUntilItIsDrivenTheOtherWay()
    {
        var (p1, _) = Round(-4, 0);
        Program.Step("P1_vertical=1 1");
        float blocked = p1.transform.position.y;
        // After 1 s the wall has stopped the tank near y = -1.7.
        Assert.InRange(blocked, -1.8f, -1.6f);
        Program.Step("P1_vertical=1 P1_horizontal=1 0.5");
        // Pushing on and turning changes neither the blocked height nor the angle, so turning is
        // blocked too while stuck.
        Assert.Equal(blocked, p1.transform.position.y);
        Assert.Equal(0, p1.transform.rotation.angle);
        Program.Step("P1_vertical=-1 0.5");
        // Reversing for 0.5 s carries it more than a unit back up.
        Assert.True(p1.transform.position.y > blocked + 1);
    }

    [Fact]
    public void CanonBulletBouncesOffAWallAndKillsItsOwnShooter()
    {
        var (p1, _) = Round(-4, 0);
        Program.Step("F");
        // The shot leaves straight down at the scene's bullet speed of 10.
        Assert.Equal(10, DownSpeed<Bullet>());
        Program.Step("4");
        // Within 4 s the bullet returns off a wall into its shooter; a destroyed Unity object
        // compares as false.
        Assert.False(p1);
        Assert.Equal(0, Count<Bullet>());
    }

    [Fact]
    public void CanonFiresAgainOnlyOnceItsBulletIsGoneOnTheEighthWallHit()
    {
        Round();
        Program.Step("F");
        // The second F must not add a shot while the first bullet lives.
        Program.Step("F");
        var bullet = Assert.Single(Object.FindObjectsOfType<Bullet>());
        // Puts the bullet at a fixed spot beside a wall so the wall-hit timing in the next comment
        // holds.
        bullet.transform.position = new Vector3(-5, 0);
        bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -10);
        // Wall hits at 0.19 s, then every 0.38 s: the seventh at 2.47 s, the eighth at 2.85 s.
        Program.Step("2.7");
        Assert.True(bullet);
        Program.Step("0.3");
        Assert.False(bullet);
        Program.Step("F");
        Assert.Equal(1, Count<Bullet>());
    }

    [Fact]
    public void AfterFourSecondsTheSurvivorScoresAndANewRoundSpawns()
    {
        // Player 2 sits 1.3 units straight below player 1's barrel, so the first shot kills it
        // within 0.5 s.
        var (p1, p2) = Round(-4, 0, -4, -1.3f);
        Program.Step("F 0.5");
        Assert.False(p2);
        Program.Step("3.4");
        // At 3.9 s after firing the point is not yet given; by 4.3 s it is.
        Assert.Equal(("0", "0"), (Score(1), Score(2)));
        Program.Step("0.4");
        Assert.Equal(("1", "0"), (Score(1), Score(2)));
        // Once the round has ended, time runs at 0.2 in slow motion.
        Assert.Equal(0.2f, Time.timeScale);
        Program.Step("3");
        Assert.False(p1);
        // Three more seconds bring a new round: the old tanks are destroyed, two new ones exist
        // and time is back at 1.
        Assert.Equal(2, Count<Player>());
        Assert.Equal(1, Time.timeScale);
        // Killing Player1 directly checks the opposite case: player 2 scores after the same wait.
        Object.FindObjectsOfType<Player>().First(p => p.PlayerID == Player.PlayerType.Player1).KillPlayer();
        Program.Step("4.1");
        Assert.Equal(("1", "1"), (Score(1), Score(2)));
    }

    [Fact]
    public void PickupsAppearVanishUntouchedAndGiveTheirWeaponToTheTankThatTouchesThem()
    {
        var (_, p2) = Round();
        Program.Step("12");
        var first = Object.FindObjectsOfType<Item>()[0];
        // At 12 s a pickup stands on one of the three tile columns.
        Assert.Contains(first.transform.position.x, new[] { -4f, 0, 4 });
        Program.Step("28.1");
        // An untouched pickup is gone by 40.1 s.
        Assert.False(first);
        var item = Object.FindObjectsOfType<Item>()[0];
        // Derives the expected weapon name from the sprite name; a sprite named XItem gives
        // X(Clone).
        string weapon = item.GetComponent<SpriteRenderer>().sprite.name.Replace("Item", "(Clone)");
        item.transform.position = p2.transform.position;
        Program.Step("");
        Assert.False(item);
        Assert.Equal(weapon, p2.CurrentWeapon.name);
    }

    [Fact]
    public void MinigunFiresWhileHeldFortyKillingShotsThenTheCanonReturns()
    {
        // High above the map, so no shot comes back off a wall within its 12 s.
        var (p1, p2) = Round(0, 200);
        Arm(p1, "Minigun");
        Program.Step("F 1");
        var shots = Object.FindObjectsOfType<MiniBullet>();
        // At 1 s of holding fire the minigun has put out 5 or 6 shots, each moving down at 5 to 15
        // with some spread.
        Assert.InRange(shots.Length, 5, 6);
        Assert.All(shots, shot => Assert.InRange(shot.GetComponent<Rigidbody2D>().velocity.y, -15, -5));
        Assert.NotEqual(shots[0].GetComponent<Rigidbody2D>().velocity, shots[1].GetComponent<Rigidbody2D>().velocity);
        Program.Step("F 9");
        // Ten seconds of holding fire give exactly 40 shots, after which the Canon is mounted
        // again.
        Assert.Equal(40, Count<MiniBullet>());
        Assert.IsType<Canon>(p1.CurrentWeaponScript);
        // Moving player 2 onto the first shot kills it, so minigun shots still kill after 10 s.
        p2.transform.position = shots[0].transform.position;
        Program.Step("");
        Assert.False(p2);
        // 12 s of scaled time after the last shot, with the round end's 2.5 s of slow motion.
        Program.Step("14");
        Assert.Equal(0, Count<MiniBullet>());
    }

    [Fact]
    public void NukeDetonatesOnTheFireKeyOnlyAfterHalfASecondThenTheCanonReturns()
    {
        var p1 = Arm(Round().Item1, "Nuke");
        Program.Step("F");
        // The missile flies down at 8, slower than a Canon bullet.
        Assert.Equal(8, DownSpeed<NukeMissile>());
        Program.Step("F 0.3");
        // Pressing fire at 0.3 s does not detonate it.
        Assert.Equal((1, 0), (Count<NukeMissile>(), Count<NukeFragment>()));
        Program.Step("0.3");
        Program.Step("F");
        // After 0.6 s the fire key bursts it into 100 fragments and the Canon returns.
        Assert.Equal((0, 100), (Count<NukeMissile>(), Count<NukeFragment>()));
        Assert.IsType<Canon>(p1.CurrentWeaponScript);
    }

    [Fact]
    public void UntouchedNukeBurstsByItselfAfterFourSecondsAndShakesTheCamera()
    {
        // High above the map, so the missile does not come back off a wall into its own tank.
        var p1 = Arm(Round(0, 200).Item1, "Nuke");
        var camera = Object.FindObjectOfType<CameraController>().transform;
        Program.Step("F 3.9");
        // At 3.9 s the missile is still whole and the camera unmoved.
        Assert.Equal((1, 0f), (Count<NukeMissile>(), camera.position.x));
        Program.Step("0.2");
        Assert.Equal((0, 100), (Count<NukeMissile>(), Count<NukeFragment>()));
        Assert.True(p1);
        // The self-burst by 4.1 s leaves the tank alive but shifts the camera.
        Assert.NotEqual(0, camera.position.x);
        Assert.IsType<Canon>(p1.CurrentWeaponScript);
        Program.Step("F");
        // The fire key now reaches no spent missile: the fragment count stays at 100.
        Assert.Equal((0, 100), (Count<NukeMissile>(), Count<NukeFragment>()));
    }

    [Fact]
    public void SlugShotBurstsIntoFiveFragmentsOnTheFireKeyThenTheCanonReturns()
    {
        var p1 = Arm(Round(0, 200).Item1, "SlugShot");
        Program.Step("F");
        Assert.Equal(10, DownSpeed<Slug>());
        Program.Step("0.6");
        Program.Step("F");
        // A slug bursts into 5 fragments, twenty times fewer than a nuke.
        Assert.Equal((0, 5), (Count<Slug>(), Count<NukeFragment>()));
        Assert.IsType<Canon>(p1.CurrentWeaponScript);
        // A slug that bursts by itself hands the Canon back too, and the fire key then reaches no
        // spent slug.
        Arm(p1, "SlugShot");
        Program.Step("F 4.1");
        Assert.IsType<Canon>(p1.CurrentWeaponScript);
        Program.Step("F");
        // Only the new slug's five fragments are added; the fire key made no second burst.
        Assert.Equal((0, 10), (Count<Slug>(), Count<NukeFragment>()));
    }

    [Fact]
    public void FragmentsSpinKillPauseOnEnteringAWallThenBounceAndVanish()
    {
        var (p1, p2) = Round();
        Arm(p1, "SlugShot");
        Program.Step("F");
        Program.Step("0.6");
        Program.Step("F");
        // Moves player 1 well away so no fragment reaches it.
        p1.transform.position = new Vector3(0, 40);
        var fragments = Object.FindObjectsOfType<NukeFragment>();
        var sprite = fragments[0].transform.Find("FragmentSprite");
        fragments[1].transform.position = p2.transform.position;
        fragments[3].transform.position = p2.transform.position;
        var body = fragments[2].GetComponent<Rigidbody2D>();
        // Fragment 2 is placed just short of a wall, moving slowly down into it.
        fragments[2].transform.position = new Vector3(-5, -1.5f);
        body.velocity = new Vector2(0, -1);
        Program.Step("0.5");
        Assert.True(sprite.rotation.angle > 0);
        // Two fragments on player 2 kill it, and a fragment that hits a tank is destroyed.
        Assert.False(p2);
        Assert.False(fragments[1]);
        // Entering the wall stops the fragment dead.
        Assert.Equal(Vector2.zero, body.velocity);
        Program.Step("1.2");
        // After the pause it moves back up, away from the wall.
        Assert.True(body.velocity.y > 0);
        // 10 s of scaled time, with the round end's 2.5 s of slow motion.
        Program.Step("12");
        Assert.Equal(0, Count<NukeFragment>());
        // Two fragments killed player 2 in one step: one point.
        Assert.Equal(("1", "0"), (Score(1), Score(2)));
    }

    [Fact]
    public void LaserCastsAndDrawsItsRaysFromTheBarrel()
    {
        Arm(Round().Item1, "Laser");
        // Swaps the console writer for the single fire step so only that step's output is counted,
        // then restores it.
        var screen = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        Program.Step("F");
        Console.SetOut(screen);
        // Counts pieces after splitting, minus one: three rays start at y 19.30, just below the
        // tank placed at y 20.
        Assert.Equal(3, log.ToString().Split("DrawRay from (0.00, 19.30").Length - 1);
    }

    [Fact]
    public void TankDeathShakesTheCamera()
    {
        var (p1, _) = Round();
        var camera = Object.FindObjectOfType<CameraController>().transform;
        p1.KillPlayer();
        // Mid-shake: its ten offsets come a frame apart.
        Program.Step("0.1");
        // The camera has left the origin mid-shake.
        Assert.NotEqual(0, camera.position.x);
    }

    [Fact]
    public void EscapePausesContinueRunsOnAndExitGoesBackToTheStartMenu()
    {
        Load("Test");
        Program.Step("Escape");
        // Escape freezes time at 0 and shows the pause text.
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("Paused", Engine.Screen());
        Program.Step("ContinueGame");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("Paused", Engine.Screen());
        Program.Step("Escape");
        Program.Step("ExitGame");
        // ExitGame reaches the Menu after 3.1 s, with the title shown again.
        Program.Step("3.1");
        Assert.Equal("Menu", Engine.sceneName);
        Assert.Contains("Tank game", Engine.Screen());
    }
}
