/*
 * Fills one series row on the prize top screen with the series name, its top image and the total
 * number of prize kinds. Pressing the row fills the series list view and pushes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrizeTopCell : MonoBehaviour
{
    [SerializeField]
    NavigationController navigationView;

    public Text     txtTitle;
    public Image   imageSeries;
    public Text     txtSubTitle;

    PrizeSeriesData mySeries;

    [SerializeField]
    PrizeListScrollController listScrollView;

    public void ContentSetting(PrizeSeriesData series) {
        mySeries = series;
        txtTitle.text = GameManager.instance.isJapanese() ? series.name : series.nameEn;
        // The image path is the series folder plus the file name "seriestop".
        imageSeries.sprite = Resources.Load<Sprite>(ResourcePath.SeriesPath(series.seriesNo) + "seriestop");
        
        int allcnt = 0;
        // Only series 0 gets a count, the items whose type is 0 through 4 added up type by type;
        // every other series shows 0.
        switch(series.seriesNo) {
            case 0:
                allcnt = GameManager.instance.dollDataList.prizeitems.FindAll(x => x.type == 0).Count +
                GameManager.instance.dollDataList.prizeitems.FindAll(x => x.type == 1).Count +
                GameManager.instance.dollDataList.prizeitems.FindAll(x => x.type == 2).Count +
                GameManager.instance.dollDataList.prizeitems.FindAll(x => x.type == 3).Count +
                GameManager.instance.dollDataList.prizeitems.FindAll(x => x.type == 4).Count;
                break;
        }

        //プライズ総数
        txtSubTitle.text = GameManager.instance.LocalizedString("PrizeAll") + " " + allcnt + " " + GameManager.instance.LocalizedString("PrizeKind");
    }
    public void OnPressButton() {
        // Filling before pushing lets the list view's Title show this series.
        listScrollView.UpdateContent(mySeries);
        navigationView.Push(listScrollView);
    }
}
