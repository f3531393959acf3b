/*
 * Prepares the catcher scene: Start puts localized text on the start button and creates the ad
 * manager prefab only when no object tagged AdMobManager exists yet. TappedBack plays a sound and
 * changes to the title scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatcherSceneController : MonoBehaviour {

	[SerializeField] GameObject backButton;

	[SerializeField] Text buttonStartTitle;
	[SerializeField] Text buttonStartSubTitle; 

    [SerializeField] GameObject admobManager;


    void Start () {
        buttonStartTitle.text = GameManager.instance.LocalizedString("GameStartTitle");
        buttonStartSubTitle.text = GameManager.instance.LocalizedString("GameStartSubTitle");

        if (GameObject.FindWithTag("AdMobManager") == null)
        {
            Instantiate(admobManager);
        }
    }
	
	public void TappedBack()
	{
		AppSound.instance.PlayStart0 ();
        GameManager.instance.ChangeScene(GameManager.GAME_SCENE.TITLE);
	}

	void Update () {
		// On Android the Escape key goes through TappedBack, but only while the back button is
		// active.
		if ((Application.platform == RuntimePlatform.Android) &&
			Input.GetKeyDown (KeyCode.Escape)) {
			// Back, go Escape

			if(backButton.gameObject.activeSelf) {
				TappedBack ();
			}

			return;
		}
	}
}
