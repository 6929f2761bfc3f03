/*
 * Builds the race scene in code: a five-point circuit inside four wall boxes, a finish-line
 * trigger, a turbo barrel, a cone, the player car, three enemy cars, the cameras and the touch
 * controls. Build calls the other helpers in order. Each new object joins the engine's scene when
 * it is constructed, so its scripts start on the next engine step. Prefab instead takes its object
 * out of the scene, so only clones of it ever run.
 */
using UnityEngine;

/// <summary>
/// Lays out the race scene in code, as a scene file would. The engine's assets (the HUD prefabs, the
/// sparks, the turbo text) are blank prefabs but for what the scripts read.
/// </summary>
public static class Race
{
    public const int wallLayer = 8, carLayer = 9;

    public static GameObject Box(string name, Vector3 position, Vector3 size, Transform parent = null, bool isTrigger = false)
    {
        GameObject box = new GameObject(name);
        // The parent is set before the position so that the position is read as a world position.
        // The parent setter keeps world coordinates, and setting position afterwards stores the
        // matching local offset.
        box.transform.parent = parent;
        box.transform.position = position;
        Collider collider = box.AddComponent<Collider>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        return box;
    }

    static GameObject Prefab(string path, GameObject prefab)
    {
        // The path is the key that Resources.Load looks up. Registering the same path twice
        // replaces the earlier prefab.
        Resources.Add(path, prefab);
        return prefab;
    }

    public static void Hud()
    {
        GameObject button = Prefab("GuiPrefabs/GuiChangueCam", new GameObject("GuiChangueCam"));
        button.AddComponent<GUITexture>();
        button.AddComponent<ChangueCam>();
        // A clone of this made by Instantiate with no parent is named "GuiTurns(Clone)", the name
        // the host searches for when printing.
        GameObject turns = Prefab("GuiPrefabs/GuiTurns", new GameObject("GuiTurns"));
        turns.AddComponent<TextMesh>();
        turns.AddComponent<GuiTurnsText>();
        foreach (string blank in new[] { "GuiPause", "GuiKm", "GuiPositionEasy", "CuentaAtrasEasy" })
            Prefab("GuiPrefabs/" + blank, new GameObject(blank));
    }

    public static CamScriptCH MainCamera(Vector3 rotacion)
    {
        // The tag lets Camera.main find this object, and Camera.main then needs the Camera
        // component added below.
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        CamScriptCH script = cam.AddComponent<CamScriptCH>();
        script.rotacion = rotacion;
        return script;
    }

    public static Waypoint Waypoint(int num, Vector3 position, int vel, float velCurbe)
    {
        GameObject point = new GameObject("Waypoint" + num) { tag = "punto" };
        point.transform.position = position;
        point.AddComponent<Renderer>();
        Waypoint waypoint = point.AddComponent<Waypoint>();
        waypoint.num = num;
        waypoint.vel = vel;
        waypoint.velCurbe = velCurbe;
        return waypoint;
    }

    // A car with its collider and its wall detector in children.
    static WaypointsCar Car(string name, string tag, Vector3 position, Transform parent)
    {
        GameObject car = new GameObject(name) { tag = tag, layer = carLayer };
        car.transform.parent = parent;
        car.transform.position = position;
        car.AddComponent<Rigidbody>().drag = 1;
        car.AddComponent<Car>();
        WaypointsCar driver = car.AddComponent<WaypointsCar>();
        // Masks are bit sets over layers: 1 << 8 = 256 selects only walls, and 1 << 9 = 512
        // selects only car bodies.
        driver.wallMask = 1 << wallLayer;
        driver.carMasK = 1 << carLayer;
        Transform detector = new GameObject("WallDetector").transform;
        detector.parent = car.transform;
        // The detector sits 2.5 units ahead of the car's centre along its local forward axis, and
        // as a child it turns with the car.
        detector.localPosition = new Vector3(0, 0, 2.5f);
        // Body is given the car's own position, so after parenting its local offset is zero.
        Box("Body", position, new Vector3(1.8f, 1, 3.8f), car.transform).layer = carLayer;
        return driver;
    }

    public static GameObject PlayerCar(Vector3 position)
    {
        GameObject car = Car("PlayerCar", "Player", position, null).gameObject;
        car.AddComponent<CrashController>();
        car.AddComponent<SoundController>().crash = Sound("Crash", car.transform);
        ColisionSoundControl sparks = car.AddComponent<ColisionSoundControl>();
        sparks.sound = Sound("Hit", car.transform);
        sparks.hits = Prefab("Sparks", new GameObject("Sparks"));
        sparks.hits.AddComponent<TimedObjectDestructor>().timeOut = 3;
        return car;
    }

    public static WaypointsCar EnemyCar(string name, Vector3 position, Transform group, int aggressiveness)
    {
        WaypointsCar driver = Car(name, "enemy", position, group);
        // Enemies get a second collider, 2 by 4, on the car object itself besides the Body child.
        driver.gameObject.AddComponent<Collider>().size = new Vector3(2, 1, 4);
        driver.aggressiveness = aggressiveness;
        driver.frontDetectors = new[] { driver.transform.FindChild("WallDetector") };
        return driver;
    }

    static AudioSource Sound(string name, Transform parent)
    {
        GameObject speaker = new GameObject(name);
        speaker.transform.parent = parent;
        return speaker.AddComponent<AudioSource>();
    }

    public static void Controls()
    {
        // These are viewport positions. On the 800 by 480 screen, the accelerator's touch area is
        // centred at pixel (680, 96) and the brake's at (120, 96), each reaching 32 pixels to
        // every side.
        new GameObject("Acelerador").AddComponent<GUITexture>().transform.position = new Vector3(0.85f, 0.2f, 0);
        new GameObject("Freno").AddComponent<GUITexture>().transform.position = new Vector3(0.15f, 0.2f, 0);
        new GameObject("Controls").AddComponent<TouchDriveControls>();
    }

    public static ContadorVueltas FinishLine()
    {
        return Box("FinishLine", new Vector3(0, 0, 40), new Vector3(22, 4, 2), null, true).AddComponent<ContadorVueltas>();
    }

    public static void Barrel(Vector3 position)
    {
        GameObject barrel = Box("Barrel", position, new Vector3(3, 3, 3), null, true);
        barrel.AddComponent<AudioSource>();
        barrel.AddComponent<BarrelTurbo>().particlesText = Prefab("TurboText", new GameObject("TurboText"));
    }

    // A walled circuit, run anticlockwise seen from above. The player starts on a straight beside it,
    // between the barrel and the finish line, facing the cone; the enemies start just past the line.
    public static void Build()
    {
        Hud();
        Controls();
        Vector3[] points = { new Vector3(0, 0, 50), new Vector3(0, 0, 150), new Vector3(80, 0, 150), new Vector3(80, 0, -30), new Vector3(0, 0, -30) };
        // Waypoints 0 to 4 follow the list order, all with speed limit 14 and bend steer speed 8.
        for (int i = 0; i < points.Length; i++)
            Waypoint(i, points[i], 14, 8);
        // The boxes are 4 high and 2 thick. North (z 163) and south (z -43) span x -30..110; east
        // (x 93) and west (x -13) span z -55..175. Each wall's centre line is 13 units outside the
        // waypoints.
        foreach (Vector3[] wall in new[] { new[] { new Vector3(40, 0, 163), new Vector3(140, 4, 2) }, new[] { new Vector3(93, 0, 60), new Vector3(2, 4, 230) },
                                          new[] { new Vector3(40, 0, -43), new Vector3(140, 4, 2) }, new[] { new Vector3(-13, 0, 60), new Vector3(2, 4, 230) } })
            Box("Wall", wall[0], wall[1]).layer = wallLayer;
        FinishLine();
        Barrel(new Vector3(-6, 0, 10));
        Box("Cone", new Vector3(-6, 0, 50), new Vector3(1, 2, 1)).tag = "Conos";
        PlayerCar(new Vector3(-6, 0, 20));
        for (int i = 1; i <= 3; i++)
            EnemyCar("Enemy" + i, new Vector3(i * 5 - 10, 0, i == 2 ? 47 : 44), null, i * 2);
        MainCamera(new Vector3(60, 0, 0)).transform.position = new Vector3(0, 22, 7);
        new GameObject("Follow Camera").AddComponent<SmoothFollow>();
    }
}
