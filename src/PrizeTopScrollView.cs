/*
 * Builds the prize top screen with one row per prize series and, when a navigation controller is
 * assigned, pushes itself as the root of the navigation stack. Start sizes the cell array to the
 * series count, instantiates and fills a PrizeTopCell for each series, then sets the scroll
 * content height. SubTitle recomputes the overall totals from GameManager on every read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrizeTopScrollView : ViewController {
    [SerializeField] 
    NavigationController navigationView;
    
    [SerializeField] GameObject cellParent;
    [SerializeField] GameObject cellPrefab;
    GameObject[] cells;

    public override string Title {
        get {
            return GameManager.instance.LocalizedString("PrizeTitle");
        }
    }

    public override string SubTitle {
        get {
            int prize = GameManager.instance.PrizeCount();
            int complete = GameManager.instance.PrizeCompletedCount();
            int prizeall = GameManager.instance.PrizeAllCount();
            // Example: 5 completed of 20 prizes shows 25.00 %.
            float comp = (float)complete / prize * 100;
            return GameManager.instance.LocalizedString("PrizeComp") + " " +  comp.ToString("F2") + " % (" + complete + "/ " + prize + ") " + 
            GameManager.instance.LocalizedString("PrizeRuikei") + " " + prizeall + " " + GameManager.instance.LocalizedString("PrizeCount");
        }
    }

    void Start()
    {
        // Created once in Start, so rows are built a single time for the series list present at
        // that moment.
        cells = new GameObject[GameManager.instance.seriesList.prizeseries.Count];

        float totalheight = 0f;
        float cellheight = cellPrefab.GetComponent<RectTransform>().sizeDelta.y;
        int i = 0;


        foreach (PrizeSeriesData series in GameManager.instance.seriesList.prizeseries)
        {
            cells[i] = Instantiate(cellPrefab,cellParent.transform);
            cells[i].SetActive(true);
	        // パラメータの反映
            cells[i].GetComponent<PrizeTopCell>().ContentSetting(series);
            totalheight += cellheight;
            i++;
          }

        //ScrollViewの描画範囲を変更
        Vector2 totalsize = cellParent.GetComponent<RectTransform> ().sizeDelta;
        // Height equals cell height times series count, e.g. 3 series of 200 give 600.
        totalsize.y = totalheight;
        cellParent.GetComponent<RectTransform> ().sizeDelta = totalsize;
        if (navigationView != null) {
            navigationView.Push(this);
        }
    }
}
