/*
 * Plays the game end to end through the text commands a player would give (tap, hold, tilt, slide,
 * wait), starting each test from the splash or menu scene. The GameTest base class resets the
 * engine, seeds Random and gives each test its own PlayerPrefs file, so settings and hi scores
 * never carry from one test to the next. Checks read the printed screen, PlayerPrefs, tagged
 * objects and the mechanic's counters. Printed() is called just before an action to drop earlier
 * output, so the following Printed() holds only what that action printed.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each thing the game offers, each reached from the start as a player would reach it.
public class PlayTests : GameTest
{
    [Fact]
    public void SplashSlidesTheLogoInAndOutThenLoadsTheGame()
    {
        Engine.LoadScene(Scenes.Splash);
        GameObject logo = GameObject.Find("Logo"), loading = GameObject.Find("Loading");
        // At 0.2 s the logo is expected to sit left of x 0 and be less than half opaque. By 1.4 s
        // it rests at x 0.5, and by 2.7 s it has moved past x 1 while the loading text fades.
        Do("wait 0.2");
        Assert.True(logo.transform.position.x < 0f && logo.renderer.material.color.a < 0.5f);
        Do("wait 1.2");
        Assert.Equal(0.5f, logo.transform.position.x, 2);
        Do("wait 1.3");
        Assert.True(logo.transform.position.x > 1f && loading.renderer.material.color.a < 1f);
        // The game scene must not load before about 3.1 s of splash; the last 0.4 s wait is what
        // brings the UIManager in.
        Assert.Null(GameObject.Find("UIManager"));
        Do("wait 0.4");
        Assert.NotNull(GameObject.Find("UIManager"));
    }

    [Fact]
    public void MainMenuShowsItsButtonsAndReadsTheSettings()
    {
        Menu();
        string screen = Screen();
        foreach (string item in new[] { "sprite mainMenu.png", "text v1.0", "new-game.png", "options.png", "quit.png", "followus.png", "heyzap-android.png" })
            Assert.Contains(item, screen);
        // With a fresh prefs file, both volumes default to 0.5 and the tilt multiplier to 3.
        Assert.Equal(0.5f, Camera.main.GetComponent<AudioSource>().volume);
        Assert.Equal(0.5f, AudioListener.volume);
        Assert.Equal(3f, UIBuild.multiplier);

        PlayerPrefs.SetFloat("Volume", 0.8f);
        PlayerPrefs.SetFloat("sensitivity", 0.5f);
        PlayerPrefs.SetString("Sound", "False");
        // Reloading the menu makes it read the three prefs again. A Sound of "False" mutes the
        // listener to 0 while the music source still takes the saved 0.8. The expected multipliers
        // (3 by default, 4.5 for sensitivity 0.5, and 1.5 for -0.5 in the pause test) all fit 3 ×
        // (1 + sensitivity).
        Menu();
        Assert.Equal(0.8f, Camera.main.GetComponent<AudioSource>().volume);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(4.5f, UIBuild.multiplier);
    }

    [Fact]
    public void OptionsSetVolumeAndSoundAndGoBack()
    {
        Menu();
        // The slider value is saved to prefs and applied to the music source at once.
        Do("tap options.png", "slide volume-bg.png 0.25");
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("Volume"));
        Assert.Equal(0.25f, Camera.main.GetComponent<AudioSource>().volume);
        // The button toggles: sound-on turns the sound off and sound-off turns it back on. On
        // return the listener takes the saved volume of 0.25, not a default.
        Do("tap sound-on.png");
        Assert.Equal("False", PlayerPrefs.GetString("Sound"));
        Assert.Equal(0f, AudioListener.volume);
        Do("tap sound-off.png");
        Assert.Equal("True", PlayerPrefs.GetString("Sound"));
        Assert.Equal(0.25f, AudioListener.volume);
        // The options screen hides the main menu's buttons until main-menu.png is tapped.
        Assert.DoesNotContain("new-game.png", Screen());
        Do("tap main-menu.png");
        Assert.Contains("new-game.png", Screen());
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Menu();
        Do("tap quit.png");
        // Both the menu's quit button and LevelEnd are expected to raise the engine's quit flag,
        // so the flag is cleared between the two checks.
        Assert.True(Engine.quit);
        Engine.quit = false;
        Mechanic.LevelEnd();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LinksOpenTheirAddressesAndCheckIn()
    {
        Menu();
        // Clears the menu's screen output so only the link and check-in lines are left to search.
        Printed();
        Do("tap followus.png", "tap heyzap-android.png");
        UIBuild.OpenAndroid();
        UIBuild.OpenAppStore();
        UIBuild.TweetScore("android", 1234);
        UIBuild.TweetScore("ios", 99);
        UIBuild.HeyzapScore(500);
        string printed = Printed();
        // Tweet text is percent-encoded because it goes into a URL: spaces become %20 and the # of
        // the hashtag becomes %23.
        Assert.Contains("url https://twitter.com/intent/follow", printed);
        Assert.Contains("checkin I just checked in", printed);
        Assert.Contains("url https://market.android.com/details", printed);
        Assert.Contains("url http://itunes.apple.com/", printed);
        Assert.Contains("I%20scored%201234%20in", printed);
        Assert.Contains("I%20scored%2099%20in%20%23Asteroid2012FreeD", printed);
        Assert.Contains("checkin OMG! I just scored 500 in", printed);
    }

    [Fact]
    public void NewGameShowsTheHudShipAndFirstWave()
    {
        NewGame();
        string screen = Screen();
        // The HUD shows the lives counter at 135 and the bombs counter at 204 (the life-lost and
        // bomb tests below see those two change). The seven-digit score starts at 0000000, and
        // 0005000 is the default hi score.
        foreach (string item in new[] { "GAMMA QUADRANT", "text X3 at 135", "text X0", "text X3 at 204", "text 0000000", "text 0005000",
            "PORTAL AT 12000", "LEVEL 1", "fireButton.png", "thrust.png" })
            Assert.Contains(item, screen);
        Assert.DoesNotContain("new-game.png", screen);
        Assert.InRange(Tagged("la").Length, 3, 5);
        Assert.InRange(Tagged("eo").Length, 1, 3);
        // The radar is expected to hold one blip for each large asteroid (tag la) and each enemy
        // (tag eo).
        Assert.Equal(Tagged("la").Length + Tagged("eo").Length, Find<CubeRadar>("RadarSystem")._RadarBlips.Count);
        Assert.Equal(Ship.transform, Find<FollowTransformC>("Camera").target);
        Do("wait 1");
        Assert.True((Camera.main.transform.position - Ship.transform.position).magnitude < 5f);

        Menu();
        // Starting a game straight from the menu sets the game type and spawns a ship without
        // tapping new game.
        UIBuild.GameStarted("oldSkool");
        Assert.Equal("oldSkool", Mechanic.gameType);
        Assert.NotNull(Ship);
    }

    [Fact]
    public void ShipTurnsByTiltAndThrustsWhileHeld()
    {
        NewGame();
        Transform ship = Ship.transform;
        Vector3 start = ship.position;
        // The tilt is set back to zero before thrusting so the ship keeps the heading it turned
        // to.
        Do("tilt 0.5 0 0", "wait 0.5", "tilt 0 0 0");
        Assert.True(ship.forward.x > 0.3f);
        Do("hold thrust.png 1");
        // One second of held thrust moves the ship between 13 and 17 units.
        Assert.InRange((start - ship.position).magnitude, 13f, 17f);
        Vector3 stopped = ship.position;
        Do("wait 0.5");
        // Exact equality: once thrust is released the ship must not drift at all.
        Assert.Equal(stopped, ship.position);
        Do("wait 1");
        Assert.True((Find<FollowShip>("CameraPivot").transform.position - ship.position).magnitude < 3f);
        Assert.True((Camera.main.transform.position - ship.position).magnitude < 4f);
    }

    [Fact]
    public void BulletsBreakLargeAsteroidsAndScore()
    {
        NewGame();
        // The rock is held 20 units straight ahead so the tapped bullet meets it.
        GameObject asteroid = StillAsteroid(20f);
        Printed();
        Do("tap fireButton.png", "wait 0.5");
        Assert.False(asteroid.active);
        // 250 is the level 1 large asteroid score that LevelDetailsComeFromTheResource reads. The
        // broken rock is pooled (inactive), not destroyed, and it leaves 3 or 4 small rocks.
        Assert.Equal(250f, Mechanic.myScore);
        Assert.InRange(Tagged("sa").Length, 3, 4);
        Assert.Contains("sound explosion", Printed());
        string screen = Screen();
        Assert.Contains("text 0000250", screen);
        Assert.Contains("text 0005000", screen);

        // Setting the score to exactly the default hi score of 5000 makes the small rock's 400
        // carry it past: 5000 + 400 = 5400. The new total is then shown in the hi score spot at
        // 900.
        Mechanic.myScore = 5000f;
        GameObject small = Tagged("sa")[0];
        small.GetComponent<SmlAsteroid>().enabled = false;
        small.transform.position = Ship.transform.position + Ship.transform.forward * 15f;
        Do("tap fireButton.png", "wait 0.5");
        Assert.Equal(5400f, Mechanic.myScore);
        Assert.Contains("text 0005400 at 900", Screen());
    }

    [Fact]
    public void ClearingTheLevelBringsTheNextWave()
    {
        NewGame();
        // Level 4 is set and every rock but the first is despawned, so breaking the one held rock
        // clears the level and moves it to level 5.
        Mechanic.lvl = 4;
        foreach (Transform other in Mechanic._asteroidsInPlay.Skip(1).ToList())
            PoolManager.Pools["GameController"].Despawn(other);
        StillAsteroid(20f);
        Do("tap fireButton.png", "wait 0.5");
        Assert.Equal(5, Mechanic.lvl);
        Assert.InRange(Tagged("la").Length, 6, 11);
        Assert.Contains("LEVEL COMPLETE", Screen());
        Do("wait 3");
        string screen = Screen();
        Assert.Contains("LEVEL 5", screen);
        Assert.Contains("MULTIPLER INCREASED", screen);
        // At level 5 the multiplier is expected to be 1.5, and a shot fired just after the new
        // wave starts must pass through (lives stay 3).
        Assert.Equal(1.5f, Mechanic.myMultipler);
        ShootShip();
        Do("wait 0.5");
        Assert.Equal(3, Mechanic.myLives);

        int rocks = Tagged("la").Length;
        // The asserts come straight after StartCoroutine with no engine step, so CreateLevel must
        // place its 9 to 14 rocks before its first yield.
        Mechanic.StartCoroutine(Mechanic.CreateLevel(16));
        Assert.InRange(Tagged("la").Length - rocks, 9, 14);
    }

    [Fact]
    public void HyperJumpMovesTheShipToAFreePlace()
    {
        NewGame();
        Vector3 before = Ship.transform.position;
        Do("tap hyperButton.png");
        Vector3 after = Ship.transform.position;
        Assert.NotEqual(before, after);
        // Apart from the ship's own collider, no collider may lie within 25 units of where the
        // jump lands.
        Assert.DoesNotContain(Physics.OverlapSphere(after, 25f), c => c.gameObject != Ship);
    }

    [Fact]
    public void BombClearsWhatIsNear()
    {
        NewGame();
        GameObject asteroid = StillAsteroid(30f);
        Do("tap bomb.png");
        // The bomb count drops from 3 to 2 at once. The rock 30 units away survives 2.5 s but is
        // gone by 3.5 s, and its small rocks appear about a second later.
        Assert.Equal(2, Mechanic.myBombs);
        Assert.Contains("text X2 at 204", Screen());
        Do("wait 2.5");
        Assert.True(asteroid.active);
        Do("wait 1");
        Assert.False(asteroid.active);
        Assert.True(Mechanic.myScore >= 250f);
        Assert.Contains("text " + Mechanic.myScore.ToString("0000000"), Screen());
        Do("wait 1");
        Assert.InRange(Tagged("sa").Length, 3, 4);
    }

    [Fact]
    public void EnemiesChaseWarnFireAndWarp()
    {
        NewGame();
        GameObject enemy = Tagged("eo")[0];
        // The enemy's first child holds its alien models, and exactly one of them is expected to
        // be active.
        Assert.Single(enemy.transform.GetChild(0).Cast<Transform>(), alien => alien.gameObject.active);
        Transform ship = Ship.transform;
        enemy.transform.position = ship.position + new Vector3(30f, 0f, 0f);
        Printed();
        Do("wait 2");
        string printed = Printed();
        // A dot product above 0.5 means the enemy faces within 60 degrees of the ship, since cos
        // 60° = 0.5.
        Assert.Contains("sound warning 0.38", printed);
        Assert.Contains("sound alienFire", printed);
        Assert.True(Vector3.Dot(enemy.transform.forward, (ship.position - enemy.transform.position).normalized) > 0.5f);

        // Placed at x 300, the enemy is expected past x -250 within half a second, so it warps to
        // the far side rather than flying there.
        enemy.transform.position = new Vector3(300f, 0f, 0f);
        Do("wait 0.5");
        Assert.True(enemy.transform.position.x < -250f);

        PoolManager.Pools["GameController"].Despawn(enemy.transform);
        // Despawning the enemy must also switch off all its alien models.
        Assert.DoesNotContain(enemy.transform.GetChild(0).Cast<Transform>(), alien => alien.gameObject.active);
    }

    [Fact]
    public void AlienShotCostsALifeAndANewShipComes()
    {
        NewGame();
        GameObject first = Ship;
        // The 3.5 s wait gets past the start-of-level time in which shots pass through (see
        // AShotAtLevelStartPassesThrough).
        Do("wait 3.5");
        ShootShip();
        Do("wait 0.3");
        // Assert.False on a GameObject relies on its bool conversion, which is false once the
        // object is destroyed.
        Assert.False(first);
        Assert.Equal(2, Mechanic.myLives);
        Assert.Contains("LIFE LOST", Screen());
        Printed();
        // With no ship in play, tapping fire must not play the fire sound.
        Do("tap fireButton.png");
        Assert.DoesNotContain("sound fire", Printed());
        Do("wait 3");
        GameObject second = Ship;
        Assert.NotNull(second);
        // Every follower (camera pivot, camera, movement controller and each enemy) must switch to
        // the new ship, which the Ship property finds again by its Player tag.
        Assert.Equal(second.transform, Find<FollowShip>("CameraPivot").target);
        Assert.Equal(second.transform, Find<FollowTransformC>("Camera").target);
        Assert.Equal(second, Find<MovementController>("GameController")._player);
        Assert.All(Tagged("eo"), e => Assert.Equal(second.transform, e.GetComponent<BasicEnemy>().target));
        Assert.Contains("text X2 at 135", Screen());
        Printed();
        Do("tap fireButton.png");
        Assert.Contains("sound fire", Printed());
    }

    [Fact]
    public void PickUpsCountAndExpire()
    {
        NewGame();
        // The 2000-point pickup is placed 10 units above the ship and the extra life is placed on
        // it. After 1.2 s the score is 2000 and lives are 3 + 1 = 4.
        Vector3 near = Ship.transform.position + new Vector3(0f, 10f, 0f);
        Spawn(Mechanic.powerUp, near);
        Spawn(Mechanic.powerUp_Life, Ship.transform.position);
        Do("wait 1.2");
        Assert.Equal(2000f, Mechanic.myScore);
        Assert.Equal(4, Mechanic.myLives);
        string screen = Screen();
        Assert.Contains("EXTRA LIFE", screen);
        Assert.Contains("text X4 at 135", screen);

        // Starting from 24, one metal pickup is expected to wrap the count to 0 and raise bombs
        // from 3 to 4.
        Mechanic.myMetalCollected = 24;
        Spawn(Mechanic.sml_Collects, near);
        Do("wait 0.5");
        Assert.Equal(0, Mechanic.myMetalCollected);
        Assert.Equal(4, Mechanic.myBombs);
        screen = Screen();
        Assert.Contains("EXTRA BOMB", screen);
        Assert.Contains("text X4 at 204", screen);

        // A pickup 100 units away is never collected; it stays active for 19 s and is gone by 20.5
        // s.
        Transform far = Spawn(Mechanic.sml_Collects, Ship.transform.position + new Vector3(0f, 100f, 0f));
        Do("wait 19");
        Assert.True(far.gameObject.active);
        Do("wait 1.5");
        Assert.False(far.gameObject.active);
    }

    [Fact]
    public void PortalOpensPastTheScoreAndLeadsToAnotherSky()
    {
        NewGame();
        GameObject swirl = GameObject.Find("Swirl1");
        Assert.Null(swirl);
        Mechanic.myScore = 12100f;
        // A score of 12100 passes the 12000 shown on the HUD, so the portal opens and the next
        // threshold is expected at 18000.
        Mechanic.ScoreUpdate();
        Assert.Contains("PORTAL OPENING", Screen());
        Assert.Equal(18000f, Mechanic.portalOpens);
        Do("wait 3.1");
        Assert.True(GameObject.Find("Portal").GetComponent<Portal>().portal_isOpen);
        Assert.NotNull(GameObject.Find("Swirl1"));
        // Thrusting for 4.5 s reaches the portal. AClosedPortalLetsTheShipThrough runs the same
        // thrust with the portal closed and expects the sky to stay unchanged.
        Do("hold thrust.png 4.5");
        Assert.NotEqual("sky1", Camera.main.GetComponent<Skybox>().material.name);
        Assert.NotEqual(0, Find<SpaceStation>("SpaceStation").currentStation);
        Do("wait 2");
        Assert.False(GameObject.Find("Portal").GetComponent<Portal>().portal_isOpen);
        Assert.Null(GameObject.Find("Swirl1"));
    }

    [Fact]
    public void PauseStopsTimeAndOffersSettingsAndQuit()
    {
        NewGame();
        Do("tap pauseUp.png");
        // Pausing freezes time and disables the ship's control script, and the pause screen swaps
        // the fire button for calibration and sensitivity.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Ship.GetComponent<SpaceShip>().enabled);
        string screen = Screen();
        Assert.Contains("calibrate.png", screen);
        Assert.Contains("slider sensitivity.png", screen);
        Assert.DoesNotContain("fireButton.png", screen);
        Do("slide sensitivity.png 0.25");
        // The slider at 0.25 is saved as a sensitivity of -0.5, which gives a multiplier of 1.5.
        Assert.Equal(-0.5f, PlayerPrefs.GetFloat("sensitivity"));
        Assert.Equal(1.5f, UIBuild.multiplier);
        Do("tap pauseDown.png");
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("fireButton.png", Screen());

        // Quitting from pause must put the time scale back to 1. One more engine step is needed
        // before the ship is gone.
        Do("tap pauseUp.png", "tap quit.png");
        Assert.Equal(1f, Time.timeScale);
        screen = Screen();
        Assert.Contains("new-game.png", screen);
        Assert.DoesNotContain("fireButton.png", screen);
        Engine.Step();
        Assert.Null(Ship);

        Do("tap new-game.png");
        // Calls the pause handler directly to check both of its directions without the buttons.
        UIBuild.onPauseButton(true);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("quit.png", Screen());
        UIBuild.onPauseButton(false);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("quit.png", Screen());

        Menu();
        // The sensitivity chosen while paused is saved and still gives a multiplier of 1.5 after
        // returning to the menu.
        Assert.Equal(1.5f, UIBuild.multiplier);
    }

    [Fact]
    public void GameOverSavesTheHiScoreAndTheNextGamePlaysAsTheFirst()
    {
        NewGame();
        Mechanic.myLives = 1;
        Mechanic.myScore = 9000f;
        Do("wait 3.5");
        ShootShip();
        Do("wait 3.5");
        // The ship is on its last life with 9000 points, so the shot ends the game and 9000 is
        // saved under HiScore2.
        Assert.Equal(9000f, PlayerPrefs.GetFloat("HiScore2"));
        string screen = Screen();
        Assert.Contains("text NEW HI SCORE", screen);
        Assert.Contains("text 0009000", screen);
        Assert.DoesNotContain("GAMMA QUADRANT", screen);
        Assert.Contains("heyzap-android.png", screen);
        Printed();
        Do("tap heyzap-android.png");
        Assert.Contains("checkin OMG! I just scored 9000", Printed());
        Do("tap main-menu.png", "tap new-game.png");
        screen = Screen();
        // The second game starts fresh at level 1 with a new wave, and it shows the saved 9000 in
        // the hi score spot.
        Assert.Contains("text 0009000 at 900", screen);
        Assert.Contains("LEVEL 1", screen);
        Assert.InRange(Tagged("la").Length, 3, 5);
        Assert.InRange(Tagged("eo").Length, 1, 3);
        // The mechanic's enemy list must match the tagged enemies, so no enemies from the finished
        // game remain.
        Assert.Equal(Tagged("eo").Length, Mechanic.go_EnemyInPlay.Count);

        Mechanic.myLives = 1;
        Do("wait 3.5");
        ShootShip();
        Do("wait 3.5");
        // A lower score leaves the hi score at 9000 and shows the plain result text.
        Assert.Contains("text YOU SCORED", Screen());
        Assert.Equal(9000f, PlayerPrefs.GetFloat("HiScore2"));
    }

    [Fact]
    public void RadarShowsBlipsAroundTheShip()
    {
        NewGame();
        CubeRadar radar = Find<CubeRadar>("RadarSystem");
        // The wait lets the radar place its blips before they are read.
        Do("wait 0.1");
        RadarBlip rock = radar._RadarBlips.First(b => b.Target.CompareTag("la"));
        RadarBlip enemy = radar._RadarBlips.First(b => b.Target.CompareTag("eo"));
        Assert.Equal(Color.white, rock.BlipColor);
        Assert.Equal(Color.red, enemy.BlipColor);
        Vector3 offset = Ship.transform.InverseTransformDirection(rock.Target.transform.position - Ship.transform.position);
        // A blip sits at the radar's position plus the target's offset in the ship's local frame,
        // scaled by radarSize / radarRange, and it must be within 0.05 units of that point.
        Assert.True((radar.transform.position + offset * (radar.radarSize / radar.radarRange) - rock.BlipHeight.transform.position).magnitude < 0.05f);

        GameObject target = StillAsteroid(20f);
        Do("tap fireButton.png", "wait 0.5");
        Assert.DoesNotContain(radar._RadarBlips, b => b.Target == target);
        Do("tap pauseUp.png", "tap quit.png", "wait 0.1");
        // Quitting to the menu must empty the blip list and remove every Blip object.
        Assert.Empty(radar._RadarBlips);
        Assert.DoesNotContain(GameObject.FindObjectsOfType(typeof(GameObject)), o => o.name == "Blip");
    }

    [Fact]
    public void AsteroidsDebrisAndBillboardsMoveByTheirRules()
    {
        NewGame();
        Transform rock = Mechanic._asteroidsInPlay[0];
        rock.position = new Vector3(300f, 0f, 0f);
        Do("wait 1.1");
        float away = rock.position.magnitude;
        Do("wait 1");
        // Placed 300 units out, the rock is expected to drift back toward the origin by 0.09 to
        // 1.5 units in one second.
        Assert.InRange(away - rock.position.magnitude, 0.09f, 1.5f);

        Transform small = Spawn(Mechanic.smlAsteroid, new Vector3(260f, 0f, 0f));
        Do("wait 0.6");
        // The small rock placed at x 260 is expected to be on the negative side within 0.6 s, as
        // the enemy at x 300 is.
        Assert.True(small.position.x < 0f);
        Printed();
        Do("wait 20");
        Assert.False(small.gameObject.active);

        Transform debris = Spawn(Mechanic.debris.gameObject, Vector3.zero);
        Quaternion turned = debris.rotation;
        Do("wait 1");
        Assert.NotEqual(turned.eulerAngles, debris.rotation.eulerAngles);
        Do("wait 30");
        Assert.False(debris.gameObject.active);

        Transform boom = PoolManager.Pools["GameController"].Spawn(Mechanic.Explosion, Vector3.zero, Quaternion.identity).transform;
        Do("wait 0.1");
        // The explosion is expected to face along the camera's forward direction within 0.1 s.
        Assert.True((Camera.main.transform.forward - boom.forward).magnitude < 0.01f);

        Transform laser = Spawn(Tagged("eo")[0].GetComponent<BasicEnemy>().laserEnemy.gameObject, Vector3.zero);
        Assert.Equal("laser", laser.renderer.material.mainTexture.name);
        Do("wait 3.1");
        Assert.False(laser.gameObject.active);

        // The game is reset and started again in oldSkool mode before the retro rock is spawned,
        // and that rock is expected at scale (0.5, 0.5, 1).
        UIBuild.ResetGame();
        UIBuild.GameStarted("oldSkool");
        Transform retro = Spawn(Mechanic.sml_RetroAsteroid, new Vector3(0f, 100f, 0f));
        Do("wait 0.1");
        Assert.Equal(new Vector3(0.5f, 0.5f, 1f), retro.localScale);
    }

    [Fact]
    public void MessagesInTheSystemLanguage()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            // The culture is set before the game loads, and it is put back in finally so the tests
            // that follow run under the runner's own culture.
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            NewGame();
            Assert.Contains("关卡 1", Screen());
            Translations translations = Find<Translations>("GameController");
            // Looking up an English key returns the key text itself.
            Assert.Equal("LIFE LOST", translations.Translate("English", "LIFE LOST"));
            Assert.NotEqual("", translations.Translate("Korean", "PORTAL OPENING"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    [Fact]
    public void LevelDetailsComeFromTheResource()
    {
        Menu();
        // Levels are looked up by a string key.
        Level first = Find<LevelDetail>("GameController").GetLevel("1");
        Assert.Equal(250, first.lrgAsteroidScore);
        Assert.Equal(400, first.smlAsteroidScore);
        Assert.InRange(first.asteroids, 3, 5);
    }

    [Fact]
    public void HudExtrasShowFpsMessagesAndCoordinates()
    {
        Engine.LoadScene(Scenes.Game);
        UIBuild.showFPS = true;
        Do("wait 1");
        // With showFPS on, the HUD is expected to read 60.00 FPS after one second in the test
        // engine.
        Assert.Contains("text 60.00 FPS", Screen());

        Do("tap new-game.png");
        // Messages stack one per line. FIRST is shown at 0 s and SECOND at 2 s; at 5.1 s only
        // SECOND remains, and by 7.1 s both are gone, so each message lasts about 5 s.
        UIBuild.DisplayMessage("FIRST");
        Do("wait 2");
        UIBuild.DisplayMessage("SECOND");
        Assert.Contains("FIRST\nSECOND", Screen());
        Do("wait 3.1");
        string screen = Screen();
        Assert.DoesNotContain("FIRST", screen);
        Assert.Contains("SECOND", screen);
        Do("wait 2");
        Assert.DoesNotContain("SECOND", Screen());

        // Each coordinate is shown with its axis letter in front.
        UIBuild.CoordinateSystem("1", "2", "3");
        screen = Screen();
        Assert.Contains("text X1", screen);
        Assert.Contains("text Y2", screen);
        Assert.Contains("text Z3", screen);
    }
}
