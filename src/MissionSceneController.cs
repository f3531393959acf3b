/*
 * Handles the mission scene's back action: plays a sound, then switches to the select scene.
 */
using UnityEngine;

/// <summary>
///  ミッションシーンのコントローラクラス
/// </summary>
///  
public class MissionSceneController : MonoBehaviour
{

    void Start()
    {
    }

    public void TappedBack()
    {

        AppSound.instance.PlayStart0();
        GameManager.instance.ChangeScene(GameManager.GAME_SCENE.SELECT);
    }
}
