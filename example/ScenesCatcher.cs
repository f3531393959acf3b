// The crane scenes Catcher, CatcherBall and Mission, and the item prefabs their scripts are handed.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public static partial class Scenes
{
    /// <summary>
    /// Builds the cameras, the canvas with its top bar and score layer, the item folders, the claw
    /// and its two goals, the buttons and the managers. Every reference is wired by field name
    /// through With name and value pairs.
    /// </summary>
    static void Catcher()
    {
        var (sphere, cam, ui) = Crane.Cameras();
        var canvas = Build.Canvas("Canvas").transform;
        var bar = TopBar(canvas, 2);
        var tokuten = Crane.Tokuten(canvas, ui);
        // targetState is the top bar's child named CoinIcon, found by name, so TopBar must have
        // built a child with that name.
        tokuten.gameObject.AddComponent<CanvasGoldTrail>().With("targetState", bar.transform.Find("CoinIcon"));
        // The item box prefab lives in Crane.box and is reused on every later load of this scene.
        var items = Build.Obj<ItemsInitController>("Items").With("itemboxPrefab", Crane.Cached(ref Crane.box, () => Crane.Box("ItemBox", "Item")));
        var getItems = Build.Obj("GetItems");
        // The reveal gets the GetItems folder, which the Goal trigger below also fills.
        var reveal = Crane.Reveal(canvas, getItems);
        var catcher = Build.Obj<ArmMoveController>("Catcher");
        catcher.transform.position = Crane.Home;
        // Prizes the claw lets go of land in Items/Dropped: still counted among the prizes, and the one at the goal has its own path.
        var claw = Crane.Claw<ArmCatchController>(catcher.transform, Build.Obj("Dropped", items.transform), tokuten);
        // The left hand is an ArmHandController turning +60 on Z. The right hand is a
        // YuruArmController turning -60 on Z with blJointMin set to true, and only the right hand
        // gets a HingeJoint.
        claw.With("lefthand", Crane.Hand<ArmHandController>(claw, "LeftArm", "rotateZ", 60f),
            "righthand", Crane.Hinged(Crane.Hand<YuruArmController>(claw, "RightArm", "rotateZ", -60f, "blJointMin", true)));
        // The move controller's catcher field refers to its own GameObject.
        catcher.With("catcher", catcher.gameObject, "armController", claw);
        var machine = Build.Obj("Machine").transform;
        var jewels = Build.Obj<ItemCreateController>("Jewels");
        jewels.transform.position = new Vector3(0, -0.8f, 0);
        jewels.With("itemPrefav", new[] { Crane.Cached(ref Crane.jewel, Crane.Jewel) }, "armTokutenCanvas", tokuten,
            "particlePut", Build.Obj<ParticleSystem>("Put", jewels.transform).gameObject);
        // The goal trigger shares Home's x and z of -1.1 and -1.64, so the resting claw hangs
        // straight above it.
        Crane.Trigger(Build.Obj<GettingItemController>("Goal", machine).With("getItemsFolder", getItems), new Vector3(-1.1f, 0, -1.64f));
        // The jewel goal sits at x 1.5, on the other side from the prize goal.
        Crane.Trigger(Build.Obj<ItemGetTriggerController>("JewelGoal", machine).With("jewelCreate", jewels), new Vector3(1.5f, 0, -1.5f));
        var start = Crane.StartButton<StartButtonController>(canvas);
        var move = Crane.MoveButton<MoveButtonController>(canvas, catcher.gameObject, machine);
        var gesture = Build.UI<CanvasGroup>("Gesture", canvas).gameObject.AddComponent<InfoUIController>();
        gesture.With("imgSayuu", Build.UI<CanvasGroup>("Sayuu", gesture.transform), "imgTouch", Build.Image("Touch", gesture.transform, "Art/gesture_touch"));
        // Hidden until the first side move shows it, so its fade in and out starts then, not unseen at load.
        gesture.gameObject.SetActive(false);
        // The manager receives the start and move buttons as GameObjects, plus the reveal, jewel
        // spawner, gesture hint and item initializer.
        var manager = Build.Obj<CatcherManager>("CatcherManager").With("canvasStartBtn", start.gameObject, "canvasCatchBtn", move.gameObject,
            "itemGetEvent", reveal, "itemCreate", jewels, "gestureImage", gesture.gameObject, "itemsInitController", items);
        manager.cam = cam;
        manager.camSphere = sphere;
        // Must run after StartButton and TopBar, because it finds their Texts and Back children by
        // name.
        Crane.SceneController(bar, start);
        var popup = Crane.Cached(ref Crane.popup, Crane.Popup);
        // The same popup prefab fills both uiText and uiTextMessage.
        Build.Obj<GuiController>("Gui").With("mainCanvas", canvas.gameObject, "uiText", popup, "uiTextMessage", popup, "textsPlace", Build.UI("Texts", canvas));
    }

    /// <summary>
    /// A three-finger crane with joystick control over loose balls, with no score layer, so the UI
    /// camera is discarded.
    /// </summary>
    static void CatcherBall()
    {
        var (sphere, cam, _) = Crane.Cameras();
        var canvas = Build.Canvas("Canvas").transform;
        var bar = TopBar(canvas, 2);
        var balls = Build.Obj<ItemsBallInitController>("Balls");
        // The ball prefab goes to BallInitTest. Three more balls are placed in the scene directly.
        balls.gameObject.AddComponent<BallInitTest>().ball = Crane.Cached(ref Crane.ball, () => Crane.Ball("Ball"));
        for (int i = 0; i < 3; i++)
        {
            var b = Crane.Ball("Ball" + (i + 1));
            b.transform.SetParent(balls.transform, false);
            // x runs i × 0.5 - 0.5, so the balls sit at -0.5, 0 and 0.5.
            b.transform.localPosition = new Vector3(i * 0.5f - 0.5f, 0.2f, 0.3f);
        }
        // The fixed joystick sits at (160, 200) on the canvas.
        var stick = Crane.Stick<FixedJoystick>(canvas, "Joystick", new Vector3(160, 200, 0));
        var crane = Build.Obj<BallArmMoveController>("BallCrane");
        crane.transform.position = new Vector3(0, 1.5f, 0);
        var claw = Crane.Trigger(Build.Obj<BallArmCatchController>("Claw", crane.transform), Vector3.zero);
        var hands = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            hands[i] = Crane.Hand<BallArmHandController>(claw, "Finger" + (i + 1), "rotateX", 60f);
            // Each finger is turned about Y by 120 × i, giving 0, 120 and 240 degrees.
            hands[i].transform.localRotation = Quaternion.Euler(0, 120 * i, 0);
        }
        claw.With("hand1", hands[0], "hand2", hands[1], "hand3", hands[2], "itemsFolder", balls.gameObject, "catchedFolder", Build.Obj("Catched", claw.transform));
        crane.With("catcher", claw.gameObject, "moveTarget", crane.gameObject, "joystick", stick);
        var start = Crane.StartButton<StartButtonController>(canvas);
        // Passing a null machine leaves out the cursor sprites and the soft buttons.
        var move = Crane.MoveButton<BallMoveButtonController>(canvas, crane.gameObject, null);
        var manager = Build.Obj<CatcherBallManager>("CatcherBallManager").With("canvasStartBtn", start.gameObject, "canvasCatchBtn", move.gameObject,
            "itemGetEvent", Crane.Reveal(canvas, null));
        manager.cam = cam;
        manager.camSphere = sphere;
        // The back button's onClick is replaced so that only the manager's handler runs.
        Crane.Back(bar, manager.TappedBack);
        // Its start texts and the ad manager the energy window needs, as in Catcher; back stays the manager's (to Select).
        Crane.SceneController(bar, start);
        // A PlayerExample moves at speed 1, driven by a floating joystick placed at the canvas
        // origin.
        var player = Build.Obj<PlayerExample>("Player");
        player.moveSpeed = 1;
        player.joystick = Crane.Stick<FloatingJoystick>(canvas, "FloatingJoystick", Vector3.zero);
    }

    /// <summary>
    /// A crane built the same way as Catcher, but over capsules, with both hands hinged. Back goes
    /// to the scene controller rather than the manager.
    /// </summary>
    static void Mission()
    {
        var (sphere, cam, ui) = Crane.Cameras();
        var canvas = Build.Canvas("Canvas").transform;
        var bar = TopBar(canvas, 2);
        var tokuten = Crane.Tokuten(canvas, ui);
        var capsules = Build.Obj<ItemCapsuleInitController>("Capsules").With("itemPrefab", Crane.Cached(ref Crane.capsule, Crane.Capsule));
        var catcher = Build.Obj<MissionArmMoveController>("Catcher");
        catcher.transform.position = Crane.Home;
        // Capsules serve directly as the claw's items folder, so no Dropped folder exists here.
        var claw = Crane.Claw<MissionArmCatchController>(catcher.transform, capsules.gameObject, tokuten);
        claw.With("lefthand", Crane.Hinged(Crane.Hand<MissionArmHandController>(claw, "LeftArm", "rotateZ", 60f)),
            "righthand", Crane.Hinged(Crane.Hand<MissionArmHandController>(claw, "RightArm", "rotateZ", -60f, "blJointMin", true)));
        catcher.With("catcher", catcher.gameObject, "armController", claw);
        var start = Crane.StartButton<MissionButtonController>(canvas);
        // The Machine object is created inline only to parent the two soft buttons.
        var move = Crane.MoveButton<MissionMoveButtonController>(canvas, catcher.gameObject, Build.Obj("Machine").transform);
        var manager = Build.Obj<MissionCatcherManager>("MissionCatcherManager").With("canvasStartBtn", start.gameObject, "canvasCatchBtn", move.gameObject,
            "itemGetEvent", Crane.Reveal(canvas, null));
        manager.cam = cam;
        manager.camSphere = sphere;
        var ctrl = Build.Obj<MissionSceneController>("MissionSceneController");
        // MissionManager shares the controller's GameObject.
        ctrl.gameObject.AddComponent<MissionManager>();
        Crane.Back(bar, ctrl.TappedBack);
    }
}

// The parts the three crane scenes share, and their item prefabs (built once per boot).
file static class Crane
{
    /// <summary>
    /// Slots for Cached. Each is null until its first use. ad holds the ad manager object and the
    /// others hold prefabs.
    /// </summary>
    public static GameObject box, jewel, score, coin, praise, ad, popup, ball, capsule;
    // The claw's resting place over the goal, at the start of both rails.
    public static readonly Vector3 Home = new Vector3(-1.1f, 1.4f, -1.64f);

    /// <summary>
    /// Builds through Build.Prefab only while the slot is null. Unity's == treats a destroyed
    /// object as null, so a destroyed slot is rebuilt on its next use.
    /// </summary>
    public static GameObject Cached(ref GameObject slot, Func<GameObject> make)
    {
        if (slot == null) slot = Build.Prefab(null, make);
        return slot;
    }

    static Material Mat(string path) => Resources.Load<Material>(path);

    /// <summary>
    /// Returns the camera sphere, the main camera and the UI camera, in that order.
    /// </summary>
    public static (GameObject, Camera, Camera) Cameras()
    {
        var sphere = Build.Obj("CamSphere");
        sphere.transform.position = new Vector3(0, 1, 0);
        var cam = Build.Camera("Main Camera", "MainCamera", Vector3.zero);
        cam.transform.SetParent(sphere.transform, false);
        // The main camera is the sphere's child, so it ends at world (0, 1.5, -5). The UI camera
        // stands alone at (0, 0, -10).
        cam.transform.localPosition = new Vector3(0, 0.5f, -5);
        return (sphere, cam, Build.Camera("UI Camera", "UICamera", new Vector3(0, 0, -10)));
    }

    /// <summary>
    /// Places the component's object, adds a trigger BoxCollider and returns the same component for
    /// chaining.
    /// </summary>
    public static T Trigger<T>(T c, Vector3 localPosition) where T : Component
    {
        c.transform.localPosition = localPosition;
        c.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        return c;
    }

    /// <summary>
    /// The hand is a child of the claw, and its parent field points to the hand's own GameObject.
    /// Further name and value pairs go through a second With.
    /// </summary>
    public static GameObject Hand<T>(Component claw, string name, params object[] fields) where T : Component
    {
        var hand = Build.Obj<T>(name, claw.transform);
        hand.With("parent", hand.gameObject).With(fields);
        return hand.gameObject;
    }

    /// <summary>
    /// Returns the same object, so the call can wrap Hand.
    /// </summary>
    public static GameObject Hinged(GameObject hand)
    {
        hand.AddComponent<HingeJoint>();
        return hand;
    }

    // The claw of the Catcher and Mission cranes (their catch controllers share the field names).
    public static T Claw<T>(Transform crane, GameObject itemsFolder, ArmTokutenCanvasController tokuten) where T : Component
    {
        // The claw is a trigger at the crane's origin. Its children ArmMsg, Catched, Center and
        // Particle are created under it.
        var claw = Trigger(Build.Obj<T>("Claw", crane), Vector3.zero);
        var t = claw.transform;
        var msg = Build.Obj<MeshRenderer>("ArmMsg", t);
        msg.material = Mat("Materials/arm_msg");
        // The message mesh starts hidden. Its materials are passed in the order good, then
        // perfect.
        msg.gameObject.SetActive(false);
        return claw.With("itemsFolder", itemsFolder, "catchedFolder", Build.Obj("Catched", t), "XZbaseObject", Build.Obj("Center", t),
            "armMsgObj", msg.gameObject, "armMsgMaterials", new[] { Mat("Materials/arm_good"), Mat("Materials/arm_perfect") },
            "armParticle", Build.Obj<ParticleSystem>("Particle", t), "armTokutenCanvas", tokuten, "perfectTextPrefav", Cached(ref praise, Praise).GetComponent<TextMeshPro>());
    }

    /// <summary>
    /// The score layer is a UI child of the canvas. It is handed the score and coin prefabs, a
    /// Coins parent and the UI camera, and it also serves as its own score parent.
    /// </summary>
    public static ArmTokutenCanvasController Tokuten(Transform canvas, Camera ui)
    {
        var c = Build.UI<ArmTokutenCanvasController>("Tokuten", canvas);
        return c.With("tokutenBasePrefav", Cached(ref score, ScoreText), "tokutenParent", c.gameObject, "coinBasePrefav", Cached(ref coin, Coin),
            "coinParent", Build.UI("Coins", c.transform), "uiCam", ui, "uiCanvas", canvas.GetComponent<Canvas>());
    }

    public static T StartButton<T>(Transform canvas) where T : Component
    {
        // imgOff reuses the sprite loaded here, so the off look shows at load.
        var image = Build.Image("StartButton", canvas, "Art/btn_start_off");
        var texts = Build.UI("Texts", image.transform);
        // Title and SubTitle sit under Texts, and SceneController later finds them by these names.
        Build.Text("Title", texts.transform);
        Build.Text("SubTitle", texts.transform);
        return image.gameObject.AddComponent<T>().With("imgOff", image.sprite, "imgOn", Resources.Load<Sprite>("Art/btn_start_on"), "texts", texts);
    }

    // The move button; the two-step cranes also get their cursor sprites and the machine's two soft buttons.
    public static T MoveButton<T>(Transform canvas, GameObject catcher, Transform machine) where T : Component
    {
        // Every move button gets on and off sprites, a cursor image and the catcher it moves.
        var image = Build.Image("MoveButton", canvas, "Art/btn_move_off");
        var c = image.gameObject.AddComponent<T>().With("imgOff", image.sprite, "imgOn", Resources.Load<Sprite>("Art/btn_move_on"),
            "buttonCursor", Build.Image("Cursor", image.transform).gameObject, "catcher", catcher);
        if (machine != null)
            c.With("imgCursorYoko", Resources.Load<Sprite>("Art/cursor_yoko"), "imgCursorTate", Resources.Load<Sprite>("Art/cursor_tate"),
                "catchBtn", new[] { Build.Obj("ButtonX", machine), Build.Obj("ButtonZ", machine) });
        return c;
    }

    // A joystick at `at`: its touch area, the background (200 wide) and the handle on it.
    public static T Stick<T>(Transform canvas, string name, Vector3 at) where T : Joystick
    {
        var stick = Build.UI<T>(name, canvas);
        stick.transform.position = at;
        // The background is 200 by 200, and the handle is created as its child.
        stick.background = Build.Image("Background", stick.transform).GetComponent<RectTransform>();
        stick.background.sizeDelta = new Vector2(200, 200);
        stick.handle = Build.Image("Handle", stick.background).GetComponent<RectTransform>();
        return stick;
    }

    /// <summary>
    /// start must come from StartButton and bar must have a Back child. Otherwise Find returns null
    /// and the following lookups fail.
    /// </summary>
    public static void SceneController(TopBarController bar, Component start)
    {
        var texts = start.transform.Find("Texts");
        Build.Obj<CatcherSceneController>("CatcherController", null, "CatcherController").With("backButton", bar.transform.Find("Back").gameObject,
            "buttonStartTitle", texts.Find("Title").GetComponent<Text>(), "buttonStartSubTitle", texts.Find("SubTitle").GetComponent<Text>(),
            "admobManager", Cached(ref ad, () => Build.Obj<GoogleRewardAdController>("AdMobManager", null, "AdMobManager").gameObject));
    }

    /// <summary>
    /// Replacing onClick drops any listeners the top bar set, so tapping back runs only the given
    /// action.
    /// </summary>
    public static void Back(TopBarController bar, UnityAction back)
    {
        var button = bar.transform.Find("Back").GetComponent<Button>();
        button.onClick = new Button.ButtonClickedEvent();
        button.onClick.AddListener(back);
    }

    // The prize reveal: its camera, the event capsule, the banners and the prize info panel with next and share.
    public static GameObject Reveal(Transform canvas, GameObject getItems)
    {
        var ev = Build.Obj<ItemGetEventController>("ItemGetEvent");
        var t = ev.transform;
        // The reveal is placed at (0, 10, 0). Its camera is a child at local (0, 0.5, -3), which
        // is world (0, 10.5, -3).
        t.position = new Vector3(0, 10, 0);
        var eventCam = Build.Camera("EventCamera", null, Vector3.zero);
        eventCam.transform.SetParent(t, false);
        eventCam.transform.localPosition = new Vector3(0, 0.5f, -3);
        // The event capsule is a box with no tag plus an Animator, 3 units above the reveal's
        // origin.
        var eventBox = Box("EventBox", null);
        eventBox.AddComponent<Animator>();
        eventBox.transform.SetParent(t, false);
        eventBox.transform.localPosition = new Vector3(-0.02f, 3, 0.27f);
        var info = Build.UI("PrizeInfo", canvas);
        var bg = Build.UI<CanvasGroup>("Bg", info.transform);
        var w = Build.UI("PrizeWaku", canvas).transform;
        // Next has an empty label. Its Text is handed over below as nextText.
        var next = Build.Button("Next", w, ev.TapNextPrize, "");
        Build.Button("Share", w, ev.sharePrize, "Share");
        // getItems may be null, as CatcherBall and Mission pass it. The Get banners can fade
        // through a CanvasGroup, while the Yatta banners cannot.
        ev.With("getItemsFolder", getItems, "myCameraObj", eventCam.gameObject, "eventTargetItems", new[] { eventBox },
            "parGet", Build.Obj<ParticleSystem>("ParGet", t), "imageGets", new[] { Banner("Get1", canvas, true), Banner("Get2", canvas, true) },
            "imageYatta", new[] { Banner("Yatta1", canvas, false), Banner("Yatta2", canvas, false) }, "uiPrizeInfo", info, "uiPrizeInfoBg", bg,
            "uiPrizeInfoWaku", w.gameObject, "uiPrizeInfoName", Build.Text("Name", w), "uiPrizeInfoCount", Build.Text("Count", w),
            "uiPrizeInfoCount2", Build.Text("Count2", w), "imageNew", Build.Image("New", w, "Art/new").gameObject, "nextText", next.GetComponentInChildren<Text>());
        // This gesture controller moves the reveal camera.
        Build.Obj<CameraMoveInputGesture>("GestureControll", null, "CatcherGestureControll").With("cameraTransform", eventCam.transform);
        return ev.gameObject;
    }

    static GameObject Banner(string name, Transform canvas, bool fades)
    {
        // The sprite path is the lower-cased name, so Get1 loads Art/get1.
        var image = Build.Image(name, canvas, "Art/" + name.ToLower());
        if (fades) image.gameObject.AddComponent<CanvasGroup>();
        image.gameObject.SetActive(false);
        return image.gameObject;
    }

    // A prize capsule: body and picture meshes, the ItemKind 0 the reveal reads, a collider for the claw and goal.
    public static GameObject Box(string name, string tag)
    {
        // The third argument of Build.Obj is the tag. The item box passes Item, while the reveal's
        // EventBox passes null.
        var box = Build.Obj<ItemBoxController>(name, null, tag);
        box.gameObject.AddComponent<ItemKind>();
        box.gameObject.AddComponent<BoxCollider>();
        box.myBody = Build.Obj<MeshRenderer>("Body", box.transform).gameObject;
        box.myImage = Build.Obj<MeshRenderer>("Image", box.transform).gameObject;
        // One body material is given, for the capsule body.
        box.matBodys = new[] { Mat("Materials/capsule_body") };
        return box.gameObject;
    }

    public static GameObject Capsule()
    {
        var capsule = Build.Obj<ItemCapsuleController>("Capsule", null, "Item");
        capsule.gameObject.AddComponent<BoxCollider>();
        capsule.myImage = Build.Obj<MeshRenderer>("Image", capsule.transform).gameObject;
        return capsule.gameObject;
    }

    public static GameObject Jewel()
    {
        var jewel = Build.Obj<ItemJewelController>("Jewel", null, "Jewel");
        jewel.gameObject.AddComponent<SphereCollider>();
        jewel.gameObject.AddComponent<MeshRenderer>().material = Mat("Materials/jewel");
        return jewel.gameObject;
    }

    public static GameObject Ball(string name)
    {
        // The ball's root component is its SphereCollider, with a Rigidbody and a material on the
        // same object.
        var ball = Build.Obj<SphereCollider>(name, null, "Item");
        ball.gameObject.AddComponent<Rigidbody>();
        ball.gameObject.AddComponent<MeshRenderer>().material = Mat("Materials/ball");
        return ball.gameObject;
    }

    static GameObject ScoreText()
    {
        // Built without a parent, so the score layer receives it only as a prefab.
        var text = Build.Text("ScoreText", null);
        text.gameObject.AddComponent<CanvasGroup>();
        text.gameObject.AddComponent<ParticleSystem>();
        return text.gameObject;
    }

    static GameObject Coin()
    {
        var image = Build.Image("Coin", null, "Art/coin");
        image.gameObject.AddComponent<CanvasGroup>();
        return image.gameObject;
    }

    // The Perfect/Good label over a caught prize.
    static GameObject Praise()
    {
        var label = Build.Obj<TextMeshPro>("Praise");
        label.gameObject.AddComponent<MeshRenderer>().material = Mat("Materials/praise");
        return label.gameObject;
    }

    public static GameObject Popup()
    {
        var text = Build.Text("Popup", null);
        text.gameObject.AddComponent<CanvasGroup>();
        // The popup carries a CanvasGroup and TextAddScoreController on its Text object.
        text.gameObject.AddComponent<TextAddScoreController>();
        return text.gameObject;
    }
}
