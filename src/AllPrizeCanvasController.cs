/*
 * Builds the prize collection screen. It makes one cell per prize item under a parent whose width
 * is sized to fit, and wires each cell's button to ButtonTapped. It also computes a completion
 * line from the saved prize counts. Tapping an owned item records that item and the parent's x
 * position in GameManager, once per screen visit. The back button plays a sound and returns to the
 * title scene.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AllPrizeCanvasController : MonoBehaviour
{
    [SerializeField] private GameObject cellParent;
    [SerializeField] private GameObject cellPrefab;
    [SerializeField] private Text titleText;
    [SerializeField] private Text compText;

    GameObject[] btns = null;
    private bool blTappedItem;

    // Start is called before the first frame update
    void Start()
    {
        blTappedItem = false;

        int max = GameManager.instance.dollDataList.prizeitems.Count;
        btns = new GameObject[max];

        RectTransform rt = cellParent.GetComponent(typeof(RectTransform)) as RectTransform;
        // Width grows with the item count using integer maths, e.g. 10 items give 140 * 10 / 3 =
        // 466.
        rt.sizeDelta = new Vector2(140 * max / 3, rt.sizeDelta.y);

        int indexNum = 0;

        foreach (PrizeItem item in GameManager.instance.dollDataList.prizeitems)
        {
            btns[indexNum] = Instantiate(cellPrefab, cellParent.transform);
            btns[indexNum].SetActive(true);
            btns[indexNum].GetComponent<AllPrizeCell>().ContentSetting(item);
            indexNum++;
        }

        // Each listener captures its own copy of the index, so a tap maps straight to its btns slot.
        for (int i = 0; i < max; i++)
        {
            int number = i;
            btns[i].GetComponent<Button>().onClick.AddListener(() => ButtonTapped(number));
        }

        int getCount = 0;
        int getProbCount = 0;
        
        foreach (PrizeCountData data in GameManager.instance.prizeCountList)
        {
            if (data.kind == (int)GameManager.PRIZE_KIND.NORMAL)
            {
                if (data.count > 0)
                {
                    getCount++;
                    getProbCount = getProbCount + data.count;
                }
            }
        }

        // Only NORMAL-kind entries with a count above zero are counted, e.g. 12 such entries out
        // of 48 items give 0.25, which P2 prints as a percentage with two decimals.
        float rate = (float)getCount / max;

        compText.text = GameManager.instance.LocalizedString("Guzzu_Title") + rate.ToString("P2") + " (" + getCount + "/" + max + ")";

    }

    public void ButtonTapped(int number)
    {
        // The flag is set by the first accepted tap and never cleared here, so later taps are
        // ignored.
        if (blTappedItem) {
            return;
        }
        // Cells with an owned count of zero cannot be selected.
        if (btns[number].GetComponent<AllPrizeCell>().itemCount == 0){
            return;
        }
        GameManager.instance.selectedPrizeItem = btns[number].GetComponent<AllPrizeCell>().myitem;
        GameManager.instance.selectedItemState = cellParent.transform.localPosition.x;
        blTappedItem = true;

    }

    public void TappedBack()
    {
        AppSound.instance.PlayStart0();
        GameManager.instance.ChangeScene(GameManager.GAME_SCENE.TITLE);
    }
}
