/*
 * Holds the scene-wide catch state that the arm, button and item code read and write through the
 * static instance, and turns it into button visibility in Update. Start spawns the prize models
 * and queues the camera intro. Each state handled in Update acts once and is then replaced by IDLE
 * or a follow-up state, while CatchingWait and EVENTIDLE are left as they are so other scripts can
 * test them. From CheckAndEvent, caught items are shown one by one through ItemGetEventController
 * before the state returns to WaitingStart.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DarkTonic.MasterAudio;
public class MissionCatcherManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can reach it from their Start; a second manager would replace
    /// it.
    /// </summary>
    public static MissionCatcherManager instance;
    public List<GameObject> catchedItemsList = new List<GameObject>();
    public Dictionary<int, GameObject> currentPrizeDic = new Dictionary<int, GameObject>();
    [SerializeField] private GameObject canvasStartBtn;
    [SerializeField] private GameObject canvasCatchBtn;
    [SerializeField] private GameObject itemGetEvent;
    public Camera cam;
    public GameObject camSphere;


	public enum Mission_CATCHER_SCENE
	{
		IDLE = 0,
		InitialEvent = 1,
        WaitingStart = 2,
        StartCatching = 3,
		Catching = 4,
		CatchingWait = 5,
		EndArmMove = 6,
		CheckAndEvent = 7,
		EVENTIDLE = 8,
		EndCatching = 9,
		GettingItemEvent = 10
	}
    public Mission_CATCHER_SCENE _stateCatcherManager;
    PrizeSetData currentItemData;
    bool blGetEventing;


    /// <summary>
    /// Sets the layer on obj and, unless needSetChildrens is false, on every descendant by
    /// recursion; a null obj does nothing.
    /// </summary>
    private void SetMyLayer(GameObject obj, int layerNo, bool needSetChildrens = true)
    {

        if (obj == null)
        {
            return;
        }

        obj.layer = layerNo;

        if (!needSetChildrens)
        {
            return;
        }

        foreach (Transform child in obj.transform)
        {
            SetMyLayer(child.gameObject, layerNo, needSetChildrens);
        }
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        currentItemData = GameManager.instance.GamePrize();
        int itemCount = 0;
        int itemSeries = currentItemData.seriesNo;
        foreach (int itemNo in currentItemData.prizeIds)
        {
            // Models are placed one unit apart along X starting at -1, so three prizes sit at x =
            // -1, 0 and 1.
            GameObject item = Instantiate(Resources.Load(ResourcePath.ItemModelPath(itemSeries, itemNo)), new Vector3(-1f + itemCount, -4f, 0f), Quaternion.identity) as GameObject;
            SetMyLayer(item, 8);
            item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // Dictionary.Add throws on a repeated prize id.
            currentPrizeDic.Add(itemNo, item);
            itemCount++;
        }

        canvasStartBtn.SetActive(false);
        canvasCatchBtn.SetActive(false);
        Vector3 scaleup = new Vector3(15f, 15f, 15f);
        camSphere.transform.localScale = scaleup;
        camSphere.transform.localRotation = Quaternion.Euler(10f, 60f, 0f);
        _stateCatcherManager = Mission_CATCHER_SCENE.InitialEvent;
    }

    // Update is called once per frame
    void Update()
    {
        // States not listed here, including CatchingWait and EVENTIDLE, stay as they are from
        // frame to frame.
        switch (_stateCatcherManager)
        {
            case Mission_CATCHER_SCENE.EndArmMove: //持ち上げ完了後
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(false);
                _stateCatcherManager = Mission_CATCHER_SCENE.IDLE;
                break;
            case Mission_CATCHER_SCENE.CheckAndEvent://ドームに入った際の判定イベント
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(false);
                // Moving to EVENTIDLE first makes this case run once, and blGetEventing keeps a
                // second entry from starting the item loop again while it runs.
                _stateCatcherManager = Mission_CATCHER_SCENE.EVENTIDLE;
                if (!blGetEventing)
                {
                CheckGetItemsAndEvent();
                }
                break;
            case Mission_CATCHER_SCENE.EndCatching:
                _stateCatcherManager = Mission_CATCHER_SCENE.WaitingStart;
                break;
            case Mission_CATCHER_SCENE.GettingItemEvent://キャプセル落下イベント
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(false);
                _stateCatcherManager = Mission_CATCHER_SCENE.IDLE;
                break;
            case Mission_CATCHER_SCENE.InitialEvent:
                CatcherStartEvent();
                _stateCatcherManager = Mission_CATCHER_SCENE.IDLE;
                break;
            case Mission_CATCHER_SCENE.WaitingStart:
                canvasStartBtn.SetActive(true);
                canvasCatchBtn.SetActive(false);
                _stateCatcherManager = Mission_CATCHER_SCENE.IDLE;
                break;
            case Mission_CATCHER_SCENE.StartCatching:
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(true);
                _stateCatcherManager = Mission_CATCHER_SCENE.CatchingWait;
                break;
            case Mission_CATCHER_SCENE.Catching: //キャッチ中
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(false);
                _stateCatcherManager = Mission_CATCHER_SCENE.CatchingWait;
                break;
            default:
                break;
        }
    }

    private void CatcherStartEvent()
    {
        // Scale from 15 to 9 and turn over the first 3 s, then turn back to zero between 3 s and 4
        // s; the callback at 3.6 s, during that last turn, enables the start button.
        DOTween.Sequence().Append(
            camSphere.transform.DOScale(9f, 3).SetEase(Ease.InOutQuad)
            ).Join(camSphere.transform.DOLocalRotate(new Vector3(-5f, -20f, 0f), 3).SetEase(Ease.InOutQuad)
            ).InsertCallback(3.6f, () =>
         {
             showStartButton();
         }
            ).Append(camSphere.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 1).SetEase(Ease.InOutQuad)
            ).Play();

    }

    private void showStartButton()
    {
        GameDefines.instance.gEventName = "nextcatch";
        _stateCatcherManager = Mission_CATCHER_SCENE.WaitingStart;
    }

    private void CheckGetItemsAndEvent()
    {
        blGetEventing = true;
        GameDefines.instance.gEventName = "nextcatch";
        if (catchedItemsList.Count > 0)
        {
            AppSound.instance.PlayCatched();
            GameObject itemTarget = catchedItemsList[0];
            catchedItemsList.Remove(itemTarget);
                // This method is passed as the callback, so each time the event calls back the
                // next item is taken, until the list is empty.
                itemGetEvent.GetComponent<ItemGetEventController>().StartGetEvent(1, itemTarget, CheckGetItemsAndEvent);
        }
        else {
            EndofStartGetEvent();
        }
    }

    private void EndofStartGetEvent()
    {
        blGetEventing = false;
        // Update turns EndCatching into WaitingStart on the next frame, which shows the start
        // button again.
        _stateCatcherManager = Mission_CATCHER_SCENE.EndCatching;
	}
}
