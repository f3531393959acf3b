/*
 * Acts as the prize-drop trigger. Each collider tagged "Item" that enters is recorded once,
 * reparented under getItemsFolder and appended to CatcherManager's caught list. Objects of kind 0
 * also add a normal prize to GameManager's count. Each new object then switches the manager to
 * CheckAndEvent, which starts the get events.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 景品判定
/// </summary>
public class GettingItemController : MonoBehaviour {
    [SerializeField]
    GameObject getItemsFolder;


    // 景品リスト
    List<Collider> getItemList;

	// Use this for initialization
	void Start () {
        // OnTriggerEnter and ResetItems use this list, so they rely on Start having run first.
        getItemList = new List<Collider>();
	}

    // 取った景品リストをリセットする
    public void ResetItems()
    {
        getItemList.Clear();
    }

    // 取った景品を確認する
    public void CheckGettedItem()
    {
    }

    // 景品を取った判定
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("GettingItemController::OnTriggerEnter" + other.gameObject.tag);
        if (string.Compare(other.gameObject.tag,"Item") == 0)
        {
            // A collider that leaves and enters again is not counted a second time until
            // ResetItems clears the list.
            if (!getItemList.Contains(other))
            {
                getItemList.Add(other);
                other.transform.parent = getItemsFolder.transform;
                CatcherManager.instance.catchedItemsList.Add(other.gameObject);

                // Only capsules update the stored prize count here, counted as normal prizes.
                if (other.gameObject.GetComponent<ItemKind>().itemKind == 0)
                {
                    // Kind 0 objects must carry an ItemBoxController, which supplies the series
                    // and doll numbers.
                    ItemBoxController itemBox = other.gameObject.GetComponent<ItemBoxController>();
                    GameManager.instance.UpdatePrizeCount( itemBox.mySeriesNumber, (int)GameManager.PRIZE_KIND.NORMAL, itemBox.myDollNumber );
                }

                // Set for every new object; CatcherManager's blGetEventing keeps an event chain
                // that is already running from starting over.
                CatcherManager.instance._stateCatcherManager = CatcherManager.CATCHER_SCENE.CheckAndEvent;
            }
        }
    }
}
