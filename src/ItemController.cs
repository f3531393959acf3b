using UnityEngine;

/// <summary>
/// 景品の挙動
/// </summary>
public class ItemController : MonoBehaviour {

    [SerializeField]
    GameObject itemFolder;
    [SerializeField]
    GameObject catchedFolder;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
    }
}
