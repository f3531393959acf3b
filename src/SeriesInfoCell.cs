/*
 * Shows series information for one prize item: its image, company name and series name, plus a
 * localized label for the web link that is set once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeriesInfoCell : MonoBehaviour
{
    public Text     txtTitle;
    public Text     txtCompany;
    public Image   imgSeries;

    [SerializeField]
    Text gotoWeb;

    PrizeItem myItem;


    void Start() {
        gotoWeb.text = GameManager.instance.LocalizedString("GotoWeb");
    }


    public void ContentSetting(PrizeItem item)
    {
        myItem = item;
        // Uses the item's own image as the series image.
        imgSeries.sprite = Resources.Load<Sprite>(ResourcePath.ItemImagePath(item.seriesNo,item.id));
        int count = GameManager.instance.PrizeCurrentCountFromID(item.id);
        txtCompany.text = GameManager.instance.PrizeCompanyName(item);
        txtTitle.text = GameManager.instance.PrizeSeriesName(item);
    }
}
