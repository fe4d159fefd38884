/*
 * Checks enemy and boss attack loops by counting sound lines with Game.Heard over fixed frame
 * spans, and also checks a homing missile and the arena's enemy counter. Shots builds the sound
 * name for a given boss so that each test reads its own shot count. Tests that must outlast long
 * attack sequences load Cheat4, which the combat tests show keeps the player's health at 20.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Checked
{
    static Vector3 At => Game.Player.transform.position;

    /// <summary>
    /// For example, Shots("Warden") counts "sound WardenShot".
    /// </summary>
    static int Shots(string boss) => Game.Heard("sound " + boss + "Shot");

    [Fact]
    public void SniperFacesThePlayerAndFiresOncePerCycleWhileThePlayerIsInItsZone()
    {
        Game.Load(1);
        var sniper = Game.Get<Transform>("Sniper");
        // One cycle is 125 frames: one shot after the first cycle, two after the second, while the
        // sniper faces +x.
        Host.Frame(125);
        Assert.Equal(1, Game.Heard("sound SniperShot"));
        Assert.True((sniper.forward - Vector3.right).magnitude < 0.01f);
        Host.Frame(125);
        Assert.Equal(2, Game.Heard("sound SniperShot"));
        // At z 60 the player is outside the zone, and no more shots follow in 500 frames.
        Game.Player.transform.position = new Vector3(0, 1, 60);
        Host.Frame(500);
        Assert.Equal(2, Game.Heard("sound SniperShot"));
    }

    [Fact]
    public void SkybaseCoreAlternatesTwoMissilesAndTenShotBurstsWhileThePlayerIsDetectedAndAlive()
    {
        Game.Load(20);
        // After 170 frames the core has fired two missiles and the player is at 10 health. Once
        // the player reaches 0, the count stays at 2.
        Host.Frame(170);
        Assert.Equal((2, 10f), (Shots("SkybaseCore"), Game.Gun.health));
        Host.Frame(500);
        Assert.Equal((2, 0f), (Shots("SkybaseCore"), Game.Gun.health));

        // With the player kept alive, 300 frames give 12 counted shots; moving to z -40 stops
        // them.
        Game.Load(20, ("Cheat4", 1));
        Host.Frame(300);
        Assert.Equal(12, Shots("SkybaseCore"));
        Game.Player.transform.position = new Vector3(0, 1, -40);
        Host.Frame(500);
        Assert.Equal(12, Shots("SkybaseCore"));
    }

    [Fact]
    public void WardenStaysUntilDetectedThenTeleportsBeforeEachAttackInTurn()
    {
        Game.Load(30, ("Cheat4", 1));
        var warden = Game.Get<Transform>("Warden");
        // Each tuple gives frames to advance, then the expected x and cumulative shot count: the
        // warden stays at x 0 until detection, then moves to -10, then 10, then 0 as its attacks
        // proceed.
        foreach (var (frames, x, shots) in new[] { (50, 0f, 0), (60, -10f, 1), (200, 10f, 5), (400, 0f, 31) })
        {
            Host.Frame(frames);
            Assert.Equal((x, shots), (warden.position.x, Shots("Warden")));
        }
    }

    [Fact]
    public void UltimateWardenTeleportsToARandomPointAndPicksARandomComboAfterEachCooldown()
    {
        Game.Load(41, ("Cheat4", 1));
        var points = GameObject.FindGameObjectsWithTag("TPPoint").Select(p => p.transform.position).ToList();
        var boss = Game.Get<Transform>("UltimateWarden");
        Host.Frame(200);
        // After 200 frames the boss is at (0, 1, 12) with 60 shots. Over the next 2000 frames it
        // must visit only TPPoint positions or that start, with more than two distinct points and
        // more than 80 shots in total.
        Assert.Equal((new Vector3(0, 1, 12), 60), (boss.position, Shots("UltimateWarden")));
        var seen = new System.Collections.Generic.HashSet<Vector3>();
        for (int i = 0; i < 2000; i++, Host.Frame()) seen.Add(boss.position);
        Assert.Subset(points.Append(new Vector3(0, 1, 12)).ToHashSet(), seen);
        Assert.True(seen.Count > 2 && Shots("UltimateWarden") > 80);
    }

    /// <summary>
    /// Builds a gravity-free rocket with a 0.2 trigger box, speed 0.2, an explosion prefab and a
    /// sound.
    /// </summary>
    static MissileLogic Missile(Vector3 position) => Game.Add<MissileLogic>("Rocket", position, m =>
    {
        m.gameObject.AddComponent<Rigidbody>().useGravity = false;
        Game.Box(m, 0.2f, true);
        m.Speed = 0.2f;
        m.Explosion = Game.Prefab("Boom");
        m.ExplosionNoise = new AudioClip("Kaboom");
    });

    [Fact]
    public void HomingMissileTurnsToThePlayerAndExplodesOnSolidsAndEnemyBulletsButNotShockwaves()
    {
        Game.Load(1);
        var wave = Game.Add<Rigidbody>("Wave", new Vector3(-4, 1, 4));
        Game.Box(wave, 1, false, "Shockwave");
        var missile = Missile(new Vector3(-8, 1, 8));
        Host.Frame(10);
        // After 10 frames the missile's forward must be within 0.05 of the direction to the
        // player.
        var toPlayer = (At - missile.transform.position).normalized;
        Assert.True((missile.transform.forward - toPlayer).magnitude < 0.05f);
        Host.Frame(60);
        // The first rocket reaches the player, leaves one Boom and one "Player" log line, and the
        // shockwave box on its way does not set it off.
        Assert.Equal(1, Game.Count("Boom"));
        Assert.Null(GameObject.Find("Rocket"));
        Assert.Equal(1, Game.Heard("log Player"));

        // The second rocket also gets a solid box of size 1. An EnemyBullet trigger placed across
        // its path at z 6 sets it off and makes the second Boom.
        Game.Box(Missile(new Vector3(0, 1, 10)), 1, false);
        Host.Frame(5);
        Assert.NotNull(GameObject.Find("Rocket"));
        var shot = Game.Add<BoxCollider>("Shot", new Vector3(0, 1, 6));
        shot.isTrigger = true;
        shot.tag = "EnemyBullet";
        Host.Frame(30);
        Assert.Null(GameObject.Find("Rocket"));
        Assert.Equal(2, Game.Count("Boom"));
    }

    [Fact]
    public void ArenaCountsEnemiesAndExplosivesAndRevealsTheFinishWithOneVictorySound()
    {
        Game.Load(33, ("Gamemode", 1), ("Music", 1));
        var arena = Game.Get<ArenaInfo>("ArenaInfo");
        Assert.False(arena.Finish.activeSelf || Game.Get<AudioSource>("MusicManager").enabled);
        // The counter starts at 4: destroying the tagged enemies leaves 1, and destroying the
        // explosive leaves 0.
        Assert.Equal("4", arena.EnemyText.text);
        foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
        Host.Frame(2);
        Assert.Equal("1", arena.EnemyText.text);
        Object.Destroy(GameObject.FindGameObjectWithTag("Explosive"));
        Host.Frame(10);
        // At 0 the finish appears and the victory sound has played exactly once in those ten
        // frames.
        Assert.Equal(("0", true, 1), (arena.EnemyText.text, arena.Finish.activeSelf, Game.Heard("sound Victory")));
        Game.Player.transform.position = new Vector3(0, 1.6f, 20);
        Host.Frame(60);
        // Standing on the finish loads the next scene, 34.
        Assert.Equal(34, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
