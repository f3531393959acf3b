/*
 * Shows the items of one prize set as a scrollable list and keeps the collection totals that its
 * SubTitle reports. UpdateContent must run before Title or SubTitle are read. It stores the set,
 * reuses up to three pooled cells and fills each through PrizeItemCell. It then counts kinds, held
 * kinds and total held, sizes the content area, and finally hands the set to the 3D scene
 * controller.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PrizeItemScrollController : ViewController
{
    [SerializeField]
    NavigationController navigationView;
    
    [SerializeField]
    PrizeItemSceneController    prizeScene;

    [SerializeField]
    GameObject cellParent;
    [SerializeField]
    GameObject cellPrefab;
    /// <summary>
    /// Fixed pool of three cells, so a set may hold at most three ids.
    /// </summary>
    GameObject[] cells = new GameObject[3];

    PrizeSetData myPrizeSet;

    public override string Title {
        get {
            return GameManager.instance.isJapanese() ? myPrizeSet.name : myPrizeSet.nameEn;
        }
    }
    /// <summary>
    /// Number of kinds in the set, kinds held at least once, and the sum of held counts; each
    /// UpdateContent call resets all three.
    /// </summary>
    int prizeSyurui = 0;
    int prizeComp = 0;
    int prizeRuikei = 0;
    public override string SubTitle {
        get {
            // Example: held counts 2, 0 and 1 give 2 of 3 kinds, 66.67 %, and a cumulative total
            // of 3.
            float cmp = (float)prizeComp / prizeSyurui * 100;
            return GameManager.instance.LocalizedString("PrizeComp") + " " +  cmp.ToString("F2") + " % (" + prizeComp + "/ " + prizeSyurui + ") " + 
            GameManager.instance.LocalizedString("PrizeRuikei") + " " + prizeRuikei.ToString() + " " + GameManager.instance.LocalizedString("PrizeCount");
        }
    }

    public void UpdateContent(PrizeSetData prizeset) {
        myPrizeSet = prizeset;
        // Hides every pooled cell so that cells left over from a larger previous set stay out of
        // view.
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
        prizeSyurui = 0;
        prizeComp = 0;
        prizeRuikei = 0;
        foreach(int number in prizeset.prizeIds) {
            PrizeItem projectItem = GameManager.instance.dollDataList.prizeitems.Find(x => x.id == number);
            // Cells are created only when a slot is empty and are kept for later calls.
            if (cells[cellIndex] == null) {
                cells[cellIndex] = Instantiate(cellPrefab,cellParent.transform);
            }
            cells[cellIndex].SetActive(true);
	        // パラメータの反映
	        cells[cellIndex].GetComponent<PrizeItemCell>().ContentSetting(projectItem);
            totalheight += cellheight;
            prizeSyurui += 1;
            int curCount = GameManager.instance.PrizeCurrentCountFromID(number);
            if (curCount > 0){ prizeComp += 1;} 
            
            prizeRuikei += curCount;
            cellIndex++;
        }
        //ここまで


        //ScrollViewの描画範囲を変更
        Vector2 totalsize = cellParent.GetComponent<RectTransform> ().sizeDelta;
        totalsize.y = totalheight;
        cellParent.GetComponent<RectTransform> ().sizeDelta = totalsize;

        // Keeps the 3D model display in step with the list shown.
        prizeScene.PrizeUpdate(prizeset);

    }
}
