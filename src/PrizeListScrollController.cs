/*
 * Lists every prize set of one series as rows, shows the series and company names in the header,
 * and reports per-series collection totals in SubTitle. UpdateContent stores the series and hides
 * all pooled rows. It then fills one PrizeListCell per set whose seriesNo matches, creating a row
 * object only when its slot is still empty, and sizes the content to the row count. Title and
 * SubTitle read the stored series, so they depend on UpdateContent having run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrizeListScrollController : ViewController
{
    [SerializeField]
    NavigationController navigationView;
    
    [SerializeField]
    GameObject cellParent;
    [SerializeField]
    GameObject cellPrefab;
    /// <summary>
    /// Pool of 30 rows, so a series may have at most 30 sets.
    /// </summary>
    GameObject[] cells = new GameObject[30];

    public override string Title {
        get {
            return GameManager.instance.isJapanese() ? mySeries.name : mySeries.nameEn;
        }
    }

    public override string SubTitle {
        get {
            // Each read queries GameManager again, so the subtitle reflects collection changes
            // made since UpdateContent.
            int prize = GameManager.instance.PrizeSeriesCount(mySeries.seriesNo);
            int complete = GameManager.instance.PrizeSeriesCompletedCount(mySeries.seriesNo);
            int prizeall = GameManager.instance.PrizeSeriesAllCount(mySeries.seriesNo);
            float comp = (float)complete / prize * 100;
            return GameManager.instance.LocalizedString("PrizeComp") + " " +  comp.ToString("F2") + " % (" + complete + "/ " + prize + ") " + 
            GameManager.instance.LocalizedString("PrizeRuikei") + " " + prizeall + " " + GameManager.instance.LocalizedString("PrizeCount");
        }
    }

    PrizeSeriesData mySeries;

    [SerializeField]
    Image imgCompany;

    [SerializeField]
    Text txtSeriesName;

    [SerializeField]
    Text txtCompanyName;

    public void UpdateContent(PrizeSeriesData series)
    {
        mySeries = series;
        txtSeriesName.text = GameManager.instance.isJapanese() ? mySeries.name : mySeries.nameEn;
        txtCompanyName.text = GameManager.instance.isJapanese() ? mySeries.company : mySeries.companyEn;

        // Hiding every row first means a series with fewer sets than the previous one leaves no
        // stale rows visible.
        if (cells != null) {
            for(int i = 0;i < cells.Length;i++) {
                if (cells[i] != null) {
                    cells[i].SetActive(false);
                }
            }
        }
        //ここから　
        float totalheight = 0f;
        float cellheight = cellPrefab.GetComponent<RectTransform>().sizeDelta.y;
        int cellIndex = 0;
        // FindAll keeps the order of the global set list.
        foreach(PrizeSetData projectSeries
            in GameManager.instance.prizeSetList.prize.
            FindAll(x => x.seriesNo == series.seriesNo)) {
            if (cells[cellIndex] == null) {
                cells[cellIndex] = Instantiate(cellPrefab,cellParent.transform);
            }
            cells[cellIndex].SetActive(true);
	        // パラメータの反映
	        cells[cellIndex].GetComponent<PrizeListCell>().ContentSetting(projectSeries);
            totalheight += cellheight;
            cellIndex++;
        }
        //ここまで



        //ScrollViewの描画範囲を変更
        Vector2 totalsize = cellParent.GetComponent<RectTransform> ().sizeDelta;
        // Only the height is replaced; the width from the layout is kept.
        totalsize.y = totalheight;
        cellParent.GetComponent<RectTransform> ().sizeDelta = totalsize;
    }

}
