/*
 * Fills one collection cell from a prize item: the title shows type and prize number, the owned
 * count comes from GameManager, and the name and image appear only when at least one is owned.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllPrizeCell : MonoBehaviour
{
    public Image itemImage;
    public GameObject textHatena;
    public Text textCount;
    public Text title;
    public Text desc;
    public PrizeItem myitem;
    public int itemCount;

    public  void ContentSetting(PrizeItem item)
    {
        myitem = item;
        
        title.text = "No." + item.type + "-" + item.prizeNo;
        
        itemCount = GameManager.instance.PrizeCurrentCount(
            item.seriesNo, item.kind, item.id);

        textCount.text = itemCount.ToString();
        
        if (itemCount > 0)
        {
            desc.text = GameManager.instance.PrizeName(item);
            itemImage.sprite = Resources.Load<Sprite>(ResourcePath.ItemImagePath(item.seriesNo, item.id));
        }
        else
        {
            // Unowned items keep the prefab's sprite and show placeholder text.
            desc.text = "？？？？？";
        }
    }
}
