// Tests of the prize screens and prize counts: collection, browser, all-prize grid, saving the counts.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Seeds saved prize counts as csv and restarts so that the launch reads them. The tests then walk
/// the collection list, the series browser and the all-prize grid, checking titles, owned counts,
/// completion rates, shared text and the pages opened. Shared decodes the text of the tweet page
/// recorded in Application.LastURL. Rates count owned kinds against a base list of 20 prizes.
/// </summary>
public class PrizeTests
{
    // A game in Japanese whose saved counts are csv ("seriesNo,kind,id,count" lines), as the next launch reads them.
    static Game WithCounts(string csv)
    {
        var game = new Game();
        PlayerPrefs.SetInt("LocalizeChecked", 1);
        PlayerPrefs.SetString("PrizeCount", csv);
        // Restart is needed because the counts are read at launch.
        game.Restart();
        return game;
    }

    static Transform[] Cells(Game game, string content)
    {
        return game.Find(content).transform.Cast<Transform>().ToArray();
    }

    // The text of the last tweet page opened.
    static string Shared()
    {
        Assert.StartsWith("https://twitter.com/intent/tweet?text=", Application.LastURL);
        // The 38 characters cut are the asserted prefix, and plus signs stand for spaces in the
        // query, so they are turned back before unescaping.
        return Uri.UnescapeDataString(Application.LastURL.Substring(38).Replace('+', ' '));
    }

    static string Text(Transform t, string path)
    {
        return t.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void CollectionListsPrizesAndOpensTheDetail()
    {
        // One line, id 3 owned twice, so the first cell is prize C with a count of 2.
        using var game = WithCounts("0,0,3,2\n");
        game.Run("scene MascotPrizeList", "wait 1");
        var first = Cells(game, "Canvas/TopView/Content")[0];
        Assert.Equal("ノーマル マスコットC", Text(first, "Title"));
        Assert.Equal("所持数 : 2個", Text(first, "SubTitle"));
        var shown = game.Run("tap Canvas/TopView/Content/Cell(Clone)", "wait 1", "show");
        Assert.Contains("Title \"景品の詳細\"", shown);
        Assert.Contains("Company \"サンプル玩具\"", shown);
        Assert.Contains("Title \"マスコットシリーズ\"", shown);
        // The detail view loads one prize model and turns the particle effect on.
        Assert.Single(game.Find("Prizes").transform.Cast<Transform>());
        Assert.True(game.Find("Particle").activeSelf);
        game.Run("tap Canvas/ItemView/Content/SeriesCell/Web");
        Assert.Equal("https://example.com/mascot-series", Application.LastURL);
        game.Run("tap Canvas/ItemView/ShareCount", "wait 0.1");
        Assert.StartsWith("ノーマル マスコットC 所持数 : 2個 #", Shared());
        game.Run("tap Canvas/Back", "wait 1");
        Assert.Equal("Title", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CollectionOrdersPrizesByOwnedCount()
    {
        // Ids 5, 9 and 12, owned 1, 4 and 2 times, are listed by count as 4, 2, 1, followed by the
        // unowned prizes at 0, in 20 cells in all.
        using var game = WithCounts("0,0,5,1\n0,0,9,4\n0,0,12,2\n");
        game.Run("scene MascotPrizeList", "wait 1");
        var counts = Cells(game, "Canvas/TopView/Content").Select(c => Text(c, "SubTitle")).ToArray();
        Assert.Equal(20, counts.Length);
        Assert.Equal(new[] { "所持数 : 4個", "所持数 : 2個", "所持数 : 1個", "所持数 : 0個" }, counts.Take(4));
    }

    [Fact]
    public void CompletionSubtitleAndItsShareCountOwnedKindsAndTotal()
    {
        using var game = WithCounts("0,0,1,3\n0,0,2,1\n0,0,3,2\n");
        var shown = game.Run("scene MascotPrizeList", "wait 1", "show Canvas/Navigation");
        // Three kinds owned out of 20 give 15.00 %, and 3 + 1 + 2 gives a total of 6. The shared
        // text carries the rate only.
        Assert.Contains("SubTitle \"コンプ率 15.00 % (3/ 20) 累計 6 個\"", shown);
        game.Run("tap Canvas/TopView/ShareComp", "wait 0.1");
        Assert.StartsWith("コンプ率 15.00 % ! #", Shared());
    }

    [Fact]
    public void BrowserShowsSeriesSetsAndOwnedItems()
    {
        using var game = WithCounts("0,0,1,2\n");
        var shown = game.Run("scene Prize", "wait 1", "show Canvas/TopView");
        Assert.Contains("SubTitle \"全 20 種類\"", shown);
        game.Run("tap Canvas/TopView/Content/SeriesCell(Clone)", "wait 0.1");
        var sets = Cells(game, "Canvas/ListView/Content");
        // The series has 7 sets. In the first set, the owned item is drawn at full alpha and an
        // unowned one at 0.7.
        Assert.Equal(7, sets.Length);
        Assert.Equal("セット1", Text(sets[0], "Title"));
        Assert.Equal(1f, sets[0].Find("Item0/Image").GetComponent<Image>().color.a);
        Assert.Equal(0.7f, sets[0].Find("Item1/Image").GetComponent<Image>().color.a);
        shown = game.Run("tap Canvas/ListView/Content/SetCell(Clone)", "wait 0.1", "show Canvas/Navigation");
        Assert.Contains("Title \"セット1\"", shown);
        // Set 1 holds three items and one is owned, which gives 33.33 %, and the owned item's 2
        // copies make the total.
        Assert.Contains("SubTitle \"コンプ率 33.33 % (1/ 3) 累計 2 個\"", shown);
        var items = Cells(game, "Canvas/ItemView/Content");
        Assert.Equal(3, items.Length);
        Assert.True(items[0].Find("Goods").gameObject.activeSelf);
        Assert.False(items[1].Find("Goods").gameObject.activeSelf);
        Assert.Single(game.Find("Prizes").transform.Cast<Transform>());
    }

    [Fact]
    public void BackFromASetShowsTheSetsAgainToOpenAnother()
    {
        using var game = WithCounts("0,0,1,2\n0,0,5,3\n");
        game.Run("scene Prize", "wait 1", "tap Canvas/TopView/Content/SeriesCell(Clone)", "tap Canvas/ListView/Content/SetCell(Clone)");
        Assert.Contains("Title \"マスコットシリーズ\"", game.Run("tap Canvas/Navigation/Back", "show Canvas/Navigation"));
        Assert.False(game.Find("Canvas/ItemView").activeSelf);
        // The #2 suffix picks the second object at that path. Set 2 holds id 5, owned 3 times, as
        // its second item, and only that prize's model is loaded.
        var shown = game.Run("tap Canvas/ListView/Content/SetCell(Clone)#2", "wait 0.1", "show Canvas/Navigation");
        Assert.Contains("Title \"セット2\"", shown);
        Assert.Contains("SubTitle \"コンプ率 33.33 % (1/ 3) 累計 3 個\"", shown);
        Assert.Equal("所持数 : 3個", Text(Cells(game, "Canvas/ItemView/Content")[1], "SubTitle"));
        Assert.Equal("SD_QUERY_05(Clone)", game.Find("Prizes").transform.Cast<Transform>().Single().name);
        // Three Backs step from the set through the set list back to the top view.
        game.Run("tap Canvas/Navigation/Back", "tap Canvas/Navigation/Back", "tap Canvas/Navigation/Back");
        Assert.True(game.Find("Canvas/TopView").activeSelf);
    }

    [Fact]
    public void GoodsDialogOpensTheGoodsPageOnlyOnOK()
    {
        using var game = WithCounts("0,0,1,1\n");
        game.Run("scene Prize", "wait 1", "tap Canvas/TopView/Content/SeriesCell(Clone)", "tap Canvas/ListView/Content/SetCell(Clone)");
        var shown = game.Run("tap Canvas/ItemView/Content/ItemCell(Clone)/Goods", "show SimpleDialog(Clone)");
        Assert.Contains("Message \"グッズ マスコットキーホルダー のページをブラウザで開きますか？\"", shown);
        // Cancel closes the dialog without opening any page, and only OK opens the goods page.
        game.Run("tap SimpleDialog(Clone)/Cancel");
        Assert.Null(Application.LastURL);
        Assert.Null(game.Find("SimpleDialog(Clone)"));
        game.Run("tap Canvas/ItemView/Content/ItemCell(Clone)/Goods", "tap SimpleDialog(Clone)/OK");
        Assert.Equal("https://example.com/mascot-goods", Application.LastURL);
    }

    [Fact]
    public void GridShowsCompletionAndSelectsAnOwnedPrizeOnce()
    {
        using var game = WithCounts("0,0,1,2\n0,0,4,1\n");
        var shown = game.Run("scene PrizeList", "wait 1", "show AllPrizeCanvas/Comp");
        // Two kinds out of 20 is 0.1, formatted here with P2 so the expected text follows the
        // current culture's percent format.
        Assert.Contains("コンプ率：" + 0.1f.ToString("P2") + " (2/20)", shown);
        var cells = Cells(game, "AllPrizeCanvas/Scroll/Content");
        Assert.Equal(20, cells.Length);
        Assert.Equal("ノーマル マスコットD", Text(cells[3], "Desc"));
        game.Run("tap AllPrizeCanvas/Scroll/Content/Cell(Clone)");
        Assert.Equal(1, GameManager.instance.selectedPrizeItem.id);
        // Invoking the cell for id 4, also owned, after the first selection leaves id 1 selected.
        cells[3].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, GameManager.instance.selectedPrizeItem.id);
    }

    [Theory]
    [InlineData(18)]
    [InlineData(21)]
    public void GridOfAnyLengthCountsAndSelectsItsLastCell(int count)
    {
        using var game = WithCounts("0,0,1,2\n");
        var items = GameManager.instance.dollDataList.prizeitems;
        var owned = items.Find(p => p.id == 1);
        // The owned prize is taken out, and the list is cut, or padded with copies of the first
        // item, to count - 1, and then the owned prize is put back last. For 18, the 19 remaining
        // items fall to 17 plus it; for 21, they grow to 20 plus it.
        items.Remove(owned);
        while (items.Count >= count) items.RemoveAt(items.Count - 1);
        while (items.Count < count - 1) items.Add(items[0]);
        items.Add(owned);
        Assert.Contains("(1/" + count + ")", game.Run("scene PrizeList", "wait 1", "show AllPrizeCanvas/Comp"));
        Cells(game, "AllPrizeCanvas/Scroll/Content")[count - 1].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(1, GameManager.instance.selectedPrizeItem.id);
    }

    [Fact]
    public void UnownedGridCellsHideTheirPrizeAndDoNotSelect()
    {
        using var game = WithCounts("0,0,2,1\n");
        game.Run("scene PrizeList", "wait 1");
        var first = Cells(game, "AllPrizeCanvas/Scroll/Content")[0];
        // An unowned cell hides its description but keeps its number, series 0 and id 1, and
        // tapping it selects nothing.
        Assert.Equal("？？？？？", Text(first, "Desc"));
        Assert.Equal("No.0-1", Text(first, "Title"));
        game.Run("tap AllPrizeCanvas/Scroll/Content/Cell(Clone)");
        Assert.Null(GameManager.instance.selectedPrizeItem);
    }

    [Fact]
    public void CountsAreSavedOnPauseAndReadBack()
    {
        using var game = new Game();
        game.Run("wait 1");
        // Two updates for id 5 bring it to 2, and id 99, which is not in the base list, gets a new
        // entry of 1. Nothing is written to PlayerPrefs until the pause.
        GameManager.instance.UpdatePrizeCount(0, 0, 5);
        GameManager.instance.UpdatePrizeCount(0, 0, 5);
        GameManager.instance.UpdatePrizeCount(0, 0, 99);
        Assert.Equal("", PlayerPrefs.GetString("PrizeCount"));
        game.Run("pause");
        Assert.Contains("0,0,5,2\n", PlayerPrefs.GetString("PrizeCount"));
        game.Restart();
        Assert.Equal(2, GameManager.instance.PrizeCurrentCountFromID(5));
        Assert.Equal(1, GameManager.instance.PrizeCurrentCountFromID(99));
        // The 21 entries are the base list's 20 plus the new id 99.
        Assert.Equal(21, GameManager.instance.prizeCountList.Count);
    }

    [Fact]
    public void BaseListIsUsedWhenNothingIsSaved()
    {
        using var game = WithCounts("");
        var shown = game.Run("scene PrizeList", "wait 1", "show AllPrizeCanvas/Comp");
        Assert.Contains("(0/20)", shown);
        // With no saved counts the base list resource is loaded, 20 entries that are all at 0.
        Assert.Contains("Texts/PrizeCountBase", Player.LoadedResources);
        Assert.Equal(20, GameManager.instance.prizeCountList.Count);
    }

    [Fact]
    public void AchievementsAreNotReportedWithoutSignIn()
    {
        using var game = new Game();
        game.Run("wait 1");
        var log = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(log);
        try
        {
            // Updating a count tries to report achievements, but without sign-in authentication
            // fails and no report starts.
            GameManager.instance.UpdatePrizeCount(0, 0, 1);
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Contains("Fail to authenticate", log.ToString());
        Assert.DoesNotContain("Start report achievement", log.ToString());
    }
}
