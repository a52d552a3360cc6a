// Example host: does the Unity player's part. It builds the persistent objects and the title and
// intro scenes in code (Level.cs builds the levels); art is blank.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;

public static partial class Scenes
{
    // The ghost pants' colour, worn after a win in the ghost material.
    static Color ghostColor = new Color(0.64f, 0.64f, 0.64f, 0.284f);

    // pos is the local position under parent (the world position without one).
    public static GameObject Obj(string name, Vector3 pos, Transform parent = null)
    {
        // A new object starts at the scene origin. With a parent, SetParent with
        // worldPositionStays false keeps the local values, so the localPosition set next is
        // measured from the parent.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        go.transform.localPosition = pos;
        return go;
    }

    public static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
    {
        // The size is in the object's local units; with trigger true the box reports overlaps
        // without blocking anything.
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    public static Text Label(string name, string text, Transform parent = null)
    {
        // Each label sits at its parent's origin with font size 30. Title finds a menu list
        // through a label's parent.
        Text t = Obj(name, Vector3.zero, parent).AddComponent<Text>();
        t.text = text;
        t.fontSize = 30;
        return t;
    }

    public static MeshRenderer Mesh(string name, Color color, Transform parent)
    {
        // The renderer goes on a new empty child named as given, so several parts can hang under
        // one character and be coloured separately.
        MeshRenderer mr = Obj(name, Vector3.zero, parent).AddComponent<MeshRenderer>();
        mr.material.color = color;
        return mr;
    }

    public static GameObject MainCamera(Vector3 pos)
    {
        GameObject cam = Obj("Main Camera", pos);
        // Scripts that read Camera.main, such as DestroyWhenOffScreen and NPCSpotPlayer, find the
        // camera by this tag.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        return cam;
    }

    public static Animator Transition()
    {
        // A fresh animator on its own object at the origin. Title hands it to the menu controller,
        // and Intro shares one between HouseKeeping and the intro screen.
        return Obj("SceneTransition", Vector3.zero).AddComponent<Animator>();
    }

    // A MenuSelection list under a menu controller's object; each item a Text named as the action.
    public static MenuSelection Menu(string name, MenuController_StartScreen mc, params string[] items)
    {
        // The list is a child of the controller, and each item's Text is stored at the same index
        // as its name in items, so callers can pick labels by position. interpreter points back at
        // the controller.
        MenuSelection ms = Obj(name, Vector3.zero, mc.transform).AddComponent<MenuSelection>();
        ms.growthSize = 0.2f;
        ms.interpreter = mc;
        ms.myMenuList = new Text[items.Length];
        for (int i = 0; i < items.Length; i++)
        {
            ms.myMenuList[i] = Label(items[i], items[i], ms.transform);
        }
        return ms;
    }

    // The colour arrays and hair style prefabs that ColorCharacters picks from.
    public static void Looks(HouseKeeping hk)
    {
        // Three skin, four hair, five clothing and three pants colours; ColorCharacters draws at
        // random from the skin, hair and clothing arrays.
        hk.skinColors = new Color[] { new Color(1f, 0.86f, 0.7f), new Color(0.8f, 0.6f, 0.4f), new Color(0.45f, 0.3f, 0.2f) };
        hk.hairColors = new Color[] { Color.black, new Color(0.5f, 0.3f, 0.1f), Color.yellow, Color.red };
        hk.clothingColors = new Color[] { Color.blue, Color.green, Color.gray, Color.white, Color.magenta };
        hk.pantsColors = new Color[] { Color.blue, Color.red, Color.green };
        hk.hairStyles = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // Hair0 to Hair2 each hold one black mesh child. ColorCharacters places a copy on the
            // head and recolours every renderer in it, so the black is only the template's colour.
            GameObject hair = Obj("Hair" + i, Vector3.zero);
            Mesh("HairMesh", Color.black, hair.transform);
            Engine.MakePrefab(hair);
            hk.hairStyles[i] = hair;
        }
    }

    public static void Start(int scene)
    {
        // The builder is set before the first load, so that loading a scene number builds its
        // contents through Build.
        SceneManager.sceneBuilder = Build;
        // The options and save objects are made here, outside any scene; both components call
        // DontDestroyOnLoad in Awake, so they outlive scene loads.
        GameObject options = Obj("OptionsController", Vector3.zero);
        // OptionsController switches ambient occlusion, motion blur and colour grading on or off
        // inside this profile.
        options.AddComponent<OptionsController>().profile = new PostProcessProfile();
        GameObject colors = Obj("PlayerColors", Vector3.zero);
        colors.AddComponent<SavedInfo>();
        colors.AddComponent<KeepPlayerColors>();
        SceneManager.LoadScene(scene);
        Engine.Frame(1f / 60);
    }

    public static void Build(int n)
    {
        // Scenes 1 and 4 share the intro build, with 4 as the success version; 2 and 3 go to the
        // level builders, and any other number builds nothing here.
        if (n == 0)
        {
            Title();
        }
        else if (n == 1 || n == 4)
        {
            Intro(n == 4);
        }
        else if (n == 2)
        {
            Tutorial();
        }
        else if (n == 3)
        {
            Town();
        }
    }

    static void Title()
    {
        MainCamera(new Vector3(0, 1, -10));
        MenuController_StartScreen mc = Obj("Menu", Vector3.zero).AddComponent<MenuController_StartScreen>();
        mc.sceneTransitionAnim = Transition();
        mc.mainMenu = Menu("MainMenu", mc, "PlayGame", "Options", "Credits", "ResetData", "QuitGame").gameObject;
        // The labels are taken by position, so indexes 0 to 6 below must follow the order of these
        // names; Back, at index 7, needs no label field.
        Text[] o = Menu("OptionsMenu", mc, "MuteMusic", "MuteSound", "AntiAliasing", "AmbientOcclusion",
            "MotionBlur", "ColorGrading", "Fullscreen", "Back").myMenuList;
        mc.musicVolume = o[0];
        mc.soundVolume = o[1];
        mc.antiAliasingText = o[2];
        mc.ambientOcclusionText = o[3];
        mc.motionBlurText = o[4];
        mc.colorGradingText = o[5];
        mc.fullscreenText = o[6];
        // Every option label's parent is the OptionsMenu list object, so this is the menu the
        // controller shows and hides. It starts hidden, leaving only the main menu in view.
        mc.optionsMenu = o[0].transform.parent.gameObject;
        mc.optionsMenu.SetActive(false);
        CreditsController cc = Obj("CreditsController", Vector3.zero).AddComponent<CreditsController>();
        // CreditsController hides the main menu and shows this panel for creditsTime seconds, here
        // 3, then swaps them back.
        cc.creditsPanel = Label("CreditsPanel", "A game about lost pants. Thanks for playing!", cc.transform).gameObject;
        cc.creditsPanel.SetActive(false);
        cc.creditsTime = 3;
    }

    static void Intro(bool success)
    {
        // HouseKeeping sits on the camera and gets the look arrays that ColorCharacters reads at
        // Start.
        HouseKeeping hk = MainCamera(new Vector3(0, 2, -6)).AddComponent<HouseKeeping>();
        Looks(hk);
        hk.sceneTransitionAnim = Transition();
        // The chunks spawn at the man's feet, inside the ground's box, so they touch it at once.
        GameObject ground = Obj("Ground", new Vector3(0, -0.1f, 0));
        ground.tag = "Ground";
        // The box is 0.4 tall and centred at y -0.1, so it spans y -0.3 to 0.1, and the man's feet
        // at y 0 lie inside it.
        Box(ground, new Vector3(20, 0.4f, 20));

        // The chunk template is parked at y -100, out of view, and then made a prefab for
        // PlayerAnimController.
        GameObject chunk = Obj("PantsChunk", new Vector3(0, -100, 0));
        chunk.AddComponent<MeshRenderer>();
        chunk.AddComponent<Rigidbody>();
        Box(chunk, Vector3.one);
        chunk.AddComponent<PantsChunkController>();
        Engine.MakePrefab(chunk);

        GameObject man = Obj("IntroPlayer", Vector3.zero);
        ColorCharacters cc = man.AddComponent<ColorCharacters>();
        // In scene 4 the man wears the colours held in KeepPlayerColors; in scene 1
        // ColorCharacters picks his looks at random.
        cc.isPlayer = success;
        cc.skinRenderers = new MeshRenderer[] { Mesh("Body", Color.white, man.transform), Mesh("Arms", Color.white, man.transform) };
        cc.clothesRenderers = new MeshRenderer[] { Mesh("Shirt", Color.white, man.transform) };
        // The head point is 1.6 units above the man's origin, and ColorCharacters attaches the
        // hair style there.
        cc.head = Obj("Head", new Vector3(0, 1.6f, 0), man.transform).transform;
        PlayerAnimController pac = man.AddComponent<PlayerAnimController>();
        pac.chunk = chunk;
        pac.pantsColor = Color.blue;
        pac.success = success;
        pac.title = Obj("Title", Vector3.zero).AddComponent<Image>();
        pac.title.sprite = new Sprite();
        pac.title.sprite.name = "Title";
        // SpeedUp comes while SlowDown's ramp still runs: at speed 0 the clip stands still.
        pac.anim = man.AddComponent<Animator>();
        // The events fire in time order: bend at 0.5 s, rip at 1, chunks at 1.2, slow down at 2,
        // speed up at 2.15 and the explosion at 2.5.
        pac.anim.AddEvent(0.5f, "Bend");
        pac.anim.AddEvent(1f, "RipSound");
        pac.anim.AddEvent(1.2f, "SpawnChunks");
        pac.anim.AddEvent(2f, "SlowDown");
        pac.anim.AddEvent(2.15f, "SpeedUp");
        pac.anim.AddEvent(2.5f, "ExplodeSound");

        IntroScreenController isc = Obj("IntroScreen", Vector3.zero).AddComponent<IntroScreenController>();
        isc.colChars = cc;
        isc.success = success;
        // The intro screen gets the same animator as HouseKeeping, so both work on one transition
        // object.
        isc.sceneTransitionAnim = hk.sceneTransitionAnim;
        // Five pants colours here, two more than the three in Looks.
        isc.pantsColors = new Color[] { Color.blue, Color.red, Color.green, Color.yellow, new Color(0.5f, 0, 0.5f) };
        isc.ghostColor = ghostColor;
        isc.ghostMaterial = new Material();
        isc.ghostMaterial.name = "Ghost";
        // Two pants meshes hang under the man, left and right, for the intro screen to colour.
        isc.myPants = new MeshRenderer[] { Mesh("PantsLeft", Color.white, man.transform), Mesh("PantsRight", Color.white, man.transform) };

        // The ripped text starts empty at the world origin. Its own animator fires InNeed at 3.5 s
        // and Counting at 5 s, both after the man's last event at 2.5 s.
        Text ripped = Label("RippedText", "", null);
        ripped.gameObject.AddComponent<RippedAnimTextController>();
        Animator textAnim = ripped.gameObject.AddComponent<Animator>();
        textAnim.AddEvent(3.5f, "InNeed");
        textAnim.AddEvent(5f, "Counting");
    }
}
