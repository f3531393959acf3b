/*
 * Lays out gacha item boxes from a prize list. CreateItems destroys the boxes from the previous
 * call, then spawns new ones in a fixed pattern, each rotated 160° around y, parented here and set
 * up through ItemBoxController.BodyImageSetup. currentCount counts the ItemBoxController
 * components under this object.
 */
using System.Collections.Generic;
using UnityEngine;

//ガチャの表示商品５つを初期化する
public class ItemsInitController : MonoBehaviour {



	GameObject[] itembox = new GameObject[5];

	// 横ポジション
	float[] posZ = {0.881f, -0.5f};
	float[] posX = { -1.0f, 0.0f, 1.0f};

	float rotY = 160;
    [SerializeField] GameObject itemboxPrefab;
    void InstantiateItem( int num,float x,float y,float z,int series, int itemid, bool blRandom )
    {
        itembox[num] = Instantiate (itemboxPrefab, new Vector3 (x, y, z),
	         Quaternion.Euler(new Vector3(0,rotY,0)));
        Debug.Log("BodyImageSetup,"+series+":"+itemid);
		itembox [num].GetComponent<ItemBoxController> ().BodyImageSetup(series,itemid,blRandom);
		itembox [num].transform.parent = this.gameObject.transform;
    }
	/// <summary>
	/// Reads itemDatas[0] to [4], so the list needs at least five entries. Entries 3 and 4 go in
	/// the two middle slots with the random image, while 0 to 2 show their own images. The front
	/// left position gets no box.
	/// </summary>
	void createItemPatern1 (List<PrizeItem> itemDatas) {
        
        InstantiateItem(0, posX[0], 0.33f, posZ[0], itemDatas[0].seriesNo, itemDatas[0].id, false);         //上左                
        InstantiateItem(1, posX[1], 0.33f, posZ[0], itemDatas[3].seriesNo, itemDatas[3].id, true);         //上中
        InstantiateItem(2, posX[2], 0.33f, posZ[0], itemDatas[1].seriesNo, itemDatas[1].id, false);          //上右
        InstantiateItem(3, posX[1], 0.33f, posZ[1], itemDatas[4].seriesNo, itemDatas[4].id, true);         //下中
        InstantiateItem(4, posX[2], 0.33f, posZ[1], itemDatas[2].seriesNo, itemDatas[2].id, false);         //下右

	}

    public void CreateItems(List<PrizeItem> itemDatas)
    {
        foreach(GameObject box in itembox)
        {
            // Unity destroys objects at the end of the frame, so a currentCount call in the same
            // frame still finds the old boxes.
            if(box != null)
                Destroy(box);
        }

        createItemPatern1 (itemDatas);

    }
    //現在の生存ガチャ数を数える
    public int currentCount()
    {
        int count = 0;
        ItemBoxController[] boxs = this.gameObject.GetComponentsInChildren<ItemBoxController>();
        if(boxs != null)
        {
            count = boxs.Length;
        }
        return count;
    }
}
