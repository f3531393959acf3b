/*
 * Detail view for one prize inside the navigation stack. UpdateContent fills the item and series
 * cells and refreshes the 3D scene. The share method builds a message from the item cell's texts,
 * and the series button opens the item's URL.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MascotPrizeItemScrollController : ViewController {
    
    [SerializeField] private MascotPrizeItemSceneController prizeScene;
    
    [SerializeField] private GameObject cellParent;
    [SerializeField] private PrizeItemCell itemCell;
    [SerializeField] private SeriesInfoCell seriesCell;

    private PrizeItem myItem;
    
    private int prizeSyurui;//獲得景品種類数
    private int prizeComp;//コンプ率％
    private int prizeRuikei;//累計景品数

    public override string Title { get { return GameManager.instance.LocalizedString("PrizeOneTitle"); } }
    public override string SubTitle { get { return ""; } }

    public void UpdateContent(PrizeItem item)
    {
        myItem = item;
        itemCell.ContentSetting(item);
        seriesCell.txtCompany.text = GameManager.instance.PrizeCompanyName(item);
        seriesCell.txtTitle.text = GameManager.instance.PrizeSeriesName(item);

        prizeScene.PrizeUpdate(item);
    }


    public void shareItemCount()
    {
        // Reads the cell texts, so the message reflects the last UpdateContent call.
        string _text = itemCell.txtTitle.text + " " + itemCell.txtSubTitle.text + " " +
                GameManager.instance.LocalizedString("Share_Tag");
        GameManager.instance.OpenShareWithMessage(_text);
    }

    public void OnSeriesButton()
    {
        // myItem is set only by UpdateContent, so that must run before this button is used.
        Application.OpenURL(GameManager.instance.PrizeURL(myItem));
    }

 }
