/*
 * Plays the tank game through the scenes that TankScenes builds, then calls the rule methods of
 * GameManager, DataManager, LevelStatsGUI, GotoEndGameScript, MainMenu and AStar directly. Begin
 * puts the static game state back to a known start and gives the Host a prefs file. A fresh file
 * gives an empty save, while passing an earlier one carries saves into a second run. The scene
 * builder appends each scene number it builds to loaded. AlreadyDestroyed must run before a
 * LoadScene call because the sector reads the destroyed lists as it loads. The tests drive axes,
 * clicks and keys, then read scores, lives, nextCommand, saved prefs, Host.Draws and Host.Log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Array = UnityScript.Lang.Array;

// The tank game's jobs, played through the scenes TankScenes builds (sector layout in TankScenes.cs:
// tank at (6,0,4) facing +z, enemies right of the divider, turret at (34,0,4), energy pad at (6,0,18),
// transport pad at (14,0,4), hidden doorway at (14,0,12)), then the rules those jobs rest on.
public class TankTests
{
    // Scene numbers built since Begin, in order.
    List<int> loaded = new List<int>();

    /// <summary>
    /// xUnit makes a new test-class instance per test, so loaded starts empty. A second Begin call
    /// within one test keeps what loaded already holds, which is why some checks skip earlier
    /// entries.
    /// </summary>
    string Begin(int scene = -1, string prefs = null)
    {
        prefs = prefs ?? Path.GetTempFileName();
        Host.Reset(prefs);
        Host.SceneBuilder = n => { loaded.Add(n); TankScenes.Build(n); };
        GameManager.multiplayer = false;
        GameManager.isPCBuild = false;
        GameManager.startingLevel = 1;
        GameManager.nextCommand = "";
        GameManager.restart();
        LevelManager.levelComplete = false;
        TankController.isHidden = false;
        WaypointManager.waypoints = new Array();
        WaypointManager.returnPoints = new Array();
        // With the default -1 no scene is loaded. Tests that set destroyed enemies first call
        // Begin(), then AlreadyDestroyed, then LoadScene.
        if (scene >= 0)
        {
            Host.LoadScene(scene);
            Host.Run(0.6f); // past the fade-in
        }
        return prefs;
    }

    // Marks enemies as already destroyed by player one, so the sector removes them on load.
    static void AlreadyDestroyed(int[] recognizers, bool mdu, bool turret)
    {
        // Recognizer uids go into player one's destroyed list. The MDU is entered as uid 2, which
        // sector 1 gives its Destroyer. The turret entry is index 0, and each count is set to
        // match the lists.
        GameManager.playerOneDestroyedRecs = new Array();
        foreach (int uid in recognizers) GameManager.playerOneDestroyedRecs.push(uid);
        if (mdu) GameManager.playerOneDestroyedRecs.push(2);
        GameManager.playerOneDestroyCount = recognizers.Length;
        GameManager.playerOneMDUDestroyCount = mdu ? 1 : 0;
        GameManager.playerOneDestroyedTurs = new Array();
        if (turret) GameManager.playerOneDestroyedTurs.push(0);
        GameManager.playerOneTurretDestroyCount = turret ? 1 : 0;
    }

    static GameObject G(string name) { return GameObject.Find(name); }
    static TankController Tank { get { return G("Tank").GetComponent<TankController>(); } }
    static Vector3 Pos(string name) { return G(name).transform.position; }

    static void Put(string name, float x, float z, float yaw)
    {
        G(name).transform.position = new Vector3(x, 0, z);
        G(name).transform.rotation = Quaternion.Euler(0, yaw, 0);
    }

    static void Drive(string axis, float value, float seconds)
    {
        Host.Axis(axis, value);
        Host.Run(seconds);
        Host.Axis(axis, 0);
    }

    // A click on the tank (it sits below the middle of the view) fires; the cannon then recharges.
    static void Fire()
    {
        Host.Click(512, 560);
        Host.Run(0.5f);
    }

    /// <summary>
    /// Matches either the text or the texture name of any draw the Host recorded.
    /// </summary>
    static bool Drawn(string what) { return Host.Draws.Any(d => d.text == what || d.texture == what); }
    /// <summary>
    /// Counts every object by name through its Transform, so several clones with the same "(Clone)"
    /// name are all counted.
    /// </summary>
    static int Count(string name) { return SceneObjects().Count(g => g.name == name); }
    static IEnumerable<RecognizerScript> Enemies() { return UnityEngine.Object.FindObjectsOfType(typeof(RecognizerScript)).Cast<RecognizerScript>(); }
    static IEnumerable<GameObject> SceneObjects() { return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject); }

    /// <summary>
    /// Checks done before each frame, for up to seconds * 60 frames, plus one last check after the
    /// final frame. It returns true at the first success, and with 0 seconds it checks once without
    /// stepping.
    /// </summary>
    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (done()) return true;
            Host.Frame(1 / 60f);
        }
        return done();
    }

    // ---- jobs ----

    [Fact]
    public void MainMenuStartsANewGameAndASecondRunOffersToContinue()
    {
        string prefs = Begin(0);
        // "1" and then left ctrl start a new game from the menu, which builds sector 1 after scene
        // 0.
        Host.Press("1");
        Host.Press("left ctrl");
        Host.Run(3);
        Assert.Equal(new[] { 0, 1 }, loaded);
        // Saving a score for sector 1 makes the next run see a completed sector.
        DataManager.setScore(1, 700); // sector 1 completed and saved

        Begin(0, prefs);
        Host.Press("1");
        Host.Run(1.2f);
        // A run reopened with the same prefs file shows the continue menu fully faded in after
        // "1". Pressing "c" then builds sector 2, and player one's level becomes 2.
        Assert.Contains(Host.Draws, d => d.texture == "continueMenu" && d.alpha >= 1);
        Host.Press("c");
        Host.Press("left ctrl");
        Host.Run(3);
        Assert.Equal(new[] { 0, 2 }, loaded.Skip(2));
        Assert.Equal(2, GameManager.playerOneLevel);

        Begin(0, prefs);
        Host.Press("1");
        // "n" starts fresh: the highest sector and sector 1's score are both reset to 0 at once,
        // and the mouse button then builds sector 1.
        Host.Press("n");
        Assert.Equal(0, DataManager.getHighestSubLevel());
        Assert.Equal(0, DataManager.getScore(1));
        Host.Press("mouse 0");
        Host.Run(3);
        Assert.Equal(1, loaded.Last());
    }

    [Fact]
    public void FadeCommandsLoadTheNextSectorReloadAndEnd()
    {
        Begin(1);
        GameManager.gotoNextLevel();
        Host.Run(1);
        // During the fade to the next sector the caption "Sector 2" is drawn at half the screen
        // height.
        Assert.Contains(Host.Draws, d => d.text == "Sector 2" && d.rect.y == Screen.height / 2); // the fade's caption
        Host.Run(2);
        Assert.Equal(new[] { 1, 2 }, loaded);
        GameManager.reloadLevel();
        Host.Run(3);
        GameManager.gotoEndGame();
        Host.Run(3);
        // A reload builds sector 2 again, and gotoEndGame builds scene 16.
        Assert.Equal(new[] { 1, 2, 2, 16 }, loaded);
    }

    [Fact]
    public void SectorNumbersEnemiesRemovesTheDestroyedOnesAndSpeedsUpTheRest()
    {
        Begin();
        // Recognizer uid 0 and turret 0 are marked destroyed before the sector loads.
        AlreadyDestroyed(new[] { 0 }, false, true);
        Host.LoadScene(1);
        Host.Run(0.1f);
        Assert.False(G("Recognizer"));
        Assert.False(G("Turret"));
        // Sector 1 then keeps Recognizer 2 with uid 1 and the Destroyer with uid 2.
        Assert.Equal(1, G("Recognizer 2").GetComponent<RecognizerScript>().uid);
        Assert.Equal(2, G("Destroyer").GetComponent<RecognizerScript>().uid);
        LevelManager lm = GameManager.currentLevelManager;
        Assert.Equal(new[] { 2, 1, 1 }, new[] { lm.recognizerCount, lm.mduCount, lm.turretCount });
        // With one recognizer already destroyed, the shared speed is START_SPEED plus one
        // SPEED_INCREASE.
        Assert.Equal(RecognizerScript.START_SPEED + RecognizerScript.SPEED_INCREASE, RecognizerScript.speed);

        // With player two current, sector 1 reads player two's lists: uid 1 and the turret go, and
        // the first Recognizer, removed only for player one, comes back.
        GameManager.currentPlayer = 2; // player two's own destroyed lists
        GameManager.playerTwoDestroyedRecs.push(1);
        GameManager.playerTwoDestroyedTurs.push(0);
        Host.LoadScene(1);
        Host.Run(0.1f);
        Assert.True(G("Recognizer"));
        Assert.False(G("Recognizer 2"));
        Assert.False(G("Turret"));
    }

    [Fact]
    public void TankDrivesTurnsAndFiresItsFiveShells()
    {
        Begin(1);
        // Starting at z = 4 and facing +z, 1.5 seconds of full throttle takes the tank past z = 9.
        // One second of full turn then leaves its yaw at 90.
        Drive("Vertical", 1, 1.5f);
        Assert.True(Pos("Tank").z > 9);
        Drive("Horizontal", 1, 1);
        Assert.Equal(90, G("Tank").transform.eulerAngles.y, 1);
        Host.Click(512, 560);
        // One click spawns one shell, flying along +x now that the tank faces that way.
        Assert.Equal(1, Count("Shell(Clone)"));
        Assert.True(G("Shell(Clone)").transform.forward.x > 0.99f);
        Host.Run(0.5f);
        // There are six clicks in all against five shells. The shell count reaches 0, LevelStats
        // counts five shots, and the lit ammo pips are drawn 0 wide.
        for (int i = 0; i < 5; i++) Fire();
        Assert.Equal(0, Tank.shotsRemaining);
        Assert.Equal(5, LevelStats.getShots());
        Assert.Contains(Host.Draws, d => d.texture == "pipsOn" && d.rect.width == 0); // no lit ammo pips
    }

    [Fact]
    public void MouseTurnsTheCameraRigAndShellsFlyWhereItLooks()
    {
        Begin(1);
        // Mouse X turns only the CameraManage rig, to 90 degrees local yaw, while the tank keeps
        // yaw 0. The shell still flies along +x, the way the rig looks.
        Drive("Mouse X", 0.1f, 1);
        Assert.Equal(90, G("CameraManage").transform.localRotation.eulerAngles.y, 1);
        Assert.Equal(0, G("Tank").transform.eulerAngles.y, 1);
        Host.Click(512, 560);
        Assert.True(G("Shell(Clone)").transform.forward.x > 0.99f);
    }

    [Fact]
    public void EnergyPadRefillsShots()
    {
        Begin();
        // With every enemy but the turret gone, the tank can fire and drive freely.
        AlreadyDestroyed(new[] { 0, 1 }, true, false);
        Host.LoadScene(1);
        Host.Run(0.6f);
        Fire();
        Fire();
        Assert.Equal(3, Tank.shotsRemaining);
        // 2.5 seconds forward from (6, 0, 4) reaches the energy pad at (6, 0, 18). Within six
        // seconds the shots are back to 5, and they stay at 5.
        Drive("Vertical", 1, 2.5f);
        Assert.True(TankController.isEnergizing);
        Assert.True(RunUntil(() => Tank.shotsRemaining == 5, 6));
        Host.Run(3);
        Assert.Equal(5, Tank.shotsRemaining);
    }

    [Fact]
    public void TransportPadSendsATankThatStaysToAWalkableCell()
    {
        Begin(1);
        Matrix4x4 unscaled = Camera.main.projectionMatrix;
        Put("Tank", 14, 4, 0);
        // A tank left on the transport pad at (14, 0, 4) stays put for 1.2 seconds while the blur
        // is on, and is moved by 1.6 seconds.
        Host.Run(1.2f);
        Assert.Equal(new Vector3(14, 0, 4), Pos("Tank"));
        Assert.True(Camera.main.GetComponent<BlurEffect>().enabled);
        Host.Run(0.4f);
        Vector3 p = Pos("Tank");
        Assert.NotEqual(new Vector3(14, 0, 4), p);
        Texture2D map = G("Recognizer").GetComponent<AStar>().mapTexture;
        // Map pixels are 2 world units wide, so a landing at (20, 0, 10) reads pixel (10, 5).
        // Alpha 0.4 is the walkable value that Searcher also writes.
        Assert.Equal(0.4f, map.GetPixel(Mathf.RoundToInt(p.x / 2), Mathf.RoundToInt(p.z / 2)).a);
        Assert.Equal(1, Count("TransportArrival(Clone)"));

        // Stepping back onto the pad and off again while the zoom unwinds must still leave the
        // camera projection as it was before.
        Put("Tank", 14, 4, 0); // back onto the pad while the zoom still unwinds, and off again
        Host.Run(0.1f);
        Put("Tank", 6, 4, 0);
        Host.Run(2);
        Assert.Equal(unscaled, Camera.main.projectionMatrix);
    }

    [Fact]
    public void LeavingTheHiddenDoorwayInwardHidesTheTankAndBackUnhidesIt()
    {
        Begin(1);
        // From z = 9, one second forward takes the tank north through the doorway at (14, 0, 12).
        Put("Tank", 14, 9, 0);
        Drive("Vertical", 1, 1);
        Host.Run(0.5f);
        Assert.True(TankController.isHidden);
        Assert.False(Drawn("targetHUD"));
        // While hidden, the tank is not targeted: no targetHUD is drawn, and the first Recognizer
        // cannot see it.
        Assert.False(G("Recognizer").GetComponent<RecognizerScript>().canSeeTarget());
        // 1.2 seconds in reverse brings it back out the same way, and it is visible again.
        Drive("Vertical", -1, 1.2f);
        Host.Run(0.5f);
        Assert.False(TankController.isHidden);
        Assert.True(Drawn("targetHUD"));
    }

    [Fact]
    public void RecognizersFindTheTankByAStarChaseGrabAndKillIt()
    {
        Begin(1);
        // After six seconds the first Recognizer is in ASTAR mode, at x < 23 and z > 12, along the
        // divider.
        Host.Run(6);
        RecognizerScript rs = G("Recognizer").GetComponent<RecognizerScript>();
        Assert.Equal(RecognizerScript.ASTAR, rs.chaseMode);
        Vector3 p = Pos("Recognizer");
        Assert.True(p.x < 23 && p.z > 12, p.ToString()); // along the divider towards the gap
        TankController tank = Tank;
        Assert.True(RunUntil(() => Enemies().Any(r => !r.isDestroyer && r.chaseMode == RecognizerScript.CHASE), 10));
        Assert.False(tank.getStuck()); // chasing on sight, before the grab
        Assert.True(RunUntil(() => tank.getStuck(), 10));
        Host.Run(4);
        // After the grab and four more seconds, player one has 4 lives left, and the level-reload
        // command is logged.
        Assert.Equal(4, GameManager.playerOneLives);
        Assert.Contains("RELOAD CURRENT LEVEL", Host.Log);
    }

    [Fact]
    public void ThreeHitsDestroyARecognizerScoreAndBlowItApartAndTheLastKillCompletesTheSector()
    {
        Begin();
        AlreadyDestroyed(new[] { 0 }, true, true);
        Host.LoadScene(1);
        Host.Run(0.6f);
        // The tank faces 180, down -z, from (34, 18), so shells hit Recognizer 2 below it.
        Put("Tank", 34, 18, 180); // above Recognizer 2, which recoils away along the line of fire
        Fire();
        Assert.Equal(200, GameManager.playerOneScore);
        Fire();
        Fire();
        // The first hit scores 200, and three hits total 900 and remove Recognizer 2.
        Assert.Equal(900, GameManager.playerOneScore);
        Assert.False(G("Recognizer 2"));
        Assert.Equal(3, LevelStats.getHits());
        Assert.Equal(2, GameManager.playerOneDestroyCount);
        Vector3 v = G("Piece0").GetComponent<Rigidbody>().velocity;
        // Piece0's horizontal speed is over 1, which shows the wreck was pushed outwards.
        Assert.True(new Vector2(v.x, v.z).magnitude > 1); // blown apart, not just falling
        // The last enemy's death completes the sector: the tank is disabled and exactly one stats
        // screen appears.
        Assert.True(LevelManager.levelComplete);
        Assert.False(Tank.enabled);
        Assert.Equal(1, Count("LevelStats(Clone)"));
        Host.Run(3);
        Assert.False(G("Recognizer 2Death(Clone)"));
    }

    [Fact]
    public void TurretFiresOnlyWithAClearLineAndOneShellDestroysIt()
    {
        Begin();
        AlreadyDestroyed(new[] { 0, 1 }, true, false);
        Host.LoadScene(1);
        // For 2.5 seconds the turret neither fires nor turns from +z while the tank sits behind
        // the wall.
        Host.Run(2.5f);
        Assert.Equal(0, Count("TurretShot(Clone)"));
        Assert.True(G("Turret_Gun").transform.forward.z > 0.99f); // not tracking a tank behind the wall
        // At (24, 0, 4) the tank is on the turret's row at x = 34, so the gun turns to -x and
        // fires within three seconds.
        Put("Tank", 24, 4, 90);
        Assert.True(RunUntil(() => Count("TurretShot(Clone)") > 0, 3));
        Assert.True(G("Turret_Gun").transform.forward.x < -0.9f);
        Assert.True(RunUntil(() => Tank.getStuck(), 2));
        Host.Run(0.1f);
        Assert.Equal(1, Count("DeathAnim(Clone)"));
        // One turret hit kills the tank, shows one death flash and costs a life.
        Assert.Equal(4, GameManager.playerOneLives);
        Host.Run(4); // the sector reloads
        Put("Tank", 24, 4, 90);
        // After the reload, one shell from the same spot destroys the turret for 500 points.
        Host.Click(512, 560);
        Host.Run(0.5f);
        Assert.False(G("Turret"));
        Assert.Equal(500, GameManager.playerOneScore);
        Assert.Equal(1, Count("TurretDeath(Clone)"));
        Assert.Contains("EP: (34.0, 0.0, 4.0)", Host.Log); // the wreck blows apart from its own centre
    }

    [Fact]
    public void StatsScreenShowsTheSectorSavesTheScoreAndAClickGoesOn()
    {
        string prefs = Begin();
        AlreadyDestroyed(new[] { 0, 1 }, true, false);
        Host.LoadScene(1);
        Host.Run(0.6f);
        Put("Tank", 24, 4, 90);
        Fire();
        Host.Run(4);
        // One shot and one hit give "100%", drawn with the 500 score and the sector caption. The
        // score and highest sector are saved.
        Assert.True(Drawn("Sector 1 of 15 completed") && Drawn("500") && Drawn("100%"));
        Assert.Equal(500, DataManager.getScore(1));
        Assert.Equal(1, DataManager.getHighestSubLevel());
        // A click at the screen centre leaves the stats screen and builds sector 2.
        Host.Click(512, 384);
        Host.Run(3);
        Assert.Equal(new[] { 1, 2 }, loaded);
        // Reopening the same prefs file reads the saved score back.
        Host.Reset(prefs); // a new run reads the saved file
        Assert.Equal(500, DataManager.getScore(1));
    }

    [Fact]
    public void DeathsCostLivesAndPassTheTurnAndTheLastOnesEndTheGame()
    {
        Begin();
        GameManager.multiplayer = true;
        GameManager.restart();
        GameManager.playerOneLives = 1;
        GameManager.playerTwoLives = 1;
        Host.LoadScene(1);
        Host.Run(0.6f);
        // Both players start with one life, and placing the tank at (28, 0, 12.5) lets the MDU
        // grab it.
        Put("Tank", 28, 12.5f, 0); // into the MDU's grip
        Host.Run(0.1f);
        Assert.Equal(0, GameManager.playerOneLives);
        Assert.Equal(1, Count("DeathAnim(Clone)"));
        Host.Run(1.2f);
        Assert.True(Drawn("GAME OVER"));
        // The game-over screen shows "Player 1" 50 pixels above the screen middle.
        Assert.Contains(Host.Draws, d => d.text == "Player 1" && d.rect.y == Screen.height / 2 - 50);
        Host.Run(10);
        Assert.Equal(2, GameManager.currentPlayer);
        // Player two gets the turn, sector 1 is built again, and their caption is drawn at full
        // alpha. Player two's death then ends the game on scene 16.
        Assert.Equal(new[] { 1, 1 }, loaded);
        Assert.Contains(Host.Draws, d => d.text == "Player 2" && d.alpha == 1);
        Put("Tank", 28, 12.5f, 0);
        Host.Run(1.5f);
        Assert.Contains(Host.Draws, d => d.text == "Player 2" && d.rect.y == Screen.height / 2 - 50);
        Host.Run(10);
        Assert.Equal(new[] { 1, 1, 16 }, loaded);
    }

    [Fact]
    public void EndScreenShowsTheScoreBoardThenTheMainMenu()
    {
        Begin(16);
        Assert.True(Drawn("scoreBoard"));
        Assert.True(((MovieTexture)G("EndMovie").GetComponent<Renderer>().material.mainTexture).isPlaying);
        Host.Run(11);
        // The end screen stays on scene 16 for 11 seconds and moves to the main menu by 15
        // seconds.
        Assert.Equal(new[] { 16 }, loaded);
        Host.Run(4);
        Assert.Equal(new[] { 16, 0 }, loaded);
    }

    [Fact]
    public void IKeyPausesAndFire1Resumes()
    {
        Begin(1);
        // "i" sets timeScale to 0 and draws an overlay 4 pixels wider than the screen. Driving and
        // clicking then change neither position nor shots.
        Host.Press("i");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains(Host.Draws, d => d.kind == "Texture" && d.rect.width == Screen.width + 4);
        Vector3 at = Pos("Tank");
        Drive("Vertical", 1, 0.5f);
        Host.Click(512, 560);
        Assert.Equal(at, Pos("Tank"));
        Assert.Equal(5, Tank.shotsRemaining);
        // Left ctrl sets timeScale back to 1 and removes the overlay.
        Host.Press("left ctrl");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain(Host.Draws, d => d.rect.width == Screen.width + 4);
    }

    [Fact]
    public void SidePanelShowsPlayersScoresLivesAndRadarBlips()
    {
        Begin(1);
        GameManager.addScore(1500);
        Host.Frame(1 / 60f);
        // 1500 is drawn padded to seven digits as "0001500", and five lives show as "x5".
        foreach (string s in new[] { "Player 1", "Player 2", "0001500", "x5", "Sector 1", "C 1982 ENCOM" }) Assert.True(Drawn(s), s);
        // In single player the "Player 2" label is drawn dimmed, below alpha 0.5.
        Assert.Contains(Host.Draws, d => d.text == "Player 2" && d.alpha < 0.5f);
        string[] blips = Host.Draws.Where(d => d.texture != null && d.texture.EndsWith("Blip")).Select(d => d.texture).ToArray();
        // Blips are drawn in a fixed order: energy, transport, centre, then each recognizer, the
        // destroyer and the turret.
        Assert.Equal(new[] { "energyBlip", "transportBlip", "centerBlip", "recognizerBlip", "recognizerBlip", "destroyerBlip", "turretBlip" }, blips);
        GuiDraw center = Host.Draws.First(d => d.texture == "centerBlip");
        // The turret at x = 34 lies right of the tank at x = 6, so its blip is drawn right of the
        // centre blip.
        Assert.True(Host.Draws.First(d => d.texture == "turretBlip").rect.x > center.rect.x);
    }

    [Fact]
    public void WaypointsLinkAlongClearAxesAndLeadTowardTheTank()
    {
        Begin(1);
        Waypoint a = G("WaypointA").GetComponent<Waypoint>(), b = G("WaypointB").GetComponent<Waypoint>();
        Waypoint c = G("WaypointC").GetComponent<Waypoint>(), d = G("WaypointD").GetComponent<Waypoint>();
        // Sibling counts show which waypoint pairs link; A and B each have two siblings.
        Assert.Equal(new[] { 2, 2, 1, 1 }, new[] { a.siblingsCount, b.siblingsCount, c.siblingsCount, d.siblingsCount });
        Assert.Same(c, WaypointManager.closestWaypoint);
        RecognizerScript rs = G("Recognizer").GetComponent<RecognizerScript>();
        Assert.Same(a, b.getNextWaypoint(rs, null, null));
        Assert.Same(c, a.getNextWaypoint(rs, null, null));
        // getNextWaypoint leads B to A to C. C returns null without backtracking, because it is
        // the waypoint closest to the tank.
        Assert.Null(c.getNextWaypoint(rs, null, null));
        Assert.False(rs.isBackTracking);
        // From D there is no forward step, so the Recognizer starts backtracking with tempWP set
        // to B.
        Assert.Null(d.getNextWaypoint(rs, null, null));
        Assert.True(rs.isBackTracking);
        Assert.Same(b, rs.tempWP);
        Assert.Same(b, d.getNextWaypoint(rs, null, null)); // backtracking: the sibling nearer the return point
        Assert.Same(b, WaypointManager.getClosestReturnPoint(d));

        Host.LoadScene(1); // a reload: the lists keep only the new scene's waypoints
        Host.Run(0.1f);
        Assert.Equal(new[] { 4, 2 }, new[] { WaypointManager.waypoints.length, WaypointManager.returnPoints.length });
        Assert.Same(G("WaypointC").GetComponent<Waypoint>(), WaypointManager.closestWaypoint);
    }

    [Fact]
    public void IntroMovieLogoAndSplashFadeAndTheEndMovieSkipsWithC()
    {
        Begin(0);
        MovieTexture intro = (MovieTexture)G("IntroMovie").GetComponent<Renderer>().material.mainTexture;
        // The intro movie plays and loops.
        Assert.True(intro.isPlaying && intro.loop);
        Host.Run(3);
        // At three seconds the splash and logo are fully shown, and by five seconds both are
        // fading.
        Assert.Contains(Host.Draws, d => d.texture == "splash" && d.alpha == 1);
        Assert.Contains(Host.Draws, d => d.texture == "introLogo" && d.alpha == 1);
        Host.Run(2);
        Assert.Contains(Host.Draws, d => d.texture == "splash" && d.alpha < 0.9f);
        Assert.Contains(Host.Draws, d => d.texture == "introLogo" && d.alpha < 0.9f);
        Host.LoadScene(16);
        Host.Run(0.5f);
        // On the end scene, "c" goes straight back to the main menu.
        Host.Press("c");
        Host.Run(3);
        Assert.Equal(new[] { 0, 16, 0 }, loaded);
    }

    [Fact]
    public void EffectsAnimateScrollExpireAndToggle()
    {
        Begin(1);
        // The energy pad tiles its texture at a quarter scale on both axes.
        Assert.Equal(new Vector2(0.25f, 0.25f), G("EnergyPad").GetComponent<Renderer>().material.GetTextureScale("_MainTex"));
        Vector2 scroll = G("TransportPad").GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex");
        Host.Run(1);
        // The transport pad's shared material scrolls 0.01 along x per second, checked to 2
        // decimals.
        Assert.Equal(scroll.x + 0.01f, G("TransportPad").GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex").x, 2);
        Host.Click(512, 560);
        Host.Run(0.2f);
        // A shot leaves arrow effects, all gone 2.7 seconds after firing.
        Assert.True(Count("ShellArrow(Clone)") > 0);
        Host.Run(2.5f);
        Assert.Equal(0, Count("ShellArrow(Clone)"));
        UnityEngine.Object.Instantiate(G("TransportPad").GetComponent<TransportPad>().arrivalEffect);
        Host.Run(0.3f);
        // An arrival effect lives between 0.3 and 0.6 seconds.
        Assert.Equal(1, Count("TransportArrival(Clone)"));
        Host.Run(0.3f);
        Assert.Equal(0, Count("TransportArrival(Clone)"));
        // "g" turns the glow effect off and logs a line starting "GOT A G".
        Host.Press("g");
        Assert.False(Camera.main.GetComponent<GlowEffect>().enabled);
        Assert.Contains(Host.Log, l => l.StartsWith("GOT A G"));
        G("Recognizer").transform.position += Vector3.up;
        G("Recognizer").transform.rotation = Quaternion.Euler(0, 45, 0);
        Host.Frame(1 / 60f);
        // With its parent raised 1 and turned 45 degrees, RecognizerLight stays at y -2.4 and
        // keeps a world rotation near identity.
        Assert.Equal(-2.4f, Pos("RecognizerLight").y, 3);
        Assert.True(Quaternion.Angle(Quaternion.identity, G("RecognizerLight").transform.rotation) < 5); // parent at 45
        UnityEngine.Object.Instantiate(GameManager.currentLevelManager.deathAnimPrefab);
        Host.Run(0.1f);
        GameObject flash = G("DeathAnim(Clone)");
        // A death flash attaches to the camera, hides its renderer within 0.1 seconds and is gone
        // after another second.
        Assert.Same(Camera.main.transform, flash.transform.parent);
        Assert.False(flash.GetComponent<Renderer>().enabled);
        Host.Run(1);
        Assert.False(G("DeathAnim(Clone)"));
        Assert.Contains(Host.Draws, d => d.text != null && d.text.StartsWith("FPS :"));
    }

    [Fact]
    public void RecognizerTestLogsItsSightAndDiesOnTheThirdHit()
    {
        Begin(1);
        // The probe is built as a prefab with no gravity, drag 5, a collider, audio and a wreck
        // model.
        GameObject probe = Host.Prefab("Probe");
        Rigidbody rb = probe.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.drag = 5;
        probe.AddComponent<BoxCollider>();
        probe.AddComponent<AudioSource>();
        probe.AddComponent<RecognizerTest>().deathModel = Host.Prefab("ProbeWreck");
        foreach (float x in new[] { -0.3f, 0.3f })
        {
            // Two Viewpoint-tagged children sit 0.3 ahead, one 0.3 to each side.
            GameObject v = new GameObject("Viewpoint") { tag = "Viewpoint" };
            v.transform.parent = probe.transform;
            v.transform.localPosition = new Vector3(x, 0, 0.3f);
        }
        // Placed at (6, 0, 12) facing 180, the probe looks down -z at the tank at (6, 0, 4), and
        // logs a sight line starting "True ".
        UnityEngine.Object.Instantiate(probe, new Vector3(6, 0, 12), Quaternion.Euler(0, 180, 0));
        Host.Run(0.2f);
        Assert.Contains(Host.Log, l => l.StartsWith("True "));
        Fire();
        Fire();
        // Two hits score 400, and the third removes the probe, raises the score to 900 and leaves
        // one wreck.
        Assert.Equal(400, GameManager.playerOneScore);
        Fire();
        Assert.False(G("Probe(Clone)"));
        Assert.Equal(900, GameManager.playerOneScore);
        Assert.Equal(1, Count("ProbeWreck(Clone)"));
    }

    // ---- rules ----

    [Fact]
    public void GameManagerPassesTurnsOnlyToPlayablePlayersAndEndsPastTheLastSector()
    {
        Begin(1);
        GameManager.multiplayer = true;
        GameManager.restart();
        // In multiplayer, gotoNextLevel raises player one's level to 2 and hands the turn to
        // player two.
        GameManager.gotoNextLevel();
        Assert.Equal(2, GameManager.currentPlayer);
        Assert.Equal(2, GameManager.playerOneLevel);
        GameManager.playerOneLevel = 15;
        Assert.True(GameManager.isEndGame(1));
        // Player one on level 15 still has the last sector to play, so the turn goes back to them
        // with NEXT_LEVEL. The next call hands the turn to player two again.
        GameManager.gotoNextLevel();
        Assert.Equal(1, GameManager.currentPlayer); // player one still has the last sector to play
        Assert.Equal(Commands.NEXT_LEVEL, GameManager.nextCommand);
        GameManager.gotoNextLevel();
        Assert.Equal(2, GameManager.currentPlayer);
        GameManager.playerTwoLevel = 15;
        // With both players on level 15, the command becomes END_LEVEL.
        GameManager.gotoNextLevel();
        Assert.Equal(Commands.END_LEVEL, GameManager.nextCommand);
        GameManager.playerOneLevel = 3;
        // A death while player two still has lives passes the turn to player one and takes player
        // two from 5 to 4 lives.
        GameManager.handleDeath(0);
        Assert.Equal(1, GameManager.currentPlayer);
        Assert.Equal(4, GameManager.playerTwoLives);
        GameManager.playerTwoLives = 0;
        // With player two out of lives, player one keeps the turn and the sector reloads.
        GameManager.handleDeath(0);
        Assert.Equal(1, GameManager.currentPlayer);
        Assert.Equal(Commands.RELOAD_LEVEL, GameManager.nextCommand);
    }

    [Fact]
    public void GameOverScreenEndsTheGameOrHandsPlayToTheOtherPlayer()
    {
        Begin(1);
        GotoEndGameScript over = G("LevelManager").AddComponent<GotoEndGameScript>();
        over.endGame(); // single player
        Assert.Equal(Commands.END_LEVEL, GameManager.nextCommand);
        GameManager.multiplayer = true;
        GameManager.restart();
        over.endGame(); // player one out, player two has lives
        Assert.Equal(Commands.RELOAD_LEVEL, GameManager.nextCommand);
        Assert.Equal(2, GameManager.currentPlayer);
        GameManager.playerOneLives = 0;
        over.endGame(); // player two out, player one out short of the last sector
        Assert.Equal(Commands.END_LEVEL, GameManager.nextCommand);
        GameManager.playerOneLevel = 15;
        over.endGame(); // player one out but on the last sector
        Assert.Equal(Commands.RELOAD_LEVEL, GameManager.nextCommand);
        Assert.Equal(1, GameManager.currentPlayer);
        GameManager.playerTwoLives = 0;
        over.endGame(); // player one out, player two out short of the last sector
        Assert.Equal(Commands.END_LEVEL, GameManager.nextCommand);
    }

    [Fact]
    public void StatsScreenShowsNoRatioWithoutShotsAndChoosesTheEndOrTheNextSector()
    {
        Begin(1);
        GameManager.playerOneLevel = 15;
        GameObject prefab = GameManager.currentLevelManager.endStatsPrefab;
        LevelStatsGUI last = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<LevelStatsGUI>();
        LevelStatsGUI mid = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<LevelStatsGUI>();
        LevelStatsGUI both = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<LevelStatsGUI>();
        Host.Run(4);
        // With no shots fired the ratio is drawn as "0%". Sector 15 is shown as the last of 15.
        Assert.True(Drawn("0%") && Drawn("Sector 15 of 15 completed"));
        // The first click on the last sector only opens the game-complete screen, and the second
        // click sets END_LEVEL.
        last.OnMouseDown();
        Assert.True(last.showGameCompleteScreen);
        Assert.Equal("", GameManager.nextCommand);
        last.OnMouseDown();
        Assert.Equal(Commands.END_LEVEL, GameManager.nextCommand);
        GameManager.multiplayer = true;
        GameManager.playerOneLevel = 3;
        GameManager.playerOneLives = 0;
        GameManager.playerTwoLives = 2;
        // Player one is out of lives on sector 3 and player two has two, so the game carries on
        // with NEXT_LEVEL.
        mid.OnMouseDown();
        Assert.Equal(Commands.NEXT_LEVEL, GameManager.nextCommand);
        GameManager.playerOneLives = 2; // both on the last sector, player one has just played it
        GameManager.playerOneLevel = 15;
        GameManager.playerTwoLevel = 15;
        GameManager.currentPlayer = 1;
        // Two clicks with both players on sector 15 and player one just done give NEXT_LEVEL and
        // hand the turn to player two.
        both.OnMouseDown();
        both.OnMouseDown();
        Assert.Equal(Commands.NEXT_LEVEL, GameManager.nextCommand);
        Assert.Equal(2, GameManager.currentPlayer);
    }

    [Fact]
    public void DataManagerKeepsATiedScoreAndContinuesWithTheSavedScore()
    {
        Begin();
        DataManager.setScore(3, 900);
        // An equal score is kept as it is.
        DataManager.setScore(3, 900);
        Assert.Equal(900, DataManager.getScore(3));
        // setStartingLevel stores the sector and that sector's saved score. Sector 3 gives 900,
        // and sector 4, with nothing saved, gives 0.
        DataManager.setStartingLevel(3);
        Assert.Equal(3, PlayerPrefs.GetInt("startingLevel"));
        Assert.Equal(900, PlayerPrefs.GetInt("score"));
        DataManager.setStartingLevel(4);
        Assert.Equal(0, PlayerPrefs.GetInt("score"));
    }

    [Fact]
    public void MainMenuReplaysTheLastSectorAndPCBuildsStartAtOne()
    {
        Begin(0);
        MainMenu menu = (MainMenu)UnityEngine.Object.FindObjectsOfType(typeof(MainMenu))[0];
        // With sector 4 the highest cleared, the game starts at 5. With 15 it starts at 15,
        // replaying the last sector.
        DataManager.updateHighestSubLevel(4);
        menu.startLevelOne(false);
        Assert.Equal(5, GameManager.startingLevel);
        DataManager.updateHighestSubLevel(15);
        menu.startLevelOne(false);
        Assert.Equal(15, GameManager.startingLevel);
        // A PC build starts at sector 1 and sets player one's level to 1.
        GameManager.isPCBuild = true;
        GameManager.playerOneLevel = 9;
        menu.startLevelOne(false);
        Assert.Equal(1, GameManager.startingLevel);
        Assert.Equal(1, GameManager.playerOneLevel);
    }

    // An AStar on a map of rows ('#' blocked, the rows running down y), one cell a world unit.
    static AStar Searcher(params string[] rows)
    {
        // The map is rows[0].Length wide and rows.Length high, with row y read as rows[y]. '#'
        // gives alpha 1 and '.' gives 0.4, so ".#." is a 3 x 1 map blocked in the middle.
        Texture2D map = new Texture2D(rows[0].Length, rows.Length);
        for (int x = 0; x < map.width; x++)
            for (int y = 0; y < map.height; y++) map.SetPixel(x, y, new Color(0, 0, 0, rows[y][x] == '#' ? 1 : 0.4f));
        GameObject prefab = Host.Prefab("Searcher");
        AStar template = prefab.AddComponent<AStar>();
        template.mapTexture = map;
        template.baseCube = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(1 / 2.6f, 1, 1 / 2.6f)) };
        return ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<AStar>();
    }

    // Searches from one cell to another for the sector's first recognizer; the last closed node.
    static AStarNode Search(AStar astar, int x0, int y0, int x1, int y1)
    {
        // NewPath is a coroutine given 0.1 seconds to run. The last node added to closed is the
        // one returned.
        astar.StartCoroutine(astar.NewPath(new Vector2(x0, y0), new Vector2(x1, y1), G("Recognizer").GetComponent<RecognizerScript>()));
        Host.Run(0.1f);
        return (AStarNode)astar.closed[astar.closed.length - 1];
    }

    [Fact]
    public void AStarFindsTheShortestRouteAndReportsNoPathToAnUnreachableCell()
    {
        Begin(1);
        AStar island = Searcher(".#.");
        Search(island, 0, 0, 2, 0);
        // The blocked middle cell leaves the goal unreachable: "not found" is logged, and closed
        // holds only the start cell.
        Assert.Contains("not found", Host.Log);
        Assert.Equal(1, island.closed.length);

        // The goal costs the steps of the shortest route: round a wall open at y 2, there and back
        // from where the first search ended, and through a maze where a cheaper way to an open
        // cell turns up after the cell was first reached.
        AStar round = Searcher("..#..", "..#..", ".....");
        foreach (int[] way in new[] { new[] { 0, 4 }, new[] { 4, 0 } })
        {
            // Either way round the wall costs 8 steps: 2 down to row 2, 4 across and 2 back up.
            AStarNode goal = Search(round, way[0], 0, way[1], 0);
            Assert.Equal(new[] { way[1], 0 }, new[] { goal.x, goal.y });
            Assert.Equal(8, goal.g);
        }
        // The maze's shortest route is also 8 steps: 4 down the left column and 4 along the bottom
        // row.
        Assert.Equal(8, Search(Searcher("..#..", "..#..", "...#.", ".###.", "....."), 0, 0, 4, 4).g);

        // A search that starts on its goal keeps nothing of an earlier route: one point.
        AStar again = Searcher("..#..", "..#..", ".....");
        // Debug mode draws the route with the texture named "path". A search starting on its goal
        // draws that texture exactly once.
        again.debugMode = true;
        again.debug_path = new Texture2D(1, 1) { name = "path" };
        Search(again, 0, 0, 4, 0);
        Search(again, 4, 0, 4, 0);
        Assert.Single(Host.Draws, d => d.texture == "path");
    }

    [Fact]
    public void ARecognizerThatLosesTheTankAfterAChaseAsksAStarAgain()
    {
        Begin(1);
        RecognizerScript rs = G("Recognizer").GetComponent<RecognizerScript>();
        // UpdatePath starts an A* search, and a chase starts before the search answers.
        rs.UpdatePath();
        rs.enterChaseMode(); // sees the tank before A* answers
        Host.Run(0.5f);
        Array searched = rs.astarComponent.closed;
        rs.enterAStarMode(); // loses it again
        Host.Run(0.5f);
        // Going back to A* mode must start a new search, seen as a different closed array.
        Assert.NotSame(searched, rs.astarComponent.closed);

        // The tank is seen close in front at (28, 0, 9), then moved far off to (6, 0, 30) and
        // hidden. The Recognizer drops back to ASTAR within four seconds.
        Put("Tank", 28, 9, 0); // seen just in front, then gone into hiding far off
        rs.enterChaseMode();
        Put("Tank", 6, 30, 0);
        TankController.isHidden = true;
        Assert.True(RunUntil(() => rs.chaseMode == RecognizerScript.ASTAR, 4));
    }

    [Fact]
    public void EnergyPadRunsDryAfterFiveShotsAndRecovers()
    {
        Begin();
        AlreadyDestroyed(new[] { 0, 1 }, true, true);
        Host.LoadScene(1);
        Host.Run(0.6f);
        // An empty gun on the pad at (6, 0, 18) refills to five shots, after which the pad stops
        // charging within 16 seconds.
        Tank.emptyGun();
        Put("Tank", 6, 18, 0);
        EnergyBoost pad = G("EnergyPad").GetComponent<EnergyBoost>();
        Assert.True(RunUntil(() => !pad.isChargable, 16));
        Assert.Equal(5, Tank.shotsRemaining);
        // While dry the pad light is off and the dim energy blip is drawn. Within eight seconds
        // the pad charges again, with the light back on and the charged colour restored.
        Assert.False(G("PadLight").GetComponent<Light>().enabled);
        Host.Run(0.1f);
        Assert.True(Drawn("energyDimBlip"));
        Assert.True(RunUntil(() => pad.isChargable, 8));
        Assert.True(G("PadLight").GetComponent<Light>().enabled);
        Assert.Equal(pad.chargedColor, G("EnergyPad").GetComponent<Renderer>().material.color);
    }
}
