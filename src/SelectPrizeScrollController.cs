/*
 * Shows up to five prize sets as toggle rows, each with the set's localized name and images of its
 * first three items, and sizes the scroll content to the rows shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectPrizeScrollController : MonoBehaviour
{
    public GameObject scroolContent;
    public GameObject[] cells;
    void Start()
    {
    }

    /// <summary>
    /// Loads the item's image into the named child of the given row.
    /// </summary>
    void showimg(int cellnum,PrizeItem data,string imgname) {
        
        cells[cellnum].transform.Find(imgname).GetComponent<Image>().sprite = Resources.Load<Sprite>(ResourcePath.ItemImagePath(data.seriesNo,data.id));

    }

    public void SetItems(List<PrizeSetData> itemlist) {
        // Height starts at a margin of 5 and grows by 50 per shown row, e.g. three sets give 155.
        float contentHeight = 5;
        int count = itemlist.Count;
        // cells must hold at least five rows; sets past the fifth are not shown.
        for(int i = 0;i < 5;i++) {
            if (i < count) {
                cells[i].SetActive(true);
                if (i == 0) {
                    // The first row is switched on whenever the list is not empty, matching
                    // currentPrizeCell 0 in the machine controller.
                    cells[i].GetComponent<Toggle>().isOn = true;
                }
                cells[i].transform.Find("Text").GetComponent<Text>().text = 
                    GameManager.instance.isJapanese() ? itemlist[i].name : itemlist[i].nameEn;
                // Each set needs at least three prize ids.
                PrizeItem item1 = GameManager.instance.dollDataList.prizeitems.Find(x => x.id == itemlist[i].prizeIds[0]);
                PrizeItem item2 = GameManager.instance.dollDataList.prizeitems.Find(x => x.id == itemlist[i].prizeIds[1]);
                PrizeItem item3 = GameManager.instance.dollDataList.prizeitems.Find(x => x.id == itemlist[i].prizeIds[2]);
                showimg(i,item1,"Image0");
                showimg(i,item2,"Image1");
                showimg(i,item3,"Image2");
                contentHeight += 50;

            } else {
                cells[i].SetActive(false);
            }
        }

        (scroolContent.GetComponent(typeof(RectTransform)) as RectTransform).sizeDelta = new Vector2(0, contentHeight);

    }
}
