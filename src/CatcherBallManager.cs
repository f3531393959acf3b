/*
 * Singleton state machine for the ball catcher scene. Awake loads the prize models named by
 * GameManager's prize data onto layer 8 and records them by id. Start scales the camera sphere and
 * queues the intro. Update handles each transient state once, mostly by showing or hiding the
 * start and catch canvases, then parks in a resting state. The flow therefore advances only when
 * this class or another script writes _stateCatcherManager. CheckAndEvent plays an item-get event
 * for each entry of catchedItemsList in turn and then goes to EndCatching and back to
 * WaitingStart.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CatcherBallManager : MonoBehaviour
{
  // 모든 Ball Game의 상태 정리
  public enum CATCHER_BALL_SCENE
  {
    IDLE = 0,
    InitialEvent = 1,
    WaitingStart,
    StartCatching,
    Catching,
    CatchingWait,
    EndArmMove,
    CheckAndEvent,
    EVENTIDLE,
    EndCatching,
    GettingItemEvent,
  }
  [SerializeField]
  private GameObject canvasStartBtn;

  [SerializeField]
  private GameObject canvasCatchBtn;

  [SerializeField]
  private GameObject itemGetEvent;

  public Camera cam;

  public GameObject camSphere;

  // Singleton
  public static CatcherBallManager instance;

  public CATCHER_BALL_SCENE _stateCatcherManager = CATCHER_BALL_SCENE.IDLE;

  //뽑기할 대상 Object List
  public List<GameObject> catchedItemsList = new List<GameObject>();

  private PrizeSetData currentItemData;

  //보상의 리소스의 id와 게임오브젝트를 매칭시킴.
  public Dictionary<int, GameObject> currentPrizeDic = new Dictionary<int, GameObject>();
  /// <summary>
  /// Recursively sets the layer on obj and all its descendants; a null obj is ignored, and
  /// needSetChildrens false limits it to obj itself.
  /// </summary>
  void SetMyLayer(GameObject obj, int layerNo, bool needSetChildrens = true)
   {
       if (!obj)
           return;
 
       obj.layer = layerNo;
 
       if (!needSetChildrens)
           return;
 
       foreach (Transform child in obj.transform)
           SetMyLayer(child.gameObject, layerNo, needSetChildrens);
   }
  void Awake()
  {
    // Assigned in Awake so other scripts' Start and Update can already use the singleton.
    instance = this;
    currentItemData = GameManager.instance.GamePrize();
    int i = 0;

    int seriesNo = currentItemData.seriesNo;
    // 데이터 테이블에서 이 모델의 id를 가져와서
    foreach (int id in currentItemData.prizeIds)
    {
      // Models are spaced 1 unit apart along X from -1 at Y -4; three ids go to X -1, 0 and 1.
      GameObject instantiatedObject = Instantiate(Resources.Load(ResourcePath.ItemModelPath(seriesNo, id)), new Vector3(-1f + i, -4f, 0f), Quaternion.identity) as GameObject;
      SetMyLayer(instantiatedObject, 8);
      instantiatedObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
      // Dictionary.Add throws if prizeIds repeats an id.
      this.currentPrizeDic.Add(id, instantiatedObject);
      i++;
    }
  }

  // Start is called before the first frame update
  void Start()
  {
    canvasStartBtn.SetActive(false);
    canvasCatchBtn.SetActive(false);

    Vector3 newScale = new Vector3(15, 15, 15);

    camSphere.transform.localScale = newScale;
    camSphere.transform.localRotation = Quaternion.Euler(10f, 60f, 0f);

    // The first Update then runs the camera intro.
    _stateCatcherManager = CATCHER_BALL_SCENE.InitialEvent;
  }

  // Update is called once per frame
  void Update()
  {
    // Every handled state is replaced by IDLE, CatchingWait or EVENTIDLE, which Update ignores, so
    // each transient state acts for a single frame.
    switch (this._stateCatcherManager)
    {
        case CATCHER_BALL_SCENE.InitialEvent:
          CatcherStartEvent();
          _stateCatcherManager = CATCHER_BALL_SCENE.IDLE;
          break;
        case CATCHER_BALL_SCENE.WaitingStart:
          canvasStartBtn.SetActive(true);
          canvasCatchBtn.SetActive(false);
          _stateCatcherManager = CATCHER_BALL_SCENE.IDLE;
          break;
        case CATCHER_BALL_SCENE.StartCatching:
          canvasStartBtn.SetActive(false);
          canvasCatchBtn.SetActive(true);
          _stateCatcherManager = CATCHER_BALL_SCENE.CatchingWait;
          break;
        case CATCHER_BALL_SCENE.Catching:
          canvasStartBtn.SetActive(false);
          canvasCatchBtn.SetActive(false);
          _stateCatcherManager = CATCHER_BALL_SCENE.CatchingWait;
          break;
        case CATCHER_BALL_SCENE.EndArmMove:
          canvasStartBtn.SetActive(false);
          canvasCatchBtn.SetActive(false);
          _stateCatcherManager = CATCHER_BALL_SCENE.IDLE;
          break;
        case CATCHER_BALL_SCENE.CheckAndEvent:
          canvasStartBtn.SetActive(false);
          canvasCatchBtn.SetActive(false);
          // EVENTIDLE is set before the call because an empty list reaches EndofStartGetEvent at
          // once; setting it afterwards would overwrite that EndCatching.
          _stateCatcherManager = CATCHER_BALL_SCENE.EVENTIDLE;
          CheckGetItemsAndEvent();
          break;
        case CATCHER_BALL_SCENE.EndCatching:
          // WaitingStart shows the start button on the following frame.
          _stateCatcherManager = CATCHER_BALL_SCENE.WaitingStart;
          break;
        case CATCHER_BALL_SCENE.GettingItemEvent:
          this.canvasStartBtn.SetActive(false);
          this.canvasCatchBtn.SetActive(false);
          _stateCatcherManager = CATCHER_BALL_SCENE.IDLE;
          break;
        case CATCHER_BALL_SCENE.IDLE:
        case CATCHER_BALL_SCENE.CatchingWait:
        case CATCHER_BALL_SCENE.EVENTIDLE:
          break;
        default:
          break;
    }
  }


  void CatcherStartEvent()
  {
    // The scale to 9 and the rotate to (-5, -20, 0) run together for 3 s, then a 1 s rotate to
    // zero follows; at 3.6 s the callback queues WaitingStart.
    DOTween.Sequence()
    .Append(camSphere.transform.DOScale(9, 3f).SetEase(Ease.InOutBack))
    .Join(camSphere.transform.DOLocalRotate(new Vector3(-5f, -20f, 0), 3).SetEase(Ease.InOutBack))
    .InsertCallback(3.6f, () =>
    {
      showStartButton();
    })
    .Append(camSphere.transform.DOLocalRotate(new Vector3(0, 0, 0), 1).SetEase(Ease.InOutBack)).Play();
  }

  void showStartButton()
  {
    _stateCatcherManager = CATCHER_BALL_SCENE.WaitingStart;
  }


  //Item 획득 확인하고 순서대로 연출하기위한 코드
  void CheckGetItemsAndEvent()
  {
    // Hold Item Check
    if (catchedItemsList.Count > 0)
    {
      // The first item is taken and removed, and this method is passed as StartGetEvent's callback
      // argument, so items are played one at a time until the list is empty.
      GameObject itemTarget = catchedItemsList[0];
      catchedItemsList.Remove(itemTarget);
      itemGetEvent.GetComponent<ItemGetEventController>().StartGetEvent(1, itemTarget, CheckGetItemsAndEvent);
    }
    else
    {
      EndofStartGetEvent();
    }
  }

  void EndofStartGetEvent()
  {
    // EndCatching leads Update back to WaitingStart.
    _stateCatcherManager = CATCHER_BALL_SCENE.EndCatching;
  }

  public void TappedBack()
  {
    // Plays the start sound and switches to the SELECT scene.
    AppSound.instance.PlayStart0();
    GameManager.instance.ChangeScene(GameManager.GAME_SCENE.SELECT);
  }
}
