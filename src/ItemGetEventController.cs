/*
 * Plays the prize-get presentation for one caught object, then calls back. StartGetEvent records
 * the object's kind and its doll and series numbers, moves the matching display model from
 * CatcherManager.currentPrizeDic under this object, chooses a banner and starts ItemGettedEvent.
 * For kind 0, that coroutine sends the caught object away while an event box descends; at 2.5 s,
 * ShowTarget opens the box and lifts the model, and ShowPrizeInfo fills the panel. The
 * presentation then stays on screen until TapNextPrize reverses it; when that finishes, next
 * resets the scene and invokes the callback, so CatcherManager can present the next object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// クリア時、景品獲得演出の制御
/// </summary>
public class ItemGetEventController : MonoBehaviour
{

    /// <summary>
    /// CatcherManager passes CheckGetItemsAndEvent as this callback, which makes each finished
    /// event start the next one.
    /// </summary>
    public delegate void onCompleteGetCheck();

    [SerializeField]
    GameObject getItemsFolder;
    [SerializeField]
    GameObject myCameraObj;
    [SerializeField]
    GameObject[] eventTargetItems;
    [SerializeField]
    ParticleSystem parGet;
    [SerializeField]
    GameObject[] imageGets;
    [SerializeField]
    GameObject[] imageYatta;
    [SerializeField]
    GameObject uiPrizeInfo;
    [SerializeField]
    CanvasGroup uiPrizeInfoBg;
    [SerializeField]
    GameObject uiPrizeInfoWaku;
    [SerializeField]
    Text uiPrizeInfoName;
    [SerializeField]
    Text uiPrizeInfoCount;
    [SerializeField]
    Text uiPrizeInfoCount2;
    [SerializeField]
    GameObject imageNew;
    [SerializeField]
    Text nextText;

    GameObject eventItem;
    /// <summary>
    /// The point where the caught object is moved to before it is hidden.
    /// </summary>
    Vector3 boxSecondPosition = new Vector3(-1.2f, -1.3f, -4.0f);
    /// <summary>
    /// Three stops for the event box: y of 0.2, then 0.0, then -1.3, at a fixed x and z.
    /// </summary>
    Vector3 eventBoxSecondPosition = new Vector3(-0.02f, 0.2f, 0.27f);
    Vector3 eventBoxTherdPosition = new Vector3(-0.02f, 0.0f, 0.27f);
    Vector3 eventBoxFinalPosition = new Vector3(-0.02f, -1.3f, 0.27f);

    Vector3 targetFirstPosition;
    Vector3 targetSecondPosition;
    Vector3 targetThirdPosition;
    Vector3 targetFourthPosition;

    Vector3 itemFirstScale;


    /// <summary>
    /// ItemGettedEvent animates only kind 0; for other kinds, only the banner plays.
    /// </summary>
    int kindTarget = 0;       // 0:カプセル 1:箱II型 2:箱VI型
    int dollNumber = 0;
    int seriesNumber = 0;

    GameObject target;
    GameObject imageGet;
    onCompleteGetCheck cbfunc;

    int yattaImgNum;

    void Start()
    {
        initScene();
    }

    void initScene()
    {
        // Runs at Start and again at the end of every event through next, so each event starts
        // with the camera and panels hidden.
        myCameraObj.SetActive(false);
        uiPrizeInfoWaku.SetActive(false);
        uiPrizeInfo.SetActive(false);

        // The model's pose inside the opened box, the height it rises to, and the point it flies
        // off to when the event closes.
        targetFirstPosition = new Vector3(0.0f, -0.080f, -0.0f);
        targetSecondPosition = new Vector3(0.0f, 0.57f, 0.0f);
        targetThirdPosition = new Vector3(0.0f, 4.0f, 0.0f);
    }

    //景品取得時の処理を開始する
    public void StartGetEvent(int gettedCount, GameObject targetObj, onCompleteGetCheck callback)
    {
        target = targetObj;
        cbfunc = callback;
        kindTarget = targetObj.GetComponent<ItemKind>().itemKind;
        dollNumber = targetObj.GetComponent<ItemBoxController>().myDollNumber;
        seriesNumber = targetObj.GetComponent<ItemBoxController>().mySeriesNumber;
        // Models are keyed by prize id, so the lookup uses the doll number. The model is moved
        // under this object so that the local positions used later apply relative to it.
        if(CatcherManager.instance.currentPrizeDic.ContainsKey(dollNumber)) {
            eventItem = CatcherManager.instance.currentPrizeDic[dollNumber];
            eventItem.transform.parent = this.gameObject.transform;
            itemFirstScale = eventItem.transform.localScale;
            // Saved after the reparenting, so this position is local to this object; TapNextPrize
            // puts the model back here.
            targetFourthPosition = eventItem.transform.localPosition;
        }

        // A count of 1 uses imageGets[0] and 2 or more uses imageGets[1], so the array needs at
        // least two entries.
        if (gettedCount >= 2)
        {
            imageGet = imageGets[1];
        }
        else
        {
            imageGet = imageGets[0];
        }

        StartCoroutine(ItemGettedEvent());
    }

    //景品取得時の処理
    IEnumerator ItemGettedEvent()
    {
        nextText.text = GameManager.instance.LocalizedString("TapNext");
        myCameraObj.SetActive(true);

        imageGet.SetActive(true);
        imageGet.GetComponent<CanvasGroup>().alpha = 0.9f;
        // The banner starts 200 units above its resting y, for example at 300 if it rests at 100,
        // at scale (2,2,1) and turned 180 degrees; it bounces down and turns back over 1 s, then
        // fades out over 1 s and is deactivated.
        Vector3 pos = imageGet.GetComponent<RectTransform>().localPosition;
        float posy = pos.y;
        pos.y += 200;
        imageGet.GetComponent<RectTransform>().localPosition = pos;
        imageGet.GetComponent<RectTransform>().localScale = new Vector3(2, 2, 1);
        imageGet.GetComponent<RectTransform>().Rotate(new Vector3(0, 0, 180));
        Sequence getSequeneces = DOTween.Sequence();

        getSequeneces.Append(imageGet.transform.DOLocalRotate(new Vector3(0, 0), 1).SetEase(Ease.InQuad))
                .Join(imageGet.transform.DOScale(2, 1).SetEase(Ease.OutBounce))
                .Join(imageGet.transform.DOLocalMoveY(posy, 1).SetEase(Ease.OutBounce))
                .Append(imageGet.GetComponent<CanvasGroup>().DOFade(0.0f, 1.0f))
                .OnComplete(() => {
                    imageGet.SetActive(false);
                });
        getSequeneces.Play();
        // Waits only for the bounce part; the fade-out overlaps the box animation below.
        yield return new WaitForSeconds(1.0f);

        switch (kindTarget)
        {
            case 0:
                // Puts this prize's series and doll image on the event box.
                eventTargetItems[kindTarget].GetComponent<ItemBoxController>().BodyImageSetup(seriesNumber, dollNumber, false);
                Vector3 firstBoxPos = target.transform.localPosition;
                Sequence newBoxSequence = DOTween.Sequence();
                // The caught object moves to boxSecondPosition over 1 s, and the callback at 2 s
                // hides it.
                newBoxSequence.Append(target.transform.DOLocalMove(boxSecondPosition, 1.0f).SetEase(Ease.InOutQuad))
                    .InsertCallback(2, () =>
                    {
                        HideGettedItem(target);
                    });

                Sequence newEventBoxSequence = DOTween.Sequence();
                // Box timeline: a 0.5 s wait, then moves ending at 2.0 s, 3.0 s and 7.0 s, then a
                // 1 s pause; ShowTarget fires at 2.5 s, during the second move.
                newEventBoxSequence.AppendInterval(0.5f)
                .Append( eventTargetItems[kindTarget].transform.DOLocalMove(eventBoxSecondPosition, 1.5f).SetEase( Ease.InOutQuad ) )
                .Append( eventTargetItems[kindTarget].transform.DOLocalMove(eventBoxTherdPosition, 1.0f).SetEase( Ease.InOutQuad ) )
                .InsertCallback(2.5f, () =>
                {
                    ShowTarget();
                })
                .Append(eventTargetItems[kindTarget].transform.DOLocalMove(eventBoxFinalPosition, 4.0f).SetEase(Ease.InOutQuad))
                .AppendInterval(1.0f);

                newBoxSequence.Play();
                newEventBoxSequence.Play();

                // The coroutine ends after this wait; the presentation stays up until TapNextPrize
                // is called.
                yield return new WaitForSeconds(5.0f);
                break;
        }
    }

    void HideGettedItem(GameObject obj)
    {
        obj.SetActive(false);
    }

    void ShowTarget()
    {
        imageYatta[0].SetActive(false);
        imageYatta[1].SetActive(false);
        // Random.Range with int arguments excludes the maximum, so this picks 0 or 1, one of the
        // two images.
        yattaImgNum = Random.Range(0,2);
        imageYatta[yattaImgNum].SetActive(true);
        parGet.Stop();
        // The particles are stopped and rewound to time 0 so that every event plays the burst from
        // its start.
        parGet.time = 0;
        eventItem.SetActive(true);
        eventItem.transform.localPosition = targetFirstPosition;
        eventItem.transform.localRotation = Quaternion.Euler(0, 180, 0);
        // Needs an object tagged CatcherGestureControll; the gesture camera now follows the
        // displayed model.
        GameObject.FindWithTag("CatcherGestureControll").GetComponent<CameraMoveInputGesture>().ChangeTarget(eventItem);

        eventTargetItems[kindTarget].GetComponent<Animator>().Play("ItemBoxOpen");
        parGet.Play();

        Sequence eventSequences = DOTween.Sequence();
        // Over 2 s the model rises, makes a full turn and grows to 1.5; the prize panel appears at
        // 0.5 s.
        eventSequences.Append(eventItem.transform.DOLocalMove(targetSecondPosition, 2.0f).SetEase(Ease.InQuad))
        .Join(eventItem.transform.DOLocalRotate(new Vector3(0, 360, 0), 2.0f).SetEase(Ease.Linear))
        .Join(eventItem.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 2.0f).SetEase(Ease.InQuad))
        .InsertCallback(0.5f, () =>
        {
            ShowPrizeInfo();
        });
        eventSequences.Play();
    }

    void ShowPrizeInfo()
    {
        uiPrizeInfo.SetActive(true);
        uiPrizeInfoWaku.SetActive(true);

        // 景品情報の更新
        PrizeItem prize = GameManager.instance.dollDataList.prizeitems.Find(x => x.id == dollNumber);
        PrizeTypeData prizeType = GameManager.instance.typeDataList.prizetypes.Find(x => x.type == prize.type);
        string infoMessage = GameManager.instance.isJapanese() ? prizeType.desc + prize.name : prizeType.descEn + prize.nameEn;

        uiPrizeInfoName.text = infoMessage;

        int count = GameManager.instance.PrizeCurrentCountFromID(dollNumber);
        // The count is read here, after the trigger has already updated it for a kind 0 object, so
        // a prize owned for the first time reads 1 and gets the NEW badge.
        if (count == 1)
        {
            imageNew.SetActive(true);
        }
        else
        {
            imageNew.SetActive(false);
        }

        uiPrizeInfoCount.text = count.ToString();  // 所持数を表示
        uiPrizeInfoCount2.text = GameManager.instance.LocalizedString("PrizeGets");

        Sequence sequences = DOTween.Sequence();
        // Slides the panel frame to a local y of -240 while the background fades in over 2 s.
        sequences.Append(uiPrizeInfoWaku.transform.DOLocalMoveY(-240, 2.0f))
                .Join(uiPrizeInfoBg.DOFade(1.0f, 2.0f));
        sequences.Play();
    }

    //演出をおわらせる
    public void TapNextPrize()
    {
        // Ends the presentation. The model flies to targetThirdPosition while shrinking, and the
        // panel slides out over 2.6 s, which is the length of the whole sequence.
        GameObject.FindWithTag("CatcherGestureControll").GetComponent<CameraMoveInputGesture>().DoneShowPrize();
        imageYatta[0].SetActive(false);
        imageYatta[1].SetActive(false);

        eventTargetItems[kindTarget].GetComponent<Animator>().Play("ItemBoxInit");
        parGet.Stop();

        float infoTime = 2.6f;
        Sequence closeSequences = DOTween.Sequence();
        closeSequences.Append(eventItem.transform.DOLocalMove(targetThirdPosition, 2.0f).SetEase(Ease.InQuad))
        .Join(eventItem.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 1.0f).SetEase(Ease.InQuad))
        .Join(eventItem.transform.DOLocalRotate(new Vector3(0, 180, 0), 2.0f).SetEase(Ease.Linear))
               .Join(uiPrizeInfoWaku.transform.DOLocalMoveY(-400, infoTime))
               .Join(uiPrizeInfoBg.DOFade(0.0f, infoTime))
        .OnComplete( () => {
            // Puts the model back at its saved spot at scale 0.8, the scale ItemInitialize gives,
            // before handing control back.
            eventItem.transform.localPosition = targetFourthPosition;
            eventItem.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            next();
        });
        closeSequences.Play();
    }

    //取得演出終了後に呼んで景品取得の演出を終了させます
    void next()
    {
        // The scene is reset before the callback, because the callback may start the next event
        // straight away.
        initScene();
        cbfunc();
    }

    public void sharePrize()
    {
        // Shares the displayed prize name followed by the Share_Get text, then Share_Tag on a new
        // line.
        string shareMessage = uiPrizeInfoName.text + " " + GameManager.instance.LocalizedString("Share_Get")
                    + "\n" + GameManager.instance.LocalizedString("Share_Tag");

        GameManager.instance.OpenShareWithMessage( shareMessage );
    }
}
