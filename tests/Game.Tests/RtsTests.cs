/*
 * Drives the RTS scene through the Host, which feeds in mouse positions, held keys and axes and
 * then steps fixed frames. The tests then read the resulting scene state to check camera moves,
 * unit selection, move and attack orders, the two path finders and shells in flight. Every test
 * starts with Load, so each one gets a freshly built scene and an empty prefs file. Screen,
 * MouseAt, ClickAt, ClickOn and Order turn world points into top-left screen coordinates, so that
 * input lands where a unit or ground point shows. Flat, AssertClear and Length judge positions and
 * paths, with AssertClear testing against the obstacle layer.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The RTS scene (examples/Play/RtsScene.cs) driven through the host with mouse, keys and frames.
public class RtsTests
{
    /// <summary>
    /// Bit mask for layer 9 (1 &lt;&lt; 9 = 512). WallBehindPosts puts its blocks on this layer, so
    /// AssertClear sees them.
    /// </summary>
    const int Obstacles = 1 << 9;

    /// <summary>
    /// Each call gets a new empty temp prefs file, so saved values never carry from another test.
    /// The builder ignores the scene number, so any LoadScene call here builds the RTS scene. One
    /// frame then runs before any test input arrives.
    /// </summary>
    static void Load()
    {
        Host.Reset(Path.GetTempFileName());
        Host.SceneBuilder = n => RtsScene.Build();
        Host.LoadScene(0);
        Host.Frame(1 / 60f);
    }

    /// <summary>
    /// GameObject.Find returns null for a missing name, so a misspelt name fails at the caller's
    /// next member access, not here.
    /// </summary>
    static GameObject G(string name) { return GameObject.Find(name); }
    static AI Ai(string name) { return G(name).GetComponent<AI>(); }
    /// <summary>
    /// Reads the selection flag that the unit's own sel_cont component holds.
    /// </summary>
    static bool Selected(string name) { return G(name).GetComponent<sel_cont>().selected; }

    // Where a world point shows on the screen, x from the left, y from the top.
    static Vector2 Screen(Vector3 world)
    {
        // WorldToScreenPoint measures y up from the bottom edge, and the next line flips it. For
        // example, with a screen 768 high, p.y = 100 becomes 668.
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return new Vector2(p.x, UnityEngine.Screen.height - p.y);
    }

    static void MouseAt(Vector3 world) { Vector2 s = Screen(world); Host.Mouse(s.x, s.y); }
    static void ClickAt(Vector3 world) { Vector2 s = Screen(world); Host.Click(s.x, s.y); }
    static void ClickOn(string name) { ClickAt(G(name).transform.position); }

    /// <summary>
    /// The button goes down, the mouse moves and the button comes up, each in its own frame. The
    /// selection code therefore sees the press at the start corner, the pointer at the end corner
    /// and then the release, in that order.
    /// </summary>
    static void Drag(Vector2 from, Vector2 to)
    {
        Host.Mouse(from.x, from.y);
        Host.Hold("mouse 0");
        Host.Frame(1 / 60f);
        Host.Mouse(to.x, to.y);
        Host.Frame(1 / 60f);
        Host.Release("mouse 0");
        Host.Frame(1 / 60f);
    }

    // Holds the modifier keys, presses the button with the mouse over the world point, lets go.
    static void Order(Vector3 world, string button, params string[] keys)
    {
        // The modifier keys are held before the press and let go only after it, so the button
        // press happens with every given key down.
        MouseAt(world);
        foreach (string k in keys) Host.Hold(k);
        Host.Press(button);
        foreach (string k in keys) Host.Release(k);
    }

    // Signed turn from angle a to angle b, in degrees between -180 and 180.
    static float Turn(float a, float b) { return ((b - a) % 360 + 540) % 360 - 180; }

    /// <summary>
    /// Vector3 is a struct, so zeroing y changes only the local copies. The result is the distance
    /// in the x-z plane, with height ignored.
    /// </summary>
    static float Flat(Vector3 a, Vector3 b) { a.y = b.y = 0; return Vector3.Distance(a, b); }

    // Every leg of the path is clear of the obstacles.
    static void AssertClear(Vector3[] path)
    {
        // Linecast tests each pair of consecutive points against the Obstacles layer only. A path
        // of zero or one points passes without any check.
        for (int i = 0; i + 1 < path.Length; i++)
            Assert.False(Physics.Linecast(path[i], path[i + 1], Obstacles), "leg " + i + " crosses an obstacle");
    }

    [Fact]
    public void CameraMoverPansZoomsAndOrbitsTheGroundPoint()
    {
        Load();
        Transform cam = Camera.main.transform;
        Vector3 start = cam.position;
        // One second of full Horizontal input, then the axis goes back to 0 and another second
        // runs before the check.
        Host.Axis("Horizontal", 1);
        Host.Run(1);
        Host.Axis("Horizontal", 0);
        Host.Run(1);
        // The pan must cover more than 5 units along x while y and z stay equal to 3 decimals, so
        // the pan is level and sideways.
        Assert.True(cam.position.x - start.x > 5);
        Assert.Equal(start.y, cam.position.y, 3);
        Assert.Equal(start.z, cam.position.z, 3);

        Vector3 before = cam.position;
        Host.Axis("Zoom", 1);
        Host.Run(1);
        Host.Axis("Zoom", 0);
        Host.Run(1);
        Vector3 moved = cam.position - before;
        Assert.True(moved.magnitude > 5);
        // The zoom step must move the camera along its own forward vector, to within 1 degree.
        Assert.True(Vector3.Angle(moved, cam.forward) < 1);

        // The pivot is where the view ray first hits layer 8 within 1500 units. The orbit checks
        // below measure against this point.
        Physics.Raycast(cam.position, cam.forward, out RaycastHit pivot, 1500, 1 << 8);
        float distance = Vector3.Distance(cam.position, pivot.point);
        float yaw = cam.eulerAngles.y;
        Host.Axis("Rotatex", 1);
        Host.Run(1);
        Host.Axis("Rotatex", 0);
        // Precision 1 compares to one decimal, so orbiting keeps the distance to the pivot fixed.
        Assert.Equal(distance, Vector3.Distance(cam.position, pivot.point), 1);
        // Turn wraps the angle change. For example, yaw going from 350 to 30 gives ((30 - 350) %
        // 360 + 540) % 360 - 180 = 40, which is inside 35 to 45.
        Assert.InRange(Turn(yaw, cam.eulerAngles.y), 35, 45);
        float pitch = cam.eulerAngles.x;
        Host.Axis("Rotatey", -1);
        Host.Run(0.5f);
        Host.Axis("Rotatey", 0);
        // Half a second of Rotatey at -1 must change the pitch by 15 to 25 degrees in the negative
        // direction.
        Assert.InRange(Turn(pitch, cam.eulerAngles.x), -25, -15);
    }

    [Fact]
    public void DragBoxClickAndShiftClickSelectTeamUnits()
    {
        Load();
        Vector2 u1 = Screen(G("Unit1").transform.position), u2 = Screen(G("Unit2").transform.position);
        // The box corners lie 10 pixels beyond each unit's screen point, so both units fall inside
        // the box and Unit3 does not.
        Drag(u1 - new Vector2(10, 10), u2 + new Vector2(10, 10));
        Assert.True(Selected("Unit1") && Selected("Unit2"));
        Assert.False(Selected("Unit3"));
        // The selecter's gos array holds exactly the two boxed units. They are sorted by name
        // before the compare so their order in the array does not matter.
        Assert.Equal(new[] { "Unit1", "Unit2" }, Camera.main.GetComponent<selecter>().gos.Select(g => g.name).OrderBy(n => n));

        // A plain click on one unit replaces the whole selection with that unit.
        ClickOn("Unit3");
        Assert.True(Selected("Unit3"));
        Assert.False(Selected("Unit1") || Selected("Unit2"));

        // With left shift held, the click adds Unit1 and keeps Unit3, leaving two units in gos.
        Host.Hold("left shift");
        ClickOn("Unit1");
        Host.Release("left shift");
        Assert.True(Selected("Unit1") && Selected("Unit3"));
        Assert.Equal(2, Camera.main.GetComponent<selecter>().gos.Length);

        // A click on an enemy selects nothing and clears the selection, so only team units can be
        // picked.
        ClickOn("Enemy1");
        Assert.False(Selected("Unit1") || Selected("Unit3") || Selected("Enemy1"));
        Assert.Empty(Camera.main.GetComponent<selecter>().gos);
    }

    [Fact]
    public void SelectionProjectorFollowsTheUnitAndGoesOnDeselect()
    {
        Load();
        ClickOn("Unit2");
        Projector proj = (Projector)GameObject.FindObjectsOfType(typeof(Projector)).Single();
        // The projector's size is checked to 3 decimals; for scale, sqrt(2) + 2 is about 3.414.
        Assert.Equal(Mathf.Sqrt(2) + 2, proj.orthographicSize, 3);
        Order(new Vector3(0, 0, -20), "mouse 1");
        Host.Run(2);
        Assert.True(G("Unit2").transform.position.z < -5);
        // The projector stays 100 units straight above the unit as it walks, to within 0.001.
        Assert.True(Vector3.Distance(G("Unit2").transform.position + new Vector3(0, 100, 0), proj.transform.position) < 0.001f);
        // A click on ground with no unit deselects, and the projector object is removed, not just
        // hidden.
        ClickAt(new Vector3(-20, 0, 40));
        Assert.Empty(GameObject.FindObjectsOfType(typeof(Projector)));
    }

    [Fact]
    public void RightClickWalksTheSelectionToFormationSlotsAndQMakesItAnAttackMove()
    {
        Load();
        Drag(Screen(G("Unit1").transform.position) - new Vector2(10, 10), Screen(G("Unit2").transform.position) + new Vector2(10, 10));
        // Right-click on ground with two units selected. The check below shows each unit gets its
        // own slot instead of the clicked point.
        Order(new Vector3(0, 0, -30), "mouse 1");
        Host.Run(0.5f);
        // With the target at x = 0, the slots sit at x -7.5 and -2.5, which are the first two
        // slots that calcpos gives below.
        Assert.Equal(-7.5f, Ai("Unit1").points.Last().x, 1);
        Assert.Equal(-2.5f, Ai("Unit2").points.Last().x, 1);
        // AI_path's points list ends on the same slot as AI.points, so both components hold the
        // route.
        UnityScript.Lang.Array byAIPath = G("Unit2").GetComponent<AI_path>().points;
        Assert.Equal(-2.5f, ((Vector3)byAIPath[byAIPath.length - 1]).x, 1);

        // Holding q turns the right-click into the attack-walk command, which keeps its spelling
        // "AtackWalk".
        Order(new Vector3(20, 0, 30), "mouse 1", "q");
        Assert.Equal("AtackWalk", Ai("Unit1").command);
        Assert.Equal("AtackWalk", Ai("Unit2").command);
        Host.Run(15);
        // The target x of 20 shifted by -7.5 and -2.5 gives slots 12.5 and 17.5. Once a unit
        // arrives, the command drops back to "Stay".
        Assert.True(Flat(G("Unit1").transform.position, new Vector3(12.5f, 0, 30)) < 1);
        Assert.True(Flat(G("Unit2").transform.position, new Vector3(17.5f, 0, 30)) < 1);
        Assert.Equal("Stay", Ai("Unit1").command);
    }

    [Fact]
    public void CtrlClickRoutesTheUnitAroundTheRockByAIPath()
    {
        Load();
        ClickOn("Unit2");
        // Left ctrl with the left button sends Unit2 through AI_path. The route is copied into
        // AI.points, so the two must be equal.
        Order(new Vector3(0, 0, 30), "mouse 0", "left ctrl");
        Vector3[] path = (Vector3[])G("Unit2").GetComponent<AI_path>().points.ToBuiltin(typeof(Vector3));
        Assert.Equal(path, Ai("Unit2").points);
        // At least three points means a detour, which AssertClear then checks leg by leg against
        // layer 9.
        Assert.True(path.Length >= 3);
        Assert.True(Flat(path.Last(), new Vector3(0, 0, 30)) < 0.1f);
        AssertClear(path);
        // This order uses only AI_path; pathsx stays null because AI_pathfinding is not used.
        Assert.Null(G("Unit2").GetComponent<AI_pathfinding>().pathsx);
        Host.Run(12);
        Assert.True(Flat(G("Unit2").transform.position, new Vector3(0, 0, 30)) < 1);

        // A detour point already reached hands on to the final target, which ends the path.
        AI_path ap = G("Unit2").GetComponent<AI_path>();
        Vector3 from = new Vector3(-20, 1, 0), final = new Vector3(-20, 1, -20);
        ap.points = new UnityScript.Lang.Array();
        ap.points.Add(from);
        ap.findPath(from, new Vector3(-19, 1, 0), 1, final);
        Assert.Equal(new[] { from, final }, ap.points.ToBuiltin(typeof(Vector3)));

        // Round a wall whose corners all hide: the detour by the best corner goes on to the end.
        WallBehindPosts();
        // startFind is a coroutine and needs frames to run, so the test runs 0.1 seconds before
        // reading the points.
        ap.StartCoroutine(ap.startFind(new Vector3(-60, 1, -40), new Vector3(-60, 1, -10), 1));
        Host.Run(0.1f);
        path = (Vector3[])ap.points.ToBuiltin(typeof(Vector3));
        Assert.Equal(new Vector3(-60, 1, -10), path.Last());
        AssertClear(path);
    }

    [Fact]
    public void RightCtrlClickOnAUnitMakesTheSelectionAttackItWithShells()
    {
        Load();
        ClickOn("Unit3");
        Host.Run(0.5f);
        // Right ctrl with the left button over Unit2 gives the selected Unit3 the order "Atack"
        // against Unit2.
        Order(G("Unit2").transform.position, "mouse 0", "right ctrl");
        Assert.Equal("Atack", Ai("Unit3").command);
        GameObject shell = null;
        // The loop waits up to 600 frames (10 seconds) for any object tagged Projectile, and stops
        // at the first one.
        for (int i = 0; i < 600 && !shell; i++)
        {
            Host.Frame(1 / 60f);
            shell = GameObject.FindWithTag("Projectile");
        }
        Assert.Equal(G("Unit2").transform, Ai("Unit3").target);
        Assert.True(shell, "Unit3 fires at Unit2");
        // The shell's forward points at Unit2 to within 1 degree.
        Assert.True(Vector3.Angle(shell.transform.forward, G("Unit2").transform.position - shell.transform.position) < 1);
        Assert.Equal(new[] { G("Unit3") }, Camera.main.GetComponent<selecter>().gos); // the attacker stays selected

        // selecter_v2 took that click as a plain one; its right cmd click is the attack order.
        Order(G("Unit1").transform.position, "mouse 0", "right cmd");
        Assert.Equal("Atack", Ai("Unit2").command);
        Assert.Equal(new[] { G("Unit2") }, Camera.main.GetComponent<selecter_v2>().gos);
    }

    [Fact]
    public void CmdClickRoutesTheSelectionByAIPathfinding()
    {
        Load();
        Drag(Screen(G("Unit1").transform.position) - new Vector2(10, 10), Screen(G("Unit2").transform.position) + new Vector2(10, 10));
        // Left cmd with the left button routes the two selected units through AI_pathfinding
        // instead of AI_path.
        Order(new Vector3(0, 0, 30), "mouse 0", "left cmd");
        Host.Run(0.5f);
        foreach (string n in new[] { "Unit1", "Unit2" })
        {
            AI_pathfinding pf = G(n).GetComponent<AI_pathfinding>();
            // Assert.Contains with == on arrays compares references. A complete branch's points
            // must therefore be the very array in AI.points, while AI_path stays empty.
            Assert.Contains(pf.pathsx, p => p.complete && p.points == Ai(n).points);
            Assert.Equal(0, G(n).GetComponent<AI_path>().points.length);
            AssertClear(Ai(n).points);
        }
        Host.Run(12);
        // The units walk the found routes to the same formation slots (-7.5 and -2.5) that a plain
        // right-click uses.
        Assert.True(Flat(G("Unit1").transform.position, new Vector3(-7.5f, 0, 30)) < 1);
        Assert.True(Flat(G("Unit2").transform.position, new Vector3(-2.5f, 0, 30)) < 1);

        // A branch goes round each side of a wall whose near corners hide behind posts.
        WallBehindPosts();
        AI_pathfinding finder = G("Unit2").GetComponent<AI_pathfinding>();
        finder.StartCoroutine(finder.NewPath(new Vector3(-60, 1, -40), new Vector3(-60, 1, -10)));
        Host.Run(1);
        path[] complete = finder.pathsx.Where(p => p.complete).ToArray();
        // Exactly two branches finish: one keeps every point at x <= -60 and the other at x >=
        // -60, so there is one route round each side of the wall.
        Assert.Equal(2, complete.Length);
        Assert.Contains(complete, p => p.points.All(v => v.x <= -60));
        Assert.Contains(complete, p => p.points.All(v => v.x >= -60));

        // A branch stuck on one point three times turns back to the point before it.
        Vector3 back = new Vector3(-80, 1, -40), stuck = new Vector3(-80, 1, -45);
        // The log length is saved first, so only lines written by this search are checked.
        int logged = Host.Log.Count;
        // The branch given here already ends on the same point twice, with the back point before
        // it.
        finder.StartCoroutine(finder.StartPathAdd(stuck, new Vector3(-80, 1, -10), new path(new[] { back, stuck, stuck }, 0), new Vector3[0]));
        Host.Run(0.5f);
        Assert.Contains("Path Complete, Active paths 0", Host.Log.Skip(logged));
        Assert.DoesNotContain(Host.Log.Skip(logged), l => l.StartsWith("Max Points Reached"));
    }

    // A wall across the way from (-60,1,-40) to (-60,1,-10), and two posts that hide its near corners.
    static void WallBehindPosts()
    {
        // The wall is centred at (-60, 1, -30) and is 10 wide on x, so it spans x -65 to -55
        // across the straight line from z -40 to z -10. The 1 x 1 posts sit 3.4 to each side of x
        // = -60 at z -35.
        Vector3[] at = { new Vector3(-60, 1, -30), new Vector3(-63.4f, 1, -35), new Vector3(-56.6f, 1, -35) };
        for (int i = 0; i < 3; i++)
        {
            // Layer 9 is the bit that Obstacles masks, so AssertClear tests paths against these
            // blocks.
            GameObject box = new GameObject("Block") { layer = 9 };
            box.transform.position = at[i];
            box.AddComponent<BoxCollider>().size = i == 0 ? new Vector3(10, 2, 2) : new Vector3(1, 2, 1);
        }
    }

    [Fact]
    public void TesterButtonsGiveItsUnitAPathToItsEnd()
    {
        Load();
        Vector3 end = G("TesterEnd").transform.position;
        Host.Run(0.5f);
        Vector3 from = G("Tester").transform.position;
        // Within half a second the Tester has left (50, 0, 0), moved by the path it finds at
        // start.
        Assert.True(Flat(from, new Vector3(50, 0, 0)) > 1, "the path found at start moves it");

        // The screen button at (160, 15) fills AI_path, and AI.points gets the same copy. The
        // route starts at the Tester (within 0.2) and ends exactly on TesterEnd.
        Host.Click(160, 15);
        Vector3[] calc2 = (Vector3[])G("Tester").GetComponent<AI_path>().points.ToBuiltin(typeof(Vector3));
        Assert.Equal(calc2, Ai("Tester").points);
        Assert.True(Flat(calc2[0], from) < 0.2f);
        Assert.Equal(end, calc2.Last());
        AssertClear(calc2);

        Host.Run(0.5f);
        from = G("Tester").transform.position;
        // The other button at (55, 15) gives a route in AI.points that differs from the first, but
        // it also starts at the Tester and ends on TesterEnd.
        Host.Click(55, 15);
        Host.Run(0.2f);
        Vector3[] calc = Ai("Tester").points;
        Assert.NotEqual(calc2, calc);
        Assert.True(Flat(calc[0], from) < 0.2f);
        Assert.Equal(end, calc.Last());
        AssertClear(calc);
        Host.Run(8);
        Assert.True(Flat(G("Tester").transform.position, end) < 1);
    }

    [Fact]
    public void EnemiesPatrolAlongTheirPointsAndAnAttackMoveEngagesThemWithShells()
    {
        Load();
        Host.Run(3);
        // After three seconds Enemy1 is at x < -29 and z < 100, on the way to its first patrol
        // point.
        Assert.True(G("Enemy1").transform.position.x < -29 && G("Enemy1").transform.position.z < 100, "down to its first point, not through the rock");
        Host.Run(7);
        Assert.True(Flat(G("Enemy1").transform.position, new Vector3(-10, 0, 88)) < 1);

        // Unit3 comes at Enemy2 from the side, so its shells fly at an angle to the z axis.
        ClickOn("Unit3");
        // Attack-walk (right button with q) to (45, 0, 90) brings Unit3 at Enemy2 from the side.
        Order(new Vector3(45, 0, 90), "mouse 1", "q");
        Transform enemy = G("Enemy2").transform;
        GameObject shell = null;
        // The loop waits up to 1800 frames (30 seconds). It looks only for a shell within 2 units
        // of Unit3 that points at Enemy2 to within 1 degree, which is a shell just fired at it.
        for (int i = 0; i < 1800 && !shell; i++)
        {
            Host.Frame(1 / 60f);
            shell = GameObject.FindGameObjectsWithTag("Projectile")
                .FirstOrDefault(s => Flat(s.transform.position, G("Unit3").transform.position) < 2
                    && Vector3.Angle(s.transform.forward, enemy.position - s.transform.position) < 1);
        }
        Assert.Equal(enemy, Ai("Unit3").target);
        Assert.Equal("Atack", Ai("Unit3").command);
        // Unit3 has stopped within 20.5 units of the enemy when it fires.
        Assert.True(Flat(G("Unit3").transform.position, enemy.position) < 20.5f);
        Vector3 aim = enemy.position - shell.transform.position;
        // The aim is more than 5 degrees off +z, so the shell is not flying straight along the z
        // axis.
        Assert.True(Vector3.Angle(aim, Vector3.forward) > 5);
        Host.Run(1);
        // A destroyed UnityEngine.Object converts to false, so this passes only if the shell
        // object is gone one second later.
        Assert.False(shell, "the shell hit its target");
    }

    [Fact]
    public void TrackTargetKeepsTheSceneCameraAboveItsTarget()
    {
        Load();
        Transform sceneCam = G("SceneCamera").transform, enemy = G("Enemy1").transform;
        Host.Run(2);
        // The scene camera sits 10 units above Enemy1, to within 0.1, while the enemy moves.
        Assert.True(Vector3.Distance(enemy.position + new Vector3(0, 10, 0), sceneCam.position) < 0.1f, "a frame behind at most");
        // The camera looks straight down, to within 0.1 degree.
        Assert.True(Vector3.Angle(sceneCam.forward, -Vector3.up) < 0.1f);
        Assert.True(enemy.position.z < 105);
    }

    /// <summary>
    /// Sums the leg lengths; a path of zero or one points has length 0. For example, (0,0,0) to
    /// (3,0,4) to (3,0,10) gives 5 + 6 = 11.
    /// </summary>
    static float Length(Vector3[] path)
    {
        float d = 0;
        for (int i = 0; i + 1 < path.Length; i++) d += Vector3.Distance(path[i], path[i + 1]);
        return d;
    }

    [Fact]
    public void FormationSlotsFurthestVisiblePointAndShortestOfSplitPaths()
    {
        Load();
        selecter sel = Camera.main.GetComponent<selecter>();
        Vector3 point = new Vector3(3, 0, 7);
        // With 1 as the last argument, calcpos returns the clicked point itself. With 6, slots run
        // 5 apart from x -7.5 (slot 1 at -7.5, slot 5 at 12.5), and slot 6 starts a second row at
        // z -5.
        Assert.Equal(point, sel.calcpos(point, 1, 5, 5, 1));
        Assert.Equal(new Vector3(-7.5f, 0, 0), sel.calcpos(Vector3.zero, 1, 5, 5, 6));
        Assert.Equal(new Vector3(12.5f, 0, 0), sel.calcpos(Vector3.zero, 5, 5, 5, 6));
        Assert.Equal(new Vector3(-7.5f, 0, -5), sel.calcpos(Vector3.zero, 6, 5, 5, 6));

        AI ai = Ai("Unit2");
        ai.points = new[] { new Vector3(0, 1, 0), new Vector3(0, 1, 10), new Vector3(0, 1, 30) };
        // FindPoint(0) stops at index 1 when the points run straight on to (0, 1, 30). When the
        // points turn aside to x = -10, it goes on to index 2, the last point.
        ai.FindPoint(0);
        Assert.Equal(1, ai.curpoint);
        ai.points = new[] { new Vector3(0, 1, 0), new Vector3(-10, 1, 5), new Vector3(-10, 1, 10) };
        ai.FindPoint(0);
        Assert.Equal(2, ai.curpoint);

        AI_pathfinding pf = G("Unit2").GetComponent<AI_pathfinding>();
        // With split on, NewPath can leave more than one complete branch.
        pf.split = true;
        pf.StartCoroutine(pf.NewPath(new Vector3(0, 1, 0), new Vector3(3, 1, 30)));
        Host.Run(0.5f);
        path[] complete = pf.pathsx.Where(p => p.complete).ToArray();
        Assert.True(complete.Length >= 2);
        // The shortest complete branch by Length becomes AI.points as the same array instance, and
        // its points keep x >= 0.
        Assert.Same(complete.OrderBy(p => Length(p.points)).First().points, ai.points);
        Assert.True(ai.points.All(p => p.x >= 0), "round the side nearer the end");
    }
}
