/*
 * Builds the top prize screen as a scroll list with one cell per prize item, ordered so the items
 * the player holds most of come first. When a navigation controller is assigned, it pushes itself
 * onto it. Start copies the global prize item list and draws the items at random into a new list.
 * It then sorts that list by descending held count, fills one instantiated cell per item and sizes
 * the scroll content. The SubTitle getter recomputes the totals on each read and stores the
 * completion percentage in comp, which shareComp then reuses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MascotPrizeTopScrollView : ViewController {
    [SerializeField] 
    NavigationController navigationView;
    
    [SerializeField] GameObject cellParent;
    [SerializeField] GameObject cellPrefab;
    /// <summary>
    /// One slot per prize count, filled once by Start.
    /// </summary>
    GameObject[] cells;
    int prizeSyurui = 0;
    int prizeComp = 0;
    int prizeRuikei = 0;
    int prize = 0;
    int complete = 0;
    int prizeAll = 0;
    /// <summary>
    /// Written only by the SubTitle getter, so shareComp reports 0 until SubTitle has been read at
    /// least once.
    /// </summary>
    float comp;
    public override string Title {
        get {
            return GameManager.instance.LocalizedString("PrizeTitle");
        }
    }

    public override string SubTitle {
        get {
            prize = GameManager.instance.PrizeCount();
            complete = GameManager.instance.PrizeCompletedCount();
            prizeAll = GameManager.instance.PrizeAllCount();
            // Example: 3 completed of 8 prizes gives 37.5, which "F2" shows as 37.50.
            comp = (float)complete / prize * 100;
            return GameManager.instance.LocalizedString("PrizeComp") + " " +  comp.ToString("F2") + " % (" + complete + "/ " + prize + ") " + 
            GameManager.instance.LocalizedString("PrizeRuikei") + " " + prizeAll + " " + GameManager.instance.LocalizedString("PrizeCount");
        }
    }

    public void shareComp() {
        string message = GameManager.instance.LocalizedString("PrizeComp") + " " +  comp.ToString("F2") + " % ! " + GameManager.instance.LocalizedString("Share_Tag");
        GameManager.instance.OpenShareWithMessage(message);
    }
    void Start()
    {
        int prizecnt = GameManager.instance.PrizeCount();
        cells = new GameObject[prizecnt];
        float totalheight = 0f;
        float cellheight = cellPrefab.GetComponent<RectTransform>().sizeDelta.y;
        // The global list must hold at least PrizeCount() items, because the draw loop below
        // indexes this copy that many times.
        List<PrizeItem> copydoll = new List<PrizeItem>(GameManager.instance.dollDataList.prizeitems);
        List<PrizeItem> souffledoll = new List<PrizeItem>();
        int len = prizecnt;
        //シャッフル
        for (int i = 0;i < prizecnt;i++) {
            // Random.Range with ints excludes the upper bound, so n always indexes one of the len
            // items still left, and removing it keeps each item drawn exactly once.
            int n = Random.Range(0,len);
            souffledoll.Add(copydoll[n]);
            len -= 1;
            copydoll.RemoveAt(n);
        }

        //並び替え
        souffledoll.Sort((a,b) => {
            return GameManager.instance.PrizeCurrentCountFromID(b.id) - GameManager.instance.PrizeCurrentCountFromID(a.id);
        });
        //並び替えここまで

        int cellIndex = 0;

        //ここから　
        foreach (PrizeItem item in souffledoll)
        {
            if (cells[cellIndex] == null) {
                cells[cellIndex] = Instantiate(cellPrefab,cellParent.transform);
            }
            cells[cellIndex].SetActive(true);
	        // パラメータの反映
	        cells[cellIndex].GetComponent<MascotPrizeItemCell>().ContentSetting(item);
            // Content height is cell height times cell count, e.g. 12 cells of 100 give 1200.
            totalheight += cellheight;
            prizeSyurui += 1;
            int curCount = GameManager.instance.PrizeCurrentCountFromID(item.id);
            cellIndex++;
        }
        //ここまで


        //ScrollViewの描画範囲を変更
        Vector2 totalsize = cellParent.GetComponent<RectTransform> ().sizeDelta;
        totalsize.y = totalheight;
        cellParent.GetComponent<RectTransform> ().sizeDelta = totalsize;
        // The null check lets the list be built even when no navigation controller is assigned.
        if (navigationView != null) {
            navigationView.Push(this);
        }
        
    }
}
