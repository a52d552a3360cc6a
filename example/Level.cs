// Example host: the two levels built in code, scene 2 (the tutorial) and scene 3 (the town); art is
// blank. Characters stand at y 0.5 on a ground plane; x is right, z is up the screen (README map).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class Scenes
{
    // The layers spotters cannot see: Ignore Raycast (2, triggers) and the hiding player (17).
    const int Unseen = ~(1 << 2 | 1 << 17);
    /// <summary>
    /// Filled in by Player before either level places anything else. Town passes it to the
    /// dumpster's rattle component, so Player must run first.
    /// </summary>
    static Transform player;

    /// <summary>
    /// Every standing point shares the height 0.5. For example, At(-4, -6) gives (-4, 0.5, -6).
    /// </summary>
    static Vector3 At(float x, float z)
    {
        return new Vector3(x, 0.5f, z);
    }

    // Sets a private [SerializeField] field, as the scene file does.
    static void Set(object o, string field, object value)
    {
        // Only non-public instance fields declared on the object's own runtime type are searched.
        // If the name does not match one, GetField returns null and the SetValue call throws.
        o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }

    /// <summary>
    /// Hands the object to Engine.MakePrefab and returns that same instance, so building,
    /// registering and assigning fit in one expression, as in pm.dust = Prefab(dust).
    /// </summary>
    static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    // A visible box that blocks; x and z are local under a parent.
    static GameObject Solid(string name, float x, float z, Vector3 size, Transform parent = null)
    {
        // With no parent the box stands at character height through At. Under a parent it takes
        // the parent's height with y 0, so Lock at (0, 1) under LockedDoor sits one unit along the
        // door's local z.
        GameObject go = Obj(name, parent == null ? At(x, z) : new Vector3(x, 0, z), parent);
        Box(go, size);
        go.AddComponent<MeshRenderer>();
        return go;
    }

    // An invisible trigger on Ignore Raycast, so it neither stops the player nor blocks sight.
    static GameObject Zone(string name, float x, float z, Vector3 size)
    {
        GameObject go = Obj(name, At(x, z));
        // Layer 2 is the bit that Unseen clears, so spotters' sight checks pass through every
        // zone.
        go.layer = 2;
        Box(go, size, true);
        return go;
    }

    /// <summary>
    /// The values are read as x, z pairs, so the count is Length / 2 and a trailing odd value is
    /// dropped. Route("WalkerRoute", 36, 4, 44, 4, 44, -4, 36, -4) gives four points, WalkerRoute0
    /// to WalkerRoute3, under a root at the origin. A single pair gives a one-point route, as
    /// Stander uses.
    /// </summary>
    static Transform[] Route(string name, params float[] xz)
    {
        Transform root = Obj(name, Vector3.zero).transform;
        Transform[] points = new Transform[xz.Length / 2];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = Obj(name + i, At(xz[2 * i], xz[2 * i + 1]), root).transform;
        }
        return points;
    }

    static Sprite Art(string name)
    {
        // A blank sprite whose only content is its name; Player gives these to HouseKeeping as
        // pantsSprites.
        Sprite s = new Sprite();
        s.name = name;
        return s;
    }

    static Text Hidden(Text t)
    {
        // Only the Text component is disabled and the object stays active. Program.Report counts a
        // disabled Text as not shown, so the label prints once something enables it.
        t.enabled = false;
        return t;
    }

    // The question mark and exclamation point over a spotter, both hidden.
    static Transform Marks(Transform parent, out MeshRenderer question, out MeshRenderer exclamation)
    {
        // The holder sits 1.5 above its parent at scale zero, and both renderers start disabled,
        // so neither mark shows until something rescales the holder and enables a renderer.
        Transform p = Obj("Punctuation", new Vector3(0, 1.5f, 0), parent).transform;
        p.localScale = Vector3.zero;
        question = Mesh("QuestionMark", Color.yellow, p);
        exclamation = Mesh("ExclamationPoint", Color.red, p);
        // Through the out parameters, callers can fill their own two fields directly, as Person
        // does with out s.questionMark.
        question.enabled = exclamation.enabled = false;
        return p;
    }

    // What a person or a car moves and sounds with: an agent, a kinematic body, a box, an audio source.
    static NavMeshAgent Mover(GameObject go, float speed, Vector3 size)
    {
        NavMeshAgent nma = go.AddComponent<NavMeshAgent>();
        nma.speed = speed;
        // Each person and the car stop within 0.5 of a waypoint.
        nma.stoppingDistance = 0.5f;
        // The body is kinematic, so the agent, not the physics step, moves it.
        go.AddComponent<Rigidbody>().isKinematic = true;
        Box(go, size);
        go.AddComponent<AudioSource>();
        return nma;
    }

    // A person facing yaw (0 = +z, 90 = +x): walks route (null: stands, no route, for prefabs and the
    // museum), speaks, and spots unless eyes is false.
    static GameObject Person(string name, float x, float z, float yaw, Transform[] route, bool looping, bool eyes = true)
    {
        GameObject go = Obj(name, At(x, z));
        go.tag = "NPC";
        go.transform.rotation = Quaternion.Euler(0, yaw, 0);
        NavMeshAgent nma = Mover(go, 2.5f, new Vector3(0.8f, 1, 0.8f));
        go.AddComponent<Animator>();
        NPCMovement move = go.AddComponent<NPCMovement>();
        // A null route becomes an empty array, so the movement component never holds null.
        // Starting at awake and starting from the closest point are turned on only when a route
        // exists.
        move.myWaypoints = route ?? new Transform[0];
        move.looping = looping;
        move.startingAtAwake = route != null;
        move.startWithClosestPosition = route != null;
        move.waitTime = 2;
        // RotateObj hangs under BodyObj under the person, and the skin, clothes and head all hang
        // off RotateObj.
        Transform rot = Obj("RotateObj", Vector3.zero, Obj("BodyObj", Vector3.zero, go.transform).transform).transform;
        ColorCharacters cc = go.AddComponent<ColorCharacters>();
        cc.skinRenderers = new MeshRenderer[] { Mesh("Skin", Color.white, rot) };
        cc.clothesRenderers = new MeshRenderer[] { Mesh("Clothes", Color.white, rot) };
        cc.head = Obj("Head", new Vector3(0, 0.5f, 0), rot).transform;
        NPCSpeech speech = go.AddComponent<NPCSpeech>();
        // The speech label is a child of the person and starts disabled. Town later rewrites the
        // child's text without enabling it.
        speech.mySpeech = Hidden(Label(name + "_Speech", "", go.transform));
        Transform eye = Obj("EyeObj", new Vector3(0, 0.25f, 0.3f), go.transform).transform;
        NPCComponentController ncc = go.AddComponent<NPCComponentController>();
        ncc.myMovement = move;
        ncc.mySpeech = speech;
        ncc.myAnimation = go.AddComponent<NPCanimation>();
        ncc.nma = nma;
        ncc.myTransform = go.transform;
        // With eyes false, no NPCSpotPlayer is added and ncc.mySpotPlayer stays unassigned. The
        // tutorial's museum boy and mom are built this way.
        if (eyes)
        {
            NPCSpotPlayer s = go.AddComponent<NPCSpotPlayer>();
            // The spotter ignores Ignore Raycast and layer 17, so zones and a hiding player do not
            // count as seen.
            s.ignoreHidingPlayer = Unseen;
            s.range = 144;
            s.mCheckRange = 14;
            s.rAngle = 45;
            s.sAngle = 70;
            s.waitTime = 0.5f;
            s.spotTime = 1;
            s.radius = 10;
            s.forgetTime = 3;
            s.distractionTime = 4;
            s.eyes = eye;
            // Marks returns the holder and fills both mark fields on the spotter in the same call.
            s.punctuation = Marks(go.transform, out s.questionMark, out s.exclamationPoint);
            s.questioningSound = new AudioClip();
            s.alertedSound = new AudioClip();
            ncc.mySpotPlayer = s;
        }
        return go;
    }

    // A person who stands at its spot (walking back to it after a distraction).
    static GameObject Stander(string name, float x, float z, float yaw)
    {
        // The route has one looping point at the person's own position, which gives it a spot to
        // walk back to. Stander("NPC_Guard", -14, 0, 90) makes NPC_Guard_Spot0 at (-14, 0.5, 0).
        return Person(name, x, z, yaw, Route(name + "_Spot", x, z), true);
    }

    static GameObject Pants(string name, float x, float z, Color color)
    {
        // The object name is what ties a pair to an entry in the sprite list that Player gives
        // HouseKeeping.
        GameObject go = Obj(name, At(x, z));
        go.tag = "Pants";
        Box(go, new Vector3(0.8f, 1, 0.8f), true);
        Mesh("PantsMesh", color, go.transform);
        return go;
    }

    // A bush (or, as clothing, a rack of hanging clothes whose parts are named "default").
    static GameObject Bush(string name, float x, float z, bool clothing = false)
    {
        GameObject go = Obj(name, At(x, z));
        go.tag = "Bush";
        Box(go, new Vector3(2, 2, 2), true);
        BushController bc = go.AddComponent<BushController>();
        bc.range = 2;
        bc.growthSize = new Vector3(0.3f, 0, 0.3f);
        bc.isClothing = clothing;
        // myParticles is private, so it is set through reflection on the particle system added to
        // the bush itself.
        Set(bc, "myParticles", go.AddComponent<ParticleSystem>());
        // A clothing rack gets two meshes named default_ and a ColorClothes with three colours; a
        // plain bush gets one green Leaves mesh.
        if (clothing)
        {
            Mesh("default_Shirts", Color.white, go.transform);
            Mesh("default_Trousers", Color.white, go.transform);
            go.AddComponent<ColorClothes>().myColors = new Color[] { Color.red, Color.blue, Color.yellow };
        }
        else
        {
            Mesh("Leaves", Color.green, go.transform);
        }
        return go;
    }

    static void Ground()
    {
        // The ground is tagged Ground and 400 across each way, which covers every placement in
        // both levels; the farthest is the StoreRoute3 end at x 112 and the spawn point at x 125.
        GameObject g = Obj("Ground", new Vector3(0, -0.6f, 0));
        g.tag = "Ground";
        Box(g, new Vector3(400, 1, 400));
    }

    // The ground, the player, the camera with the level UI (HouseKeeping) and the pause menu: both levels.
    static void Player(float x, float z, bool tutorial)
    {
        // The ground is built here, so every level that calls Player gets it.
        Ground();
        GameObject p = Obj("Player", At(x, z));
        p.tag = "Player";
        // The player's own layer is 13. Unseen clears only layers 2 and 17, so on layer 13 the
        // player can be seen.
        p.layer = 13;
        // Stored here for Town's dumpster.
        player = p.transform;
        Rigidbody rb = p.AddComponent<Rigidbody>();
        Box(p, new Vector3(1.4f, 1, 1.4f));
        Transform body = Obj("Body", Vector3.zero, p.transform).transform;
        MeshRenderer worn = Mesh("WornPants", Color.white, Obj("LowerHalf", Vector3.zero, body).transform);
        // The worn-pants mesh starts hidden under LowerHalf and is given to the inventory as
        // wearingPants.
        worn.enabled = false;
        GameObject trail = Obj("Trail", Vector3.zero, p.transform);
        TrailRenderer tr = trail.AddComponent<TrailRenderer>();
        tr.enabled = false;
        // The trail's renderer and its whole object both start off.
        trail.SetActive(false);
        // The dust object is built at the origin with no parent and then registered as a prefab
        // for pm.dust.
        GameObject dust = Obj("Dust", Vector3.zero);
        dust.AddComponent<MeshRenderer>();
        DustController dc = dust.AddComponent<DustController>();
        dc.minSize = 0.3f;
        dc.maxSize = 0.5f;
        dc.gSpeed = 0.02f;
        dc.sSpeed = -0.02f;

        // The rigidbody, trail and fire fields are private and are set through Set. The rest are
        // public fields assigned directly.
        PlayerMovement pm = p.AddComponent<PlayerMovement>();
        Set(pm, "rigbod", rb);
        Set(pm, "myTrail", tr);
        Set(pm, "myFire", Obj("Fire", Vector3.zero, p.transform).AddComponent<ParticleSystem>());
        pm.bodyPartsObj = body;
        pm.antennaBase = Obj("AntennaBase", Vector3.zero, p.transform).transform;
        pm.dust = Prefab(dust);
        pm.trailObj = trail;
        pm.nSpeed = 7.5f;
        pm.bSpeed = 4;
        pm.sSpeed = 3.5f;
        pm.pSpeed = 2;
        pm.rSpeed = 10;
        pm.attack = 0.5f;
        pm.release = 3;
        pm.antennaRange = 0.8f;
        pm.wallRayLength = 0.8f;
        pm.noiseMinimum = 20;
        pm.timeBeforeWallPress = 0.5f;
        pm.canRotate = true;
        pm.canDust = true;

        // The Canvas root parents every UI label and image built below.
        Transform ui = Obj("Canvas", Vector3.zero).transform;
        Inventory inv = p.AddComponent<Inventory>();
        Set(inv, "rigbod", rb);
        inv.isTutorial = tutorial;
        inv.hands = Obj("Hands", new Vector3(0, 0, 0.6f), body).transform;
        inv.buffer = 0.5f;
        inv.maxPantsCounter = 5;
        inv.timeToPutOnPants = 5;
        inv.pText = Hidden(Label("DressText", "", ui));
        inv.pants_PutOn = new AudioClip();
        inv.myPants = new List<Transform>();
        inv.myPantsNames = new List<string>();
        inv.wearingPants = new MeshRenderer[] { worn };
        // The robo pair is a prefab. A copy made by Object.Instantiate is named
        // "Pants_Robo(Clone)", which matches the last sprite name in HouseKeeping's list.
        inv.roboPants = Prefab(Pants("Pants_Robo", 0, 0, Color.gray));

        EmbarrassmentMeter em = p.AddComponent<EmbarrassmentMeter>();
        em.isTutorial = tutorial;
        em.embarrassmentMax = 100;
        em.timer = 0.15f;
        em.eText = Label("EmbarrassedText", "EMBARRASSED!", ui);
        // The EMBARRASSED label is hidden by deactivating its object, not through Hidden. Report
        // checks both conditions, so it stays silent until that object is activated.
        em.embarrassObj = em.eText.gameObject;
        em.embarrassTransform = em.eText.transform;
        em.embarrassObj.SetActive(false);
        em.firedText = Hidden(Label("FiredText", "YOU'RE FIRED!", ui));
        GameObject meter = Obj("Meter", Vector3.zero, ui);
        // The meter starts at zero height.
        meter.transform.localScale = new Vector3(1, 0, 1);
        em.myMeters = meter.transform;
        em.redMeter = meter.AddComponent<Image>();
        // The red meter starts fully transparent.
        em.redMeter.color = new Color(1, 0, 0, 0);
        em.face = Obj("Face", Vector3.zero, ui).AddComponent<Image>();

        // The walk clip: a step of each foot, looping while Walking is set and the dressing pose is not.
        Animator anim = p.AddComponent<Animator>();
        anim.AddEvent(0.25f, "FootstepSound");
        anim.AddEvent(0.75f, "FootstepSound");
        anim.Loop(1, "Walking", "PuttingOnPants");
        PlayerAnimation pa = p.AddComponent<PlayerAnimation>();
        Set(pa, "rigBod", rb);
        Set(pa, "anim", anim);
        pa.waitTime = 0.4f;
        pa.myInv = inv;
        pa.myMovement = pm;
        ColorCharacters cc = p.AddComponent<ColorCharacters>();
        cc.isPlayer = true;
        cc.skinRenderers = new MeshRenderer[] { Mesh("Skin", Color.white, body) };
        cc.clothesRenderers = new MeshRenderer[] { Mesh("Shirt", Color.white, body) };
        cc.head = Obj("Head", new Vector3(0, 0.5f, 0), body).transform;

        // The camera looks straight down from height 15: x is screen right, z screen up.
        GameObject cam = MainCamera(new Vector3(x, 15, z));
        cam.transform.rotation = Quaternion.Euler(90, 0, 0);
        CameraMovement cm = cam.AddComponent<CameraMovement>();
        cm.player = p.transform;
        cm.height = 15;
        cm.coolDownTime = 3;
        cm.middleOutWait = 1;
        cm.middleFOV = 75;
        cam.AddComponent<Screenshots>();
        HouseKeeping hk = cam.AddComponent<HouseKeeping>();
        // Looks fills skinColors, hairColors and hairStyles, so it must run before the three [0]
        // reads below.
        Looks(hk);
        hk.pSkinColor = hk.mikeSkin = hk.skinColors[0];
        hk.pHairColor = hk.mikeHairColor = hk.hairColors[0];
        hk.mikeHair = hk.hairStyles[0];
        // The entries ending in "(Clone)" match pairs made by Object.Instantiate, which appends
        // that suffix to a copy's name.
        string[] names = { "Pants_Alley", "Pants_Art", "Pants_BigCoff", "Pants_Vintage", "Pants_Museum", "Pants_Gas",
            "Pants_Motel", "Pants_ClothingStore", "Pants_SmallCoff", "Pants_Vintage_Nice(Clone)", "Pants_Silver",
            "Pants_Gold", "Pants_Sewer(Clone)", "Pants_Ghost", "Pants_Robo(Clone)" };
        hk.pantsSprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            hk.pantsSprites[i] = Art(names[i]);
        }
        // A respawn point is created at the player's starting position.
        hk.respawnPoint = Obj("StartPoint", At(x, z)).transform;
        hk.player = p.transform;
        hk.respawnTime = 2;
        hk.canRespawn = true;
        hk.sceneTransitionAnim = Transition();
        GameObject score = Obj("PantsScore", Vector3.zero, ui);
        hk.pantsScoreImage = score;
        hk.scoreText_Pants = Label("ScorePants", "0", score.transform);
        hk.scoreText_Minutes = Label("ScoreTime", "0:00", score.transform);
        // The 16 score images are children of PantsScore, and deactivating score on the next lines
        // hides them with both score labels.
        hk.scorePantsImages = new Image[16];
        for (int i = 0; i < 16; i++)
        {
            hk.scorePantsImages[i] = Obj("ScoreImage" + i, Vector3.zero, score.transform).AddComponent<Image>();
        }
        score.SetActive(false);
        hk.newPantsImage = Obj("NewPantsImage", Vector3.zero, ui);
        hk.newPants_PantsImage = hk.newPantsImage.AddComponent<Image>();
        hk.newPantsImage.SetActive(false);
        hk.pantsText = Label("PantsText", "Pants", ui);
        hk.spaceText = Hidden(Label("SpaceText", "Press Space", ui));
        hk.callToActionText = Hidden(Label("CallToAction", "Find some pants and stand still to put them on!", ui));
        hk.newPantsText = Hidden(Label("NewPantsText", "New pants!", ui));
        hk.newRecord = Hidden(Label("NewRecord", "New record!", ui));

        PauseMenu pause = Obj("PauseMenu", Vector3.zero).AddComponent<PauseMenu>();
        // The pause panel shares HouseKeeping's transition and lists three items.
        MenuController_StartScreen mc = Obj("PausePanel", Vector3.zero, pause.transform).AddComponent<MenuController_StartScreen>();
        mc.sceneTransitionAnim = hk.sceneTransitionAnim;
        mc.canResume = true;
        mc.mainMenu = Menu("PauseList", mc, "Resume", "Restart", "BackToTitle").gameObject;
        // NoOptions is an empty, inactive object, so the options slot is filled but shows nothing.
        mc.optionsMenu = Obj("NoOptions", Vector3.zero, mc.transform);
        mc.optionsMenu.SetActive(false);
        pause.pausePanel = mc.gameObject;
        // The panel starts inactive, so its menu prints nothing in Report until pausing shows it.
        mc.gameObject.SetActive(false);
    }

    static void Tutorial()
    {
        // Player runs first, so the ground, camera and static player exist before the tutorial
        // pieces.
        Player(0, 0, true);
        Obj("TutorialController", Vector3.zero).AddComponent<TutorialController>();
        Pants("Pants_Museum", 0, -6, Color.blue);
        Bush("Bush", -6, 6);
        Stander("NPC_Guard", -14, 0, 90);
        // A bare marker at (10, 0.5, 7) with no components; only its name and position carry
        // meaning here.
        Obj("MuseumTut_CamPos", At(10, 7));
        // The boy walks once from (8, 6) to (12, 6) without eyes. His tag overwrites the NPC tag
        // that Person set.
        GameObject boy = Person("MuseumBoy", 8, 6, 90, Route("MuseumBoyRoute", 8, 6, 12, 6), false, false);
        boy.tag = "MuseumBoy";
        boy.AddComponent<MuseumChildTut>();
        // The mom stands with no route and no eyes.
        GameObject mom = Person("MuseumMom", 14, 10, 180, null, false, false);
        mom.tag = "MuseumAdult";
        mom.AddComponent<MuseumAdultTut>();
    }

    static void Town()
    {
        Player(0, 0, false);

        // Start, south-west: a row of pants along z -6.
        string[] pants = { "Pants_Alley", "Pants_Art", "Pants_BigCoff", "Pants_Vintage", "Pants_Museum", "Pants_Gas",
            "Pants_Motel", "Pants_ClothingStore", "Pants_SmallCoff", "Pants_Ghost", "Pants_Vintage_Nice", "Pants_Sewer", "Pants_Robo" };
        Color[] colors = { Color.blue, Color.red, Color.green, Color.yellow, Color.magenta, Color.cyan };
        for (int i = 0; i < pants.Length; i++)
        {
            // Pairs run west from x -4 in steps of 2, so i = 12 (Pants_Robo) lands at x -28.
            // Colours cycle every six entries, except Pants_Ghost, which takes ghostColor.
            GameObject pair = Pants(pants[i], -4 - 2 * i, -6, pants[i] == "Pants_Ghost" ? ghostColor : colors[i % colors.Length]);
            // Indexes 10 to 12 are Pants_Vintage_Nice, Pants_Sewer and Pants_Robo.
            if (i >= 10)
            {
                // These are spawned in the game, so their names end in "(Clone)".
                Object.Instantiate(Prefab(pair), pair.transform.position, Quaternion.identity);
            }
        }
        // A second Pants_Vintage east of the start: the fourteenth pair, which gold needs.
        Pants("Pants_Vintage", 2, -6, Color.yellow);

        // East: people on routes, and past them the fence and a metal dumpster.
        Stander("NPC_Watcher", 30, 0, 270);
        // The walker loops an 8 by 8 square: (36, 4), (44, 4), (44, -4), (36, -4).
        Person("NPC_Walker", 36, 4, 90, Route("WalkerRoute", 36, 4, 44, 4, 44, -4, 36, -4), true);
        // The stroller walks once from x 36 to x 46 along z -10.
        Person("NPC_Stroller", 36, -10, 90, Route("StrollerRoute", 36, -10, 46, -10), false);
        // A bare panel with a mesh and a rigidbody becomes the fence's panel prefab.
        GameObject panel = Obj("FencePanel", Vector3.zero);
        panel.AddComponent<MeshRenderer>();
        panel.AddComponent<Rigidbody>();
        BreakOnCollision fence = Solid("Fence", 62, 0, new Vector3(0.4f, 2, 8)).AddComponent<BreakOnCollision>();
        fence.fencePanels = Prefab(panel);
        fence.breakVelocity = 50;
        fence.fenceColor = Color.white;
        GameObject bin = Solid("Dumpster", 70, 0, new Vector3(2, 1.5f, 2));
        // akEvent is private and set by name; the dumpster and MetalBin use the same event name.
        Set(bin.AddComponent<NoiseOnCollision>(), "akEvent", "MetalHit");
        RattleMetalObjects rattle = bin.AddComponent<RattleMetalObjects>();
        Set(rattle, "largeScale", new Vector3(0.2f, 0.2f, 0.2f));
        Set(rattle, "mediumScale", new Vector3(0.1f, 0.1f, 0.1f));
        // Reads the static player, so this depends on Player having run at the top of Town.
        Set(rattle, "player", player);
        Set(rattle, "myTransform", bin.transform);

        // West: hiding spots under a watcher's eyes, and a walker whose path crosses a bush.
        Stander("NPC_BushWatcher", -30, 5, 180);
        Bush("Bush", -30, 0);
        // FoliagePlaceholder carries its own BushController with growth 0.5 and a spawner whose
        // new foliage is a bush registered as a prefab.
        GameObject seed = Obj("FoliagePlaceholder", At(-34, 0));
        seed.AddComponent<BushController>().growthSize = new Vector3(0.5f, 0, 0.5f);
        seed.AddComponent<FoliageSpawner>().newFoliage = Prefab(Bush("Bush", 0, 0));
        Bush("HangingClothes_Rack", -38, 0, true);
        GameObject still = Zone("StillSpot", -42, 0, new Vector3(2, 2, 2));
        // Cover is tagged Bush, like a real bush. Its collider and mesh both start disabled and
        // are passed to the component in arrays.
        GameObject cover = Obj("Cover", Vector3.zero, still.transform);
        cover.tag = "Bush";
        CollisionBasedOnPlayerMovement cbp = still.AddComponent<CollisionBasedOnPlayerMovement>();
        cbp.notMoving = true;
        cbp.growth = 1;
        cbp.myCollisions = new BoxCollider[] { Box(cover, new Vector3(1.6f, 1.2f, 1.6f)) };
        cbp.myMeshes = new MeshRenderer[] { cover.AddComponent<MeshRenderer>() };
        cbp.myCollisions[0].enabled = cbp.myMeshes[0].enabled = false;
        Bush("Bush_Path", -54, 0);
        Person("NPC_BushWalker", -54, -8, 0, Route("BushWalkerRoute", -54, -8, -54, 8), true);

        // North: a child who screams for the two adults beside it.
        GameObject child = Person("NPC_Child", 0, 27, 180, Route("ChildRoute", 0, 27, 0, 21), true);
        ChildSpotPlayer csp = child.AddComponent<ChildSpotPlayer>();
        csp.radius = 12;
        csp.waitTime = 1;
        csp.totalTime = 6;
        csp.rSpeed = 6;
        csp.wSpeed = 2;
        // Of the two panic points, the first, (-8, 34), is where it runs and the second, (8, 34),
        // is the safe space.
        csp.panicWaypoints = Route("ChildPanicRoute", -8, 34, 8, 34);
        csp.runTarget = csp.panicWaypoints[0];
        csp.safeSpace = csp.panicWaypoints[1];
        // The text is set on the speech label that Person left disabled.
        child.GetComponent<NPCSpeech>().mySpeech.text = "AAAH! MOMMY! THAT MAN HAS NO PANTS!";
        // Mom and dad stand at z 31, four units north of the child's start.
        Stander("NPC_Mom", -5, 31, 180);
        Stander("NPC_Dad", 5, 31, 180);

        // North-east: a radio that keeps pulling its listeners, and a can that distracts when thrown.
        Distraction radio = Solid("Radio", 40, 30, new Vector3(0.6f, 0.6f, 0.6f)).AddComponent<Distraction>();
        radio.continuous = true;
        radio.radius = 10;
        radio.cooldown = 6;
        Stander("NPC_Listener1", 34, 30, 90);
        Stander("NPC_Listener2", 46, 34, 270);
        // On Ignore Raycast, so the player's wall rays let him walk into it and kick it up at the planter.
        GameObject can = Solid("Can", 34, 24, new Vector3(0.5f, 0.5f, 0.5f));
        can.layer = 2;
        // The can gets a non-kinematic body, unlike the people and the car.
        can.AddComponent<Rigidbody>();
        Distraction thrown = can.AddComponent<Distraction>();
        thrown.radius = 10;
        thrown.cooldown = 3;
        thrown.topSpeed = 1;
        thrown.launchSpeed = 4;
        thrown.force = 50;
        // The planter at (34, 37) is 13 units north of the can.
        Solid("Planter", 34, 37, new Vector3(3, 1, 3));

        // North-west: doors, a checkpoint, mannequins, camera locks and a metal can.
        Door("SlidingDoor", -30, "Sliding Door");
        Door("HingedDoor", -40, "Hinged Door");
        // The locked door stands on the same line z 30 as the doors at x -30 and -40.
        GameObject locked = Solid("LockedDoor", -50, 30, new Vector3(1.6f, 2, 0.3f));
        LockedDoorController ldc = locked.AddComponent<LockedDoorController>();
        ldc.maxTime = 2;
        ldc.lockUI = Solid("Lock", 0, 1, new Vector3(0.3f, 0.3f, 0.3f), locked.transform);
        // The lock icon's collider is turned off and its object starts inactive.
        ldc.lockUI.GetComponent<BoxCollider>().enabled = false;
        ldc.lockUI.SetActive(false);
        GameObject check = Zone("Checkpoint", -26, 40, new Vector3(3, 2, 3));
        // The checkpoint's point sits at the zone's centre, (-26, 40).
        check.AddComponent<Checkpoint>().myPoint = Obj("CheckpointPoint", Vector3.zero, check.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            // The three mannequins sit at x -34, -35 and -36 along z 40.
            GameObject man = Solid("CaveMannequin" + i, -34 - i, 40, new Vector3(1.05f, 1, 1.05f));
            man.tag = "CaveMannequin";
            Rigidbody mrb = man.AddComponent<Rigidbody>();
            mrb.isKinematic = true;
            Set(man.AddComponent<CaveMannequinController>(), "rigbod", mrb);
            ColorCaveMannequins ccm = man.AddComponent<ColorCaveMannequins>();
            // The skin is the MeshRenderer that Solid added.
            ccm.mySkin = new MeshRenderer[] { man.GetComponent<MeshRenderer>() };
            ccm.myHair = Mesh("Hair", Color.black, man.transform);
        }
        LockCamOnTrigger camLock = Zone("CamLockZone", -66, 40, new Vector3(4, 2, 4)).AddComponent<LockCamOnTrigger>();
        // Only the eastern zone at x -66 sets lockVertical. CamUnlockZone, 8 units west, leaves it
        // at its default.
        camLock.lockVertical = true;
        Set(camLock, "myTransform", camLock.transform);
        LockCamOnTrigger camFree = Zone("CamUnlockZone", -74, 40, new Vector3(4, 2, 4)).AddComponent<LockCamOnTrigger>();
        Set(camFree, "myTransform", camFree.transform);
        Set(Solid("MetalBin", -40, 48, new Vector3(2, 1, 2)).AddComponent<NoiseOnCollision>(), "akEvent", "MetalHit");

        // South: a car on a road.
        GameObject car = Obj("Car", At(-25, -30));
        // Yaw 90 faces +x, toward the second waypoint at (15, -30).
        car.transform.rotation = Quaternion.Euler(0, 90, 0);
        Mover(car, 4, new Vector3(2, 1, 1.2f));
        CarNPC drive = car.AddComponent<CarNPC>();
        drive.myWaypoints = Route("CarRoute", -25, -30, 15, -30);
        // The chained assignment turns all three flags on.
        drive.looping = drive.startingAtAwake = drive.startWithClosestPosition = true;
        drive.waitTime = 1;
        drive.rSpeed = 5;
        // These are the same spotter values Person uses, except the angles are 40 and 60 instead
        // of 45 and 70, the distraction time is 3, and there are added listening, turning and
        // colour settings.
        CarNPC_Spotting cs = car.AddComponent<CarNPC_Spotting>();
        Transform carBody = Obj("CarBody", Vector3.zero, car.transform).transform;
        // Body parts, rotation and head are all the one CarBody transform.
        cs.bodyPartsObj = cs.rotateObj = cs.head = carBody;
        cs.myFace = Mesh("Windshield", Color.gray, carBody);
        cs.eyes = Obj("Headlights", new Vector3(0, 0.2f, 0.8f), car.transform).transform;
        cs.punctuation = Marks(car.transform, out cs.questionMark, out cs.exclamationPoint);
        cs.ignoreHidingPlayer = Unseen;
        cs.range = 144;
        cs.mCheckRange = 14;
        cs.rAngle = 40;
        cs.sAngle = 60;
        cs.waitTime = 0.5f;
        cs.spotTime = 1;
        cs.radius = 10;
        cs.forgetTime = 3;
        cs.distractionTime = 3;
        cs.listeningRange = 10;
        cs.rSpeed = 5;
        cs.startRot = Quaternion.identity;
        cs.questioningColor = Color.yellow;
        cs.spottedColor = Color.red;
        cs.distractedColor = Color.blue;
        cs.normalColor = Color.white;
        cs.questioningSound = new AudioClip();
        cs.alertedSound = new AudioClip();

        // South-east: the gas station attendant leads to the bathroom door.
        GameObject guide = Person("NPC_Attendant", 40, -26, 90, Route("AttendantRoute", 40, -26, 43, -26, 46, -26, 49, -26,
            52, -26, 55, -26, 58, -26, 58, -29, 58, -32, 58, -35, 55, -35, 52, -35, 49, -35), false);
        GasStationAttendant gsa = guide.AddComponent<GasStationAttendant>();
        gsa.range = 49;
        gsa.doorRange = 9;
        gsa.mySpeech = guide.GetComponent<NPCSpeech>();
        gsa.bathroomDoor = Solid("bathroomDoor", 49, -37, new Vector3(2, 2, 0.3f)).transform;
        // GasTrigger sits on the route's eighth point, (58, -29).
        TriggerNPCs wake = Zone("GasTrigger", 58, -29, new Vector3(2, 2, 2)).AddComponent<TriggerNPCs>();
        gsa.myTrigger = wake.transform;
        GameObject customer = Stander("NPC_GasCustomer", 62, -32, 270);
        // The customer starts inactive and is listed in the trigger's npcs.
        customer.SetActive(false);
        wake.npcs = new GameObject[] { customer };

        // Far east: the spawners.
        OWNPCSpawner ow = Obj("OWNPCSpawner", At(100, 0)).AddComponent<OWNPCSpawner>();
        // The passerby prefab is built at the origin with no route, so each spawned copy relies on
        // the spawner's points.
        ow.NPC = Prefab(Person("NPC_Passerby", 0, 0, 0, null, false));
        ow.spawnPoints = Route("OWSpawnPoints", 75, -5, 125, -5);
        // The spawn points are the two ends, x 75 and x 125, and the path passes through x 100
        // between them.
        ow.wayPoints = Route("OWPath", 75, -5, 100, -5, 125, -5);
        ow.spawnTime = 6;
        ow.range = 225;
        ow.waitTime = 2;

        // One shopper prefab serves both the store spawner and the changing room.
        GameObject shopper = Prefab(Person("NPC_Shopper", 0, 0, 0, null, false));
        ClothingStoreNPCSpawner store = Obj("ClothingStoreNPCSpawner", At(86, 40)).AddComponent<ClothingStoreNPCSpawner>();
        store.NPC = shopper;
        store.npcCount = 5;
        store.spawnTime = 12;
        store.NPCWaitTime = 2;
        // The three routes fan out from (92, 40): north-east to (108, 48), south-east to (108,
        // 32), and east to (112, 40), which is also endPoint.
        store.wayPoints1 = Route("StoreRoute1", 92, 40, 100, 44, 108, 48);
        store.wayPoints2 = Route("StoreRoute2", 92, 40, 100, 36, 108, 32);
        store.wayPoints3 = Route("StoreRoute3", 92, 40, 104, 40, 112, 40);
        store.startPoint = store.transform;
        store.endPoint = store.wayPoints3[2];
        Bush("HangingClothes_Sold", 104, 46, true);
        // The remover is 1 north of the sold rack at (104, 46); the restocker below is 1 south of
        // the kept rack and has replacing set.
        RemoveClothes remover = Obj("ClothesRemover", At(104, 47)).AddComponent<RemoveClothes>();
        remover.range = 4;
        Bush("HangingClothes_Kept", 96, 34, true);
        RemoveClothes restocker = Obj("ClothesRestocker", At(96, 33)).AddComponent<RemoveClothes>();
        restocker.range = 4;
        restocker.replacing = true;

        GameObject room = Zone("ChangingRoom", 92, 52, new Vector3(2.5f, 2, 2.5f));
        ChangingRoomController crc = room.AddComponent<ChangingRoomController>();
        crc.door = Solid("ChangingRoomDoor", -1.3f, 0, new Vector3(0.2f, 2, 2.5f), room.transform).transform;
        crc.trigger = crc.pos = room.transform;
        crc.spawnPoint = Obj("ChangingRoomSpawn", At(80, 52)).transform;
        // Shoppers come from (80, 52), wait at (86, 52), which is the front of the line, go into
        // the room at (92, 52), and leave by (86, 56).
        crc.myWaypoints = Route("ChangingRoute", 86, 52, 92, 52, 86, 56);
        crc.frontOfLine = crc.myWaypoints[0];
        crc.NPC = shopper;
        // The waiting line starts as an empty list.
        crc.myLine = new List<Transform>();
        crc.changingTime = 4;

        LaundromatNPCSpawner laundry = Obj("LaundromatNPCSpawner", At(100, -40)).AddComponent<LaundromatNPCSpawner>();
        laundry.LaundroNPC = Prefab(Person("NPC_Customer", 0, 0, 0, null, false));
        GameObject folded = Obj("FoldedPants", Vector3.zero);
        folded.AddComponent<MeshRenderer>();
        laundry.pants = Prefab(folded);
        laundry.npcCount = 3;
        laundry.spawnTime = 20;
        laundry.washers = Route("Washers", 94, -36, 96, -36);
        // The tables and counters each get a single point, while the washers and driers get two.
        laundry.tables = Route("Tables", 100, -44);
        laundry.driers = Route("Driers", 104, -36, 106, -36);
        laundry.counters = Route("Counters", 100, -38);
        laundry.startPoint = Obj("LaundromatDoor", At(80, -40)).transform;
        laundry.endPoint = Obj("LaundromatExit", At(80, -46)).transform;
    }

    // A door across z 30 at x, opened by anything standing in its 4 x 4 trigger.
    static void Door(string name, float x, string type)
    {
        DoorController dc = Zone(name, x, 30, new Vector3(4, 2, 4)).AddComponent<DoorController>();
        dc.doorType = type;
        dc.oTime = 2;
        dc.oSpeed = 1;
        // A hinged door is one 1.6-wide solid. A sliding door is an empty holder whose two
        // 0.8-wide panels at ±0.4 together span the same 1.6.
        GameObject door = type == "Hinged Door" ? Solid("Door", 0, 0, new Vector3(1.6f, 2, 0.3f), dc.transform) : Obj("Door", Vector3.zero, dc.transform);
        if (type == "Sliding Door")
        {
            Solid("LeftPanel", -0.4f, 0, new Vector3(0.8f, 2, 0.3f), door.transform);
            Solid("RightPanel", 0.4f, 0, new Vector3(0.8f, 2, 0.3f), door.transform);
        }
        DoorDetails dd = door.AddComponent<DoorDetails>();
        // closedPos is read after parenting, so it is the zone's world position. With x -30,
        // closedPos is (-30, 0.5, 30) and openPos is (-28.4, 0.5, 30).
        dd.closedPos = door.transform.position;
        dd.openPos = dd.closedPos + new Vector3(1.6f, 0, 0);
        dd.openRot = new Vector3(0, 90, 0);
        dc.myDoors = new Transform[] { door.transform };
    }
}
