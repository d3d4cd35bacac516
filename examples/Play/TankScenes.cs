// The tank game's scenes, built in code as the scene files would hold them: scene 0 the main menu,
// scenes 1-15 one small sector (the same layout for every number), scene 16 the end screen.
// Sector layout (world units, y up): a 40x40 room, walls on the border and a divider at x 19..21 from
// z 0 to 17; the tank starts at (6, 0, 4) facing +z, the enemies wait right of the divider, the turret
// at (34, 0, 4) sees the right half and, past the divider's top, the upper left corner. The A* map has
// one cell per 2 units.
using UnityEngine;

public static class TankScenes
{
    /// <summary>
    /// MapSize cells of Cell units each make the 40-unit room; a world coordinate divided by Cell
    /// gives the cell, so the divider at world x 20 is cell 10 and the turret at (34, 4) is cell
    /// (17, 2).
    /// </summary>
    const int MapSize = 20;
    const float Cell = 2;

    public static void Build(int level)
    {
        // Every level other than the two ApplicationLevels values builds the sector, including
        // numbers outside 1..15.
        if (level == ApplicationLevels.MAIN_MENU) MainMenuScene();
        else if (level == ApplicationLevels.END_LEVEL) EndScene();
        else Sector();
    }

    // ---- small builders ----

    static GameObject Obj(string name, float x, float y, float z, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        // The parent is set before localPosition, so x, y, z are relative to the parent; with no
        // parent they are world coordinates.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Prefab objects stay out of the scene and are only cloned, so the shells, effects and death
    /// models built below act only through their copies.
    /// </summary>
    static GameObject Prefab(string name) { return Host.Prefab(name); }

    /// <summary>
    /// Each texture is a 64x64 placeholder whose name is what the recorded GUI draws show, so
    /// distinct names keep the output readable.
    /// </summary>
    static Texture2D Tex(string name) { return new Texture2D(64, 64) { name = name }; }

    static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1 }; }

    static BoxCollider Box(GameObject g, float sx, float sy, float sz, bool trigger = false)
    {
        BoxCollider b = g.AddComponent<BoxCollider>();
        b.size = new Vector3(sx, sy, sz);
        b.isTrigger = trigger;
        return b;
    }

    static Renderer Rend(GameObject g, string texture)
    {
        Renderer r = g.AddComponent<Renderer>();
        r.sharedMaterial = new Material { name = texture, mainTexture = Tex(texture) };
        return r;
    }

    static AudioSource Audio(GameObject g, string clip)
    {
        AudioSource a = g.AddComponent<AudioSource>();
        // A null name leaves the source without a clip; the tank's second AudioSource, the
        // turret's and the transport pad's are built that way.
        if (clip != null) a.clip = Clip(clip);
        return a;
    }

    static Rigidbody Body(GameObject g, float mass, float drag)
    {
        Rigidbody rb = g.AddComponent<Rigidbody>();
        // The sector has no floor collider, so gravity stays off and bodies keep the height they
        // are placed at.
        rb.useGravity = false;
        rb.mass = mass;
        rb.drag = drag;
        return rb;
    }

    static Animation Anim(GameObject g, params string[] clips)
    {
        Animation a = g.AddComponent<Animation>();
        // Each clip is registered under its own name and lasts 0.5 s.
        foreach (string c in clips) a.AddClip(new AnimationClip { name = c, length = 0.5f }, c);
        return a;
    }

    static GameObject MainCamera(GameObject parent, float x, float y, float z)
    {
        GameObject cam = Obj("Main Camera", x, y, z, parent);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        return cam;
    }

    static FadeScript Fade(GameObject g)
    {
        FadeScript f = g.AddComponent<FadeScript>();
        // Every FadeScript gets the same black texture and fresh styles, so its fields are set in
        // all three kinds of scene.
        f.fadeTexture = Tex("fadeBlack");
        f.labelStyle = new GUIStyle();
        f.labelSmallStyle = new GUIStyle();
        return f;
    }

    static GUITexture GuiTex(string name, string texture)
    {
        GUITexture t = new GameObject(name).AddComponent<GUITexture>();
        t.texture = Tex(texture);
        return t;
    }

    static Renderer MovieScreen(GameObject g, string movie)
    {
        Renderer r = g.AddComponent<Renderer>();
        r.material.mainTexture = new MovieTexture { name = movie };
        return r;
    }

    // ---- scene 0 ----

    static void MainMenuScene()
    {
        // A camera looks along +z by default, so the movie object at z 5 sits 15 units in front of
        // it.
        MainCamera(null, 0, 0, -10);
        GameObject menu = new GameObject("MainMenu");
        MainMenu m = menu.AddComponent<MainMenu>();
        m.backgroundTexture = Tex("menuBackground");
        m.instructions = GuiTex("Instructions", "instructions");
        m.continueMenu = GuiTex("ContinueMenu", "continueMenu");
        m.introLogo = Tex("introLogo");
        m.webPause = Tex("webPause");
        m.pcPause = Tex("pcPause");
        m.labelStyle = new GUIStyle();
        Fade(menu);
        menu.AddComponent<IntroScreen>();
        GameObject movie = Obj("IntroMovie", 0, 0, 5);
        MovieScreen(movie, "introMovie");
        movie.AddComponent<MoviePlay>();
        GUITexture splash = GuiTex("Splash", "splash");
        // The splash is drawn at half brightness with full alpha.
        splash.color = new Color(0.5f, 0.5f, 0.5f, 1);
        splash.gameObject.AddComponent<GUITextureFadeOut>();
    }

    // ---- scene 16 ----

    static void EndScene()
    {
        MainCamera(null, 0, 0, -10);
        GameObject end = new GameObject("EndGame");
        Fade(end);
        end.AddComponent<EndGameTimeout>().scoreBoard = Tex("scoreBoard");
        GameObject movie = Obj("EndMovie", 0, 0, 5);
        MovieScreen(movie, "endMovie");
        Audio(movie, "endClick");
        movie.AddComponent<OpenMovieScript>();
    }

    // ---- scenes 1..15 ----

    // Blocked A* cells: the border, the divider (x 10, z 0..8) and the turret's cell.
    static bool Blocked(int x, int z)
    {
        // Worked example: cell (10, 4) is blocked as part of the divider, cell (10, 9) is the free
        // gap above it, and (17, 2) is the turret at world (34, 4).
        return x == 0 || z == 0 || x == MapSize - 1 || z == MapSize - 1 || (x == 10 && z <= 8) || (x == 17 && z == 2);
    }

    static Texture2D MapTexture()
    {
        Texture2D map = new Texture2D(MapSize, MapSize) { name = "sectorMap" };
        for (int x = 0; x < MapSize; x++)
            for (int z = 0; z < MapSize; z++)
                map.SetPixel(x, z, new Color(0, 0, 0, Blocked(x, z) ? 1f : 0.4f));
        return map;
    }

    static void Wall(string name, float x, float z, float sx, float sz)
    {
        GameObject w = Obj(name, x, 1, z);
        w.tag = "Wall";
        // Six units high and centered at y 1, each wall spans y -2..4.
        Box(w, sx, 6, sz);
        Rend(w, "wall");
    }

    // A prefab that blows apart: a parent holding a child with RigidBodyExplosion and two pieces.
    static GameObject DeathModel(string name)
    {
        GameObject p = Prefab(name);
        // The child must be named "Pieces" because Sector finds the turret's one by that name; the
        // two pieces sit at x -0.5 and 0.5 under it.
        GameObject pieces = Obj("Pieces", 0, 0, 0, p);
        pieces.AddComponent<RigidBodyExplosion>();
        for (int i = 0; i < 2; i++)
        {
            GameObject piece = Obj("Piece" + i, i - 0.5f, 0, 0, pieces);
            Rend(piece, name + "Piece");
            piece.AddComponent<Rigidbody>().useGravity = false;
        }
        return p;
    }

    static GameObject Effect(string name)
    {
        GameObject p = Prefab(name);
        Rend(p, name);
        return p;
    }

    static GameObject Shell(string name, double speed)
    {
        GameObject arrow = Prefab(name + "Arrow");
        Rend(arrow, "arrow");
        // Trail arrows remove themselves after 0.5 s.
        arrow.AddComponent<SelfDestructTimeOut>().destroyTime = 0.5f;
        GameObject shell = Prefab(name);
        shell.tag = "Projectile";
        Rend(shell, name);
        // Shells weigh 0.1 and have no drag, so nothing slows them in flight.
        Body(shell, 0.1f, 0);
        Box(shell, 0.4f, 0.4f, 0.4f);
        ProjectileScript ps = shell.AddComponent<ProjectileScript>();
        ps.speed = speed;
        ps.arrow = arrow;
        // Each shell type gets its own explosion prefab named after it, such as "ShellExplosion"
        // or "TurretShotExplosion".
        ps.explosion = Effect(name + "Explosion");
        return shell;
    }

    static void Enemy(string name, float x, float z, bool destroyer, Texture2D map, Mesh cube, GameObject hit)
    {
        GameObject e = Obj(name, x, 0, z);
        e.tag = "Enemy";
        Rend(e, destroyer ? "destroyer" : "recognizer");
        // A destroyer is ten times as heavy as a recognizer (mass 1 against 0.1), with drag 4
        // against 5.
        Body(e, destroyer ? 1 : 0.1f, destroyer ? 4 : 5);
        Box(e, 1, 1, 1);
        Audio(e, "recognizerHum");
        RecognizerScript rs = e.AddComponent<RecognizerScript>();
        rs.isDestroyer = destroyer;
        // Each enemy builds its own death-model prefab named after it, such as "Recognizer
        // 2Death".
        rs.deathModel = DeathModel(name + "Death");
        rs.hitEffect = hit;
        rs.recognizerHitSound = Clip("recognizerHit");
        rs.recognizerKillSound = Clip("recognizerKill");
        rs.playerKillSound = Clip("playerKill");
        AStar astar = e.AddComponent<AStar>();
        astar.mapTexture = map;
        // All enemies share the one map texture and cube mesh made in Sector.
        astar.baseCube = cube;
        // The two viewpoints sit 0.3 left and right of center, 0.2 up and 0.3 ahead.
        Obj("Viewpoint", -0.3f, 0.2f, 0.3f, e).tag = "Viewpoint";
        Obj("Viewpoint2", 0.3f, 0.2f, 0.3f, e).tag = "Viewpoint";
        GameObject grab = Obj("GrabTrigger", 0, 0, 0, e);
        // Layer 2 is Unity's Ignore Raycast layer; the energy pad, transport pad, hidden area and
        // waypoints use it too.
        grab.layer = 2;
        // The trigger is 2.4 wide against the 1-unit body, so it reaches 0.7 past each side.
        Box(grab, 2.4f, 1.6f, 2.4f, true);
        Anim(Obj("Arms", 0, 0, 0, e), "Grab");
        // The light sits 2.4 units below the enemy's origin.
        GameObject light = Obj("RecognizerLight", 0, -2.4f, 0, e);
        light.AddComponent<Light>();
        light.AddComponent<RecognizerLight>();
    }

    static void Sector()
    {
        Texture2D map = MapTexture();
        // The bounds are Cell / 2.6, about 0.77 units, on x and z and 1 on y, centered on the
        // origin.
        Mesh cube = new Mesh { name = "baseCube", bounds = new Bounds(Vector3.zero, new Vector3(Cell / 2.6f, 1, Cell / 2.6f)) };
        // One hit-effect prefab is shared by every enemy and the turret.
        GameObject hit = Effect("HitEffect");
        hit.AddComponent<AnimatedTextureUV>();

        // Walls: the border (cells 0 and 19) and the divider (cell x 10, z 0..8).
        Wall("WallSouth", 19, 0, 40, 2);
        // The south wall, 40 long and centered at x 19, spans x -1..39 and z -1..1; the north wall
        // at z 38 is cell row 19.
        Wall("WallNorth", 19, 38, 40, 2);
        Wall("WallWest", 0, 19, 2, 40);
        Wall("WallEast", 38, 19, 2, 40);
        // Centered at z 8 and 18 long, the divider spans z -1..17 and x 19..21, which the map
        // marks as cells x 10, z 0..8.
        Wall("WallDivider", 20, 8, 2, 18);

        // The tank with its camera rig, turret and muzzle.
        GameObject tank = Obj("Tank", 6, 0, 4);
        tank.tag = "Player";
        Body(tank, 1, 4);
        Box(tank, 1.6f, 1, 1.8f);
        // The first AudioSource loops the engine clip; the second, added next, has no clip.
        Audio(tank, "tankEngine").loop = true;
        Audio(tank, null);
        TankController tc = tank.AddComponent<TankController>();
        tc.speed = 1200;
        tc.rotationSpeed = 90;
        // Player shells fly at 25, the turret's at 15.
        tc.projectile = Shell("Shell", 25);
        tc.targetHUD = Tex("targetHUD");
        tc.sideBarTexture = Tex("sideBar");
        tc.tankBodyTexture = Tex("tankBody");
        tc.tankTurretTexture = Tex("tankTurret");
        tc.tankAngle1 = Tex("tankAngle1");
        tc.pipsOn = Tex("pipsOn");
        tc.pipsOff = Tex("pipsOff");
        tc.labelStyle = new GUIStyle();
        tc.tankShotSound = Clip("tankShot");
        tc.tankCollisionSound = Clip("tankCollision");
        tc.tankDeathSound = Clip("tankDeath");
        tc.emptyEnergy = Clip("emptyEnergy");
        tank.AddComponent<TankEffects>();
        // The rig sits at the tank's origin and MouseLook turns it; the camera (1 up, 5 back) and
        // the turret hang from it, so both turn together with the mouse.
        GameObject rig = Obj("CameraManage", 0, 0, 0, tank);
        rig.AddComponent<MouseLook>();
        tc.cameraContainer = rig;
        GameObject cam = MainCamera(rig, 0, 1, -5);
        // The blur is present but starts disabled.
        cam.AddComponent<BlurEffect>().enabled = false;
        cam.AddComponent<GlowEffect>();
        Anim(cam, "Camerashake_A", "Camerashake_B");
        GameObject turret = Obj("Tank_Turret", 0, 0.3f, 0, rig);
        Rend(turret, "tankTurret");
        Anim(turret, "TankFire");
        // The muzzle is 0.75 right, 0.3 down and 1.5 ahead of the turret and turns with it.
        Obj("muzzleFireObject", 0.75f, -0.3f, 1.5f, turret);

        // Enemies right of the divider: two recognizers and one MDU.
        Enemy("Recognizer", 28, 6, false, map, cube, hit);
        // In cells the enemies stand at (14, 3), (17, 5) and (14, 7), all free and right of the
        // divider's cell x 10.
        Enemy("Recognizer 2", 34, 10, false, map, cube, hit);
        Enemy("Destroyer", 28, 14, true, map, cube, hit);

        // The turret in the lower right, its cell blocked on the map.
        GameObject tur = Obj("Turret", 34, 0, 4);
        tur.tag = "Turret";
        Rend(tur, "turret");
        Box(tur, 2, 2, 2);
        Audio(tur, null);
        TurretScript ts = tur.AddComponent<TurretScript>();
        ts.projectile = Shell("TurretShot", 15);
        ts.shotSound = Clip("turretShot");
        ts.hitEffect = hit;
        ts.deathModel = DeathModel("TurretDeath");
        // Find("Pieces") depends on the child name DeathModel gives; the ExplosionCenter sits at
        // the pieces' origin.
        Obj("ExplosionCenter", 0, 0, 0, ts.deathModel.transform.Find("Pieces").gameObject);
        Rend(Obj("Turret_Gun", 0, 0, 0, tur), "turretGun");

        // Energy pad ahead of the tank.
        GameObject pad = Obj("EnergyPad", 6, 0, 18);
        pad.tag = "Energy";
        pad.layer = 2;
        // A 4 by 4 trigger at (6, 18), 14 units straight ahead of the tank's start at (6, 4).
        Box(pad, 4, 2, 4, true);
        Rend(pad, "energyPad");
        pad.AddComponent<AnimatedTextureUV>();
        Audio(pad, "energyHum");
        EnergyBoost eb = pad.AddComponent<EnergyBoost>();
        eb.chargedColor = new Color(0, 0.5f, 1);
        eb.emptyColor = new Color(0.2f, 0.2f, 0.2f);
        eb.energyDepletedSound = Clip("energyDepleted");
        eb.gunRampSound = Clip("gunRamp");
        GameObject padLight = Obj("PadLight", 0, 1, 0, pad);
        padLight.AddComponent<Light>().range = 0.2f;
        padLight.AddComponent<LensFlare>();

        // Transport pad right of the tank.
        GameObject tp = Obj("TransportPad", 14, 0, 4);
        tp.tag = "Transport";
        tp.layer = 2;
        // Eight units to +x of the tank's start, with the same 4 by 4 trigger as the energy pad.
        Box(tp, 4, 2, 4, true);
        Rend(tp, "transportPad");
        tp.AddComponent<ScrollingUV>();
        Audio(tp, null);
        TransportPad tpad = tp.AddComponent<TransportPad>();
        tpad.transportStartSound = Clip("transportStart");
        tpad.transportSuccessSound = Clip("transportSuccess");
        tpad.arrivalEffect = Effect("TransportArrival");
        tpad.arrivalEffect.AddComponent<TransportArrival>();

        // Hidden area: a doorway across x 12..16 at z 12; driving through it towards +z hides the tank.
        GameObject hidden = Obj("HiddenArea", 14, 0, 12);
        // Turning 180° about y points the area's forward along -z; its trigger spans x 12..16 and
        // is 1 deep along z.
        hidden.transform.rotation = Quaternion.Euler(0, 180, 0);
        hidden.layer = 2;
        Box(hidden, 4, 2, 1, true);
        hidden.AddComponent<HiddenArea>();

        // Waypoints above everything but the walls, so their four axis lines meet only walls and waypoints.
        Waypoint("WaypointA", 6, 30, true);
        Waypoint("WaypointB", 30, 30, true);
        Waypoint("WaypointC", 6, 6, false);
        Waypoint("WaypointD", 30, 10, false);

        // Managers: LevelManager after the enemies, so its Start (which raises the recognizer speed for
        // enemies already destroyed) follows theirs.
        GameObject lm = new GameObject("LevelManager");
        // The enemies are already built above, so this component is added after theirs.
        LevelManager lmgr = lm.AddComponent<LevelManager>();
        lmgr.closeOverlayGfx = Tex("closeOverlay");
        lmgr.labelStyle = new GUIStyle();
        lmgr.endScreenPrefab = Prefab("GameOverScreen");
        // The script goes on the prefab, so each clone of it carries the script.
        GotoEndGameScript over = lmgr.endScreenPrefab.AddComponent<GotoEndGameScript>();
        over.bgTexture = Tex("gameOver");
        over.label = new GUIStyle();
        lmgr.endStatsPrefab = StatsPrefab();
        lmgr.deathAnimPrefab = Prefab("DeathAnim");
        Rend(lmgr.deathAnimPrefab, "deathFlash");
        lmgr.deathAnimPrefab.AddComponent<DeathAnim>();
        Fade(lm);
        GameObject managers = new GameObject("Managers");
        managers.AddComponent<RecognizerManager>();
        // WaypointManager gets the tank object itself.
        managers.AddComponent<WaypointManager>().tank = tank;

        GameObject hud = new GameObject("HUD");
        SidePanel sp = hud.AddComponent<SidePanel>();
        sp.sideBarTexture = Tex("sidePanel");
        // The side panel reads the same TankController the tank uses.
        sp.tankController = tc;
        sp.tankIcon = Tex("tankIcon");
        sp.seperators = Tex("seperators");
        sp.labels = new GUIStyle();
        sp.bottomLabel = new GUIStyle();
        sp.instructionsTexture = Tex("panelInstructions");
        Radar radar = hud.AddComponent<Radar>();
        radar.recognizerBlip = Tex("recognizerBlip");
        radar.destroyerBlip = Tex("destroyerBlip");
        radar.turretBlip = Tex("turretBlip");
        radar.centerBlip = Tex("centerBlip");
        radar.energyBlip = Tex("energyBlip");
        radar.energyDimBlip = Tex("energyDimBlip");
        radar.transportBlip = Tex("transportBlip");
        radar.radarBG = Tex("radarBG");
        hud.AddComponent<fps>();
    }

    static void Waypoint(string name, float x, float z, bool returnPoint)
    {
        // At y 3 each 1-unit box spans y 2.5..3.5, above the turret and pads (tops at y 1) but
        // below the walls' top at 4.
        GameObject w = Obj(name, x, 3, z);
        w.layer = 2;
        Box(w, 1, 1, 1, true);
        Rend(w, "waypoint");
        Waypoint wp = w.AddComponent<Waypoint>();
        // Only WaypointA and WaypointB pass true.
        wp.isReturnPoint = returnPoint;
        wp.blue = Tex("waypointBlue");
        wp.yellow = Tex("waypointYellow");
    }

    // The stats screen: a big collider far below the sector, seen by its own camera so a click lands on it.
    static GameObject StatsPrefab()
    {
        GameObject stats = Prefab("LevelStats");
        BoxCollider box = Box(stats, 200, 200, 1);
        // The collider's center is 500 below the object; the camera at y -500, z -10 faces it from
        // 10 units away, and depth 1 draws it over cameras of lower depth.
        box.center = new Vector3(0, -500, 0);
        LevelStatsGUI gui = stats.AddComponent<LevelStatsGUI>();
        gui.titleStyle = new GUIStyle();
        gui.labelStyle = new GUIStyle();
        gui.statStyle = new GUIStyle();
        gui.innerBackgroundTexture = Tex("statsInner");
        gui.outerBackgroundTexture = Tex("statsOuter");
        gui.gameCompleteScreen = Tex("gameComplete");
        GameObject cam = Obj("StatsCamera", 0, -500, -10, stats);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().depth = 1;
        return stats;
    }
}
