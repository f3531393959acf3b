// The Splash, Title and GameOver scenes, and the top bar (coins, settings, back, energy) other scenes share.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Splash puts its SplashSceneController on the canvas object itself and hands it the loading
    /// bar built under that same canvas, which here stays active.
    /// </summary>
    static void Splash()
    {
        Build.Camera("Main Camera", "MainCamera", new Vector3(0, 0, -10));
        var canvas = Build.Canvas("Canvas").transform;
        Build.Image("Logo", canvas, "Art/splash_logo");
        canvas.gameObject.AddComponent<SplashSceneController>().With("sliderUI", LoadingUI(canvas));
    }

    static void Title()
    {
        // Only the main camera is kept, because the tap-mark controller at the end takes it as
        // _camera.
        var camera = Build.Camera("Main Camera", "MainCamera", new Vector3(0, 0, -10));
        Build.Camera("UI Camera", "UICamera", new Vector3(0, 0, -10));
        var canvas = Build.Canvas("Canvas").transform;
        TopBar(canvas);
        var titleText = Build.Image("TitleText", canvas, "Art/title_logo").gameObject;
        // The view and its items come before the controller, so their Start runs before it hides them.
        var view = Build.UI<TitleTodaysItemView>("Todays", canvas);
        // The view always gets exactly three items, Item1 to Item3, parented to it and stored in
        // todaysItems in that order.
        var items = new TitleTodaysItem[3];
        for (int i = 0; i < 3; i++)
            items[i] = Build.Image("Item" + (i + 1), view.transform).gameObject.AddComponent<TitleTodaysItem>();
        view.With("todaysItems", items);
        var ctrl = Build.Obj<TitleSceneController>("TitleSceneController");
        // The last argument becomes typeButton on each button's TitleStartButtonController: 0 for
        // Start, 1 for List.
        var start = TitleButton("Start", canvas, ctrl, 0);
        var list = TitleButton("List", canvas, ctrl, 1);
        var gameCenter = Build.Button("GameCenter", canvas, ctrl.OnGamecenterButtonTapped).gameObject;
        var achievements = Build.Button("Achievements", canvas, ctrl.OnGamecenter2ButtonTapped).gameObject;
        gameCenter.SetActive(false);
        achievements.SetActive(false);
        Build.Button("Tweet", canvas, ctrl.TappedTweet);
        var loading = LoadingUI(canvas);
        loading.SetActive(false);
        // With finds each name among the fields of TitleSceneController and its base classes;
        // mixer is the static Scenes.Mixer, which is null unless RegisterWindows ran first.
        ctrl.With("titleText", titleText, "buttonStart", start, "buttonList", list,
            "buttonPrivacy", Build.Button("Privacy", canvas, ctrl.TappedPrivacy, "").gameObject,
            "btnGameCenter", gameCenter, "btnGameCenter2", achievements,
            "mascotTitle", Build.Text("MascotTitle", canvas), "mascotPrize", Build.Text("MascotPrize", canvas),
            "mascotRandom", Build.Text("MascotRandom", canvas), "sliderUI", loading, "mixer", Mixer, "todaysItemView", view);
        var tap = Build.Obj<TapMarkCreationController>("TapMark");
        tap.With("tapEffect", Build.Obj<ParticleSystem>("TapEffect", tap.transform), "_camera", camera);
    }

    static void GameOver()
    {
        Build.Camera("Main Camera", "MainCamera", new Vector3(0, 0, -10));
        Build.Text("GameOver", Build.Canvas("Canvas").transform, "GAME OVER");
    }

    // The shared top bar: sceneTag 0 shows the gear (Title), 1 the back button to Select's controller, 2 to Catcher's.
    public static TopBarController TopBar(Transform canvas, int sceneTag = 0)
    {
        var bar = Build.UI<TopBarController>("TopBar", canvas, "TopBar");
        var t = bar.transform;
        Build.Image("CoinIcon", t, "Art/coin");
        var share = Build.Button("Share", t, bar.tappedShareButton).gameObject;
        share.SetActive(false);
        // sceneTag goes into the bar's own field unchanged, and the coin text starts as six zeros.
        bar.With("buttonShare", share, "buttonSettings", Build.Button("Settings", t, bar.tappedSettnigButton).gameObject,
            "buttonBack", Build.Button("Back", t, bar.tappedBackButton).gameObject, "coinText", Build.Text("Coin", t, "000000"), "sceneTag", sceneTag);
        bar.gameObject.AddComponent<SetCanvasBounds>().With("canvas", canvas.GetComponent<RectTransform>(), "panel", t.GetComponent<RectTransform>());
        var ene = Build.UI<EneTimerUIController>("EneBar", t, "EneBar");
        var e = ene.transform;
        var timeView = Build.UI("Time", e);
        // eneImage and timeImage are assigned directly rather than through With; the loop fills
        // both four-slot arrays in step, Ene0 to Ene3 under the bar and Time0 to Time3 under the
        // Time view.
        ene.eneImage = new GameObject[4];
        ene.timeImage = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            ene.eneImage[i] = Build.Image("Ene" + i, e).gameObject;
            ene.timeImage[i] = Build.Image("Time" + i, timeView.transform).gameObject;
        }
        ene.eneBar = Build.Image("Fill", e);
        ene.With("eneTimeView", timeView, "eneTextView", Build.Text("Max", e).gameObject,
            "eneTitle", Build.Image("EneTitle", e), "atoTitle", Build.Image("AtoTitle", timeView.transform));
        return bar;
    }

    // The loading bar (a slider with three marks) that Splash, Title and Select hand to their controllers as sliderUI.
    public static GameObject LoadingUI(Transform canvas)
    {
        var slider = Build.UI<Slider>("Loading", canvas);
        var marks = new GameObject[3];
        for (int i = 0; i < 3; i++)
            marks[i] = Build.Image("Mark" + (i + 1), slider.transform, "Art/loading_mikan").gameObject;
        // The controller sits on the slider object, and the GameObject is returned so callers can
        // toggle it, as Title does to start it hidden.
        slider.gameObject.AddComponent<LoadingUIController>().With("mikans", marks, "loadingSlider", slider);
        return slider.gameObject;
    }

    static GameObject TitleButton(string name, Transform canvas, TitleSceneController ctrl, int type)
    {
        // Sprite paths come from the name: "Start" loads "Art/btn_Start_off" here and
        // "Art/btn_Start_on" below, and Resources.Load gives null if that on-sprite is missing.
        var image = Build.Image(name, canvas, "Art/btn_" + name + "_off");
        Build.Text("Text", image.transform);
        image.gameObject.AddComponent<TitleStartButtonController>().With("imgOff", image.sprite,
            "imgOn", Resources.Load<Sprite>("Art/btn_" + name + "_on"), "titleSceneController", ctrl, "typeButton", type);
        return image.gameObject;
    }
}

// Sets the serialized fields the editor would have set, private ones included.
static class Serialized
{
    /// <summary>
    /// Walks pairs two at a time as name then value, so ("sliderUI", x) sets the field sliderUI to
    /// x; it returns c so calls can chain after Build.UI and AddComponent.
    /// </summary>
    public static T With<T>(this T c, params object[] pairs)
    {
        for (int i = 0; i < pairs.Length; i += 2)
        {
            FieldInfo f = null;
            // GetField skips private fields declared on a base class, so the search climbs through
            // BaseType; if no class declares the name, t reaches null and the next GetField throws
            // NullReferenceException.
            for (var t = c.GetType(); f == null; t = t.BaseType)
                f = t.GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An odd count of arguments makes pairs[i + 1] throw IndexOutOfRangeException, and a
            // value of the wrong type makes SetValue throw ArgumentException.
            f.SetValue(c, pairs[i + 1]);
        }
        return c;
    }
}
