/*
 * Keeps one GameDefines alive across scene loads and creates, as its children, one copy of each
 * prefab in LoadList_Awake. Awake destroys any new copy once an earlier copy has finished its
 * start-up. The surviving copy sets blAwake, stores itself in the static instance and instantiates
 * the prefabs once. gEventName is a shared mailbox that AppSound reads and clears each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDefines : MonoBehaviour
{
    public static GameDefines instance;  //  非MonoBehabiourクラスからインスタンスを利用するための静的変数

    [System.NonSerialized]
    public bool blAwake = false;

    [System.NonSerialized]
    public bool loaded_Awake = false;
    public GameObject[] LoadList_Awake;
    [System.NonSerialized]
    public Dictionary<string, GameObject> loadedGameObjectList_Awake = new Dictionary<string, GameObject>();
    
    public string gEventName = "";


    void Awake()
    {
       //　重複しているかどうかをチェック
        bool isDuplicate = false;
        // The current object's blAwake is still false at this point, so only an earlier, already
        // initialised copy can mark this one as a duplicate. The first copy loaded always passes.
        GameObject[] objs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (var g in objs) {
            GameDefines other = g.GetComponent<GameDefines>();
            if (other != null) {
                if (other.blAwake == true) {
                    isDuplicate = true;
                    break;
                }
            }
        }
        // すでにいる場合は 自分を破壊
        if (isDuplicate == true) {
            Debug.Log("GameDefines Already.");
            Destroy(this.gameObject);

            return;
        }

        //独自の開始処理
        if (blAwake == false) {
            blAwake = true;
            CreateGameObjectForAllState();
        }
    }

    // 常に有効にしておきたいGameObject
    void CreateGameObjectForAllState()
    {
        DontDestroyOnLoad(this);
        instance = this;

        if (loaded_Awake == false) {
            loaded_Awake = true;

            LoadGameObject(LoadList_Awake, loadedGameObjectList_Awake);
        }

    }
    void LoadGameObject(GameObject[] loadGameObjectList, Dictionary<string, GameObject> loadedGameObjectList)
    {
        foreach (var _item in loadGameObjectList)
        {
            if (_item)
            {
                if (!loadedGameObjectList.ContainsKey(_item.name))
                {
                    GameObject obj = Instantiate(_item);
                    obj.name = _item.name;
                    // Parenting the copies under this object makes them survive scene loads along
                    // with it. Example: a list [A, null, A] creates one A, because null is skipped
                    // and the second A is rejected by its name key.
                    obj.transform.parent = gameObject.transform;
                    loadedGameObjectList.Add(_item.name, obj);

                    Debug.Log(string.Format("Loaded GameObject {0}", _item.name));
                }
            }
        }

    }

}
