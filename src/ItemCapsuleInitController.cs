/*
 * On Start, spawns five capsules from the current game prize, each rotated 180° around y, parented
 * under this object and set up with the prize series and an id. Three go across the back row at x
 * −1, 0 and 1 with the first three prize ids, and two go in the front row at x 0 and 1.
 */
using UnityEngine;

public class ItemCapsuleInitController : MonoBehaviour {


	GameObject[] itembox = new GameObject[5];

	// 横ポジション
	float[] posZ = {0.881f, -0.5f};
	float[] posX = { -1.0f, 0.0f, 1.0f};

	float rotY = 180;
    [SerializeField] GameObject itemPrefab;
    void InstantiateItem( int num,float x,float y,float z,int series, int itemid )
    {
        itembox[num] = Instantiate (itemPrefab, new Vector3 (x, y, z),
	         Quaternion.Euler(new Vector3(0,rotY,0)));
		itembox [num].GetComponent<ItemCapsuleController> ().BodyImageSetup(series,itemid);
		itembox [num].transform.parent = this.gameObject.transform;
    }
	void createItemPatern1 () {
		PrizeSetData mydata =  GameManager.instance.GamePrize();
		int series = mydata.seriesNo;

        InstantiateItem(0, posX[0], 1.0f, posZ[0], series, mydata.prizeIds[0]);
        InstantiateItem(1, posX[1], 1.0f, posZ[0], series, mydata.prizeIds[1]);
        InstantiateItem(2, posX[2], 1.0f, posZ[0], series, mydata.prizeIds[2]);
        // Integer Random.Range excludes its upper bound, so each front capsule takes prizeIds 0, 1
        // or 2, and both may pick the same one.
        InstantiateItem(3, posX[1], 1.0f, posZ[1], series, mydata.prizeIds[Random.Range(0,3)]);
        InstantiateItem(4, posX[2], 1.0f, posZ[1], series, mydata.prizeIds[Random.Range(0,3)]);

      
		
	}

	void Start () {
		createItemPatern1 ();

	}

}
