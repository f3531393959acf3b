/*
 * Fills the three title slots with the first three of today's prizes. Both the slot array and the
 * prize list need at least three entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitleTodaysItemView : MonoBehaviour {

    [SerializeField] private TitleTodaysItem[] todaysItems;

    public void setupTodayItem() {
        List<PrizeItem> todays = GameManager.instance.MascotGamePrize();
        todaysItems[0].setupTodaysItem(todays[0]);
        todaysItems[1].setupTodaysItem(todays[1]);
        todaysItems[2].setupTodaysItem(todays[2]);
    }
}
