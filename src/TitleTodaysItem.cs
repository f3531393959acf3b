/*
 * Shows one of today's prize items; setupTodaysItem loads its sprite from Resources by series
 * number and id.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleTodaysItem : MonoBehaviour {

    private Image myImage;

    private PrizeItem myItem;

	// Use this for initialization
	void Start () {
        // setupTodaysItem uses this cached Image, so it must run after Start.
        myImage = GetComponent<Image>();
	}

    public void setupTodaysItem(PrizeItem item) {
        myItem = item;
        myImage.sprite = Resources.Load<Sprite>(ResourcePath.ItemImagePath(item.seriesNo, item.id));
    }
	
    public void TappedButton() {
    }
}
