/*
 * Keeps jewels in a 3×5 grid of slots. Start builds one ItemCatcherJewel per slot. CreateItem
 * fills a random empty slot, instantiating its GameObject the first time and reusing it
 * afterwards. ItemGet runs on trigger contact or from allItemGet; it marks the slot empty, shows
 * the jewel's points and deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// State of one grid slot: number is its position in currentItemsList, itemZ and itemX are its row
/// and column, and blExist says whether a jewel is shown there.
/// </summary>
[System.Serializable]
public class ItemCatcherJewel
{
    public int number;
    public int itemZ;
    public int itemX;
    public bool blExist;

}

public class ItemCreateController : MonoBehaviour {


    [SerializeField] private GameObject[] itemPrefav;

    [SerializeField] private ArmTokutenCanvasController armTokutenCanvas;
    [SerializeField] private GameObject particlePut;
    
    List<ItemCatcherJewel> currentItemsList;

    int countZ = 3;
    int countX = 5;

    /// <summary>
    /// It is indexed [z, x]: 3 rows along z, 5 slots along x.
    /// </summary>
    GameObject[,] itemsArray;


    void Start()
    {
        // The grid and the slot list only exist after Start has run, so CreateItem and ItemGet
        // depend on it.
        itemsArray = new GameObject[countZ,countX];
        List<int> numZ = new List<int>();numZ.Add(0);numZ.Add(1);numZ.Add(2);
        List<int> numX = new List<int>();numX.Add(0);numX.Add(1);numX.Add(2);numX.Add(3);numX.Add(4);

        currentItemsList = new List<ItemCatcherJewel >();
        // Slots are numbered row by row, so number = z * 5 + x; for example z = 1, x = 2 gives 7.
        int num = 0;
        foreach(var z in numZ)
        {
            foreach (var x in numX)
            {
                ItemCatcherJewel newItem = new ItemCatcherJewel();
                newItem.number = num;
                newItem.itemZ = z;
                newItem.itemX = x;
                newItem.blExist = false;
                currentItemsList.Add(newItem);
                num++;
            }
        }

    }

    //アイテムを一つ生成
    public void CreateItem()
    {

        List<ItemCatcherJewel> emptySlots = currentItemsList.Where(slot => slot.blExist == false).ToList();
        // When all 15 slots are filled, nothing is created and no sound or particle plays.
        if(emptySlots.Count == 0)
        {
            return;
        }

        int num = Random.Range(0, emptySlots.Count);

        ItemCatcherJewel item = emptySlots[num];
        int z = item.itemZ;
        int x = item.itemX;

        //ステータス変更
        ItemCatcherJewel kakunin = currentItemsList.First(slot => slot.number == item.number);
        kakunin.blExist = true;

		GameObject recycleObj = null;
		// ItemGet only deactivates jewels, so a slot keeps its first prefab, position and height
		// for every later fill.
		if (itemsArray [z, x] != null) {
			recycleObj = itemsArray[z, x].gameObject;
		} else { //初めての時にジェネレート
			
			recycleObj = Instantiate (itemPrefav [Random.Range (0, itemPrefav.Length)], this.transform);
			// x spreads from −1.3 to 1.3 across the five columns (x = 4 gives −1.3 + 2.6 = 1.3),
			// and z from −0.5 to 1.0 across the three rows; the height is random between 1.1 and
			// 1.8.
			recycleObj.transform.localPosition = new Vector3 (-1.3f + 2.6f * x / 4, Random.Range (1.1f, 1.8f), -0.5f + 1.5f * z / 2);
			itemsArray [item.itemZ, item.itemX] = recycleObj;
		}
        
        // The jewel holds the slot object itself, which lets ItemGet find the slot to free by its
        // number.
        recycleObj.GetComponent<ItemJewelController>().myStatus = item;
		recycleObj.SetActive (true);
        //ダイアの出現位置
        particlePut.transform.localPosition = recycleObj.transform.localPosition;
        particlePut.GetComponent<ParticleSystem>().Play();
        
        AppSound.instance.PlayJewel2();

    }
    //取得
    public void ItemGet(GameObject targetObj)
    {
        AppSound.instance.PlayJewel();

        ItemJewelController controller = targetObj.GetComponent<ItemJewelController>();
        ItemCatcherJewel targetStatus = controller.myStatus;

        ItemCatcherJewel itemgetCheck = currentItemsList.First(slot => slot.number == targetStatus.number);
        itemgetCheck.blExist = false;

        //トークン獲得演出
		armTokutenCanvas.ShowTokuten(controller.point);
        // The jewel is deactivated and not destroyed, so CreateItem can reuse it from itemsArray.
        targetObj.SetActive(false);

    }

    //KO用
    //すべて取得する
    public IEnumerator allItemGet( System.Action<long> callback)
    {
        // The filled slots are copied to a list before the loop, because ItemGet sets blExist to
        // false while the loop runs.
        List<ItemCatcherJewel> existItems = currentItemsList.Where(slot => slot.blExist == true).ToList();
        foreach(var item in existItems)
        {
            // Jewels are collected one by one, with a 0.3 second wait before each.
            yield return new WaitForSeconds (0.3f);

			GameObject targetObj = itemsArray [item.itemZ, item.itemX].gameObject;
           
            ItemGet(targetObj);
        }

        
        // The callback runs once, after every jewel has been collected, and always receives 0.
        callback(0);
    }

}
