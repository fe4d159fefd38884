/*
 * Loads level scenes through the Game and Host helpers and checks combat outcomes: gun damage,
 * ammo and reload, what bullets pass through, explosives, pickups, player health and death,
 * cheats, and the ways an enemy can die. Each test loads a scene with Game.Load and lets it run
 * some frames. It then acts by holding keys or by spawning tagged colliders with Target, and
 * asserts on public fields of the components involved. Later steps in a test rely on the state
 * that earlier steps left, so their order matters.
 */
using UnityEngine;
using Xunit;

public class CombatTests : Checked
{
    /// <summary>
    /// Read on every access, so it follows the player after a test moves it.
    /// </summary>
    static Vector3 At => Game.Player.transform.position;

    /// <summary>
    /// Adds a component of type T at the position and passes size 1, the trigger flag and the tag
    /// to Game.Box, so every helper object in these tests gets the same collider recipe.
    /// </summary>
    static T Target<T>(string name, string tag, Vector3 position, bool trigger = false) where T : Component
    {
        var c = Game.Add<T>(name, position);
        Game.Box(c, 1, trigger, tag);
        return c;
    }

    [Fact]
    public void HeldGunShootsAnEnemyDeadByItsDamageFlashesTheCrosshairAndReloadsWhenEmpty()
    {
        Game.Load(1);
        Host.Frame(30);
        var enemy = Game.Get<zomiebehavior>("Enemy1");
        Game.Hold(KeyCode.Mouse0);
        // The single hold fires one round, leaving 11 from a full clip of 12 (the reload at the
        // end of this test refills to 12).
        Assert.Equal(11, Game.Gun.ammo);
        while (enemy.health == 10) Host.Frame();
        Assert.Equal(5, enemy.health);
        Assert.Equal(Color.red, Game.Gun.Crosshair.color);
        // Six frames later the red flash has ended.
        Host.Frame(6);
        Assert.Equal(Color.white, Game.Gun.Crosshair.color);
        // Holding for 25 frames fires only two more rounds (11 to 9), so firing has a cooldown;
        // the second hit takes health from 5 to 0 and leaves exactly one DeadEnemy in place of
        // Enemy1.
        Game.Hold(KeyCode.Mouse0, 25);
        Assert.Equal(9, Game.Gun.ammo);
        Assert.Null(GameObject.Find("Enemy1"));
        Assert.Equal(1, Game.Count("DeadEnemy"));

        // With an empty clip, 99 frames of holding fire shoot nothing, and the clip is full again
        // within two frames after release.
        Game.Gun.ammo = 0;
        Game.Hold(KeyCode.Mouse0, 99);
        Assert.Equal(0, Game.Gun.ammo);
        Host.Frame(2);
        Assert.Equal(12, Game.Gun.ammo);
    }

    [Fact]
    public void BulletsPassThroughZonesAndEnemyBulletsAndHurtShockwaves()
    {
        Game.Load(1);
        Host.Frame(30);
        // The three triggers sit on one line at z 3, 4 and 5, with the shockwave target furthest
        // away at z 7, so a hit on the target proves the bullet passed through all three.
        Target<DetectionZone>("Zone", "DetectionZone", new Vector3(0.2f, 1.4f, 3), true);
        Target<BoxCollider>("Shot", "EnemyBullet", new Vector3(0.2f, 1.4f, 4), true);
        Target<BoxCollider>("Cutscene", "CutsceneTrigger", new Vector3(0.2f, 1.4f, 5), true);
        var wave = Target<zomiebehavior>("Wave", "Shockwave", new Vector3(0.2f, 1.4f, 7));
        wave.health = 100;
        wave.DamageParticle = Host.Prefab("Spark");
        Game.Hold(KeyCode.Mouse0);
        Host.Frame(30);
        // 100 minus one 5-point hit is 95.
        Assert.Equal(95, wave.health);
        // Neither trigger the bullet passed through is destroyed.
        Assert.NotNull(GameObject.Find("Shot"));
        Assert.NotNull(GameObject.Find("Cutscene"));
    }

    [Fact]
    public void ExplosivesTurnIntoNukesPickupsSwitchGunsAndTouchingAnEnemyKillsIt()
    {
        Game.Load(1);
        Host.Frame(30);
        // The level's explosive is moved into the firing line; one shot must remove it and leave a
        // Nuke clone.
        var explosive = GameObject.FindGameObjectWithTag("Explosive");
        explosive.transform.position = new Vector3(0.2f, 1.4f, 4);
        Game.Hold(KeyCode.Mouse0);
        Host.Frame(20);
        Assert.Null(GameObject.FindGameObjectWithTag("Explosive"));
        Assert.NotNull(GameObject.Find("Nuke(Clone)"));

        // Standing on the pickup at (3, 1, 3) for one frame switches to gun 2 with 30 rounds,
        // shows the UZI, and removes both the pistol and the pickup.
        Game.Player.transform.position = new Vector3(3, 1, 3);
        Host.Frame();
        Assert.Equal((2, 30f), (Game.Player.GetComponent<Player>().GunID, Game.Gun.ammo));
        Assert.True(GameObject.Find("UZI").activeSelf);
        Assert.Null(GameObject.Find("Pistol"));
        Assert.Null(GameObject.Find("UZIPickup"));

        // Five frames of walking into Enemy2 kill it by touch and leave one body.
        Game.Player.transform.position = new Vector3(4, 1, 8.4f);
        Game.Hold(KeyCode.W, 5);
        Assert.Null(GameObject.Find("Enemy2"));
        Assert.Equal(1, Game.Count("DeadEnemy"));
    }

    [Fact]
    public void EnemyShotsAndExplosionsTakeHealthUntilThePlayerDies()
    {
        Game.Load(1);
        Host.Frame(200);
        // After 200 frames the level's enemies have taken 1 point off the full 20. An Explosion
        // placed on the player then removes 10 more (19 to 9), and Player.Health mirrors that
        // value; gravity is off so the blast stays where it was placed.
        Assert.Equal(19, Game.Gun.health);
        Assert.Equal(19, Game.Gun.HealthBar.value);
        Target<Rigidbody>("Blast", "Explosion", At).useGravity = false;
        Host.Frame();
        Assert.Equal(9, Game.Gun.health);
        Assert.Equal(9, Game.Player.GetComponent<Player>().Health);

        // A health of 0.5 is enough to trigger death on the next frame: the death menu appears,
        // both scripts are disabled and the cursor is freed.
        Game.Gun.health = 0.5f;
        Host.Frame();
        Assert.True(GameObject.FindGameObjectWithTag("DeathMenu") != null);
        Assert.False(Game.Gun.enabled || Game.Player.GetComponent<Player>().enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // The sniper's shot count is recorded at death and must not grow over 300 more frames.
        int shots = Game.Heard("sound SniperShot");
        Host.Frame(300);
        Assert.Equal(shots, Game.Heard("sound SniperShot"));
    }

    [Fact]
    public void CheatsGiveSpeedJumpAmmoAndInvincibility()
    {
        // All four cheat prefs are set before loading; speed 100 and jump height 50 are already in
        // place right after the load.
        Game.Load(1, ("Cheat1", 1), ("Cheat2", 1), ("Cheat3", 1), ("Cheat4", 1));
        var player = Game.Player.GetComponent<Player>();
        Assert.Equal((100f, 50f), (player.speed, player.jumpHeight));
        Host.Frame(30);
        // With Cheat3 on, the clip is still 12 after 100 frames of firing.
        Game.Hold(KeyCode.Mouse0, 100);
        Assert.Equal(12, Game.Gun.ammo);
        // With Cheat4 on, an explosion on the player leaves health at 20.
        Target<Rigidbody>("Blast", "Explosion", At).useGravity = false;
        Host.Frame(200);
        Assert.Equal(20, Game.Gun.health);
    }

    [Fact]
    public void EnemiesTakeDamageOnTheirBossBarAndDieIntoOneBodyWhicheverPathKillsThem()
    {
        // Scene 10 holds the MissileMan boss: 4 damage takes its bar from 50 to 46 and spawns
        // blood. The further 46 damage and a direct InstantDeath both land before the next frame,
        // yet they must produce only one body.
        Game.Load(10);
        var boss = Game.Get<zomiebehavior>("MissileMan");
        boss.TakeDamage(4);
        Assert.Equal(46, boss.HealthDisplay.value);
        Assert.NotNull(GameObject.Find("Blood(Clone)"));
        boss.TakeDamage(46);
        boss.InstantDeath();
        Host.Frame();
        Assert.False(boss.BossName.activeSelf);
        Assert.Null(GameObject.Find("MissileMan"));
        Assert.Equal(1, Game.Count("DeadEnemy"));

        Game.Load(1);
        // Enemy2 is set to zero health and then killed directly as well; the two enemies still
        // yield exactly two bodies.
        Game.Get<zomiebehavior>("Enemy1").InstantDeath();
        var other = Game.Get<zomiebehavior>("Enemy2");
        other.health = 0;
        other.InstantDeath();
        Host.Frame(2);
        Assert.Equal(2, Game.Count("DeadEnemy"));

        var sniper = Game.Get<zomiebehavior>("Sniper");
        // The sniper at 20 loses 10 to an explosion, and a shockwave one unit above it finishes it
        // off, making the third body.
        sniper.health = 20;
        Target<Rigidbody>("Blast", "Explosion", sniper.transform.position).useGravity = false;
        Host.Frame();
        Assert.Equal(10, sniper.health);
        Target<Rigidbody>("Wave", "Shockwave", sniper.transform.position + Vector3.up).useGravity = false;
        Host.Frame();
        Assert.Equal(3, Game.Count("DeadEnemy"));
    }
}
