// The host's part for the game's scenes, which are not written: on each scene load it builds that
// scene's objects and sets the fields that the scene would. Art and sound are blank placeholders.
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Scenes
    {
        /// <summary>
        /// Guards Hook so that a second call does not subscribe again, which would build every
        /// scene's objects twice per load.
        /// </summary>
        static bool hooked;

        /// <summary>Builds each scene's objects when it loads.</summary>
        public static void Hook()
        {
            if (hooked) return;
            hooked = true;
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                // The build index picks the builder: 0 the menu, 10, 20, 30 and 41 the bosses, 31
                // the epilogue, 32 the map creator, 33 to 38 the arenas, and any other index an
                // ordinary level. For example, 35 gives Arena and 39 gives Level.
                int i = scene.buildIndex;
                if (i == 0) Menu();
                else if (i == 32) Creator();
                else if (i == 31) Epilogue();
                else if (i == 10) MissileMan();
                else if (i == 20) Skybase();
                else if (i == 30) Warden();
                else if (i == 41) UltimateWarden();
                else if (i >= 33 && i <= 38) Arena();
                else Level();
            };
        }

        /// <summary>
        /// Parents first and only then sets localPosition, because SetParent keeps the world
        /// position. The given position is thus relative to parent, or a world position when parent
        /// is null.
        /// </summary>
        static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
        {
            var g = new GameObject(name) { tag = tag };
            g.transform.SetParent(parent);
            g.transform.localPosition = position;
            return g;
        }

        /// <summary>
        /// Returns a new object named name at the parent's origin, holding just one new component
        /// of type T.
        /// </summary>
        static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, Vector3.zero, parent).AddComponent<T>();

        static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false)
        {
            var box = g.AddComponent<BoxCollider>();
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        static AudioClip Clip(string name) => new AudioClip(name);

        /// <summary>The persistent music player: the menu scene holds one, any other scene makes one
        /// when none was kept.</summary>
        static AudioSource Music(bool held = false)
        {
            // With held true the search is skipped and a new manager is always made; the menu
            // scene uses this. Otherwise any MusicManager still present from an earlier scene is
            // reused, and one is built only when none is found.
            var manager = held ? null : Object.FindObjectOfType<MusicManager>();
            if (manager == null)
            {
                manager = Add<MusicManager>("MusicManager");
                manager.TitleTheme = Clip("TitleTheme");
                manager.Ambience = Clip("Ambience");
                manager.MissileManOpening = Clip("MissileManOpening");
                manager.MissileManTheme = Clip("MissileManTheme");
                manager.SkybaseTheme = Clip("SkybaseTheme");
                manager.WardenTheme = Clip("WardenTheme");
                manager.OpeningLength = 5;
                // Only a newly built manager gets an AudioSource here. A reused one must already
                // carry its own, since the return reads it from the manager's object.
                manager.gameObject.AddComponent<AudioSource>();
            }
            return manager.GetComponent<AudioSource>();
        }

        static void Ground()
        {
            // The floor's top face sits at y = 0: centre -0.5 with height 1. Layer 8 is the layer
            // the player's groundMask selects.
            var ground = Make("Ground", new Vector3(0, -0.5f, 0), null, "Ground");
            ground.layer = 8;
            Box(ground, new Vector3(200, 1, 200));
        }

        static Toggle Toggle(string name) => Add<Toggle>(name);

        static void Menu()
        {
            var music = Music(true);
            var camera = Make("Main Camera", new Vector3(0, 1, -10), null, "MainCamera");
            camera.AddComponent<Camera>();

            var menu = Add<MainMenu>("MainMenu");
            menu.SelectNoise = Clip("Select");
            menu.CancelNoise = Clip("Cancel");
            menu.CameraTransform = camera.transform;
            menu.Music = music;
            menu.CanvasMover = Add<Animator>("Canvas");
            // Buttons are named Level1 to Level5 and Chapter1 to Chapter3, so commands can reach
            // them by name.
            menu.Buttons = new Button[5];
            for (int i = 0; i < 5; i++) menu.Buttons[i] = Add<Button>("Level" + (i + 1));
            menu.HardcoreButtons = new Button[3];
            for (int i = 0; i < 3; i++) menu.HardcoreButtons[i] = Add<Button>("Chapter" + (i + 1));

            var options = Add<OptionsMenu>("OptionsMenu");
            options.SensitivitySlider = Add<Slider>("SensitivitySlider");
            options.MusicToggle = Toggle("MusicToggle");
            options.GraphicsToggle = Toggle("GraphicsToggle");
            options.YAxisToggle = Toggle("YAxisToggle");
            options.Music = music;

            var cheats = Add<CheatsMenu>("CheatsMenu");
            cheats.SpeedToggle = Toggle("SpeedToggle");
            cheats.JumpToggle = Toggle("JumpToggle");
            cheats.AmmoToggle = Toggle("AmmoToggle");
            cheats.InvincibilityToggle = Toggle("InvincibilityToggle");

            var selector = Add<LevelSelector>("LevelSelector");
            selector.FadeScreen = Add<Animator>("Fade");
            selector.LevelNoise = Clip("LevelNoise");

            var bios = Add<BiosManager>("Bios");
            // Names, Descriptions and Models are parallel arrays: index 1 pairs Sniper with its
            // text and the SniperModel object, which starts hidden like the others.
            bios.Names = new[] { "Grunt", "Sniper", "Warden" };
            bios.Descriptions = new[] { "Walks at you.", "Shoots from afar.", "Guards the prison." };
            bios.Models = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                bios.Models[i] = Make(bios.Names[i] + "Model", Vector3.zero);
                bios.Models[i].SetActive(false);
            }
            bios.NameText = Add<TextMeshProUGUI>("NameText");
            bios.DescriptionText = Add<TextMeshProUGUI>("DescriptionText");

            Add<AppQuit>("AppQuit");
        }

        /// <summary>A dead body, its collider three levels below its root as MapCreator expects.</summary>
        static GameObject DeadBody()
        {
            var root = Host.Prefab("DeadEnemy");
            // Root, Body, Ragdoll and Bone nest in that order. Only Bone carries the DeadEnemy tag
            // and the trigger collider.
            var bone = Make("Bone", Vector3.zero, Make("Ragdoll", Vector3.zero, Make("Body", Vector3.zero, root.transform).transform).transform, "DeadEnemy");
            Box(bone, new Vector3(1, 0.5f, 2), true);
            return root;
        }

        static GameObject Enemy(string name, Vector3 position, bool prefab = false)
        {
            // When prefab is true the object comes from Host.Prefab and position is ignored; the
            // map creator's palette builds its enemies this way.
            var enemy = prefab ? Host.Prefab(name) : Make(name, position);
            enemy.tag = "Enemy";
            Box(enemy, new Vector3(1, 2, 1));
            var z = enemy.AddComponent<zomiebehavior>();
            // Every enemy starts at 10 health; Boss raises this to 50.
            z.health = 10;
            // Each call builds a fresh dead body, blood effect and hurt sound for this enemy
            // alone.
            z.DeadEnemy = DeadBody();
            z.DamageParticle = Effect("Blood");
            z.hurt = Clip("EnemyHurt");
            return enemy;
        }

        static GameObject Pad(string name, string tag, Vector3 position, bool prefab = false)
        {
            // All pads are the same solid 2 by 0.5 by 2 box; the tag alone decides whether one is
            // a jump pad or a finish.
            var pad = prefab ? Host.Prefab(name) : Make(name, position);
            pad.tag = tag;
            Box(pad, new Vector3(2, 0.5f, 2));
            return pad;
        }

        static GameObject Bullet(string name, string tag, float speed)
        {
            // Every bullet is a prefab with a gravity-free body and a small trigger sphere of
            // radius 0.1.
            var bullet = Host.Prefab(name);
            bullet.tag = tag;
            var body = bullet.AddComponent<Rigidbody>();
            body.useGravity = false;
            bullet.AddComponent<SphereCollider>().radius = 0.1f;
            bullet.GetComponent<SphereCollider>().isTrigger = true;
            var logic = bullet.AddComponent<PlayerBullet>();
            logic.Rigidbody = body;
            logic.BulletSpeed = speed;
            // The enemy flag follows the tag: "EnemyBullet" gives true, while the player's
            // "Untagged" bullet gives false.
            logic.EnemyBullet = tag == "EnemyBullet";
            // Each bullet prefab gets its own impact effect and nuke blast. Gunner later replaces
            // the explosive shot's impact.
            logic.Impact = Effect("Impact");
            logic.hurt = Clip("Hit");
            logic.Nuke = Blast("Nuke");
            return bullet;
        }

        /// <summary>An effect prefab that stops its particles after a while.</summary>
        static GameObject Effect(string name)
        {
            var effect = Host.Prefab(name);
            effect.AddComponent<ParticleSystem>();
            effect.AddComponent<CFX_AutoStopLoopedEffect>();
            return effect;
        }

        /// <summary>An explosion that hurts what it touches in its first moment.</summary>
        static GameObject Blast(string name)
        {
            var blast = Effect(name);
            blast.tag = "Explosion";
            blast.AddComponent<Rigidbody>().useGravity = false;
            // DeactivateCollider is added before the sphere it is handed, because the target of an
            // assignment is evaluated before its right side. Both end up on the same object.
            blast.AddComponent<DeactivateCollider>().col = blast.AddComponent<SphereCollider>();
            // Radius 3 makes the blast 6 units across.
            blast.GetComponent<SphereCollider>().radius = 3;
            return blast;
        }

        /// <summary>The player with its camera, guns and HUD.</summary>
        static GameObject Player(GameObject deathMenu)
        {
            // Starts one unit up, so its 2-unit-tall box rests on the ground's top at y = 0. The
            // camera child sits 0.6 above the player's centre.
            var player = Make("Player", new Vector3(0, 1, 0), null, "Player");
            var body = player.AddComponent<Rigidbody>();
            Box(player, new Vector3(1, 2, 1));
            var camera = Make("PlayerCamera", new Vector3(0, 0.6f, 0), player.transform, "MainCamera");
            camera.AddComponent<Camera>();
            var bob = camera.AddComponent<Animator>();
            camera.AddComponent<MouseLook>().playerBody = player.transform;

            var gunLogic = player.AddComponent<GunLogic>();
            var logic = player.AddComponent<global::Player>();
            logic.rigidbody = body;
            logic.fade = Add<Animator>("Fade");
            logic.camtransform = camera.transform;
            logic.Jump = Clip("Jump");
            logic.Footstep = Clip("Footstep");
            logic.hurt = Clip("Hurt");
            logic.Die = Clip("JumpPad");
            logic.GroundCheck = Make("GroundCheck", new Vector3(0, -1, 0), player.transform).transform;
            // 1 << 8 is 256, the bit for layer 8, where Ground puts the floor. GroundCheck sits
            // one unit below the player's centre, at its feet.
            logic.groundMask = 1 << 8;
            logic.JumpPadHeight = 3;
            logic.JumpPadExplosion = Effect("Explosion");
            logic.CameraBob = bob;
            // Reuses a music manager kept from an earlier scene, or makes one.
            logic.Music = Music();
            logic.GunLogic = gunLogic;

            // Index i describes one gun across all the arrays. Index 1 is the UZI, with damage 2,
            // cooldown 0.1 and 30 ammo. The same index also picks its animator below and its slot
            // in Guns.
            string[] names = { "Pistol", "UZI", "Shotgun", "MachineGun" };
            float[] damage = { 5, 2, 10, 3 }, cooldown = { 0.4f, 0.1f, 0.8f, 0.15f }, ammo = { 12, 30, 6, 50 };
            var animators = new Animator[4];
            gunLogic.Guns = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                // The guns are children of the camera, so they turn with the view.
                var gun = Make(names[i], new Vector3(0.2f, -0.2f, 0.6f), camera.transform);
                var combat = gun.AddComponent<PlayerCombat>();
                combat.AttackDamage = damage[i];
                combat.AttackCoolDown = cooldown[i];
                combat.Ammo = ammo[i];
                combat.AttackRange = 100;
                animators[i] = gun.AddComponent<Animator>();
                gunLogic.Guns[i] = gun;
            }
            logic.PistolAnimator = animators[0];
            logic.UZIAnimator = animators[1];
            logic.ShotgunAnimator = animators[2];
            logic.MachineGunAnimator = animators[3];

            // The HUD is a separate root object, not a child of the player. Creator finds it by
            // the name PlayerHUD.
            var hud = Make("PlayerHUD", Vector3.zero);
            gunLogic.HealthBar = Add<Slider>("HealthBar", hud.transform);
            gunLogic.HealthBar.value = 20;
            gunLogic.Crosshair = Add<Image>("PlayerCrosshair", hud.transform);
            // The player's bullet is untagged and flies at speed 100, twice the enemy bullet's 50.
            gunLogic.Bullet = Bullet("Bullet", "Untagged", 100);
            gunLogic.DeathMenu = deathMenu;
            return player;
        }

        static void Pause(GameObject deathMenu)
        {
            var pause = Add<PauseManager>("PauseManager");
            // The pausable object carries both TimePause and AppQuit. The death menu given here is
            // the same one the player holds.
            pause.pausable = Make("Pausable", Vector3.zero);
            pause.pausable.AddComponent<TimePause>();
            pause.pausable.AddComponent<AppQuit>();
            pause.pauseCanvas = Add<Canvas>("PauseCanvas");
            pause.pauseCanvas.gameObject.AddComponent<Animator>();
            pause.DeathMenu = deathMenu;
        }

        /// <summary>The death menu, hidden, in a canvas that removes itself if a death menu already shows.</summary>
        static GameObject DeathMenu()
        {
            var canvas = Add<DeathMenuDeactivate>("DeathMenuCanvas");
            var menu = Make("DeathMenu", Vector3.zero, canvas.transform, "DeathMenu");
            menu.SetActive(false);
            return menu;
        }

        /// <summary>What every level, arena and boss scene holds: ground, player, death menu and pause.</summary>
        static global::Player Stage()
        {
            // Builds the ground first. The death menu is made before the player and the pause
            // manager, because both are handed it. The Player component is returned so callers can
            // set flags such as IsArenaPlayer.
            Ground();
            var deathMenu = DeathMenu();
            var player = Player(deathMenu).GetComponent<global::Player>();
            Pause(deathMenu);
            return player;
        }

        static void Level()
        {
            Stage();
            // The level holds two enemies 10 ahead, a sniper 15 to the left, an explosive, an UZI
            // pickup, a jump pad and the finish 20 ahead of the start.
            Enemy("Enemy1", new Vector3(0, 1, 10));
            Enemy("Enemy2", new Vector3(4, 1, 10));

            // Enemy builds the sniper's body, Gunner adds SniperEnemy with its shared parts, and
            // the detection zone is then assigned.
            Gunner<SniperEnemy>(Enemy("Sniper", new Vector3(-15, 1, 0))).Detection = Zone();

            Box(Make("Explosive", new Vector3(-4, 0.5f, 10), null, "Explosive"), Vector3.one);
            var pickup = Make("UZIPickup", new Vector3(3, 1, 3));
            Box(pickup, Vector3.one, true);
            // The weapon "UZI" matches the name of the second gun made in Player.
            pickup.AddComponent<PickupLogic>().weapon = "UZI";
            Pad("JumpPad", "JumpPad", new Vector3(-4, 0.25f, 3));
            Pad("Finish", "Finish", new Vector3(0, 0.25f, 20));
        }

        static void Arena()
        {
            Stage().IsArenaPlayer = true;
            // i = 0, 1 and 2 place the three enemies at x = -6, 0 and 6.
            for (int i = 0; i < 3; i++) Enemy("Enemy" + (i + 1), new Vector3(6 * i - 6, 1, 10));
            Box(Make("Explosive", new Vector3(0, 0.5f, 5), null, "Explosive"), Vector3.one);
            var arena = Add<ArenaInfo>("ArenaInfo");
            arena.EnemyText = Add<TextMeshProUGUI>("EnemyCount");
            arena.Finish = Pad("Finish", "Finish", new Vector3(0, 0.25f, 20));
            arena.Finish.SetActive(false);
            arena.Victory = Clip("Victory");
        }

        /// <summary>A boss: an enemy with its health bar and name shown.</summary>
        static GameObject Boss(string name, Vector3 position)
        {
            // Each boss scene gets its finish pad here, 20 ahead of the start.
            Pad("Finish", "Finish", new Vector3(0, 0.25f, 20));
            var boss = Enemy(name, position);
            var z = boss.GetComponent<zomiebehavior>();
            z.health = 50;
            z.ShowHealth = true;
            z.HealthDisplay = Add<Slider>("BossHealthBar");
            // Set after health is raised, so the bar starts full at 50.
            z.HealthDisplay.value = z.health;
            var title = Add<TextMeshProUGUI>("BossName");
            title.text = name;
            z.BossName = title.gameObject;
            return boss;
        }

        static void BossMusic(string name)
        {
            // The clip names come from the boss name: "MissileMan" gives MissileManBossOpening and
            // MissileManBossFight.
            var music = Add<BossMusic>("BossMusic");
            music.source = music.gameObject.AddComponent<AudioSource>();
            music.opening = Clip(name + "BossOpening");
            music.fight = Clip(name + "BossFight");
            music.openingLength = 5;
        }

        static DetectionZone Zone()
        {
            // Centred at (0, 2, 10), the 40 by 8 by 40 trigger spans x -20 to 20, y -2 to 6 and z
            // -10 to 30. It covers the start and the enemies ahead.
            var zone = Make("DetectionZone", new Vector3(0, 2, 10), null, "DetectionZone");
            Box(zone, new Vector3(40, 8, 40), true);
            return zone.AddComponent<DetectionZone>();
        }

        /// <summary>A homing missile that explodes where it hits.</summary>
        static GameObject Missile()
        {
            var missile = Host.Prefab("Missile");
            missile.AddComponent<Rigidbody>().useGravity = false;
            Box(missile, new Vector3(0.3f, 0.3f, 0.6f), true);
            var logic = missile.AddComponent<MissileLogic>();
            logic.Speed = 0.2f;
            logic.Explosion = Blast("MissileExplosion");
            logic.ExplosionNoise = Clip("MissileExplosion");
            return missile;
        }

        /// <summary>Adds a shooting enemy's script and sets the parts that those scripts share by name.</summary>
        static T Gunner<T>(GameObject boss) where T : Component
        {
            // Adds the script, then builds every part whether or not T uses it, so even a sniper
            // causes a missile prefab to be made.
            var script = boss.AddComponent<T>();
            // The chest sits half a unit up inside the boss. The gun is one unit forward of it,
            // and the muzzle flash starts hidden at the chest.
            var chest = Make("Chest", new Vector3(0, 0.5f, 0), boss.transform).transform;
            var flash = Make("MuzzleFlash", Vector3.zero, chest);
            flash.SetActive(false);
            var shot = Bullet("ExplosiveShot", "EnemyBullet", 20);
            // The explosive shot's impact is swapped for a blast of its own, unlike the plain
            // bullets.
            shot.GetComponent<PlayerBullet>().Impact = Blast("ShotExplosion");
            var parts = new (string, object)[]
            {
                ("Chest", chest), ("GunTransform", Make("Gun", new Vector3(0, 0, 1), chest).transform), ("MuzzleFlash", flash),
                ("projectile", Bullet("EnemyBullet", "EnemyBullet", 50)), ("Missile", Missile()), ("ExplosiveProjectile", shot),
                ("Smoke", Effect("Smoke")), ("ShootSound", Clip(boss.name + "Shot")), ("AttackCoolDown", 2f)
            };
            // Each part goes into T's public instance field of that name. A name T does not
            // declare gives null from GetField and is skipped, while a field of another type makes
            // SetValue throw.
            foreach (var (field, value) in parts) typeof(T).GetField(field)?.SetValue(script, value);
            return script;
        }

        static GameObject[] Points(string tag)
        {
            var points = new GameObject[3];
            // i = 0, 1 and 2 give x = -10, 0 and 10, all 15 ahead at height 1.
            for (int i = 0; i < 3; i++) points[i] = Make("TeleportPoint" + i, new Vector3(10 * i - 10, 1, 15), null, tag);
            return points;
        }

        static void MissileMan()
        {
            Stage();
            Boss("MissileMan", new Vector3(0, 1, 12));
            BossMusic("MissileMan");
        }

        static void Skybase()
        {
            Stage();
            Gunner<SkybaseCore>(Boss("SkybaseCore", new Vector3(0, 1, 12))).Detection = Zone();
        }

        static void Warden()
        {
            Stage();
            var warden = Gunner<global::Warden>(Boss("Warden", new Vector3(0, 1, 12)));
            warden.Detection = Zone();
            // Warden is handed its points directly, and they are left untagged.
            warden.TeleportPoints = Points("Untagged");
        }

        static void UltimateWarden()
        {
            Stage();
            // These points are tagged TPPoint and handed to no field.
            Points("TPPoint");
            Gunner<global::UltimateWarden>(Boss("UltimateWarden", new Vector3(0, 1, 12)));
            BossMusic("UltimateWarden");
        }

        static void Epilogue()
        {
            // The epilogue has no stage, only music, a camera and its fade.
            Music();
            Make("Main Camera", new Vector3(0, 1, -10), null, "MainCamera").AddComponent<Camera>();
            Add<global::Epilogue>("Epilogue").fade = Add<Animator>("Fade");
        }

        static void Creator()
        {
            // The creator scene builds its stage by hand, without a pause manager. It starts with
            // the player and HUD hidden, while the creator camera looks down from above.
            Ground();
            var deathMenu = DeathMenu();
            var player = Player(deathMenu);

            var creator = Add<MapCreator>("MapCreator");
            creator.tag = "Creator";
            // MapCreator sits 10 up and 10 back, and its camera child is tilted 45 degrees down.
            creator.transform.position = new Vector3(0, 10, -10);
            creator.CameraEnable = Make("CreatorCamera", Vector3.zero, creator.transform, "MainCamera");
            creator.CameraEnable.transform.localRotation = Quaternion.Euler(45, 0, 0);
            creator.Camera = creator.CameraEnable.AddComponent<Camera>();
            // Enemy and Pad get true for prefab here, so their zero positions are ignored.
            creator.Objects = new[]
            {
                Prop("Block", "Deletable", Vector3.one), Prop("Wall", "Deletable", new Vector3(4, 3, 0.5f)),
                Enemy("Speed Enemy", Vector3.zero, true), Enemy("Jump Enemy", Vector3.zero, true), Enemy("Armor Enemy", Vector3.zero, true),
                Prop("Explosive Enemy", "Explosive", Vector3.one),
                Pad("Jump Pad", "JumpPad", Vector3.zero, true), Pad("Finish Pad", "Finish", Vector3.zero, true)
            };
            creator.Player = player;
            creator.PlaceHolder = Make("PlaceHolder", new Vector3(0, 1, 0));
            creator.CreatorCanvas = Make("CreatorCanvas", Vector3.zero);
            creator.Crosshair = Make("Crosshair", Vector3.zero, creator.CreatorCanvas.transform);
            creator.ControlScreen = Make("ControlScreen", Vector3.zero, creator.CreatorCanvas.transform);
            creator.ControlScreen.SetActive(false);
            creator.SelectedObjectText = Add<TextMeshProUGUI>("SelectedObjectText", creator.CreatorCanvas.transform);
            creator.FadeCanvas = Add<Animator>("CreatorFade");
            creator.SpawnPoint = Make("SpawnPoint", new Vector3(0, 1, 0)).transform;
            creator.DeathMenu = deathMenu;
            creator.PlayerCamera = player.GetComponent<global::Player>().camtransform.gameObject;
            // The HUD is found by name before it is hidden, since GameObject.Find only returns
            // active objects.
            creator.PlayerHUD = GameObject.Find("PlayerHUD");
            creator.PlayerHUD.SetActive(false);
            // The player is hidden only after its camera and HUD have been taken from it.
            player.SetActive(false);
        }

        static GameObject Prop(string name, string tag, Vector3 size)
        {
            // Block and Wall are tagged Deletable, the tag State counts as blocks and walls. The
            // explosive enemy is only a tagged box.
            var prop = Host.Prefab(name);
            prop.tag = tag;
            Box(prop, size);
            return prop;
        }
    }
}
