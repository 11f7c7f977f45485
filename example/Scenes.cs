// Builds the game's two scenes in code, as the engine would load them: the objects the scripts
// find by name, the prefabs their fields name, and the public values they read. Art is missing:
// every object is a placeholder with at most a renderer and a sphere collider.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene names and the builders the engine calls to fill each scene; nothing is built
/// until the engine loads a scene by name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program loads this scene first, right after Register, so the name must match what is
    /// registered below.
    /// </summary>
    public const string Splash = "Splash";
    public const string Game = "Asteroid2012";

    /// <summary>
    /// Must run before any Engine.LoadScene call with these names, since it is what ties each name
    /// to its builder method.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(Splash, BuildSplash);
        Engine.RegisterScene(Game, BuildGame);
    }

    /// <summary>
    /// Every object gets a Renderer, but a sphere collider only when radius is above zero, so the
    /// trigger flag means nothing at the default radius 0; for example Make("Metal", Vector3.zero,
    /// 1f, true, "puc") gives a trigger of radius 1 tagged "puc".
    /// </summary>
    static GameObject Make(string name, Vector3 position, float radius = 0f, bool trigger = false, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = position;
        go.AddComponent<Renderer>();
        if (radius > 0f)
        {
            Collider c = go.AddComponent<Collider>();
            c.radius = radius;
            c.isTrigger = trigger;
        }
        return go;
    }

    /// <summary>
    /// Hands the object to Engine.MakePrefab and returns the same object, so a call can be wrapped
    /// around Make and chained with AddComponent.
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>
    /// Each call makes a new asset that carries only a name, so sharing one sound means keeping the
    /// returned clip, as explosionSound is below.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    static Material Mat(string name) { return new Material { name = name }; }

    /// <summary>
    /// The child's position is set by Make before it is parented, and the caller gets back the
    /// added component, not the child object.
    /// </summary>
    static T Child<T>(GameObject parent, string name, Vector3 position) where T : Component
    {
        GameObject go = Make(name, position);
        go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The splash controller gets its logo and loading placeholders through its two public fields.
    /// </summary>
    static void BuildSplash()
    {
        dropLogo splash = new GameObject("Splash").AddComponent<dropLogo>();
        splash.logo = Make("Logo", new Vector3(0.5f, 0.5f, 0f));
        splash.loading = Make("Loading", new Vector3(0.5f, 0.3f, 0f));
    }

    /// <summary>
    /// Objects are made first and their public fields wired afterwards, so a field can point at an
    /// object made later in the method, such as portal._uiBuild.
    /// </summary>
    static void BuildGame()
    {
        new GameObject("UI").AddComponent<UI>();
        AudioClip explosionSound = Clip("explosion"), pickupSound = Clip("powerup");

        // Several managers share this one object. The SpawnPool added last registers itself in
        // PoolManager.Pools under "GameController" when it wakes.
        GameObject controller = new GameObject("GameController");
        GameMechanic mechanic = controller.AddComponent<GameMechanic>();
        Projectiles bullets = controller.AddComponent<Projectiles>();
        bullets.Projectile = Mat("bullet");
        controller.AddComponent<Translations>().translationsFile = "translations";
        controller.AddComponent<LevelDetail>().levelDetailsFile = "levels";
        MovementController movement = controller.AddComponent<MovementController>();
        movement._gameMechanic = mechanic;
        controller.AddComponent<SpawnPool>();

        // Alien shots get their own Projectiles with a different material from the player's
        // bullets on the controller.
        Projectiles alienBullets = new GameObject("AlienProjectiles").AddComponent<Projectiles>();
        alienBullets.Projectile = Mat("laser");

        CubeRadar radar = new GameObject("RadarSystem").AddComponent<CubeRadar>();
        GameObject radarScreen = Make("RadarScreen", Vector3.zero);
        new GameObject("CameraPivot").AddComponent<FollowShip>();
        GameObject camera = new GameObject("Camera");
        // The camera is given the MainCamera tag here, since a new GameObject starts with no
        // camera tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Skybox sky = camera.AddComponent<Skybox>();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<FollowTransformC>();
        new GameObject("Warps").AddComponent<ParticleEmitter>();

        // The portal stands ahead of the ship's first place, the stations far off.
        GameObject portalObject = Make("Portal", new Vector3(0, 0, 120), 10f, true);
        Portal portal = portalObject.AddComponent<Portal>();
        portalObject.AddComponent<Animation>().AddClip(new AnimationClip { name = "portal" }, "portal");
        // Both swirls are children of the portal and share its position.
        portal.go_Swirls = new[] { Child<SlowRotate>(portalObject, "Swirl1", new Vector3(0, 0, 120)).gameObject,
            Child<SlowRotate>(portalObject, "Swirl2", new Vector3(0, 0, 120)).gameObject };
        GameObject stationObject = new GameObject("SpaceStation");
        SpaceStation station = stationObject.AddComponent<SpaceStation>();
        // Three station placeholders at distant points, handed to the SpaceStation script as an
        // array.
        station._stations = new[] { Make("Station1", new Vector3(400, 0, 400)), Make("Station2", new Vector3(-400, 0, 400)),
            Make("Station3", new Vector3(0, 400, -400)) };

        UIBuild ui = new GameObject("UIManager").AddComponent<UIBuild>();
        ui._spaceStation = station;
        ui.portal = portal;
        ui._radarTextureObject = radarScreen;
        ui.buttonSound = Clip("button");
        ui.versionText = "v1.0";
        ui.retroSky = Mat("retroSky");
        ui.quadrantSky = new[] { Mat("sky1"), Mat("sky2"), Mat("sky3") };
        ui._Projectiles = bullets;
        ui._alienProjectiles = alienBullets;
        ui._moveController = movement;
        // The skybox starts on the same material instance as the first entry of ui.quadrantSky.
        sky.material = ui.quadrantSky[0];

        // The portal and the UI builder point at each other, which is only possible once both
        // exist.
        portal._uiBuild = ui;
        portal.spaceStation = stationObject;
        portal._cubeRadar = radar;
        portal._gameMechanic = mechanic;

        // explosion is the emitter component of the prefab, not the object; mechanic, bombs and
        // small asteroids all share it.
        ParticleEmitter explosion = Prefab(Make("Explosion", Vector3.zero)).AddComponent<ParticleEmitter>();
        explosion.emit = true;
        explosion.gameObject.AddComponent<CameraFacingBillboard>();
        GameObject enemyExplosion = Prefab(Make("EnemyExplosion", Vector3.zero));
        Transform debris = Prefab(Make("Debris", Vector3.zero)).transform;
        debris.gameObject.AddComponent<SpaceDebris>();

        // Metal pickups are tagged "puc" and the other two power-ups "pu"; all three are trigger
        // spheres of radius 1 with the same pickup sound.
        GameObject metal = Prefab(Make("Metal", Vector3.zero, 1f, true, "puc"));
        metal.AddComponent<PowerUpCollect>().myPowerUp = pickupSound;
        GameObject twoK = Prefab(Make("PowerUp2K", Vector3.zero, 1f, true, "pu"));
        twoK.AddComponent<PowerUp2K>().myPowerUp = pickupSound;
        GameObject life = Prefab(Make("PowerUpLife", Vector3.zero, 1f, true, "pu"));
        life.AddComponent<PowerUpLives>().myPowerUp = pickupSound;

        GameObject small = SmallAsteroid("SmallAsteroid", explosion, explosionSound);
        // Built the same way as the normal small asteroid; the only difference is the extra
        // DestroyMe component.
        GameObject retroSmall = SmallAsteroid("RetroSmallAsteroid", explosion, explosionSound);
        retroSmall.AddComponent<DestroyMe>();

        // Both go_Asteroid and go_RetroAsteroid below are given this same prefab.
        GameObject large = Prefab(Make("LargeAsteroid", Vector3.zero, 4f, false, "la"));
        large.AddComponent<Rigidbody>();
        large.AddComponent<Asteroid>().aRadius = 150f;

        GameObject laser = Prefab(Make("EnemyLaser", Vector3.zero));
        laser.AddComponent<Rigidbody>();
        LaserScriptEnemy laserScript = laser.AddComponent<LaserScriptEnemy>();
        laserScript.normalTexture = new Texture { name = "laser" };
        laserScript.retroTexture = new Texture { name = "retroLaser" };

        // The enemy is not wrapped in Prefab; Engine.MakePrefab is called on it only after its
        // fields and child objects are set up.
        GameObject enemy = Make("Enemy", Vector3.zero, 3f, false, "eo");
        BasicEnemy alien = enemy.AddComponent<BasicEnemy>();
        alien.laserEnemy = laser.transform;
        alien.laserEnemyFire = Clip("alienFire");
        alien.enemyWarning = Clip("warning");
        alien.enemyExplosion = enemyExplosion;
        alien.debris = debris;
        alien.speed = 3f;
        alien.warningDistance = 60f;
        alien.withinRange = 40f;
        alien.scoreValue = 1000f;
        alien.wantsToFire = 1.5f;
        alien.projectile_velocity = 40f;
        GameObject aliens = Make("Aliens", Vector3.zero);
        aliens.transform.parent = enemy.transform;
        // Six placeholders, Alien1 to Alien6, become children of Aliens before AlienManager is
        // added to it.
        for (int i = 1; i <= 6; i++) Make("Alien" + i, Vector3.zero).transform.parent = aliens.transform;
        aliens.AddComponent<AlienManager>();
        alien.m_reticle = Make("Reticle", Vector3.zero);
        alien.m_reticle.transform.parent = enemy.transform;
        Engine.MakePrefab(enemy);

        GameObject bomb = Prefab(Make("Bomb", Vector3.zero));
        bomb.AddComponent<Rigidbody>();
        BombScript bombScript = bomb.AddComponent<BombScript>();
        bombScript.smlAsteroid = small;
        bombScript.sml_RetroAsteroid = retroSmall;
        bombScript.sml_Collects = metal;
        bombScript.Explosion = explosion;
        bombScript.debris = debris;
        bombScript.powerUp = twoK;
        bombScript.myExplosionAudio = explosionSound;
        bombScript.lifespan = 3f;

        // The ship is a solid sphere of radius 2 tagged "Player", and its bomb prefab is wired in
        // before the mechanic receives the ship.
        GameObject ship = Prefab(Make("Ship", Vector3.zero, 2f, false, "Player"));
        ship.AddComponent<Rigidbody>();
        SpaceShip spaceShip = ship.AddComponent<SpaceShip>();
        spaceShip.keyboardControls = false;
        spaceShip.fireSound = Clip("fire");
        spaceShip.bomb = bomb;

        // The mechanic gets the same prefab and manager instances the other scripts hold, such as
        // bullets, which is also ui._Projectiles.
        mechanic.go_Asteroid = large;
        mechanic.go_RetroAsteroid = large;
        mechanic.go_Enemies = new List<GameObject> { enemy };
        mechanic.go_EnemyInPlay = new List<GameObject>();
        mechanic.go_SpaceShip = ship;
        mechanic.go_Portal = portal;
        mechanic.smlAsteroid = small;
        mechanic.sml_RetroAsteroid = retroSmall;
        mechanic.sml_Collects = metal;
        mechanic.Explosion = explosion;
        mechanic.EnemyExplosion = enemyExplosion;
        mechanic.powerUp = twoK;
        mechanic.powerUp_Life = life;
        mechanic.debris = debris;
        // All three explosion sounds are the one shared clip.
        mechanic.ExplosionAudio = explosionSound;
        mechanic.ExplosionAudio2 = explosionSound;
        mechanic.enemyExplosionAudio = explosionSound;
        mechanic._cubeRadar = radar;
        mechanic.projectileManager = bullets;
        mechanic.alienProjectileManager = alienBullets;
        mechanic._movement = movement;
    }

    /// <summary>
    /// Makes a small asteroid prefab tagged "sa" with a solid collider of radius 1.5 and aRadius
    /// 90, and returns it so a caller can add more components.
    /// </summary>
    static GameObject SmallAsteroid(string name, ParticleEmitter explosion, AudioClip sound)
    {
        GameObject small = Prefab(Make(name, Vector3.zero, 1.5f, false, "sa"));
        small.AddComponent<Rigidbody>();
        SmlAsteroid script = small.AddComponent<SmlAsteroid>();
        script.aRadius = 90f;
        script.Explosion = explosion;
        script.ExplosionAudio = sound;
        return small;
    }
}
