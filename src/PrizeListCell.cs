/*
 * Shows one prize set as a row with its localized title and up to three item thumbnails, greyed
 * out when the player holds none. Pressing the row fills the item scroll view with this set and
 * pushes it onto the navigation stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrizeListCell : MonoBehaviour
{
    [SerializeField]
    NavigationController navigationView;

    public Text     txtTitle;

    public GameObject[] itemImages;

    PrizeSetData myPrizeSet;
    [SerializeField]
    PrizeItemScrollController itemScrollView;

    public void ContentSetting(PrizeSetData prizeset) {
        myPrizeSet = prizeset;
        txtTitle.text = GameManager.instance.isJapanese() ? prizeset.name : prizeset.nameEn;
        // All thumbnails are hidden first so slots beyond the set's item count stay empty.
        foreach (GameObject n in itemImages) {
            n.SetActive(false);
        }
        int i = 0;
        foreach (int number in prizeset.prizeIds) {
            PrizeItem projectItem = GameManager.instance.dollDataList.prizeitems.Find(x => x.id == number);
            showItem(i, projectItem);
            i++;
        }

    }

    private void showItem(int target, PrizeItem item) {
        // Only the first three items get thumbnails; later ids are skipped.
        if (target > 2) { return; }
        itemImages[target].SetActive(true);
        // Looks up the child objects named "Image" and "Name" inside the thumbnail slot.
        itemImages[target].transform.Find("Image").GetComponent<Image>().sprite =
            Resources.Load<Sprite>(ResourcePath.ItemImagePath(item.seriesNo,item.id));  
        itemImages[target].transform.Find("Name").GetComponent<Text>().text = GameManager.instance.isJapanese() ? item.name : item.nameEn;
        if (GameManager.instance.PrizeCurrentCountFromID(item.id) > 0) {
            itemImages[target].transform.Find("Image").GetComponent<Image>().color = new Color(1f,1f,1f,1f);
        } else {
            // Unheld items are tinted grey at 70 % and made partly transparent.
            itemImages[target].transform.Find("Image").GetComponent<Image>().color = new Color(0.7f,0.7f,0.7f,0.7f);
        }
    }

    public void OnPressButton() {
        // Content is filled before pushing so the pushed view's Title already names this set.
        itemScrollView.UpdateContent(myPrizeSet);
        navigationView.Push(itemScrollView);
    }
}
