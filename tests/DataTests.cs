// Tests of the data rules the build rests on: TextFileCommon's files and saved lists, PrefsManager's run days and mascots, GameManager's counts and today's sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// Columns follow the saved order, seriesNo, kind, id then count, so the rows can be compared
    /// with the file lines.
    /// </summary>
    static string Row(PrizeCountData d) => d.seriesNo + "," + d.kind + "," + d.id + "," + d.count;
    static string[] Machines() => TextFileCommon.MachineDataList().Select(d => d.kind + "," + d.enabled).ToArray();
    static int[] Sets(int machine) => GameManager.instance.TodaysItem(machine).Select(s => s.no).ToArray();

    [Fact]
    public void PrizeListRoundTripsInColumnOrderAndAnEmptySaveReadsTheBase()
    {
        using var game = new Game();
        TextFileCommon.PrizeListToString(new List<PrizeCountData>
        {
            new PrizeCountData { seriesNo = 0, kind = 0, id = 3, count = 2 },
            new PrizeCountData { seriesNo = 1, kind = 2, id = 40, count = 7 },
        });
        // Saving writes one comma row per entry, each ending in a newline, into PrefsManager's
        // stored string.
        Assert.Equal("0,0,3,2\n1,2,40,7\n", PrefsManager.Instance.PrizeCount());
        Assert.Equal(new[] { "0,0,3,2", "1,2,40,7" }, TextFileCommon.PrizeCountList().Select(Row));
        // Saving an empty list makes the next read fall back to the rows of PrizeCountBase.txt.
        TextFileCommon.PrizeListToString(new List<PrizeCountData>());
        var baseRows = File.ReadAllLines(Path.Combine(Player.ResourcesPath, "Texts/PrizeCountBase.txt"));
        Assert.Equal(baseRows, TextFileCommon.PrizeCountList().Select(Row));
    }

    [Fact]
    public void CsvSkipsTheHeaderAndDropsLinesWithExtraCommas()
    {
        using var game = new Game();
        foreach (var lang in new[] { "JP", "EN" })
        {
            var lines = File.ReadAllLines(Path.Combine(Player.ResourcesPath, "Texts/LocalizedString" + lang + ".csv")).Count(l => l.Length > 0);
            // Only non-empty lines are counted, and one is taken off for the header, so every data
            // row must parse.
            Assert.Equal(lines - 1, TextFileCommon.CsvToDictionary("Texts/LocalizedString" + lang).Count);
        }
        Directory.CreateDirectory(Path.Combine(game.Dir, "Texts"));
        // The four lines test the header (skipped), a plain row k1, an extra-comma row k2
        // (dropped) and a padded row  k3  (its key is trimmed).
        File.WriteAllText(Path.Combine(game.Dir, "Texts/T.csv"), "key,value\nk1,v1\nk2,a,b\n k3 ,v3\n");
        var resources = Player.ResourcesPath;
        // ResourcesPath is static, so the test points it at its own directory and puts it back in
        // the finally block.
        Player.ResourcesPath = game.Dir;
        try
        {
            var dic = TextFileCommon.CsvToDictionary("Texts/T");
            Assert.Equal(new[] { "k1", "k3" }, dic.Keys);
            Assert.Equal("v3", dic["k3"]);
        }
        finally
        {
            Player.ResourcesPath = resources;
        }
    }

    [Fact]
    public void MachineDataReadsTheBaseUntilARoundTripSavesIt()
    {
        using var game = new Game();
        // Before anything is saved, both machines read as enabled from the base data.
        Assert.Equal(new[] { "0,1", "1,1" }, Machines());
        TextFileCommon.MachineDataListToString(new List<MachineData> { new MachineData { kind = 0, enabled = 1 }, new MachineData { kind = 1, enabled = 0 } });
        Assert.Equal(new[] { "0,1", "1,0" }, Machines());
    }

    [Fact]
    public void RunDayCountsTheFirstRunAndEachNewDayOnce()
    {
        using var game = new Game();
        // The first call counts day 1 and returns true; a second call on the same day returns
        // false and leaves the count alone.
        Assert.True(PrefsManager.Instance.updateRunDay());
        Assert.Equal(1, PrefsManager.Instance.RunDayCount());
        Assert.False(PrefsManager.Instance.updateRunDay());
        Assert.Equal(1, PrefsManager.Instance.RunDayCount());
        Assert.Equal(new[] { 0, 1, 2 }, Sets(0));
        // Setting the stored day to yesterday, in yyyyMMdd format, makes the next call treat today
        // as a new day.
        PlayerPrefs.SetString("RunDay", DateTime.Now.AddDays(-1).ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        Assert.True(PrefsManager.Instance.updateRunDay());
        Assert.Equal(2, PrefsManager.Instance.RunDayCount());
        // On day 2 the sets shift by one, from 0, 1, 2 to 1, 2, 3.
        Assert.Equal(new[] { 1, 2, 3 }, Sets(0));
    }

    [Fact]
    public void AnEmptyMascotStoreDrawsThreeAndSavesTheirIds()
    {
        using var game = new Game();
        Assert.True(PrefsManager.Instance.MascotTodaysItems().Length < 2);
        var ids = GameManager.instance.MascotGamePrize().Select(p => p.id).ToArray();
        Assert.Equal(3, ids.Distinct().Count());
        // The three distinct ids are saved as strings with a trailing "0" after them.
        Assert.Equal(ids.Select(i => i.ToString()).Append("0"), PrefsManager.Instance.MascotTodaysItems());
    }

    [Fact]
    public void UpdatePrizeCountMatchesByIdAndAddsNewIds()
    {
        using var game = new Game();
        var gm = GameManager.instance;
        Assert.Equal(1, gm.UpdatePrizeCount(0, 0, 3));
        // (5, 5, 3) shares id 3 with the first call, so it raises that entry to 2 even though its
        // series and kind differ.
        Assert.Equal(2, gm.UpdatePrizeCount(5, 5, 3));
        Assert.Equal(20, gm.prizeCountList.Count);
        // An unknown id 77 returns 0 and is added with a count of 1.
        Assert.Equal(0, gm.UpdatePrizeCount(1, 2, 77));
        Assert.Equal(1, gm.PrizeCurrentCount(1, 2, 77));
        Assert.Equal(2, gm.PrizeCompletedCount());
        Assert.Equal(3, gm.PrizeAllCount());
    }

    // Seven sets (0-6): the day's first set is RunDayCount - 1, wrapped modulo the highest index 6.
    [Theory]
    [InlineData(7, 6, 0, 1)]
    [InlineData(8, 1, 2, 3)]
    public void TodaysItemGivesThreeSetsWrappingAsTheCodeDoes(int runDays, int a, int b, int c)
    {
        using var game = new Game();
        PlayerPrefs.SetInt("RunDayCount", runDays);
        // Eight days give 8 - 1 = 7, and 7 modulo 6 is 1, so the sets are 1, 2 and 3. Machines 0
        // and 1 get the same sets.
        Assert.Equal(new[] { a, b, c }, Sets(0));
        Assert.Equal(new[] { a, b, c }, Sets(1));
        // Machine 2 has no sets.
        Assert.Empty(GameManager.instance.TodaysItem(2));
    }
}
