// Tests of boot and the title bonuses, the title menu, the settings window, and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
    // A game past its first run, on the title with the first-run dialog closed and Game Center declined.
    static Game Title()
    {
        var game = new Game();
        // Taps OK on the first-run bonus dialog, then Cancel on the Game Center question stacked
        // after it. Every test built on this starts with 1000 coins and Game Center declined.
        game.Run("wait 3", "tap SelectDialog(Clone)/OK", "tap SelectDialog(Clone)/Cancel");
        return game;
    }

    static void Relaunch(Game game)
    {
        // Restart alone does not reach the title. The three-second wait lets boot finish and any
        // launch dialogs appear before the caller asserts.
        game.Restart();
        game.Run("wait 3");
    }

    static string Text(Game game, string path) => game.Find(path).GetComponent<Text>().text;
    /// <summary>
    /// Looks strings up in whatever language is active when called, so expected text follows any
    /// language switch made earlier in the test.
    /// </summary>
    static string L(string key) => GameManager.instance.LocalizedString(key);
    /// <summary>
    /// Reads the sprite names of the three "today's" mascot images. Tests compare them with
    /// ResourcePath.ItemImagePath(0, id) for the expected ids, in order.
    /// </summary>
    static string[] Mascots(Game game) => Enumerable.Range(1, 3).Select(i => game.Find("Canvas/Todays/Item" + i).GetComponent<Image>().sprite.name).ToArray();
    /// <summary>
    /// Returns NaN when the mixer has no such parameter, so a missing volume fails the float
    /// comparisons instead of matching a default.
    /// </summary>
    static float MasterVolume() => Scenes.Mixer.GetFloat("MasterVolume", out var db) ? db : float.NaN;

    [Fact]
    public void BootShowsTitleWithFirstRunBonus()
    {
        using var game = new Game();
        game.Run("wait 3");
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
        // The coin label is zero-padded to six digits, so a balance of 1000 shows as 001000.
        Assert.Equal("001000", Text(game, "Canvas/TopBar/Coin"));
        Assert.Equal(1000, PrefsManager.Instance.CoinCount());
        Assert.Equal(L("FIRST_Msg_Title"), Text(game, "SelectDialog(Clone)/Title"));
        Assert.Contains("1000", Text(game, "SelectDialog(Clone)/Message"));
        // Only the first three saved ids are shown. They must match the images in order and be
        // distinct.
        var ids = PrefsManager.Instance.MascotTodaysItems().Take(3).Select(int.Parse).ToArray();
        Assert.Equal(ids.Select(id => ResourcePath.ItemImagePath(0, id)), Mascots(game));
        Assert.Equal(3, ids.Distinct().Count());
    }

    [Fact]
    public void StartShowsLoadingBarThenCatcher()
    {
        using var game = Title();
        game.Run("tap Canvas/Start");
        // The loading bar is checked at once after the tap, before the two-second wait lets the
        // Catcher scene load.
        Assert.True(game.Find("Canvas/Loading").activeSelf);
        game.Run("wait 2");
        Assert.Equal("Catcher", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ListOpensPrizeCollection()
    {
        using var game = Title();
        game.Run("tap Canvas/List", "wait 0.1");
        Assert.Equal("MascotPrizeList", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsSwitchesLanguageAndRelabelsTitleOnClose()
    {
        using var game = Title();
        game.Run("tap Canvas/TopBar/Settings", "tap Sonota(Clone)/Japanese");
        Assert.Equal(GameManager.instance.localizedStrings["Info_Title"], Text(game, "Sonota(Clone)/Title"));
        // The Game Center label reads off in Japanese because Title() declined the sign-in.
        Assert.Equal("オフ", Text(game, "Sonota(Clone)/GameCenter/Text"));
        game.Run("tap Sonota(Clone)/English");
        Assert.Equal(GameManager.instance.localizedStringsEn["Info_Title"], Text(game, "Sonota(Clone)/Title"));
        Assert.Equal(GameManager.instance.localizedStringsEn["Info_Close"], Text(game, "Sonota(Clone)/Close/Text"));
        Assert.Equal("OFF", Text(game, "Sonota(Clone)/GameCenter/Text"));
        game.Run("tap Sonota(Clone)/Close");
        Assert.Null(game.Find("Sonota(Clone)"));
        // After choosing English, Localize() reports false. The start button text is checked only
        // after Close.
        Assert.False(PrefsManager.Instance.Localize());
        Assert.Equal(GameManager.instance.localizedStringsEn["MascotStart"], Text(game, "Canvas/Start/Text"));
    }

    [Fact]
    public void LicenceWindowAndLinkDialogs()
    {
        using var game = Title();
        // OK on the link dialog is what opens the site and sets Application.LastURL.
        game.Run("tap Canvas/TopBar/Settings", "tap Sonota(Clone)/QueryChan", "tap SelectDialog(Clone)/OK");
        Assert.Equal("http://www.query-chan.com", Application.LastURL);
        game.Run("tap Sonota(Clone)/ThisApp");
        // Choosing the app entry closes the settings window and opens the licence window in its
        // place.
        Assert.Null(game.Find("Sonota(Clone)"));
        Assert.Equal(L("Info_LicenseTitle"), Text(game, "License(Clone)/Title"));
        game.Run("tap License(Clone)/QueryChan", "tap SelectDialog(Clone)/Cancel", "tap License(Clone)/Review", "tap License(Clone)/Download");
        // LastURL still holds the link from the settings window, so Cancel, Review and Download
        // opened nothing.
        Assert.Equal("http://www.query-chan.com", Application.LastURL);
        game.Run("tap License(Clone)/QueryChan", "tap SelectDialog(Clone)/OK", "tap License(Clone)/Close");
        // The expected link differs from the first one, so it is the last link opened by the OK or
        // Close taps.
        Assert.Equal("https://mascot-apps-contest.azurewebsites.net", Application.LastURL);
        Assert.Null(game.Find("License(Clone)"));
    }

    [Fact]
    public void SameDayRelaunchPaysNothingAndRestoresMascots()
    {
        using var game = Title();
        var shown = Mascots(game);
        Relaunch(game);
        // A relaunch on the same day shows no dialog and pays nothing, so the balance stays at
        // 1000.
        Assert.Null(game.Find("SelectDialog(Clone)"));
        Assert.Equal("001000", Text(game, "Canvas/TopBar/Coin"));
        Assert.Equal(shown, Mascots(game));
    }

    [Fact]
    public void NewDayPays100AndDrawsNewMascots()
    {
        using var game = Title();
        // Moving the stored run day into the past makes the next launch count as a new day.
        PlayerPrefs.SetString("RunDay", "20000101");
        // These ids are not prize ids, so passing the check below proves a fresh draw replaced
        // them.
        PrefsManager.Instance.saveMascotTodaysItems(new[] { -1, -2, -3 });
        Relaunch(game);
        Assert.Equal(L("DAY_Msg_Title"), Text(game, "SelectDialog(Clone)/Title"));
        // 1000 from the first run plus the 100 daily bonus gives 1100.
        Assert.Equal("001100", Text(game, "Canvas/TopBar/Coin"));
        Assert.Equal(1100, PrefsManager.Instance.CoinCount());
        var ids = PrefsManager.Instance.MascotTodaysItems().Take(3).Select(int.Parse).ToArray();
        Assert.All(ids, id => Assert.Contains(GameManager.instance.dollDataList.prizeitems, p => p.id == id));
        Assert.Equal(ids.Select(id => ResourcePath.ItemImagePath(0, id)), Mascots(game));
    }

    [Fact]
    public void NewVersionPays500Once()
    {
        using var game = Title();
        var version = Application.version;
        // Any version string that differs from the stored one triggers the update bonus. It is
        // restored in finally so later tests see the real version.
        Application.version = version + ".1";
        try
        {
            Relaunch(game);
            // The new version is stored at launch, so the stored and running versions match again.
            Assert.Equal(version + ".1", PrefsManager.Instance.GameVersion());
        }
        finally
        {
            Application.version = version;
        }
        // Exactly one dialog appears: the update bonus, not a new-day bonus as well.
        Assert.Single(Player.RootObjects(), g => g.name == "SelectDialog(Clone)");
        Assert.Equal(L("BONUS_Upd_Title"), Text(game, "SelectDialog(Clone)/Title"));
        // 1000 plus the 500 update bonus gives 1500.
        Assert.Equal(1500, PrefsManager.Instance.CoinCount());
    }

    [Fact]
    public void UrawazaFileOverridesOnlyWithThreeDistinctKnownIds()
    {
        using var game = Title();
        var shown = Mascots(game);
        // Picks three ids not already shown, so an applied override changes every image.
        var ids = GameManager.instance.dollDataList.prizeitems.Select(p => p.id).Where(id => !shown.Contains(ResourcePath.ItemImagePath(0, id))).Take(3).ToArray();
        var file = Path.Combine(game.Dir, "urawaza.txt");
        var dataPath = Application.dataPath;
        // Points dataPath at the game's directory so boot finds urawaza.txt there.
        Application.dataPath = game.Dir;
        try
        {
            // A file with a repeated id is ignored, so the mascots stay as they were.
            File.WriteAllLines(file, new[] { ids[0], ids[1], ids[1] }.Select(i => i.ToString()));
            Relaunch(game);
            Assert.Equal(shown, Mascots(game));
            // Three distinct known ids replace the draw, and the images follow the file's order.
            File.WriteAllLines(file, ids.Select(i => i.ToString()));
            Relaunch(game);
            Assert.Equal(ids.Select(id => ResourcePath.ItemImagePath(0, id)), Mascots(game));
        }
        finally
        {
            Application.dataPath = dataPath;
        }
    }

    [Fact]
    public void NonJapaneseSystemSwitchesToEnglishOnFirstLaunch()
    {
        var language = Application.systemLanguage;
        using var game = new Game();
        // Set after constructing the game but before the wait, so the boot that runs during the
        // wait sees English.
        Application.systemLanguage = SystemLanguage.English;
        try
        {
            game.Run("wait 3");
        }
        finally
        {
            Application.systemLanguage = language;
        }
        Assert.False(PrefsManager.Instance.Localize());
        Assert.Equal(GameManager.instance.localizedStringsEn["MascotStart"], Text(game, "Canvas/Start/Text"));
    }

    [Fact]
    public void PrivacyOpensPolicyOnlyOnOk()
    {
        using var game = Title();
        game.Run("tap Canvas/Privacy", "tap SimpleDialog(Clone)/Cancel");
        // A fresh game has opened no URL, so null shows Cancel opened nothing.
        Assert.Null(Application.LastURL);
        game.Run("tap Canvas/Privacy", "tap SimpleDialog(Clone)/OK");
        Assert.Equal("http://publisher.example/ios/mascot2018/policy-jp.html", Application.LastURL);
    }

    [Fact]
    public void TweetOpensIntentWithEscapedText()
    {
        using var game = Title();
        game.Run("tap Canvas/Tweet");
        const string intent = "https://twitter.com/intent/tweet?text=";
        Assert.StartsWith(intent, Application.LastURL);
        var query = Application.LastURL.Substring(intent.Length);
        // Spaces and # must be escaped, or the tag would be cut off as a URL fragment.
        Assert.DoesNotContain(" ", query);
        Assert.DoesNotContain("#", query);
        // Treats + as a space before unescaping. The decoded text must be the title, the tag, a
        // space and the app link.
        Assert.Equal(L("Share_Title") + L("Share_Tag") + " https://apps.example/applinks/mascot2020.html", Uri.UnescapeDataString(query.Replace("+", " ")));
    }

    [Fact]
    public void FirstRunAsksForGameCenterOnceAndLaterLaunchesFollowTheAnswer()
    {
        using var game = new Game();
        game.Run("wait 3");
        // Both launch dialogs are root objects at once, the first-run bonus first and the Game
        // Center question second.
        var dialogs = Player.RootObjects().Where(g => g.name == "SelectDialog(Clone)").Select(g => g.transform.Find("Title").GetComponent<Text>().text);
        Assert.Equal(new[] { L("FIRST_Msg_Title"), L("GC_Msg_Title") }, dialogs);
        // The first OK accepts the bonus and the second accepts Game Center, which shows both Game
        // Center buttons.
        game.Run("tap SelectDialog(Clone)/OK", "tap SelectDialog(Clone)/OK");
        Assert.True(game.Find("Canvas/GameCenter").activeSelf);
        Assert.True(game.Find("Canvas/Achievements").activeSelf);
        Relaunch(game);
        // The answer is remembered, so later launches ask nothing and keep the buttons visible.
        Assert.Null(game.Find("SelectDialog(Clone)"));
        Assert.True(game.Find("Canvas/GameCenter").activeSelf);
        Assert.True(game.Find("Canvas/Achievements").activeSelf);
    }

    [Fact]
    public void GameCenterSignsInReportsTheCatchAndShowsTheBoards()
    {
        using var game = Title();
        var log = new StringWriter();
        var stderr = Console.Error;
        // The sign-in and report results are written to standard error, so capturing it lets the
        // test read them.
        Console.SetError(log);
        try
        {
            game.Run("tap Canvas/TopBar/Settings", "tap Sonota(Clone)/GameCenter", "tap Sonota(Clone)/Close");
            Assert.Contains("Authenticated", log.ToString());
            Assert.True(game.Find("Canvas/GameCenter").activeSelf);
            Assert.True(game.Find("Canvas/Achievements").activeSelf);
            game.Run("scene Catcher", "wait 4");
            game.CatchAPrize();
            game.Run("tap Canvas/TopBar/Back", "wait 1");
            // Clearing the log here leaves only the output of the two button taps for the checks
            // below.
            log.GetStringBuilder().Clear();
            game.Run("tap Canvas/GameCenter", "tap Canvas/Achievements");
        }
        finally
        {
            Console.SetError(stderr);
        }
        // One caught prize reports a high score of 1.
        Assert.Matches(@"Leaderboards:\s+\S+\.highscore: 1\s+", log.ToString());
        // The achievement for the first catch is reported at 100.
        Assert.Matches(@"Achievements:\s+\S+\.achive_first: 100\s*$", log.ToString());
    }

    [Fact]
    public void BgmSliderDraggedIsSavedOnCloseAndAppliedToMixer()
    {
        using var game = Title();
        // Dragging the handle 150 units left moves the slider to 0.5.
        game.Run("tap Canvas/TopBar/Settings", "drag Sonota(Clone)/Bgm -150 0");
        Assert.Equal(0.5f, game.Find("Sonota(Clone)/Bgm").GetComponent<Slider>().value, 3);
        // The mixer already reads -20 dB while the window is open, before anything is saved.
        Assert.Equal(-20f, MasterVolume(), 3);
        game.Run("tap Sonota(Clone)/Close");
        // The slider value reaches prefs only when the window closes.
        Assert.Equal(0.5f, PrefsManager.Instance.SoundBgm());
        Relaunch(game);
        // At launch the saved value is applied to the mixer again, giving the same -20 dB.
        Assert.Equal(-20f, MasterVolume(), 3);
    }
}
