/*
 * Holds references to the machine and prize scroll controllers and the start button for the
 * selection scene, and returns to the title scene with a sound when back is tapped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectSceneController : MonoBehaviour
{
    [SerializeField]
    SelectMachineScrollController   machineScrollController;
    [SerializeField]
    SelectPrizeScrollController     prizeScrollController;

    [SerializeField]
    GameObject      btnStart;

    public bool     blCanStart;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void TappedBack() {
        AppSound.instance.PlayStart0();
        GameManager.instance.ChangeScene(GameManager.GAME_SCENE.TITLE);
    }
}
