/*
 * Fills one scroll cell for a single prize item with its image, its localized name, how many the
 * player holds, and an optional goods link button. ContentSetting must run first, because it
 * stores the goods URL and goods text that TappedGoods later uses to build a confirmation dialog
 * and open the link.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PrizeItemCell : MonoBehaviour
{
    // UI member
    public Text     txtTitle;
    public Text     txtSubTitle;
    public Image   imgItem;

    [SerializeField]
    GameObject goodsButton;
    [SerializeField]
    Image goodsImage;

    [SerializeField]
    Text goodsText;

    string goodsUrl;

    private PrizeItem myItem;
    public void ContentSetting(PrizeItem item)
    {
		// パラメータを保存
        myItem = item;
        imgItem.sprite = Resources.Load<Sprite>(ResourcePath.ItemImagePath(item.seriesNo,item.id));
        // パラメータの反映
        int count = GameManager.instance.PrizeCurrentCountFromID(item.id);
        txtSubTitle.text = GameManager.instance.LocalizedString("PrizeSyoji") + " : " + count + GameManager.instance.LocalizedString("PrizeCount");
        txtTitle.text = GameManager.instance.PrizeName(item);

        //goods情報
        goodsButton.SetActive(false);
        goodsUrl = GameManager.instance.PrizeGoodsURL(item);
        // The button appears only for a held item (count above zero) with a non-empty URL;
        // PrizeGoodsURL must not return null here, since Length is read directly.
        if (count > 0 && goodsUrl.Length > 0) {
            goodsButton.SetActive(true);
            goodsImage.sprite = Resources.Load<Sprite>(ResourcePath.ItemImagePath(item.seriesNo,item.id));
            goodsText.text = GameManager.instance.PrizeGoodsName(item);
        }
    }

    /// <summary>
    /// Builds the prompt around the goods name shown on the cell; the cancel button only closes the
    /// dialog.
    /// </summary>
    public void TappedGoods() {
        SimpleDialogCanvasController.Show(
            null,
            GameManager.instance.LocalizedString("Goods_opn_head") + " " + goodsText.text + " " +GameManager.instance.LocalizedString("Goods_opn_tail"),
             new SimpleDialogCanvasOptions
             {
                 cancelButtonTitle = GameManager.instance.LocalizedString("PRY_cancel"),
                 okButtonTitle = GameManager.instance.LocalizedString("PRY_open"),
                 cancelButtonDelegate = () =>
                 {
                 },
                 okButtonDelegate = () =>
                 {
                     // Opens the URL stored by the last ContentSetting call.
                     Application.OpenURL(goodsUrl);
                 },
             }
        );
    }

}
