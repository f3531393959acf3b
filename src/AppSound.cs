/*
 * Loads music and sound-effect clips into a BGM group and an SE group at Awake, then picks the
 * background music from the active scene and from one-shot event strings. Each frame, Update
 * compares the active scene name with the last one it handled and checks
 * GameDefines.instance.gEventName. On either change it copies and clears that event, then chooses
 * which BGM track to stop, start or fade. Other scripts reach the class through the static
 * instance: they either post an event string or call PlayBGM, the volume-mode methods and the
 * Play* effect methods directly. GameDefines must already exist when Update first runs.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class AppSound : MonoBehaviour {

	/// <summary>
	/// Assigned as the last step of Awake, so it stays null until all the clips above have been
	/// loaded.
	/// </summary>
	public static AppSound instance;
	/// <summary>
	/// Selector for PlayBGM. GAME maps to the BGM_CATCH_MAIN track, not to the waiting music that
	/// Update starts on entering Catcher.
	/// </summary>
	public enum GAME_BGM {
		TITLE,
		GAME,
		GAMEOVER,
	}

	[System.NonSerialized] public SoundManager     sm;

	[System.NonSerialized] public AudioSource      BGM_TITLE;
	[System.NonSerialized] public AudioSource      BGM_SELECT;
	[System.NonSerialized] public AudioSource      BGM_CATCH_WAITING;
	[System.NonSerialized] public AudioSource      BGM_CATCH_MAIN;
	[System.NonSerialized] public AudioSource      BGM_CATCH_DOWN;
	[System.NonSerialized] public AudioSource      BGM_CATCH_UP;
	[System.NonSerialized] public AudioSource      BGM_HIGH;
	[System.NonSerialized] public AudioSource      BGM_GAMEOVER;

	[System.NonSerialized] public AudioSource      SE_START0;
	[System.NonSerialized] public AudioSource      SE_PIYO;
	[System.NonSerialized] public AudioSource      SE_DROP;
	[System.NonSerialized] public AudioSource      SE_INSERTCOIN;
	[System.NonSerialized] public AudioSource      SE_CATCH;
	[System.NonSerialized] public AudioSource      SE_CATCHED;
	[System.NonSerialized] public AudioSource      SE_JEWEL;
	[System.NonSerialized] public AudioSource      SE_JEWEL2;
	[System.NonSerialized] public AudioSource      SE_UPGRADE;
	[System.NonSerialized] public AudioSource      SE_WATER1;

	[System.NonSerialized] public AudioSource      UI_START;
	[System.NonSerialized] public AudioSource      UI_BUTTON;


	/// <summary>
	/// These hold the last scene and event that Update acted on. sceneName starts empty, so the
	/// first Update always runs the selection block.
	/// </summary>
	string sceneName = "";
	string eventName = "non";

	void Awake() {

		//サウンドの初期化
		sm = GameObject.Find ("SoundManager").GetComponent<SoundManager>();

		sm.CreateGroup ("BGM");
		// SoundFolder is reassigned between the groups, so the BGM loads run after the BGM path is
		// set and the SE loads run only after it is switched.
		sm.SoundFolder = "Sounds/BGM/";

		BGM_TITLE = sm.LoadResourcesSound ("BGM", "catchstart4");

		BGM_SELECT = sm.LoadResourcesSound ("BGM", "catchbgm2");

		BGM_CATCH_WAITING = sm.LoadResourcesSound("BGM", "catchstart2mini");
		BGM_CATCH_WAITING.volume = 0.9f;

		BGM_CATCH_MAIN = sm.LoadResourcesSound ("BGM", "catchstart3");
		BGM_CATCH_DOWN = sm.LoadResourcesSound ("BGM", "catchdown");
		BGM_CATCH_UP = sm.LoadResourcesSound("BGM", "catchup");
		BGM_CATCH_DOWN.volume = 0.4f;
		BGM_CATCH_UP.volume = 0.4f;


		BGM_HIGH = sm.LoadResourcesSound("BGM", "gameloop2");

		BGM_GAMEOVER = sm.LoadResourcesSound("BGM", "piyonade");
		BGM_GAMEOVER.pitch = 0.7f;

		sm.CreateGroup ("SE");
		sm.SoundFolder = "Sounds/SE/";


		SE_PIYO = sm.LoadResourcesSound ("SE", "piyopiyo");
		SE_PIYO.volume = 0.4f;

		float vol = 0.3f;

		SE_DROP = sm.LoadResourcesSound ("SE", "se_drop");
		SE_DROP.volume = 0.3f;

		SE_CATCH = sm.LoadResourcesSound ("SE", "se_catch");
		SE_CATCH.volume = 0.17f;

		SE_CATCHED = sm.LoadResourcesSound ("SE", "se_catched");
		SE_CATCHED.volume = 0.2f;

		SE_JEWEL = sm.LoadResourcesSound ("SE", "se_jewel");
		SE_JEWEL.volume = 0.2f;

		SE_JEWEL2 = sm.LoadResourcesSound ("SE", "se_jewel2");
		SE_JEWEL2.volume = 0.1f;

		SE_UPGRADE = sm.LoadResourcesSound ("SE", "se_upgrade");
		SE_UPGRADE.volume = 0.2f;	

		SE_WATER1 = sm.LoadResourcesSound ("SE", "UI/water1");
		SE_WATER1.volume = 0.4f;	

		SE_START0 = sm.LoadResourcesSound ("SE", "UI/se_start");
		SE_START0.volume = 0.4f;

		SE_INSERTCOIN = sm.LoadResourcesSound ("SE", "se_insertcoin");
		// Insert-coin is the only effect whose volume comes from vol, which is 0.3.
		SE_INSERTCOIN.volume = vol;

		instance = this;
	}

	void Update () {

	    // The block runs only on a scene change or a pending event. Clearing gEventName consumes
	    // the event, so each posted name is handled once, and a scene change with no event leaves
	    // eventName empty. Example: loading Catcher with no event gives eventName "" and starts
	    // the waiting loop. A later "catching" post stops the group and starts the main track on
	    // the next frame.
	    if(sceneName != SceneManager.GetActiveScene().name || GameDefines.instance.gEventName != ""){
	      sceneName = SceneManager.GetActiveScene().name;
	      eventName = GameDefines.instance.gEventName;
	      GameDefines.instance.gEventName = "";

		  // TITLE ロゴ
		  if (sceneName == "Title_Logo") {
		    sm.FadeOutVolume(BGM_TITLE, 0, 0.5f, false);
		  }
		  // TITLE TOP
		  else if(sceneName == "Title"){
		    // The isPlaying check keeps the title track from restarting when an event such as
		    // "start" arrives while it is already playing.
		    if(!BGM_TITLE.isPlaying){
		      sm.Stop("BGM");
		      BGM_TITLE.Play();
		      sm.FadeInVolume(BGM_TITLE, 0.8f, 4.0f);
		    }
		    if(eventName == "start"){
		      sm.FadeOutVolume(BGM_TITLE, 0f, 1.5f, false);
		    }
		  }
		  // select
		  else if(sceneName == "Select"){
		    if(!BGM_SELECT.isPlaying){
		      sm.Stop("BGM");
		      BGM_SELECT.Play();
		      sm.FadeInVolume(BGM_SELECT, 0.8f, 4.0f);
		    }
		    if(eventName == "start"){
		      sm.FadeOutVolume(BGM_SELECT, 0f, 1.5f, false);
		    }
		  }
		  // GAME
		  else if (sceneName == "Catcher") {

		  	if (BGM_TITLE.isPlaying) {
		      sm.FadeOutVolume(BGM_TITLE, 0.5f, 1.5f, false);
		      sm.Stop("BGM");

	    	}

		  // 待機
		  if(eventName == "" || eventName == "nextcatch"){
		    // This is reached both on entering Catcher with no event and on "nextcatch". The
		    // waiting loop starts again only if it is not already playing.
		    if(!BGM_CATCH_WAITING.isPlaying){
				sm.Stop("BGM");
				BGM_CATCH_WAITING.Play();
				sm.FadeInVolume(BGM_CATCH_WAITING, 0.3f, 4.0f);
		    }
		  }

		    // Unlike the waiting case, each catch event below stops the group and restarts its
		    // track on every post, even if that track is already playing. catchmove reuses the
		    // catch-up track.
		    if(eventName == "catching"){
		    	sm.Stop("BGM");

		        BGM_CATCH_MAIN.Play();
		        sm.FadeInVolume(BGM_CATCH_MAIN, 0.3f, 6.0f);
		    }
		    if(eventName == "catchdown"){
		    	sm.Stop("BGM");

		        BGM_CATCH_DOWN.Play();
		    }
		    if(eventName == "catchup"){
		    	sm.Stop("BGM");

		        BGM_CATCH_UP.Play();
		    }
		    if(eventName == "catchmove"){
		    	sm.Stop("BGM");

		        BGM_CATCH_UP.Play();
		    }

		    if(eventName == "end"){
		      sm.Stop("BGM");
		      sm.FadeInVolume(BGM_CATCH_WAITING, 0.5f, 3.0f);
		    }
		  }
		  // gameover
		  else if(sceneName == "PrizeList"){
		    if(!BGM_GAMEOVER.isPlaying){
		    	sm.Stop("BGM");
				BGM_GAMEOVER.Play();
				sm.FadeInVolume(BGM_GAMEOVER, 0.5f, 4.0f);
		    }
		  }
		}
	}
	public void PlayBGM(GAME_BGM bgm){
		// Resets the BGM group volume to 1.0 before choosing a track, which undoes SilentMode or
		// StopMode.
		NormalMode();

		switch (bgm) {
			case GAME_BGM.TITLE:
				if(!BGM_TITLE.isPlaying){
					sm.Stop("BGM");
					BGM_TITLE.Play();
				}
				break;
			case GAME_BGM.GAME:
				if(!BGM_CATCH_MAIN.isPlaying){
					sm.Stop("BGM");
					BGM_CATCH_MAIN.Play();
				}
				break;
			case GAME_BGM.GAMEOVER:
				if(!BGM_GAMEOVER.isPlaying){
					sm.Stop("BGM");
					BGM_GAMEOVER.Play();
				}
				break;
		}

	}
	public void Stop(){
		sm.Stop("BGM");
	}
	/// <summary>
	/// The three modes set the volume of the whole BGM group to 1.0, 0.3 and 0.0.
	/// </summary>
	public void NormalMode(){
		sm.SetVolume("BGM", 1.0f);
	}
	public void SilentMode(){
		sm.SetVolume("BGM", 0.3f);
	}
	public void StopMode(){
		sm.SetVolume("BGM", 0.0f);
	}
	public void PlayStart() {
		UI_START.Play();
	}
	public void PlayInsertCoin() {
		SE_INSERTCOIN.Play();
	}
	public void PlayDrop() {
		// Stopping first makes a repeated call play the effect from its beginning. The effect
		// methods below follow the same pattern.
		if (SE_DROP.isPlaying) { SE_DROP.Stop(); }
		SE_DROP.Play();
	}
	public void PlayWater1() {
		if (SE_WATER1.isPlaying) { SE_WATER1.Stop(); }
		SE_WATER1.Play();
	}

	public void PlayPiyo() {
		if (SE_PIYO.isPlaying) { SE_PIYO.Stop(); }
		SE_PIYO.Play();
	}
	public void PlayButton() {
		UI_BUTTON.Play();
	}

	public void PlayStart0() {
		if (SE_START0.isPlaying) { SE_START0.Stop(); }
		SE_START0.Play();
	}
	public void PlayCatch() {
		if (SE_CATCH.isPlaying) { SE_CATCH.Stop(); }
		SE_CATCH.Play();
	}
	public void PlayCatched() {
		if (SE_CATCHED.isPlaying) { SE_CATCHED.Stop(); }
		SE_CATCHED.Play();
	}
	public void PlayJewel() {
		if (SE_JEWEL.isPlaying) { SE_JEWEL.Stop(); }
		SE_JEWEL.Play();
	}
	public void PlayJewel2() {
		if (SE_JEWEL2.isPlaying) { SE_JEWEL2.Stop(); }
		SE_JEWEL2.Play();
	}
	public void PlayUpgrade() {
		if (SE_UPGRADE.isPlaying) { SE_UPGRADE.Stop(); }
		SE_UPGRADE.Play();
	}
}
