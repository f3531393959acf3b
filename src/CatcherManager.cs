/*
 * Runs the crane-game screen as a per-frame state machine. Update reads _stateCatcherManager, does
 * one round of UI work for the current state and then moves to the next state. Tweens, coroutines
 * and other components write new states to resume the flow. The main path is InitialEvent, then an
 * intro tween, then WaitingStart, which shows the start button. StartCatching starts a round. When
 * a prize trigger sets CheckAndEvent, CheckGetItemsAndEvent plays one get event per caught object,
 * passing itself as the callback, and then EndCatching returns to WaitingStart. When
 * itemsInitController reports a count of zero, a dialog offers to rebuild the prizes through
 * ItemInitialize or to return to the title.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CatcherManager : MonoBehaviour {

    [SerializeField]
    private GameObject canvasStartBtn; // 開始ボタン
    [SerializeField]
    private GameObject canvasCatchBtn; // クレーン操作ボタン
    [SerializeField]
    private GameObject itemGetEvent;   // ゲット演出
    [SerializeField]
    private ItemCreateController itemCreate; //人形の生成
    [SerializeField]
    private GameObject gestureImage;   // ジェスチャー説明

    /// <summary>
    /// Set to true the first time WaitingStart shows the start button; until then
    /// disableGestureImage returns without doing anything.
    /// </summary>
    private bool blFirstInitialize = false; // 初回起動かどうか
    /// <summary>
    /// Read by enableGestureImage, and cleared when disableGestureImage destroys the image.
    /// </summary>
    private bool blShowGestureImage = true; // ジェスチャーを説明するかどうか

    public Camera cam;  // カメラ
    public GameObject camSphere;   // カメラ側の球体
    /// <summary>
    /// Assigned in Awake, so the component that wakes last wins; GettingItemController and
    /// ItemGetEventController reach the manager only through this field.
    /// </summary>
    public static CatcherManager instance = null;

    /// <summary>
    /// Update has a case for most values and leaves each one within the same frame. IDLE,
    /// CatchingWait and EVENTIDLE have no case, so the machine stays in them until other code
    /// assigns a state.
    /// </summary>
    public enum CATCHER_SCENE
    {
        IDLE   = 0,     // 何もしていない
        // 初回演出

        InitialEvent = 1,  // 球体から出てくるカメラの動き
        WaitingStart = 2,  // 「スタート」ボタン待機

        // スタートボタン演出開始動き
        StartCatching = 3,   // 開始ボタンを押された時の球体の動き
        Catching      = 4,   // クレーン移動中
        CatchingWait  = 5,   // クレーン移動中wait
        EndArmMove    = 6,   // クレーン移動終了
        // ここが入り口
        CheckAndEvent = 7,   // クレーンが戻ってきて景品判定
        EVENTIDLE = 8,       // イベント処理中
        EndCatching   = 9,   // カメラが戻って「スタート」ボタン待機へ
        GettingItemEvent = 10, // 景品を取った時の演出中

    }
    /// <summary>
    /// Public so that other components, such as the prize trigger, can push the machine into
    /// CheckAndEvent.
    /// </summary>
    public CATCHER_SCENE _stateCatcherManager = CATCHER_SCENE.IDLE;

    /// <summary>
    /// Filled by GettingItemController as objects enter its trigger, and emptied from the front,
    /// one object per get event, by CheckGetItemsAndEvent.
    /// </summary>
    public List<GameObject> catchedItemsList = new List<GameObject>();
    /// <summary>
    /// Keyed by prize id; ItemGetEventController uses a caught object's doll number to find the
    /// model to display.
    /// </summary>
    public Dictionary<int, GameObject> currentPrizeDic = new Dictionary<int, GameObject>();

    private PrizeSetData currentItemData;
    private TopBarController topbar;

    [SerializeField]
    private ItemsInitController itemsInitController;

    // レイヤー変更
    void SetMyLayer( GameObject obj, int layerNo, bool needSetChildrens = true )
    {
        // Sets the layer on obj and, when needSetChildrens is true, recurses depth-first through
        // every descendant; a null obj ends that branch.
        if ( obj == null )
        {
            return;
        }

        obj.layer = layerNo;

        if ( !needSetChildrens )
        {
            return;
        }

        // Enumerating a Transform yields only its direct children; the recursive call covers the
        // deeper levels.
        foreach ( Transform tr in obj.transform )
        {
            this.SetMyLayer( tr.gameObject, layerNo, needSetChildrens );
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Rebuilds the prize set. It destroys the models from the previous run, takes GameManager's
    /// mascot prizes plus two random picks, spawns one model per prize and hands the same list to
    /// itemsInitController.
    /// </summary>
    public void ItemInitialize()
    {
        // destroy exit gameobject
        foreach ( KeyValuePair<int, GameObject> prizeKVP in currentPrizeDic )
        {
            if(prizeKVP.Value != null) Destroy(prizeKVP.Value);
        }
        // Cleared after destroying the models, so a rerun from the refresh dialog doesn't hit a
        // duplicate key in the Add below.
        currentPrizeDic.Clear();

        // get list of prize to get
        List<PrizeItem> prizelist = new List<PrizeItem>();
        List<PrizeItem> prizeRandomList;

        // Wrapping the result in a new List keeps the two Adds below on this local list only.
        prizelist = new List<PrizeItem>(GameManager.instance.MascotGamePrize());
        prizeRandomList = GameManager.instance.mascotRandomGamePrize( prizelist );

        // Needs prizeRandomList to hold at least two entries; the random list is built from
        // prizelist before these additions.
        prizelist.Add( prizeRandomList[0] );
        prizelist.Add( prizeRandomList[1] );

        // create prize
        int cnt = 0;
        foreach ( PrizeItem prize in prizelist )
        {
            Debug.Log( "prize人形の実体化," + prize.seriesNo + ":" + prize.id );

            // Models are laid out one unit apart along x. For example, the first prize sits at
            // (-1,-4,0), the second at (0,-4,0) and the third at (1,-4,0).
            GameObject obj = (GameObject)Instantiate( Resources.Load( ResourcePath.ItemModelPath( prize.seriesNo, prize.id ) )
                                                    , new Vector3( -1 + cnt, -4, 0 )
                                                    , Quaternion.identity );

            // Layer 8 is applied to the whole model hierarchy.
            this.SetMyLayer( obj, 8, true );
            obj.transform.localScale = new Vector3( 0.8f, 0.8f, 0.8f );

            // Dictionary.Add throws on a repeated key, so the combined list must not contain the
            // same id twice.
            currentPrizeDic.Add( prize.id, obj );

            cnt++;
        }

        itemsInitController.CreateItems( prizelist );

    }

    public void enableGestureImage()
    {
        // Does nothing once disableGestureImage has destroyed the image and nulled the reference.
        if ( gestureImage )
        {
            gestureImage.SetActive( blShowGestureImage );
        }
    }

    public void disableGestureImage()
    {
        // Ignored until the start button has appeared once; after that, the first call destroys
        // the image for good.
        if ( !blFirstInitialize )
        {
            return;
        }
        
        if ( gestureImage )
        {
            blShowGestureImage = false;
            gestureImage.SetActive( false );
            Destroy( gestureImage );
            gestureImage = null;
        }
    }


    // Use this for initialization
    void Start()
    {
        ItemInitialize();

        // gestureImage is used here without a null check, so it must be assigned in the inspector.
        gestureImage.SetActive(false);
        canvasStartBtn.SetActive(false);
        canvasCatchBtn.SetActive(false);

        // カメラを球体として見せる
        Vector3 newScale = new Vector3(15.0f, 15.0f, 15.0f);
        // The sphere starts at scale 15 with rotation (10,60,0); CatcherStartEvent tweens it from
        // these values.
        camSphere.transform.localScale = newScale;
        camSphere.transform.localRotation = Quaternion.Euler(10, 60, 0);
        
        // The intro tween starts on the next Update.
        _stateCatcherManager = CATCHER_SCENE.InitialEvent;
        // Requires an object tagged TopBar that has a TopBarController; later states and
        // doneAllItemGet depend on topbar.
        topbar = GameObject.FindWithTag("TopBar").GetComponent<TopBarController>();    
    }

    void doneAllItemGet( long num )
    {
        // Handed to itemCreate.allItemGet as its completion callback. It saves coins, hides the
        // top-bar buttons and shows a two-choice dialog.
        topbar.SaveCoinCount();
        this.topbar.ShowButtons( false );

        SimpleDialogCanvasController.Show( null, GameManager.instance.LocalizedString( "S_Refresh_msg" ),
                                         new SimpleDialogCanvasOptions()
                                         {
                                             okButtonTitle     = GameManager.instance.LocalizedString( "S_Refresh_go" ),
                                             cancelButtonTitle = GameManager.instance.LocalizedString( "S_Refresh_back" ),
                                             cancelButtonDelegate = () =>
                                             {
                                                 GameManager.instance.ChangeScene( GameManager.GAME_SCENE.TITLE );
                                             },
                                             okButtonDelegate = () =>
                                             {
                                                 // The OK path respawns the prizes and restarts at
                                                 // InitialEvent, so the intro tween plays again from
                                                 // the sphere's current scale and rotation.
                                                 this.ItemInitialize();

                                                 AppSound.instance.PlayStart0();

                                                 this.topbar.ShowButtons( true );
                                                 _stateCatcherManager = CATCHER_SCENE.InitialEvent;
                                             },
                                         } );
    }

    // Update is called once per frame
    void Update()
    {
        // Each handled case changes the state before the frame ends, so its body runs only once
        // per entry.
        switch ( _stateCatcherManager )
        {
            case CATCHER_SCENE.InitialEvent:
            {
                // CatcherStartEvent only starts a tween. The machine then idles until the tween's
                // callback at 3.6 s sets WaitingStart.
                CatcherStartEvent();
                _stateCatcherManager = CATCHER_SCENE.IDLE;
                break;
            }
            case CATCHER_SCENE.WaitingStart:
            {
                // A count of zero starts the all-items-got coroutine; any other count shows the
                // start button and allows the gesture image to be dismissed.
                if ( itemsInitController.currentCount() == 0 )
                {
                    StartCoroutine( itemCreate.allItemGet( doneAllItemGet ) );
                }
                else
                {
                    blFirstInitialize = true;
                    canvasStartBtn.SetActive(true);
                    canvasCatchBtn.SetActive(false);
                }

                // Both branches idle here; a new round begins only when other code sets
                // StartCatching.
                _stateCatcherManager = CATCHER_SCENE.IDLE;
                break;
            }
            case CATCHER_SCENE.StartCatching:
            {
                topbar.ShowButtons( false );
                itemCreate.CreateItem();
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(true);
                // The machine jumps straight to CatchingWait, which Update ignores, so the
                // Catching case runs only if other code sets it.
                _stateCatcherManager = CATCHER_SCENE.CatchingWait;
                break;
            }
            case CATCHER_SCENE.Catching:
            {
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(false);
                _stateCatcherManager = CATCHER_SCENE.CatchingWait;
                break;
            }            
            case CATCHER_SCENE.EndArmMove:
            {
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(false);
                _stateCatcherManager = CATCHER_SCENE.IDLE;
                break;
            }
            case CATCHER_SCENE.CheckAndEvent:
            {
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(false);
                // EVENTIDLE is set first so this body runs once. When a second object's trigger
                // sets CheckAndEvent during a running chain, blGetEventing skips a restart, and
                // the running chain still picks up that object from catchedItemsList.
                _stateCatcherManager = CATCHER_SCENE.EVENTIDLE;
                if(!blGetEventing) {
                    topbar.ShowShareButton(false);
                    CheckGetItemsAndEvent();
                }
                break;
            }
            case CATCHER_SCENE.EndCatching:
            {
                // Restores the top bar and saves coins; WaitingStart then checks the remaining
                // count again.
                topbar.ShowButtons(true);
                topbar.ShowShareButton(true);
                topbar.SaveCoinCount();
                _stateCatcherManager = CATCHER_SCENE.WaitingStart;
                break;
            }
            case CATCHER_SCENE.GettingItemEvent:
            {
                // Hides both canvases once, then idles while ItemGetEventController plays.
                canvasStartBtn.SetActive(false);
                canvasCatchBtn.SetActive(false);
                _stateCatcherManager = CATCHER_SCENE.IDLE;
                
                break;
            }
        }
    }

    /// <summary>
    /// スタート時の演出
    /// </summary>
    void CatcherStartEvent()
    {
        // Timeline: from 0 to 3 s the sphere scales to 9 and rotates to (-5,-20,0) together, and
        // from 3 to 4 s it rotates to (0,0,0). The callback at 3.6 s, during that last rotation,
        // shows the start button.
        Sequence sequenceInit = DOTween.Sequence();

        sequenceInit.Append(camSphere.transform.DOScale(9.0f, 3.0f).SetEase(Ease.InOutQuad))
                    .Join(camSphere.transform.DOLocalRotate(new Vector3(-5, -20, 0), 3.0f).SetEase(Ease.InOutQuad))
                    .InsertCallback(3.6f, () =>
                    {
                        showStartButton();
                    })
                    .Append(camSphere.transform.DOLocalRotate(new Vector3(0, 0, 0), 1.0f).SetEase(Ease.InOutQuad));
        sequenceInit.Play();
    }

    // スタートボタンの出現
    void showStartButton()
    {
        GameDefines.instance.gEventName = "nextcatch";
        _stateCatcherManager = CATCHER_SCENE.WaitingStart;
    }

    /// <summary>
    /// Counts the objects presented in the current chain; EndofStartGetEvent resets it to zero.
    /// </summary>
    int gettedCount;
    /// <summary>
    /// True from the first CheckGetItemsAndEvent call until the chain finds catchedItemsList empty.
    /// </summary>
    bool blGetEventing;
    // 景品ゲットイベント
    void CheckGetItemsAndEvent()
    {
        // Each call presents one caught object and passes this method to StartGetEvent as its
        // callback, so the chain repeats until the list is empty and then ends in
        // EndofStartGetEvent.
        blGetEventing   = true;
        GameDefines.instance.gEventName = "nextcatch";

        if ( catchedItemsList.Count > 0 )
        {
            _stateCatcherManager = CATCHER_SCENE.GettingItemEvent;

            AppSound.instance.PlayCatched();

            // 複数取りボーナス
            gettedCount++;
            // The test is for exactly 2, so a chain counts as one double get however many objects
            // it holds. For example, three objects give counts of 1, 2 and 3, and only the second
            // one records.
            if ( gettedCount == 2 )
            {
                GameCenterAccess.instance.AchivementDoubleget();
                int cnt = PrefsManager.Instance.DoubleCount();
                ++cnt;
                PrefsManager.Instance.saveDoubleCount( cnt );
                // cnt is the stored total; every double get from the tenth one on makes this
                // achievement call again.
                if ( cnt >= 10 )
                {
                    GameCenterAccess.instance.Achivement10Doubleget();
                }
                GameCenterAccess.instance.SendDoubleGet( cnt );
            }

            // Taking the first object and removing it shortens the list by one per call, which is
            // what ends the chain.
            GameObject itemTarget = catchedItemsList[0];
            catchedItemsList.Remove(itemTarget);
            // The running count lets the event choose the multi-get banner once two or more
            // objects have been presented.
            itemGetEvent.GetComponent<ItemGetEventController>().StartGetEvent( this.gettedCount, itemTarget, CheckGetItemsAndEvent );
            
        }
        else
        {
            EndofStartGetEvent();
        }
    }
    
    void EndofStartGetEvent()
    {
        // Resets the chain flags so that the next catch counts from one again; EndCatching then
        // restores the top bar.
        this.blGetEventing = false;
        this.gettedCount  = 0;
        _stateCatcherManager   = CATCHER_SCENE.EndCatching;
    }
}
