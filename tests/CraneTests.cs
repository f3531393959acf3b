// Tests of the crane machines: the Catcher round and its scoring, reveals, jewels, refresh and back; the ball and mission rounds; the joysticks.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CraneTests
{
    // A new user: the title pays 1000 coins, then the scene opens and its intro ends with the start button.
    static Game Open(string scene)
    {
        var game = new Game();
        game.Run("wait 3", "scene " + scene, "wait 4");
        return game;
    }

    static string Text(Game game, string path)
    {
        return game.Find(path).GetComponent<Text>().text;
    }

    static bool Shown(Game game, string path)
    {
        return game.Find(path).activeInHierarchy;
    }

    // Start, then both moves released at once: the claw goes down just off its resting place.
    static void StartAndDrop(Game game)
    {
        game.Run("tap Canvas/StartButton", "press Canvas/MoveButton", "release Canvas/MoveButton", "press Canvas/MoveButton", "release Canvas/MoveButton");
    }

    // Side move held 0.1 s and forward move 3.05 s put the claw over the first prize box (-1, 0.881).
    static readonly string[] OverFirstBox = { "tap Canvas/StartButton", "press Canvas/MoveButton", "wait 0.1", "release Canvas/MoveButton",
        "press Canvas/MoveButton", "wait 3.05", "release Canvas/MoveButton" };

    static bool Near(Vector2 a, Vector2 b)
    {
        // Vectors count as equal when they differ by less than 1e-4 in length, which absorbs float
        // rounding in the joystick maths.
        return (a - b).magnitude < 1e-4f;
    }

    [Fact]
    public void CatcherRoundCatchesCarriesRevealsAndEnds()
    {
        using var game = Open("Catcher");
        // The id is read before the round because the caught box is later found under
        // Items/Dropped, where this path no longer reaches it.
        int id = game.Find("Items/ItemBox(Clone)").GetComponent<ItemBoxController>().myDollNumber;
        game.Run(OverFirstBox);
        game.Run("wait 4", "enter Catcher/Claw Items/ItemBox(Clone)", "wait 3.5");
        // Open leaves 1000 coins, so 001500 is a net gain of 500, shown right after the grab and
        // before the box reaches the goal.
        Assert.Equal("001500", Text(game, "Canvas/TopBar/Coin"));
        game.Run("wait 4", "enter Machine/Goal Items/Dropped/ItemBox(Clone)", "wait 5");
        Assert.Equal(1, GameManager.instance.PrizeCurrentCountFromID(id));
        // The first catch of a prize sets its count to 1 and shows the New badge on the reveal
        // panel.
        Assert.Equal("1", Text(game, "Canvas/PrizeWaku/Count"));
        Assert.True(Shown(game, "Canvas/PrizeWaku/New"));
        // The start button stays hidden while the reveal is up, and it comes back only after Next
        // and a 3 s wait.
        Assert.False(Shown(game, "Canvas/StartButton"));
        game.Run("tap Canvas/PrizeWaku/Next", "wait 3");
        Assert.True(Shown(game, "Canvas/StartButton"));
        // The coins and the play count are also checked through PrefsManager, which shows they
        // were stored as well as displayed.
        Assert.Equal(1500, PrefsManager.Instance.CoinCount());
        Assert.Equal(1, PrefsManager.Instance.PlayCount());
        game.Run("tap Canvas/TopBar/Back", "wait 1");
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    // The scene opened with the object at PATH put under a parent placed and turned so, before its Start runs; then its intro.
    static Game UnderParent(string scene, string path, Vector3 position, float turn)
    {
        var game = new Game();
        game.Run("wait 3", "scene " + scene);
        var rig = new GameObject("Rig").transform;
        // The parent setter keeps the world pose, so the object first sits unchanged under the rig
        // at the origin; moving and turning the rig afterwards carries the object with it.
        game.Find(path).transform.parent = rig;
        rig.position = position;
        rig.rotation = Quaternion.Euler(0, turn, 0);
        game.Run("wait 4");
        return game;
    }

    [Fact]
    public void ClawUnderAnOffsetParentDropsFromAndReturnsToWhereItStarted()
    {
        // The rig lifts the Catcher by (0.5, 1, 0) with no turn, so any drop or return worked out
        // in world space instead of local space would miss home.
        using var game = UnderParent("Catcher", "Catcher", new Vector3(0.5f, 1, 0), 0);
        var catcher = game.Find("Rig/Catcher").transform;
        var home = catcher.position;
        StartAndDrop(game);
        game.Run("wait 3.5");
        // After 3.5 s the claw is 1.062 below its parented home, checked to two decimal places.
        Assert.Equal(home.y - 1.062f, catcher.position.y, 2);
        game.Run("wait 8.5");
        // After 8.5 s more the claw is back within 1e-3 of home; the failure message prints the
        // actual position.
        Assert.True((catcher.position - home).magnitude < 1e-3f, catcher.position.ToString());
    }

    [Theory]
    [InlineData(0.03f, 0.01f, "001500", "Perfect!")]
    [InlineData(0.05f, 0.01f, "001300", "Good!")]
    [InlineData(0.5f, 0.04f, "001300", "Good!")]
    [InlineData(0f, 0.06f, "001100", null)]
    public void GrabIsScoredByTheOffsetFromTheClawCentre(float dx, float dz, string coins, string praise)
    {
        using var game = Open("Catcher");
        StartAndDrop(game);
        // The box is set 1 below the claw centre, shifted by (dx, dz), so only the offset decides
        // the score.
        game.Find("Items/ItemBox(Clone)").transform.position = game.Find("Catcher/Claw/Center").transform.position + new Vector3(dx, -1, dz);
        game.Run("wait 4", "enter Catcher/Claw Items/ItemBox(Clone)", "wait 3.5");
        // From the 1000 coins Open leaves, the rows mean net gains of 500 for Perfect, 300 for
        // Good and 100 with no praise. The rows show that depth matters more than the sideways
        // offset: 0.5 across still earns Good at 0.04 deep, while 0.06 deep with nothing across
        // earns no praise.
        Assert.Equal(coins, Text(game, "Canvas/TopBar/Coin"));
        var label = game.Find("Catcher/Claw/Praise(Clone)");
        // An inactive praise label stands for no praise, which is why the last row expects null.
        Assert.Equal(praise, label.activeSelf ? label.GetComponent<TextMeshPro>().text : null);
    }

    [Fact]
    public void SwipeTurnsTheCameraSphereAndDismissesTheHintShownAfterTheSideMove()
    {
        using var game = Open("Catcher");
        // Only the side move is made here, then 1 s passes, so the hint is checked before the
        // forward move.
        game.Run("tap Canvas/StartButton", "press Canvas/MoveButton", "wait 0.1", "release Canvas/MoveButton", "wait 1");
        Assert.True(Shown(game, "Canvas/Gesture"));
        // The touch marker is partway through its slide, anywhere from 1 to 30 along x.
        Assert.InRange(game.Find("Canvas/Gesture/Touch").transform.localPosition.x, 1f, 30f);
        game.Run("drag CamSphere 100 0");
        // In this setup a 100-pixel horizontal drag turns the sphere to 30 degrees around y.
        Assert.Equal(30f, game.Find("CamSphere").transform.eulerAngles.y, 2);
        // The round is finished and a new one played through both moves; by then the hint object
        // has been destroyed, not just hidden.
        game.Run("press Canvas/MoveButton", "release Canvas/MoveButton", "wait 6", "tap Canvas/StartButton", "press Canvas/MoveButton", "release Canvas/MoveButton");
        Assert.Null(game.Find("Canvas/Gesture"));
    }

    [Fact]
    public void PrizeSlippingOutOnTheWayUpGoesBackWithTheDropSound()
    {
        using var game = Open("Catcher");
        StartAndDrop(game);
        // The box leaves the claw 4 s into the lift, after the claw has begun rising.
        game.Run("wait 4", "enter Catcher/Claw Items/ItemBox(Clone)", "wait 4", "exit Catcher/Claw Items/ItemBox(Clone)");
        // A box that slips out is moved under Items/Dropped, the same parent a delivered prize
        // gets.
        Assert.NotNull(game.Find("Items/Dropped/ItemBox(Clone)"));
        Assert.True(AppSound.instance.SE_DROP.isPlaying);
        game.Run("wait 6");
        Assert.True(Shown(game, "Canvas/StartButton"));
        // The slipped box still counts among the five items, so a miss does not use up a prize.
        Assert.Equal(5, game.Find("Items").GetComponent<ItemsInitController>().currentCount());
    }

    [Fact]
    public void SeveralCaughtAreRevealedOneAfterAnother()
    {
        using var game = Open("Catcher");
        StartAndDrop(game);
        var boxes = game.Find("Items").GetComponentsInChildren<ItemBoxController>().Take(2).ToList();
        game.Run("wait 4");
        // The host's path names the first of the same-named boxes only, so the second enters the claw directly.
        foreach (var box in boxes) game.Find("Catcher/Claw").SendMessage("OnTriggerEnter", box.GetComponent<Collider>());
        // Both dropped boxes are sent into the goal before the first reveal appears.
        game.Run("wait 8", "enter Machine/Goal Items/Dropped/ItemBox(Clone)", "enter Machine/Goal Items/Dropped/ItemBox(Clone)", "wait 5");
        foreach (var box in boxes)
        {
            var prize = GameManager.instance.dollDataList.prizeitems.Find(p => p.id == box.myDollNumber);
            // The reveal name is matched in the running language, Japanese or English, against the
            // end of the shown text.
            Assert.EndsWith(GameManager.instance.isJapanese() ? prize.name : prize.nameEn, Text(game, "Canvas/PrizeWaku/Name"));
            Assert.False(Shown(game, "Canvas/StartButton"));
            // Each Next is followed by 7 s, long enough for the next reveal to come up.
            game.Run("tap Canvas/PrizeWaku/Next", "wait 7");
        }
        Assert.True(Shown(game, "Canvas/StartButton"));
    }

    [Fact]
    public void JewelAtItsGoalPaysAndFreesItsSlot()
    {
        using var game = Open("Catcher");
        game.Run("tap Canvas/StartButton");
        var jewel = game.Find("Jewels/Jewel(Clone)");
        // Entering the jewel goal pays 100 at once (001000 to 001100), with no round being played.
        game.Run("enter Machine/JewelGoal Jewels/Jewel(Clone)");
        Assert.Equal("001100", Text(game, "Canvas/TopBar/Coin"));
        Assert.False(jewel.activeSelf);
        // Besides being hidden, the jewel's slot is marked empty through blExist, so a new jewel
        // can be placed there.
        Assert.False(jewel.GetComponent<ItemJewelController>().myStatus.blExist);
        // Points shown after the first text went back to the pool keep their own full time.
        game.Run("wait 2.5");
        game.Find("Canvas/Tokuten").GetComponent<ArmTokutenCanvasController>().ShowTokuten(300);
        game.Run("wait 1");
        // The show command returns the displayed text in quotes, so this finds a label reading
        // +300 that is still on screen 1 s after ShowTokuten.
        Assert.Contains("\"+300\"", game.Run("show Canvas/Tokuten"));
    }

    // Five rounds, each catching the next box; then the jewels are collected and the refresh dialog asks.
    static Game AllTaken()
    {
        var game = Open("Catcher");
        for (int i = 0; i < 5; i++) game.CatchAPrize();
        game.Run("wait 2");
        return game;
    }

    [Fact]
    public void AllPrizesTakenRefreshLaysOutNewOnes()
    {
        using var game = AllTaken();
        // By the time the dialog asks, every jewel has been collected and removed, not merely
        // hidden.
        Assert.Empty(game.Find("Jewels").GetComponentsInChildren<ItemJewelController>());
        // Five rounds plus the jewels take the stored total from 1000 to 2000.
        Assert.Equal(2000, PrefsManager.Instance.CoinCount());
        game.Run("tap SimpleDialog(Clone)/OK", "wait 4");
        // OK restocks the machine with five items and gives the start button back.
        Assert.Equal(5, game.Find("Items").GetComponent<ItemsInitController>().currentCount());
        Assert.True(Shown(game, "Canvas/StartButton"));
    }

    [Fact]
    public void AllPrizesTakenCancelGoesToTheTitle()
    {
        using var game = AllTaken();
        game.Run("tap SimpleDialog(Clone)/Cancel", "wait 1");
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BackKeyLeavesOnlyWhileTheBackButtonShows()
    {
        using var game = Open("Catcher");
        // The back key is handled only on Android, so the static platform is switched for this
        // test. The finally block sets it back so later tests in the same process are not
        // affected.
        Application.platform = RuntimePlatform.Android;
        try
        {
            StartAndDrop(game);
            // Escape during a round is ignored, and the scene stays Catcher.
            game.Run("key Escape down", "key Escape up", "wait 1");
            Assert.Equal("Catcher", SceneManager.GetActiveScene().name);
            // After 13 s the round is over and the back button shows, so the same key press now
            // leaves to the Title.
            game.Run("wait 13", "key Escape down", "key Escape up", "wait 1");
            Assert.Equal("Title", SceneManager.GetActiveScene().name);
        }
        finally
        {
            Application.platform = RuntimePlatform.LinuxPlayer;
        }
    }

    [Fact]
    public void BallRoundMovesLowersClosesDropsAndEnds()
    {
        using var game = Open("CatcherBall");
        var crane = game.Find("BallCrane").transform;
        var ball = game.Find("Balls/Ball1").transform;
        game.Run("tap Canvas/StartButton", "drag Canvas/Joystick 100 0", "wait 2", "release Canvas/Joystick");
        // A full right drag held 2 s carries the crane about 1 along x, roughly 0.5 per second,
        // with no drift in z.
        Assert.InRange(crane.position.x, 0.95f, 1.1f);
        Assert.Equal(0, crane.position.z, 4);
        // EnergyPoint reads 25 after the start tap and the joystick move.
        Assert.Equal(25, PrefsManager.Instance.EnergyPoint());
        game.Run("tap Canvas/MoveButton", "wait 2.5", "enter BallCrane/Claw Balls/Ball1", "enter BallCrane/Claw Balls/Ball2", "wait 6");
        // Balls taken in are re-parented under Claw/Catched, so they ride up with the crane.
        Assert.Equal(game.Find("BallCrane/Claw/Catched").transform, ball.parent);
        // After lowering and closing, the crane has risen back to a height of 1.5.
        Assert.Equal(1.5f, crane.position.y, 3);
        game.Run("tap Canvas/MoveButton");
        // The second tap lets go at once: both balls return to Balls with no wait.
        Assert.Equal(game.Find("Balls").transform, ball.parent);
        Assert.Equal(game.Find("Balls").transform, game.Find("Balls/Ball2").transform.parent);
        game.Run("wait 2");
        Assert.True(Shown(game, "Canvas/StartButton"));
        game.Run("tap Canvas/TopBar/Back", "wait 1");
        // The ball machine's back button leads to Select, not to the Title the Catcher uses.
        Assert.Equal("Select", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BallCraneUnderATurnedRaisedParentMovesAlongItsOwnAxesAndLowersFromItsHeight()
    {
        // Euler(0, 90, 0) turns local +x to world -z, and the rig raises the crane by 1.
        using var game = UnderParent("CatcherBall", "BallCrane", new Vector3(0, 1, 0), 90);
        var crane = game.Find("Rig/BallCrane").transform;
        game.Run("tap Canvas/StartButton", "drag Canvas/Joystick 100 0", "wait 1", "release Canvas/Joystick");
        Assert.Equal(0, crane.position.x, 3);
        // The same right drag, held 1 s, moves the crane about 0.5 along its own x, which shows up
        // here as z near -0.5 while world x stays 0.
        Assert.InRange(crane.position.z, -0.55f, -0.45f);
        game.Run("tap Canvas/MoveButton", "wait 2.5");
        // The crane starts at 1.5 + 1 = 2.5 in world y and, after 2.5 s of lowering, stands 1.097
        // lower, measured from its parented height.
        Assert.Equal(2.5f - 1.097f, crane.position.y, 3);
    }

    [Fact]
    public void MissionRoundPaysAThousandForAPerfectGrab()
    {
        using var game = Open("Mission");
        Assert.Equal(5, game.Find("Capsules").GetComponentsInChildren<ItemCapsuleController>().Length);
        game.Run(OverFirstBox);
        game.Run("wait 2");
        // Two seconds after the move the arms are opened to hinge limits of +60 and -60 degrees.
        Assert.Equal(60, game.Find("Catcher/Claw/LeftArm").GetComponent<HingeJoint>().limits.max, 3);
        Assert.Equal(-60, game.Find("Catcher/Claw/RightArm").GetComponent<HingeJoint>().limits.min, 3);
        game.Run("wait 2", "enter Catcher/Claw Capsules/Capsule(Clone)", "wait 3.5");
        // From 1000 to 002000 is a net gain of 1000, the amount this mission pays for a Perfect
        // grab.
        Assert.Equal("002000", Text(game, "Canvas/TopBar/Coin"));
        // A second capsule taken in on the way up is carried too, and both are let go at the goal.
        game.Run("enter Catcher/Claw \"Capsules/Capsule(Clone)#2\"", "wait 7");
        Assert.True(Shown(game, "Canvas/StartButton"));
        Assert.Equal(5, game.Find("Capsules").GetComponentsInChildren<ItemCapsuleController>().Length);
        // After the release every capsule is back under Capsules with no carrying component left
        // on it, and all five are still there.
        Assert.Empty(game.Find("Capsules").GetComponentsInChildren<CatchedItemMoveController>());
        game.Run("tap Canvas/TopBar/Back", "wait 1");
        Assert.Equal("Select", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MissionPrizeSlippingOutPlaysTheDropSound()
    {
        using var game = Open("Mission");
        StartAndDrop(game);
        game.Run("wait 4", "enter Catcher/Claw Capsules/Capsule(Clone)", "wait 4", "exit Catcher/Claw Capsules/Capsule(Clone)");
        Assert.True(AppSound.instance.SE_DROP.isPlaying);
        // After the capsule slips out, the arm is back in the WAITING state of Misson_ARM_SCENE.
        Assert.Equal(MissionArmMoveController.Misson_ARM_SCENE.WAITING, game.Find("Catcher").GetComponent<MissionArmMoveController>().arm_state);
    }

    [Fact]
    public void FixedJoystickClampsToTheRimAndRecentresOnRelease()
    {
        using var game = Open("CatcherBall");
        var stick = game.Find("Canvas/Joystick").GetComponent<FixedJoystick>();
        game.Run("drag Canvas/Joystick 50 0");
        // A 50-pixel drag gives input 0.5 and a handle offset of 50, so the handle moves 100
        // pixels per unit of input.
        Assert.True(Near(new Vector2(0.5f, 0), stick.inputVector));
        Assert.True(Near(new Vector2(50, 0), stick.handle.anchoredPosition));
        game.Run("drag Canvas/Joystick 300 400");
        // The drag (300, 400) is 500 long, so it is clamped to the unit vector (0.6, 0.8), and the
        // handle stops at the rim, (60, 80).
        Assert.True(Near(new Vector2(0.6f, 0.8f), stick.inputVector));
        Assert.True(Near(new Vector2(60, 80), stick.handle.anchoredPosition));
        game.Run("release Canvas/Joystick");
        Assert.True(Near(Vector2.zero, stick.inputVector));
        Assert.True(Near(Vector2.zero, stick.handle.anchoredPosition));
    }

    [Fact]
    public void FloatingJoystickShowsWhereTouchedAndHidesOnRelease()
    {
        using var game = Open("CatcherBall");
        var stick = game.Find("Canvas/FloatingJoystick").GetComponent<FloatingJoystick>();
        var player = game.Find("Player").transform;
        Assert.False(stick.background.gameObject.activeSelf);
        // PointerEventData is built directly and the handlers are called without the host's drag
        // command, so the press and drag positions are set exactly.
        stick.OnPointerDown(new PointerEventData(null) { position = new Vector2(400, 500) });
        stick.OnDrag(new PointerEventData(null) { position = new Vector2(400, 550) });
        Assert.True(stick.background.gameObject.activeSelf);
        // The background appears at the press point (400, 500), and moving 50 up gives input (0,
        // 0.5).
        Assert.True(Near(new Vector2(400, 500), stick.background.position));
        Assert.True(Near(new Vector2(0, 0.5f), stick.inputVector));
        game.Run("wait 1");
        // Input 0.5 forward moves the player about 1 along z in 1 s, checked to one decimal place.
        Assert.Equal(1, player.position.z, 1);
        player.rotation = Quaternion.Euler(0, 90, 0);
        game.Run("wait 1");
        // After a 90-degree turn the same input moves the player along +x, so input follows the
        // player's facing rather than the world axes.
        Assert.Equal(1, player.position.x, 1);
        stick.OnPointerUp(new PointerEventData(null));
        Assert.False(stick.background.gameObject.activeSelf);
        Assert.True(Near(Vector2.zero, stick.inputVector));
    }
}
