using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : Checked
{
    static Vector3 At => Game.Player.transform.position;

    static DetectionZone Zone(Vector3 position)
    {
        var zone = Game.Add<DetectionZone>("Zone", position);
        Game.Box(zone, 6, true, "DetectionZone");
        Host.Frame();
        return zone;
    }

    static T Boss<T>(Vector3 position, System.Action<T> setup) where T : MonoBehaviour => Game.Add<T>("Boss", position, b =>
    {
        foreach (var (field, value) in new (string, object)[] {
            ("Chest", new GameObject("Chest").transform), ("GunTransform", new GameObject("Gun").transform),
            ("MuzzleFlash", new GameObject("Flash")), ("projectile", Game.Prefab("Shot")), ("Missile", Game.Prefab("Missile")),
            ("ExplosiveProjectile", Game.Prefab("Big")), ("Smoke", Game.Prefab("Smoke")), ("ShootSound", new AudioClip("Shoot")), ("AttackCoolDown", 0.5f) })
            typeof(T).GetField(field)?.SetValue(b, value);
        setup(b);
    });

    static GameObject[] Points(string tag = "Untagged") =>
        Enumerable.Range(0, 3).Select(i => new GameObject("Point" + i) { tag = tag }).Select((p, i) => { p.transform.position = new Vector3(10 * i, 1, 30); return p; }).ToArray();

    [Fact]
    public void SniperFacesThePlayerAndFiresOncePerCycleWhileThePlayerIsInItsZone()
    {
        Game.Load(1);
        var sniper = Game.Get<Transform>("Sniper");
        Host.Frame(125);
        Assert.Equal(1, Game.Heard("sound SniperShot"));
        Assert.True((sniper.forward - Vector3.right).magnitude < 0.01f);
        Host.Frame(125);
        Assert.Equal(2, Game.Heard("sound SniperShot"));
        Game.Player.transform.position = new Vector3(0, 1, 60);
        Host.Frame(500);
        Assert.Equal(2, Game.Heard("sound SniperShot"));
    }

    [Fact]
    public void SkybaseCoreAlternatesMinigunBurstsAndTwoMissilesWhileDetected()
    {
        Game.Load(1);
        var zone = Zone(At);
        var core = Boss<SkybaseCore>(new Vector3(0, 1, 15), b => b.Detection = zone);
        Host.Frame(55);
        Assert.Equal((10, 0), (Game.Count("Shot"), Game.Count("Missile")));
        Host.Frame(50);
        Assert.Equal((10, 2), (Game.Count("Shot"), Game.Count("Missile")));
        Host.Frame(100);
        Assert.Equal(20, Game.Count("Shot"));
        zone.Detected = false;
        Host.Frame(200);
        Assert.Equal((20, 2), (Game.Count("Shot"), Game.Count("Missile")));
    }

    [Fact]
    public void WardenTeleportsBeforeEachAttackInTurnWhileDetected()
    {
        Game.Load(1);
        var points = Points();
        var warden = Boss<Warden>(new Vector3(0, 1, 15), b => { b.Detection = Zone(At); b.TeleportPoints = points; });
        Host.Frame(2);
        Assert.Equal(points[1].transform.position, warden.transform.position);
        Host.Frame(233);
        Assert.Equal((30, 3), (Game.Count("Shot"), Game.Count("Missile")));
        Assert.Equal(points[0].transform.position, warden.transform.position);
        Host.Frame(45);
        Assert.Equal(points[2].transform.position, warden.transform.position);
        Assert.Equal(1, Game.Count("Big"));

        var idle = Boss<Warden>(new Vector3(0, 1, 15), b => { b.Detection = Zone(new Vector3(50, 0, 50)); b.TeleportPoints = points; });
        Host.Frame(50);
        Assert.Equal(new Vector3(0, 1, 15), idle.transform.position);
    }

    [Fact]
    public void UltimateWardenTeleportsToARandomPointAndPicksARandomComboAfterEachCooldown()
    {
        Game.Load(1);
        var points = Points("TPPoint").Select(p => p.transform.position).ToList();
        var boss = Boss<UltimateWarden>(new Vector3(0, 1, 15), b => { });
        int Attacks() => Game.Count("Shot") + Game.Count("Missile") + Game.Count("Big");
        Host.Frame(150);
        Assert.Equal((0, 0), (Game.Count("Smoke"), Game.Count("Missile") + Game.Count("Big")));
        while (Game.Count("Smoke") == 0) Host.Frame();
        Assert.InRange(Game.Count("Shot"), 60, 61);
        Assert.Contains(boss.transform.position, points);
        Host.Frame(10);
        Assert.True(Attacks() > 60);
        Host.Frame(1000);
        Assert.Contains(boss.transform.position, points);
        Assert.True(Game.Count("Smoke") >= 6);
    }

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
        var toPlayer = (At - missile.transform.position).normalized;
        Assert.True((missile.transform.forward - toPlayer).magnitude < 0.05f);
        Host.Frame(60);
        Assert.Equal(1, Game.Count("Boom"));
        Assert.Null(GameObject.Find("Rocket"));
        Assert.Equal(1, Game.Heard("log Player"));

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
        Game.Load(1);
        var finish = GameObject.FindGameObjectWithTag("Finish");
        var arena = Game.Add<ArenaInfo>("Arena", Vector3.zero, a =>
        {
            a.EnemyText = a.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            a.Finish = finish;
            a.Victory = new AudioClip("Victory");
        });
        Host.Frame();
        Assert.Equal("4", arena.EnemyText.text);
        Assert.False(finish.activeSelf);
        foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy")) Object.Destroy(enemy);
        Host.Frame(2);
        Assert.Equal("1", arena.EnemyText.text);
        Object.Destroy(GameObject.FindGameObjectWithTag("Explosive"));
        Host.Frame(10);
        Assert.Equal("0", arena.EnemyText.text);
        Assert.True(finish.activeSelf);
        Assert.Equal(1, Game.Heard("sound Victory"));
    }
}
