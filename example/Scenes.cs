/*
 * Builds each scene in code when SceneManager reports a load: index 0 the menu, 1 to 10 a level,
 * 11 the end, and anything higher nothing. Build runs while Engine.building is set, so every
 * component added here gets its Awake and OnEnable only after the whole scene exists, and fields
 * assigned after AddComponent are in place by then. Level wires two rooms, each with a camera rig,
 * robot, light and exit, and only room 1 gets the things to work on and the props. Obj, Text,
 * Sound, Thing, RobotTrigger, Model and Prop are the shared builders.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the scenes the scripts load by build index, as the scene files would hold them: 0 the menu,
/// 1 to 10 a level, 11 the end. Places, speeds and scores are the host's.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Build index of the last loaded scene; Host prints it for show.
    /// </summary>
    public static int Current { get; private set; }

    public static void Register()
    {
        // Removing first keeps Build subscribed once if Register runs again, so a load doesn't
        // build its scene twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        Current = scene.buildIndex;
        if(Current == 0) Menu();
        else if(Current <= 10) Level(Current);
        else if(Current == 11) End();
    }

    static void Menu()
    {
        GameObject menu = Obj("Menu");
        menu.AddComponent<MenuManager>();
        menu.AddComponent<Progress>();
        GameObject music = Obj("Music");
        music.AddComponent<MusicPlayer>();
        Sound(music, "music");
        Obj("Logo").AddComponent<LogoMovement>();
        GameObject camera = Obj("MenuCamera", z: -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement>().strength = 5;
    }

    static void End()
    {
        GameObject screen = Obj("EndScreen");
        EndManager manager = screen.AddComponent<EndManager>();
        // Win and Lose start inactive, so neither shows until code activates one.
        manager.win = Text("Win", screen.transform, "YOU WIN", false).gameObject;
        manager.lose = Text("Lose", screen.transform, "GAME OVER", false).gameObject;
        screen.AddComponent<MenuManager>();
    }

    static void Level(int index)
    {
        GameObject level = Obj("Level");
        LevelManager manager = level.AddComponent<LevelManager>();
        // Level 10 points at 11, the end scene, so the ten levels run in order into End.
        manager.nextSceneIndex = index + 1;
        manager.seconds = 90;
        manager.activeRobotsCount = 2;
        level.AddComponent<DungeonMaster>();
        RobotManager robots = level.AddComponent<RobotManager>();
        robots.canToggle = true;
        // These lists start empty and fill in the room loop below, one entry per room in order, so
        // index n-1 in each list, like the ClickListener index, is room n.
        robots.robots = new List<RobotController>();
        robots.lights = new List<Light>();

        AudioManager audio = Obj("AudioManager").AddComponent<AudioManager>();
        audio.positive = new AudioClip { name = "positive" };
        audio.negative = new AudioClip { name = "negative" };
        audio._source = audio.gameObject.AddComponent<AudioSource>();

        UiManager ui = Obj("UI").AddComponent<UiManager>();
        ui.timer = Text("Timer", ui.transform);
        ui.score = Text("Score", ui.transform);
        ui.lvlText = Text("LevelText", ui.transform);
        ui.totalScore = Text("TotalScore", ui.transform);
        // Built inactive, End keeps EndMenu and its two texts inactive in hierarchy even though
        // each of those is active itself.
        ui.end = Obj("End", ui.transform, active: false);
        ui.endMenu = Obj("EndMenu", ui.end.transform);
        ui.scoreInfo = Text("ScoreInfo", ui.endMenu.transform);
        ui.ToNextLvlScore = Text("ToNextLvl", ui.endMenu.transform);
        ui.loadScreen = Text("LoadScreen", ui.transform, "LOADING", false).gameObject;
        ui.escMenu = Text("Pause", ui.transform, "PAUSED", false).gameObject;
        // Built inactive, the particle's behaviour gets no Awake or OnEnable until something
        // activates it.
        PointParticle particle = Obj("PointParticle", ui.transform, active: false).AddComponent<PointParticle>();
        particle.pointText = Text("PointText", particle.transform);
        particle.moveDirection = new Vector3(0, 0, 1);
        ui.pointParticle = particle.gameObject;
        ui.cameras = new List<CameraSwitcher>();
        Obj("Clock").AddComponent<Clock>().OnPress.AddListener(ui.MenuToggle);

        MainCameraController mainCamera = Obj("MainCamera", y: 20).AddComponent<MainCameraController>();
        mainCamera.gameObject.AddComponent<Camera>();
        mainCamera.positions = new List<Transform>();

        for(int n = 1; n <= 2; n++)
        {
            // Rooms sit 20 apart on x, room 1 at 0 and room 2 at 20; every position given below is
            // local to its room.
            Transform room = Obj("Room" + n, x: 20 * (n - 1)).transform;
            room.gameObject.AddComponent<ClickListener>().index = n - 1;
            // Each view is 10 above its room's origin, in world terms (0,10,0) for room 1 and
            // (20,10,0) for room 2.
            mainCamera.positions.Add(Obj("View" + n, room, y: 10).transform);
            ui.cameras.Add(Rig(n, room));
            RobotController robot = Robot(n, room);
            robots.robots.Add(robot);
            robots.lights.Add(Obj("Light" + n, room, y: 3).AddComponent<Light>());
            // Exit runs after Robot because it reads the RoomsScoreCounter that Robot adds to the
            // body.
            Exit(n, room, robot);
            if(n == 1) Things(room);
        }
    }

    static CameraSwitcher Rig(int n, Transform room)
    {
        CameraSwitcher rig = Obj("Rig" + n, room).AddComponent<CameraSwitcher>();
        // The CCTV sits at the room's (4,3,4) corner; in Unity's Euler order a yaw of 225 turns
        // its forward to about (-0.71,0,-0.71), toward the room's origin, and the 30 pitches it
        // down.
        rig.cctvTransform = Obj("Cctv" + n, room, 4, 3, 4).transform;
        rig.cctvTransform.localRotation = Quaternion.Euler(30, 225, 0);
        rig.topdownTransform = Obj("Top" + n, room, y: 12).transform;
        // A 90 pitch makes the top-down view look straight down from 12 up.
        rig.topdownTransform.localRotation = Quaternion.Euler(90, 0, 0);
        rig.cameraText = Text("CamLabel" + n, rig.transform, "CAM1");
        Sound(rig.gameObject, "click");
        Obj("Cam" + n, rig.transform, y: 12).AddComponent<Camera>().transform.localRotation = Quaternion.Euler(90, 0, 0);
        return rig;
    }

    static RobotController Robot(int n, Transform room)
    {
        GameObject body = Obj("Robot" + n, room);
        // Matches the colliderTag that RobotTrigger gives to the exits, the puddle and the statue.
        body.tag = "Robot";
        RobotController robot = body.AddComponent<RobotController>();
        // CharacterController is the body's first Collider, so Engine contacts with the robot
        // report it.
        body.AddComponent<CharacterController>();
        robot._animator = body.AddComponent<Animator>();
        Sound(body, "engine");
        robot.crashSource = Sound(body, "crash");
        robot.thumpSource = Sound(body, "thump");
        robot.acceleration = 4;
        robot.maxSpeed = 2;
        robot.rotationSpeed = 90;
        robot.turretRotationSpeed = 90;
        robot.naturalSlowdown = 1;
        robot.turret = Obj("Turret" + n, body.transform, y: 1).transform;
        robot.fakeTurret = Obj("Aim" + n, body.transform, y: 1).transform;
        robot.fakeTurret.localRotation = Quaternion.Euler(0, 180, 0);
        robot.searchLight = Obj("Search" + n, robot.turret);
        robot.particles = new List<ParticleSystem> { Obj("Smoke" + n, body.transform).AddComponent<ParticleSystem>() };
        robot.armBones = new List<Transform> { Obj("ArmL" + n, robot.turret).transform, Obj("ArmR" + n, robot.turret).transform };
        robot.hand = Obj("Hand" + n, body.transform, y: 1).transform;
        GameObject arm = Obj("Arm" + n, body.transform, z: 1);
        arm.AddComponent<AttachTrigger>().robot = robot;
        BoxCollider armCollider = arm.AddComponent<BoxCollider>();
        // Disabled, so under Engine's contact check a touch with the arm counts only once its
        // collider is enabled; the listener on the body gets this collider.
        armCollider.enabled = false;
        body.AddComponent<RobotAnimEventListener>().armCollider = armCollider;
        GameObject grab = Obj("Grab" + n, body.transform, z: 0.5f);
        grab.layer = (int)Layers.RobotAttach;
        grab.AddComponent<BoxCollider>();
        body.AddComponent<RoomsScoreCounter>();
        return robot;
    }

    static void Exit(int n, Transform room, RobotController robot)
    {
        ExitRoom exit = Thing<ExitRoom>("Exit" + n, room, 0, -4);
        RobotTrigger(exit.gameObject).OnCollide.AddListener(exit.Exit);
        exit.roomsRobot = robot.gameObject;
        exit.door = Obj("Door" + n, exit.transform, active: false);
        exit.scoreCanvas = Obj("TallyCanvas" + n, exit.transform, active: false);
        exit.roomScore = robot.GetComponent<RoomsScoreCounter>();
        exit.roomScore.text = Text("Tally" + n, exit.scoreCanvas.transform);
        Inventar inventory = Obj("Inventory" + n, exit.transform, y: 2).AddComponent<Inventar>();
        exit.inventar = inventory.gameObject;
        // The inventory lives under the exit but is also handed to the robot, so both refer to the
        // same Inventar.
        robot.inventar = inventory;
        // currentItem starts as the EMPTY text, the same object as the text field.
        inventory.currentItem = inventory.text = Text("InvText" + n, inventory.transform, "EMPTY").gameObject;
        inventory.panties = Model("InvPanties" + n, inventory.transform);
        inventory.sock = Model("InvSock" + n, inventory.transform);
        inventory.boxers = Model("InvBoxers" + n, inventory.transform);
        inventory.can = Model("InvCan" + n, inventory.transform);
        inventory.bottle = Model("InvBottle" + n, inventory.transform);
    }

    /// <summary>
    /// Room 1 holds one of each thing the robots work on, and the moving props.
    /// </summary>
    static void Things(Transform room)
    {
        // Bed and Drawer go on Layers.Attachable; the puddle, statue and colectables keep layer 0.
        Bed bed = Thing<Bed>("Bed1", room, 0, 1.5f, (int)Layers.Attachable);
        bed.speed = 50;
        bed.scoreValue = 5;
        bed._renderer = bed.gameObject.AddComponent<SkinnedMeshRenderer>();

        Chest drawer = Thing<Chest>("Drawer1", room, -1, 1.5f, (int)Layers.Attachable);
        drawer.speed = 50;
        drawer.scoreValue = 3;
        drawer._renderer = drawer.gameObject.AddComponent<SkinnedMeshRenderer>();
        // Thing's BoxCollider was added first, so contacts use it; triggerCollider and
        // otherCollider are the second and third boxes.
        drawer.triggerCollider = drawer.gameObject.AddComponent<BoxCollider>();
        drawer.otherCollider = drawer.gameObject.AddComponent<BoxCollider>();
        drawer.OnFinish.AddListener(drawer.EnableColliders);

        Puddle puddle = Thing<Puddle>("Puddle1", room, 2, 0);
        puddle.speed = 50;
        puddle.score = 4;
        puddle.puddleModel = Obj("PuddleModel1", puddle.transform);
        puddle.slurpSource = Sound(puddle.gameObject, "slurp");
        puddle.collide = RobotTrigger(puddle.gameObject);
        puddle.collide.OnCollideStay.AddListener(puddle.CleanPuddle);

        JuliusController statue = Thing<JuliusController>("Statue1", room, 3, 3);
        statue.statue = Obj("StatueModel1", statue.transform);
        statue.gibs = Obj("Gibs1", statue.transform, active: false);
        statue._renderer = statue.gameObject.AddComponent<SkinnedMeshRenderer>();
        // Only the count is set: the statue's mesh claims three blend shapes and carries no other
        // data.
        statue._renderer.sharedMesh = new Mesh { blendShapeCount = 3 };
        statue.score = -5;
        Sound(statue.gameObject, "crumble");
        statue.collide = RobotTrigger(statue.gameObject);
        statue.collide.OnCollide.AddListener(statue.DestroyStatue);

        Colectable sock = Thing<Colectable>("Sock1", room, -2, -1);
        sock.type = ItemType.clothes;
        sock.meshType = attachableType.sock;
        sock.scoreValue = 2;
        Colectable can = Thing<Colectable>("Can1", room, -3, -1);
        can.type = ItemType.trash;
        can.meshType = attachableType.can;
        can.scoreValue = 1;
        // Laundry takes ItemType.clothes like the sock, the bin ItemType.trash like the can.
        Thing<StoragePlace>("Laundry1", room, -4, 2).colectableType = ItemType.clothes;
        Thing<StoragePlace>("Bin1", room, 4, -2).colectableType = ItemType.trash;
        GameObject wall = Obj("Wall1", room, z: 5);
        wall.layer = 6;
        wall.AddComponent<BoxCollider>();

        Prop<MaterialRandomizer>("Rug1", room).materials = new[] { new Material { name = "red" }, new Material { name = "blue" }, new Material { name = "green" } };
        Prop<Scroll>("Belt1", room).speed = 0.5f;
        TVScroll tv = Prop<TVScroll>("TV1", room);
        tv.speed = 2;
        tv.duration = 10;
        tv.scale = 2;
    }

    /// <summary>
    /// SetParent with false keeps the given x, y, z as local coordinates, and with no parent the
    /// object is a root, which LoadScene wakes after the build; during a build SetActive here only
    /// records the flag.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    static TextMeshPro Text(string name, Transform parent, string text = "", bool active = true)
    {
        TextMeshPro t = Obj(name, parent, active: active).AddComponent<TextMeshPro>();
        t.text = text;
        return t;
    }

    static AudioSource Sound(GameObject g, string clip)
    {
        AudioSource source = g.AddComponent<AudioSource>();
        // Each source gets a fresh clip named after the sound, which is the name Play prints.
        source.clip = new AudioClip { name = clip };
        return source;
    }

    /// <summary>
    /// A thing of a room; its collider comes first, so contacts use that one.
    /// </summary>
    static T Thing<T>(string name, Transform room, float x, float z, int layer = 0) where T : Component, new()
    {
        // y is always 0, so a thing stands at height 0 at (x, z) in its room.
        GameObject g = Obj(name, room, x, 0, z);
        g.layer = layer;
        g.AddComponent<BoxCollider>();
        return g.AddComponent<T>();
    }

    static Collide RobotTrigger(GameObject g)
    {
        Collide collide = g.AddComponent<Collide>();
        collide.requireTag = true;
        collide.colliderTag = "Robot";
        return collide;
    }

    /// <summary>
    /// An inventory model, hidden until carried, spinning while shown.
    /// </summary>
    static GameObject Model(string name, Transform inventory)
    {
        GameObject model = Obj(name, inventory, active: false);
        model.AddComponent<ItemRotate>();
        return model;
    }

    static T Prop<T>(string name, Transform room) where T : Component, new()
    {
        GameObject g = Obj(name, room);
        // Each prop gets its own material named after the object, so changing one prop's material
        // object leaves the others alone.
        g.AddComponent<MeshRenderer>().material = new Material { name = name };
        return g.AddComponent<T>();
    }
}
