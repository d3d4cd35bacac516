// The RTS prototype's scene, built in code as a scene file would hold it: a camera looking down at a
// ground box (camera_mover, selecter, selecter_v2), Team1 units in front of a rock, Team2 units
// patrolling far off, a tester unit with its end point, and a TrackTarget with its SceneCamera.
// Layers: 8 ground, 9 obstacles.
using UnityEngine;

public static class RtsScene
{
    const int Ground = 1 << 8, Obstacles = 1 << 9;

    public static void Build()
    {
        GameObject selection = Host.Prefab("Selection");
        selection.AddComponent<Projector>();
        GameObject shell = Host.Prefab("Shell");
        shell.tag = "Projectile";
        ProjectileScript ps = shell.AddComponent<ProjectileScript>();
        ps.speed = 40;
        ps.arrowTime = 10; // longer than the shell's 3 s life: no trail arrows
        shell.AddComponent<Rigidbody>().useGravity = false;
        shell.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);

        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 100, -50);
        cam.transform.rotation = Quaternion.Euler(55, 0, 0);
        cam.AddComponent<Camera>();
        Rigidbody rb = cam.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.drag = 5;
        camera_mover mover = cam.AddComponent<camera_mover>();
        mover.speed = 5000;
        mover.mask = Ground;
        selecter sel = cam.AddComponent<selecter>();
        sel.Tag = "Team1";
        sel.mask_create = Ground;
        sel.gos = new GameObject[0]; // public arrays come out of a scene file empty, not null
        selecter_v2 sel2 = cam.AddComponent<selecter_v2>();
        sel2.Tag = "Team1";
        sel2.mask_create = Ground;
        sel2.gos = new GameObject[0];

        Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(300, 1, 300), 8);
        Box("Rock1", new Vector3(0, 1, 15), new Vector3(12, 2, 3), 9);
        Box("Rock2", new Vector3(-20, 1, 94), new Vector3(6, 2, 6), 9);
        Box("Rock3", new Vector3(50, 1, 12), new Vector3(8, 2, 3), 9);

        Unit("Unit1", "Team1", -5, 0, selection, shell);
        Unit("Unit2", "Team1", 0, 0, selection, shell);
        Unit("Unit3", "Team1", 5, 0, selection, shell);
        Unit("Enemy1", "Team2", -30, 110, selection, shell).points =
            new[] { new Vector3(-30, 1, 110), new Vector3(-30, 1, 88), new Vector3(-10, 1, 88) };
        Unit("Enemy2", "Team2", 30, 110, selection, shell).points =
            new[] { new Vector3(30, 1, 110), new Vector3(10, 1, 90) };

        GameObject end = new GameObject("TesterEnd");
        end.transform.position = new Vector3(50, 1, 25);
        Unit("Tester", "Team1", 50, 0, selection, shell).gameObject.AddComponent<tester>().end = end.transform;

        new GameObject("SceneCamera").AddComponent<Camera>();
        new GameObject("Tracker").AddComponent<TrackTarget>().target = GameObject.Find("Enemy1").transform;
    }

    static void Box(string name, Vector3 position, Vector3 size, int layer)
    {
        GameObject box = new GameObject(name) { layer = layer };
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
    }

    static AI Unit(string name, string team, float x, float z, GameObject selection, GameObject shell)
    {
        GameObject unit = new GameObject(name) { tag = team };
        unit.transform.position = new Vector3(x, 1, z);
        AI ai = unit.AddComponent<AI>();
        ai.speed = 5;
        ai.points = new Vector3[0];
        ai.mask = Obstacles;
        unit.AddComponent<AI_path>().mask = Obstacles;
        unit.AddComponent<AI_pathfinding>().mask = Obstacles;
        unit.AddComponent<sel_cont>().projpre = selection;
        unit.AddComponent<Animation>().AddClip(new AnimationClip { length = 0.5f }, "shoot");
        // On the unit itself, so Fire_wp1 keeps the shell off the unit's own collider.
        unit.AddComponent<Weapon>().projectile = shell;
        return ai;
    }
}
