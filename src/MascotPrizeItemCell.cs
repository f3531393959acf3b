/*
 * Shows one prize in a list with its image, name and owned count. On press it fills the detail
 * scroll view with the same item and pushes that view onto the navigation stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class MascotPrizeItemCell : MonoBehaviour
{
    [SerializeField] private NavigationController navigationView;

    public Text txtTitle;
    public Text txtSubTitle;
    public Image imgItem;
    
    private PrizeItem myItem;

    [SerializeField] private MascotPrizeItemScrollController itemScrollView;

    public void ContentSetting(PrizeItem item) {
        myItem = item;

        imgItem.sprite = Resources.Load<Sprite> (ResourcePath.ItemImagePath (item.seriesNo, item.id));
    
        int count = GameManager.instance.PrizeCurrentCountFromID(item.id);
        txtSubTitle.text = GameManager.instance.LocalizedString("PrizeSyoji") + " : " + count + GameManager.instance.LocalizedString("PrizeCount");
        txtTitle.text = GameManager.instance.PrizeName(item);
    }

    public void OnPressButton()
    {
        // The detail view is filled before the push, so it appears already showing this item.
        itemScrollView.UpdateContent(myItem);
        navigationView.Push(itemScrollView);
    }

}
