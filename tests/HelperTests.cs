// Tests of the helpers: game over, message window, spring hair, fade handle, persistent objects, tap mark, popups, hint, safe area, hinge arms, small helpers.
using System;
using System.IO;
using System.Linq;
using PronamaChan;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks assorted helpers by driving the host frame by frame. Open confirms the dialog the title
/// shows and loads a scene, and Drawn probes whether anything painted over GUI.color during one
/// frame. Each test then pokes one helper and asserts on transforms, UI, time scale, the error log
/// or the active scene. Screen.width and Console.Error are shared statics, so the tests that change
/// them put them back in finally blocks.
/// </summary>
public class HelperTests
{
    static Game Open(string scene)
    {
        var game = new Game();
        // The dialog's OK is tapped before the scene change, and 0.1 seconds let the new scene
        // start.
        game.Run("wait 3", "tap SelectDialog(Clone)/OK", "scene " + scene, "wait 0.1");
        return game;
    }

    static string Scene() => SceneManager.GetActiveScene().name;

    [Fact]
    public void SpringHairMessageWindowAndGameOverSlowMotion()
    {
        using var game = Open("Catcher");
        var model = UnityEngine.Object.FindObjectOfType<SpringManager>().transform;
        var tip = model.Find("Hair").GetComponent<SpringBone>().child;
        var head = model.Find("Head");
        Vector3 rest = tip.position - model.position;
        // Moving the body one unit right leaves the hair tip behind on the first frame, and it
        // must then swing back to its rest offset.
        model.position += Vector3.right;
        float nearest = float.MaxValue;
        for (int i = 0; i < 180; i++)
        {
            // Over 180 frames the tip's nearest approach to the head is kept, and it may not come
            // under 0.2, allowing 1e-4 of rounding; by the end the tip is within 1e-3 of its rest
            // offset.
            Player.Frame();
            nearest = Math.Min(nearest, (tip.position - head.position).magnitude);
            if (i == 0) Assert.True((tip.position - model.position - rest).magnitude > 0.1f);
        }
        Assert.True(nearest >= 0.2f - 1e-4f, "tip entered the head: " + nearest);
        Assert.True((tip.position - model.position - rest).magnitude < 1e-3f);

        bool ok = false;
        MessageCanvasController.Show("Notice", "Hello", new MessageCanvasOptions { okButtonDelegate = () => ok = true });
        Assert.Equal("Notice", game.Find("Message(Clone)/Title").GetComponent<Text>().text);
        Assert.Equal("Hello", game.Find("Message(Clone)/Message").GetComponent<Text>().text);
        game.Run("tap Message(Clone)/OK");
        Assert.True(ok);
        Assert.Null(game.Find("Message(Clone)"));

        // Game over slows time to 0.03 and changes the scene only between 7.5 and 7.8 seconds of
        // waiting, by which time the time scale is back to 1.
        GameManager.instance.ChangeScene(GameManager.GAME_SCENE.GAMEOVER);
        Assert.Equal(0.03f, Time.timeScale);
        game.Run("wait 7.5");
        Assert.Equal("Catcher", Scene());
        game.Run("wait 0.3");
        Assert.Equal("GameOver", Scene());
        Assert.Equal(1f, Time.timeScale);
    }

    static Color Drawn()
    {
        // Opaque red is set as a marker before the frame. Drawing in that frame that sets
        // GUI.color changes it, so red coming back means no overlay was painted.
        var none = new Color(1, 0, 0, 1);
        GUI.color = none;
        Player.Frame();
        return GUI.color;
    }

    [Fact]
    public void FadeHandleCoversTheScreenAndClearsItWhenDisposed()
    {
        using var game = new Game();
        game.Run("wait 3");
        // A 0.5-second fade to white is part way at 0.2 seconds, and once done the white stays
        // drawn even across a scene change.
        var handle = new FadeHandle(Color.white, 0.5f);
        game.Run("wait 0.2");
        Assert.InRange(Drawn().a, 0.3f, 0.7f);
        game.Run("wait 0.5", "scene Select", "wait 0.5");
        Assert.Equal(Color.white, Drawn());
        // Disposing fades back out over the same time, after which the red marker returns because
        // nothing is drawn.
        handle.Dispose();
        game.Run("wait 0.2");
        Assert.InRange(Drawn().a, 0.3f, 0.7f);
        game.Run("wait 0.5");
        Assert.Equal(new Color(1, 0, 0, 1), Drawn());
        // Disposed before its fade-out ends, the handle still fades in over the whole time.
        handle = new FadeHandle(Color.white, 0.5f);
        game.Run("wait 0.2");
        handle.Dispose();
        game.Run("wait 0.35");
        Assert.InRange(Drawn().a, 0.2f, 0.45f);
    }

    [Fact]
    public void GameDefinesStaysOneCopyAndDontDestroyMeKeepsItsObject()
    {
        using var game = new Game();
        var defines = GameDefines.instance;
        // Kept carries DontDestroyMe and Gone does not, so after three scene changes only Kept
        // remains.
        Build.Obj("Kept").AddComponent<DontDestroyMe>();
        Build.Obj("Gone");
        game.Run("wait 3", "scene Catcher", "scene Select", "scene Title", "wait 0.1");
        Assert.NotNull(game.Find("Kept"));
        Assert.Null(game.Find("Gone"));
        // The GameDefines captured at start stays the only instance, with its children in this
        // order, and no second GameManager appears.
        Assert.Same(defines, UnityEngine.Object.FindObjectsOfType(typeof(GameDefines)).Single());
        Assert.Equal(new[] { "GameManager", "SoundManager", "AppSound" }, defines.transform.Cast<Transform>().Select(t => t.name));
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GameManager)));
    }

    [Fact]
    public void TapMarkFollowsTheTouch()
    {
        using var game = new Game();
        game.Run("wait 3");
        var effect = game.Find("TapMark/TapEffect").transform;
        // Each point is pressed on one frame and released on the next. The screen centre must
        // place the effect at the world origin, and the corner must place it at the given point,
        // within 1e-3.
        foreach (var (screen, world) in new[] { (new Vector3(320, 568), Vector3.zero), (new Vector3(640, 1136), new Vector3(10 * 0.57735f * 640 / 1136, 5.7735f, 0)) })
        {
            Input.SetMouse(true, screen);
            Player.Frame();
            Input.SetMouse(false, screen);
            Player.Frame();
            Assert.True((effect.position - world).magnitude < 1e-3f, effect.position.ToString());
        }
    }

    [Fact]
    public void ScorePopupGrowsRisesFadesAndGoes()
    {
        using var game = Open("Catcher");
        // At 1.25 seconds the popup is stretched, wider than 1 and flatter than 1. By 1.75 it is
        // back to unit scale, has risen and is partly faded, and by 2.05 it is destroyed.
        game.Find("Gui").GetComponent<GuiController>().AddTextPopup(new Vector3(0, 1, 0), "+100");
        var popup = game.Find("Canvas/Texts/Popup(Clone)").transform;
        Assert.Equal("+100", popup.GetComponent<Text>().text);
        float y = popup.localPosition.y;
        game.Run("wait 1.25");
        Assert.InRange(popup.localScale.x, 1.01f, 1.99f);
        Assert.InRange(popup.localScale.y, 0.01f, 0.99f);
        game.Run("wait 0.5");
        Assert.Equal(Vector3.one, popup.localScale);
        Assert.True(popup.localPosition.y > y);
        Assert.InRange(popup.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
        game.Run("wait 0.3");
        Assert.Null(game.Find("Canvas/Texts/Popup(Clone)"));
    }

    [Fact]
    public void CatcherHintFadesInAndOutAndHingeArmsOpenAndClose()
    {
        using var game = Open("Catcher");
        var hint = game.Find("Canvas/Gesture").GetComponent<CanvasGroup>();
        // The first press and release of the move button starts the hint fading in. It is full by
        // 3.5 seconds and hidden again by 5.1.
        game.Run("wait 4", "tap Canvas/StartButton", "press Canvas/MoveButton", "release Canvas/MoveButton", "wait 0.5");
        Assert.InRange(hint.alpha, 0.01f, 0.99f);
        game.Run("wait 3");
        Assert.Equal(1f, hint.alpha);
        game.Run("wait 1.6");
        Assert.Equal(0f, hint.alpha);
        var left = game.Find("Catcher/Claw/LeftArm").transform;
        var right = game.Find("Catcher/Claw/RightArm").GetComponent<HingeJoint>();
        // The next press and release opens the arms 2.1 seconds later: the left arm's angle
        // reaches 60 and the right hinge's lower limit -60, and both return to 0 within 3 more
        // seconds.
        game.Run("press Canvas/MoveButton", "release Canvas/MoveButton", "wait 2.1");
        Assert.Equal(60f, left.localEulerAngles.z, 3);
        Assert.Equal(-60f, right.limits.min, 3);
        game.Run("wait 3");
        Assert.Equal(0f, left.localEulerAngles.z, 3);
        Assert.Equal(0f, right.limits.min, 3);
    }

    [Fact]
    public void SafeAreaAnchorsThePanelToTheScreenWhenItChanges()
    {
        using var game = new Game();
        game.Run("wait 3");
        var panel = (RectTransform)game.Find("Canvas/TopBar").transform;
        Assert.Equal((Vector2.zero, new Vector2(1, 1)), (panel.anchorMin, panel.anchorMax));
        // Anchors moved by hand stay put while the screen is unchanged, so the panel is
        // re-anchored only when the screen changes.
        panel.anchorMin = new Vector2(0.2f, 0.2f);
        game.Run("wait 0.1");
        Assert.Equal(new Vector2(0.2f, 0.2f), panel.anchorMin);
        try
        {
            Screen.width = 750;
            game.Run("wait 0.1");
            Assert.Equal((Vector2.zero, new Vector2(1, 1)), (panel.anchorMin, panel.anchorMax));
        }
        finally
        {
            Screen.width = 640;
        }
    }

    [Fact]
    public void BallOnSpaceGoldTrailLogBeamIconsAndTweenCallbacks()
    {
        using var game = Open("CatcherBall");
        // Each key-down makes one ball, so down, up, down gives two active balls.
        game.Run("key space down", "key space up", "key space down");
        Assert.Equal(2, Player.RootObjects().Count(g => g.name == "Ball(Clone)" && g.activeSelf));

        var log = new StringWriter();
        var err = Console.Error;
        // Console.Error is swapped for a StringWriter to catch what is logged after the coin icon
        // moves and one frame runs.
        Console.SetError(log);
        try
        {
            game.Run("scene Catcher");
            game.Find("Canvas/TopBar/CoinIcon").transform.position = new Vector3(12, 34, 0);
            Player.Frame();
        }
        finally
        {
            Console.SetError(err);
        }
        Assert.Contains("State x: 12y: 34", log.ToString());

        // Keys 0 and 13 both resolve to the same icon, while 1 gives the star and 12 the burst.
        Assert.Equal(new[] { "beamico_star", "beamico_burst", "beamico_syoki", "beamico_syoki" },
            new[] { 1, 12, 0, 13 }.Select(k => ImagesCommon.BeamIconImage(k).name.Split('/').Last()));

        var handler = Build.Obj<iTweenEventHandler>("Tweened");
        Vector2 moved = Vector2.zero;
        bool done = false;
        handler.OnUpdateMoveDelegate = v => moved = v;
        handler.OnCompleteDelegate = () => done = true;
        // SendMessage reaches the handler by method name, and the handler passes the vector and
        // the completion on to the delegates set just before.
        handler.gameObject.SendMessage("OnUpdateMove", new Vector2(3, 4));
        handler.gameObject.SendMessage("OnComplete");
        Assert.Equal(new Vector2(3, 4), moved);
        Assert.True(done);
    }
}
