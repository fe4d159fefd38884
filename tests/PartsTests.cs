/*
 * Checks smaller parts: scene music and the two-stage boss track, a player assembled by hand
 * around a CharacterController, the fly camera, and several effect and helper components. Most
 * tests add a component with Game.Add, configure it in the setup callback, advance frames and
 * assert on position, direction or enabled state. Directions are compared within a small tolerance
 * on the difference of unit vectors.
 */
using TMPro;
using UnityEngine;
using Xunit;

public class PartsTests : Checked
{
    /// <summary>
    /// Reads the MusicManager's current clip on every access, so it stays valid across scene loads.
    /// </summary>
    static AudioClip Playing => GameObject.Find("MusicManager").GetComponent<AudioSource>().clip;

    [Fact]
    public void MusicFollowsTheSceneAndBossMusicPlaysItsOpeningFirst()
    {
        Game.Load(0);
        Host.Frame(10);
        Assert.Equal(("TitleTheme", 1), (Playing.name, Game.Heard("sound TitleTheme")));
        // Each scene picks its own track and plays it once: 20 skybase, 30 warden, 7 ambience, and
        // 10 the missile man opening.
        foreach (var (scene, clip) in new[] { (20, "SkybaseTheme"), (30, "WardenTheme"), (7, "Ambience"), (10, "MissileManOpening") })
        {
            Host.LoadScene(scene);
            Host.Frame(10);
            Assert.Equal((clip, 1), (Playing.name, Game.Heard("sound " + clip)));
        }
        // Even with timeScale at 0, 250 frames must move from the opening to the theme, with the
        // BossMusic source holding the fight clip.
        Time.timeScale = 0;
        Host.Frame(250);
        Assert.Equal(("MissileManTheme", "MissileManBossFight"), (Playing.name, Game.Get<BossMusic>("BossMusic").source.clip.name));
        Assert.Equal(1, Game.Heard("sound MissileManBossOpening"));
        // Going to the menu and back to scene 7 plays Ambience a second time.
        Host.LoadScene(0);
        Host.Frame(10);
        Host.LoadScene(7);
        Host.Frame(10);
        Assert.Equal(2, Game.Heard("sound Ambience"));
    }

    [Fact]
    public void CharacterControllerPlayerWalksDoubleJumpsAndShootsOnlyPlayerTwo()
    {
        Game.Load(1);
        Vector3 start = new Vector3(20, 1.05f, -20);
        // Assembles a PlayerLogic by hand: a CharacterController, a hidden child camera, a Sword
        // carrying a PlayerCombat with 2 ammo, 0.5 cooldown, 4 damage and 20 range, an animator,
        // ammo text and an explosion prefab.
        var logic = Game.Add<PlayerLogic>("Walker", start, p =>
        {
            p.controller = p.gameObject.AddComponent<CharacterController>();
            p.Camera = new GameObject("View");
            p.Camera.transform.SetParent(p.transform);
            p.Camera.transform.localPosition = new Vector3(0, 0.5f, 0);
            p.cam = p.Camera.AddComponent<Camera>();
            p.Camera.SetActive(false);
            p.Sword = new GameObject("Sword");
            p.Sword.AddComponent<Animator>();
            var gun = p.Sword.AddComponent<PlayerCombat>();
            (gun.Ammo, gun.AttackCoolDown, gun.AttackDamage, gun.AttackRange) = (2, 0.5f, 4, 20);
            p.animator = p.gameObject.AddComponent<Animator>();
            p.ammotext = p.gameObject.AddComponent<TextMeshProUGUI>();
            p.Explosion = Game.Prefab("Boom");
        });
        // The target is 10 units ahead and half a unit up, within the range of 20, and starts at
        // 10 health.
        var target = Game.Add<zomiebehavior>("Player 2", start + new Vector3(0, 0.5f, 10), z => z.DamageParticle = Game.Prefab("Spark"));
        Game.Box(target, 1);
        target.health = 10;
        Host.Frame(5);
        Assert.True(logic.Camera.activeSelf);
        Assert.Equal("2/2", logic.ammotext.text);
        Game.Hold(KeyCode.Mouse0, 30);
        // One shot hits: ammo 1/2, health 10 - 4 = 6, and one Boom. After the rename, the next
        // shot still spends ammo and makes a Boom but deals no damage, so only the name "Player 2"
        // is hurt.
        Assert.Equal(("1/2", 6f, 1), (logic.ammotext.text, target.health, Game.Count("Boom")));
        target.name = "Dummy";
        Game.Hold(KeyCode.Mouse0, 30);
        Assert.Equal(("0/2", 6f, 2), (logic.ammotext.text, target.health, Game.Count("Boom")));
        // 100 idle frames refill the ammo to 2/2.
        Host.Frame(100);
        Assert.Equal("2/2", logic.ammotext.text);

        Game.Hold(KeyCode.W, 25);
        Assert.True(logic.animator.GetBool("isRunning"));
        Assert.InRange(logic.transform.position.z, start.z + 4.5f, start.z + 5.1f);
        float high = 0;
        for (int i = 0; i < 150; i++)
        {
            // Space is held for 3 frames at steps 0, 10 and 20. The peak between 7 and 8.5 and the
            // return to height 1 show that the jumps stacked and the player landed.
            if (i % 10 == 0 && i < 30) Game.Hold(KeyCode.Space, 3); else Host.Frame();
            high = System.Math.Max(high, logic.transform.position.y);
        }
        Assert.InRange(high, 7, 8.5f);
        Assert.InRange(logic.transform.position.y, 0.99f, 1.01f);
    }

    [Fact]
    public void FlyCameraTurnsWithTheMouseAndMovesAtItsSpeeds()
    {
        Game.Load(1);
        Game.Player.SetActive(false);
        var fly = Game.Add<FlyCameraBehaviour>("Fly", Vector3.zero, f => f.tag = "MainCamera");
        Host.Frame();
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        // Each row gives a held modifier and the z reached after 50 frames of W: 10, 30 with
        // LeftShift and 2.5 with LeftAlt, which is 0.2, 0.6 and 0.05 per frame.
        foreach (var (key, distance) in new[] { (KeyCode.None, 10f), (KeyCode.LeftShift, 30f), (KeyCode.LeftAlt, 2.5f) })
        {
            fly.transform.position = Vector3.zero;
            Host.Press(key);
            Game.Hold(KeyCode.W, 50);
            Host.Release(key);
            Assert.True((new Vector3(0, 0, distance) - fly.transform.position).magnitude < 0.001f);
        }
        // 50 frames of Q followed by 25 of E must end at y 2.
        Game.Hold(KeyCode.Q, 50);
        Game.Hold(KeyCode.E, 25);
        Assert.Equal(2f, fly.transform.position.y, 3);
        // A 50-unit mouse move turns it to face +x; Home then frees the cursor.
        Host.MoveMouse(50, 0);
        Host.Frame();
        Assert.True((fly.transform.forward - Vector3.right).magnitude < 0.01f);
        Game.Hold(KeyCode.Home);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
    }

    [Fact]
    public void EffectsAndSmallPartsDoTheirOneThing()
    {
        Game.Load(1);
        // The mover carries the effect 12 units in 20 frames while it plays. The 0.5 duration
        // stops the particles and disables the mover by frame 25.
        var mover = Game.Add<CFX_Demo_Translate>("Effect", Vector3.zero, m =>
        {
            m.gameObject.AddComponent<ParticleSystem>();
            m.gameObject.AddComponent<CFX_AutoStopLoopedEffect>().effectDuration = 0.5f;
        });
        var effect = mover.GetComponent<ParticleSystem>();
        Host.Frame(20);
        Assert.Equal(12f, effect.transform.position.magnitude, 1);
        Assert.True(effect.isPlaying);
        Host.Frame(5);
        Assert.False(effect.isPlaying || mover.enabled);

        // With min and max both (0, 90, 0), the only possible rotation is a 90 degree yaw facing
        // +x.
        var dir = Game.Add<CFX_Demo_RandomDir>("Dir", Vector3.zero, d => d.min = d.max = new Vector3(0, 90, 0));
        Assert.True((dir.transform.forward - Vector3.right).magnitude < 0.01f);

        // After 45 frames at speed 100, the camera has orbited the new center at the origin from
        // (0, 0, -10) to (-10, 0, 0), the ring's up points along -x, and DeactivateCollider has
        // disabled the collider.
        var orbit = Game.Add<CFX_Demo_RotateCamera>("Orbit", new Vector3(0, 0, -10), o => (o.rotationCenter, o.speed) = (new GameObject("Center").transform, 100));
        var ring = Game.Add<Ring>("Ring", Vector3.zero);
        var col = Game.Add<SphereCollider>("Blast", Vector3.zero);
        col.gameObject.AddComponent<DeactivateCollider>().col = col;
        Host.Frame(45);
        Assert.True((orbit.transform.position - new Vector3(-10, 0, 0)).magnitude < 0.01f);
        Assert.True((ring.transform.up - Vector3.left).magnitude < 0.01f);
        Assert.False(col.enabled);

        Assert.NotNull(GameObject.Find("DeathMenuCanvas"));
        // A DeathMenuDeactivate added while the death menu is active removes its own object after
        // one frame.
        Game.Get<PauseManager>("PauseManager").DeathMenu.SetActive(true);
        Game.Add<DeathMenuDeactivate>("Menu2", Vector3.zero);
        Host.Frame();
        Assert.Null(GameObject.Find("Menu2"));
    }
}
