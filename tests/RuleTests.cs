/*
 * Checks the narrower rules and edge cases under play, one class per part of the game:
 * projectiles, the ship, the world (portal, stations, rocks, radar, pickups) and the data loaders.
 * Each class inherits GameTest, so every test starts from a reset engine and its own prefs file
 * and reaches the game through NewGame or Menu. Most tests move or disable one object so that a
 * single rule decides the result.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The rules, branches and error paths that play rests on, grouped by the part that holds them.
public class ProjectileRules : GameTest
{
    [Fact]
    public void ABulletThatCrossesATargetBetweenTwoChecksHitsIt()
    {
        NewGame();
        Projectiles bullets = Find<Projectiles>("GameController");
        // The rock's script is disabled so it stays where it is placed, 9 units ahead of the ship.
        GameObject small = Spawn(Mechanic.smlAsteroid, Vector3.zero).gameObject;
        small.GetComponent<SmlAsteroid>().enabled = false;
        small.transform.position = Ship.transform.position + Ship.transform.forward * 9f;
        bullets.Create(Ship.transform.position, Ship.transform.forward * 300f, 2, 3);
        Do("wait 0.2");
        Assert.False(small.active);
        // 400 is the level 1 small asteroid score. The second hit below brings the total to 400 +
        // 400 = 800.
        Assert.Equal(400f, Mechanic.myScore);

        // Checked every frame, the target jumps 10 units between two checks while the bullet
        // crosses the middle of its path.
        bullets.CollisionCheckInterval = -1;
        Vector3 at = new Vector3(0, 400, 0);
        small = Spawn(Mechanic.smlAsteroid, at).gameObject;
        small.GetComponent<SmlAsteroid>().enabled = false;
        // At 600 units/s, after 0.15 s the bullet has covered 90 of its 95 units along z, so it
        // sits 5 short of the target at x offset 5. That is halfway between the target's old x of
        // 0 and its new x of 10.
        bullets.Create(at + new Vector3(5, 0, -95), new Vector3(0, 0, 600), 2, 3);
        Do("wait 0.15");
        small.transform.position = at + new Vector3(10, 0, 0);
        Engine.Step();
        Assert.False(small.active);
        Assert.Equal(800f, Mechanic.myScore);
    }

    [Fact]
    public void ABulletThatMissesFliesOnAndExpires()
    {
        NewGame();
        Projectiles bullets = Find<Projectiles>("GameController");
        bullets.Create(Ship.transform.position + new Vector3(0, 500, 0), Vector3.up * 80f, 2, 3);
        Do("wait 2.9");
        // Fired into empty space, the bullet is still alive at 2.9 s and gone by 3.1 s, and the
        // projectile component disables itself once it holds no bullets.
        Assert.Equal(1, bullets.Count);
        Do("wait 0.2");
        Assert.Equal(0, bullets.Count);
        Assert.False(bullets.enabled);
        Assert.Equal(0f, Mechanic.myScore);
    }

    [Fact]
    public void AnEnemyHitScoresItsValueAndLeavesMetalAndDebris()
    {
        NewGame();
        Mechanic.myMultipler = 2f;
        GameObject enemy = Tagged("eo")[0];
        // Removing the enemy from the movement controller stops its steering, so it stays 15 units
        // ahead of the ship.
        Find<MovementController>("GameController").RemoveEnemy(enemy);
        enemy.transform.position = Ship.transform.position + Ship.transform.forward * 15f;
        Do("tap fireButton.png", "wait 0.3");
        Assert.False(enemy.active);
        // The enemy's value is scored with the multiplier set to 2. The metal it drops counts
        // whether it is still lying around (tag puc) or already collected.
        Assert.Equal(2000f, Mechanic.myScore);
        Assert.DoesNotContain(enemy, Mechanic.go_EnemyInPlay);
        Assert.InRange(Tagged("puc").Length + Mechanic.myMetalCollected, 3, 6);
        Assert.Contains(GameObject.FindObjectsOfType(typeof(GameObject)), o => o.name == "Debris(Clone)");
    }
}

public class ShipRules : GameTest
{
    [Fact]
    public void AShotAtLevelStartPassesThrough()
    {
        NewGame();
        // Fired right after the game starts, the shot must not cost a life.
        ShootShip();
        Do("wait 0.5");
        Assert.Equal(3, Mechanic.myLives);
    }

    [Fact]
    public void ADestroyedShipLosesNoMoreLives()
    {
        NewGame();
        Do("wait 3.5");
        Vector3 at = Ship.transform.position;
        ShootShip();
        Do("wait 0.3");
        // The second shot is fired at the spot where the first ship was destroyed; lives must stay
        // at 2.
        Find<Projectiles>("AlienProjectiles").Create(at + new Vector3(0, 0, 8), new Vector3(0, 0, -40), 2, 3);
        Do("wait 0.5");
        Assert.Equal(2, Mechanic.myLives);
    }

    [Fact]
    public void NoBombIsDroppedWhenNoneAreLeft()
    {
        NewGame();
        Mechanic.myBombs = 0;
        Do("tap bomb.png");
        Assert.Equal(0, Mechanic.myBombs);
        // No bomb is dropped and the count stays at 0, while the HUD keeps its earlier X3.
        Assert.Contains("text X3 at 204", Screen());
        Assert.Empty(GameObject.FindObjectsOfType(typeof(BombScript)));
    }

    [Fact]
    public void CalibrationAndSensitivityShapeTheTilt()
    {
        NewGame();
        Transform ship = Ship.transform;
        // After calibrating at tilt (0, 0.4, 0), that same tilt must leave the ship facing exactly
        // forward.
        Do("tap pauseUp.png", "tilt 0 0.4 0", "tap calibrate.png", "tap pauseDown.png", "wait 1");
        Assert.Equal(Vector3.forward, ship.forward);
        // With the sensitivity slider at 0, a sideways tilt of 0.5 is also expected to leave the
        // heading unchanged.
        Do("tap pauseUp.png", "slide sensitivity.png 0", "tilt 0.5 0.4 0", "tap pauseDown.png", "wait 1");
        Assert.Equal(Vector3.forward, ship.forward);
    }

    [Fact]
    public void KeyboardAndMouseAxesSteerWhenChosen()
    {
        NewGame();
        SpaceShip ship = Ship.GetComponent<SpaceShip>();
        ship.keyboardControls = true;
        // Keyboard mode steers by the Horizontal axis, and mouse mode pitches by Mouse Y.
        Input.SetAxis("Horizontal", 1f);
        Do("wait 0.5");
        Assert.True(ship.transform.forward.x > 0.5f);
        ship.keyboardControls = false;
        ship.mouseControls = true;
        Input.SetAxis("Mouse Y", 1f);
        Do("wait 0.5");
        Assert.True(ship.transform.forward.y > 0.3f);
    }
}

public class WorldRules : GameTest
{
    [Fact]
    public void ASkyOrStationPickIsNeverTheCurrentOne()
    {
        NewGame();
        Portal portal = Find<Portal>("Portal");
        SpaceStation stations = Find<SpaceStation>("SpaceStation");
        Skybox sky = Camera.main.GetComponent<Skybox>();
        // Opening the portal first lets each triggered entry move the ship to a new sky and
        // station. Twelve entries in a row check that no pick repeats the current one and that
        // exactly one station stays active.
        portal.OpenPortal(true);
        for (int i = 0; i < 12; i++)
        {
            Material before = sky.material;
            int station = stations.currentStation;
            portal.gameObject.SendMessage("OnTriggerEnter", Ship.collider);
            Assert.NotEqual(before, sky.material);
            Assert.NotEqual(station, stations.currentStation);
            Assert.Single(stations._stations, s => s.active);
        }
    }

    [Fact]
    public void AClosedPortalLetsTheShipThrough()
    {
        NewGame();
        // The portal is never opened here, so the same 4.5 s of thrust that crosses it in
        // PlayTests must leave the sky and station unchanged.
        Do("hold thrust.png 4.5");
        Assert.Equal("sky1", Camera.main.GetComponent<Skybox>().material.name);
        Assert.Equal(0, Find<SpaceStation>("SpaceStation").currentStation);
    }

    [Fact]
    public void ASmallAsteroidBouncesOffWhatItMeets()
    {
        NewGame();
        Transform small = Spawn(Mechanic.smlAsteroid, new Vector3(0, 100, 0));
        Vector3 from = small.position;
        Engine.Step();
        // One step gives the small rock's direction of travel. The large rock is then held 6 units
        // ahead on that line, and after the bounce the movement must point against it (a negative
        // dot product).
        Vector3 heading = (small.position - from).normalized;
        GameObject rock = Mechanic._asteroidsInPlay[0].gameObject;
        rock.GetComponent<Asteroid>().enabled = false;
        rock.transform.position = small.position + heading * 6f;
        Do("wait 0.5");
        Vector3 before = small.position;
        Engine.Step();
        Assert.True(Vector3.Dot((small.position - before).normalized, heading) < 0f);
    }

    [Fact]
    public void RadarHidesBlipsOfInactiveTargets()
    {
        NewGame();
        RadarBlip blip = Find<CubeRadar>("RadarSystem")._RadarBlips[0];
        // The blip's marker must follow its target's active state on each step, both off and back
        // on.
        blip.Target.active = false;
        Engine.Step();
        Assert.False(blip.BlipHeight.active);
        blip.Target.active = true;
        Engine.Step();
        Assert.True(blip.BlipHeight.active);
    }

    [Fact]
    public void PowerUpsExpireAfterTheirLifespans()
    {
        NewGame();
        Transform twoK = Spawn(Mechanic.powerUp, new Vector3(0, 150, 0));
        Transform life = Spawn(Mechanic.powerUp_Life, new Vector3(0, -150, 0));
        // The life pickup is destroyed between 9.9 and 10.1 s, which the Transform's bool
        // conversion shows. The 2000-point pickup is deactivated between 19.7 and 19.9 s.
        Do("wait 9.9");
        Assert.True(life);
        Do("wait 0.2");
        Assert.False(life);
        Do("wait 9.8");
        Assert.True(twoK.gameObject.active);
        Do("wait 0.2");
        Assert.False(twoK.gameObject.active);
    }
}

public class DataRules : GameTest
{
    [Fact]
    public void TranslationsGiveNothingForAnUnknownLanguageOrKey()
    {
        Menu();
        Translations translations = Find<Translations>("GameController");
        // An unknown language or an unknown key each return an empty string rather than throwing.
        Assert.Equal("", translations.Translate("Klingon", "LEVEL"));
        Assert.Equal("", translations.Translate("English", "NO SUCH KEY"));
        // A missing resource gives an empty result and prints the expected message.
        Assert.Empty(translations.loadLanguages("missing"));
        Assert.Contains("Could not find Language Details json config file in Resources folder: missing", Printed());
    }

    [Fact]
    public void EachLevelHasItsOwnDetails()
    {
        Menu();
        LevelDetail details = Find<LevelDetail>("GameController");
        Assert.True(details.GetLevel("5").asteroids > details.GetLevel("1").asteroids);
        // A level key with no entry throws KeyNotFoundException rather than returning a default
        // level.
        Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => details.GetLevel("99"));
    }
}
