/*
 * Jewel data: the slot state assigned by CreateItem, and the points shown when the jewel is
 * collected.
 */
using UnityEngine;

public class ItemJewelController : MonoBehaviour {

    public ItemCatcherJewel myStatus;
    public int point = 100;

}
