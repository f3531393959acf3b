/*
 * Runs the machine selection carousel, a horizontal list of machine panels that snaps to whole
 * columns and shows today's prizes for the machine in view. Scroll events schedule a snap, and the
 * arrow buttons step one column. Update works out the current machine from the content position,
 * and whenever it changes it replays a particle effect and reloads the prize list. TapStart copies
 * the chosen machine and prize index into GameManager, shows the loading bar and loads the
 * matching catcher scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SelectMachineScrollController : MonoBehaviour
{
    /// <summary>
    /// Names of the child objects inside each machine panel that hold its labels.
    /// </summary>
    private static string def_Title = "Title";
    private static string def_Level = "Lv";
    private static string def_CountTitle = "countTitle";
    private static string def_CountText = "countText";

    [SerializeField]
    GameObject scrollContent;

    [SerializeField]
    GameObject prizeScrollContent;
    [SerializeField]
    GameObject prizeScrollParent;

    [SerializeField]
    ParticleSystem  prizeChangeParticle;

    /// <summary>
    /// Column width in content units; rowSpace is private and never assigned, so it stays 0 and one
    /// step is just rowWidth.
    /// </summary>
    float rowWidth = 220;
    float rowSpace;
    float maxMove;

    /// <summary>
    /// Starts at -1 so the first Update always sees a change and loads the prize list for the
    /// machine in view.
    /// </summary>
    public int currentMachine = -1;
    int wkMachine;
	public int currentPrizeCell;

    [SerializeField]
    GameObject              sliderUI;
    
    AsyncOperation async;
    
    void Start()
    {
        initialize();
    }

    public void initialize() {
        // Only machine kinds 0 and 1 are filled; a kind without data keeps its panel as laid out.
        for (int i = 0;i < 2;i++) {
            MachineData data = TextFileCommon.MachineDataList().Find(x => x.kind == i);
            if (data != null) {
                SetMachineData(data);
            }
        }
    }

    string MachineName(int kind) {
        return "Machine" + kind.ToString();
    }

    void SetMachineData(MachineData data)
    {
				// Panels are found by the names "Machine0" and "Machine1", and the same prefix
				// builds localization keys such as "Machine0Title".
				string machineName = MachineName(data.kind);
        scrollContent.transform.Find(machineName).Find(def_Title).GetComponent<Text>().text =
            GameManager.instance.LocalizedString(machineName + def_Title);
        scrollContent.transform.Find(machineName).Find(def_Level).GetComponent<Text>().text =
            GameManager.instance.LocalizedString(machineName + def_Level);
        scrollContent.transform.Find(machineName).Find(def_CountTitle).GetComponent<Text>().text =
            GameManager.instance.LocalizedString("MachineCTitle");
        
        int value = PrefsManager.Instance.MachinePrizeCount(data.kind);
        scrollContent.transform.Find(machineName).Find(def_CountText).GetComponent<Text>().text = value.ToString() + GameManager.instance.LocalizedString("MachineCount");
    }

    /// <summary>
    /// Each scroll event cancels the pending snap and schedules it again, so the snap runs 0.3
    /// seconds after the last event.
    /// </summary>
    public void MachineScrolled(Vector2 state) {
        Debug.Log("state :" + state.x + ":" + state.y);
        CancelInvoke("MoveNiceX");
        Invoke("MoveNiceX",0.3f);
    }

    void MoveNiceX() {
        Debug.Log("MoveNiceX");
        // maxMove is the furthest scroll offset, the content width minus one column.
        maxMove = Mathf.Abs(scrollContent.GetComponent<RectTransform>().sizeDelta.x) - rowWidth;
        float position = Mathf.Abs(scrollContent.transform.localPosition.x);
        
        float nicex = niceX(maxMove,position);
        // Skips the tween when the content already sits on a column edge.
        if (position == nicex) {
            return;
        }
        // Tweens the local x to the snapped offset; the content moves left, hence the negative
        // value.
        iTween.MoveTo(scrollContent.gameObject,
            iTween.Hash(
                "x",-nicex,
                "time",0.3f,
                "islocal",true
        ));
    }

    public void TappedLeft() {
        maxMove = Mathf.Abs(scrollContent.GetComponent<RectTransform>().sizeDelta.x) - rowWidth;
        float position = Mathf.Abs(scrollContent.transform.localPosition.x);
        // Snapping first means a tap from a half-way position steps from the nearest column, e.g.
        // 230 snaps to 220 and then moves to 0.
        position = niceX(maxMove,position);
        float nextpos = position - rowWidth - rowSpace;


        // Clamped so the content never scrolls before the first machine.
        if (nextpos < 0f)  { nextpos = 0f; }
        Debug.Log("pos:"+position + "max:" + maxMove);
        scrollContent.transform.localPosition = new Vector3(-nextpos,0f,0f);
    }

    public void TappedRight() {
        maxMove = Mathf.Abs(scrollContent.GetComponent<RectTransform>().sizeDelta.x) - rowWidth;
        float position = Mathf.Abs(scrollContent.transform.localPosition.x);
        position = niceX(maxMove,position);
        float nextpos = position + rowWidth + rowSpace;
        // Clamped to maxMove: with content 660 wide maxMove is 440, so a step from 440 stays at
        // 440.
        if (nextpos > maxMove) {
            nextpos = maxMove;
            }


        Debug.Log("pos:"+position + "max:" + maxMove);
        scrollContent.transform.localPosition = new Vector3(-nextpos,0f,0f);
    }

    /// <summary>
    /// Rounds an offset to the nearest multiple of a row. With a row of 220, 300 leaves 80 and
    /// rounds down to 220, 350 leaves 130 and rounds up to 440, and an exact multiple is returned
    /// as is.
    /// </summary>
    float niceX(float maxMove,float curPosition) {
        float row = rowWidth + rowSpace;
        int basenum = (int)(curPosition / row);

        float marginpoint = curPosition % row;
        float nicex = 0f;
        if (marginpoint == 0f) {
            nicex = curPosition;
        } else if (marginpoint < (row / 2)) {
            nicex = row * basenum;
        } else {
            nicex = row * (basenum + 1);
        }
        return nicex;
    }
    // Update is called once per frame
    void Update()
    {
        float position = Mathf.Abs(scrollContent.transform.localPosition.x);

        // Hides the prize list while the view sits more than 10 units away from a column edge on
        // either side, which is during scrolling.
        if (position % rowWidth > 10f && position % rowWidth < rowWidth - 10f) {
            prizeScrollContent.SetActive(false);
        } else {
            //あんまりいい処理じゃない
            prizeScrollContent.SetActive(true);
        }
        // Example: offset 216 gives 221 / 220, truncated to machine 1.
        wkMachine = (int)((position + 5f) / rowWidth);


        //フレームの端の分ぐらいずれてるので足して切り捨て

        if (currentMachine != wkMachine) {
            currentMachine = wkMachine;
            // Stopping first makes Play restart the effect from the beginning.
            if (prizeChangeParticle.isPlaying) {
                prizeChangeParticle.Stop();
            }
            prizeChangeParticle.Play();
            ChangePrize();
        }
    }

    //選択してるプライズ（1番か、2番か）
    public void PrizeCellSelected(int number) {
				// Index of the chosen prize set in the prize list, read later by TapStart.
				currentPrizeCell = number;
    }


    public void ChangePrize() {
        //今日のプライズ取得
        PrizeCellSelected(0);
        List<PrizeSetData> machineprize =
            GameManager.instance.TodaysPrize(currentMachine);
        prizeScrollParent.GetComponent<SelectPrizeScrollController>().SetItems(machineprize);

    }

    public void TapStart() {
			 // Stored in GameManager before loading so the next scene can read the choice.
			 GameManager.instance.selectedMachineID = currentMachine;
			 GameManager.instance.selectedPrizeNumber = currentPrizeCell;
        AppSound.instance.PlayStart0();
        sliderUI.SetActive(true);
        sliderUI.GetComponent<LoadingUIController>().Loading();

        // Started by name, which lets it be stopped by name as well.
        StartCoroutine("LoadCatcherScene");
	}

    IEnumerator LoadCatcherScene(){
        // Short wait before the load starts, giving the loading UI time to appear.
        yield return new WaitForSeconds(0.9f);
        // Machine 1 loads "CatcherBall"; 0 and any other value load "Catcher".
        switch(currentMachine) {
            case 0:
            default:
                async = SceneManager.LoadSceneAsync("Catcher");
                break;
            case 1:
                async = SceneManager.LoadSceneAsync("CatcherBall");
                break;
        }
        while(!async.isDone)
        {
              // async.progressは、0.9でロードが終わるので、0.9で割ることで0～1にしてます
              float val = Mathf.Clamp01(async.progress / 0.9f);
              sliderUI.GetComponent<LoadingUIController>().loadingSlider.value = val;
              yield return null;
        }
    }

}
