/*
 * Covers the screen with a 1×1 white texture tinted through GUI.color in OnGUI and animates that
 * color in a coroutine. FadeHandle pairs a fade out in its constructor with a fade in on Dispose,
 * for use in a using block. FadeFunc is a lazily found or created singleton kept across scene
 * loads; each fade sets the shared colors and duration, then restarts the one FadeAction coroutine
 * by name.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 画面全体にテクスチャを描画し、Coroutineでその色を変化させてフェードを行う。
/// </summary>
public class FadeHandle : IDisposable {

    private Color _col;
    private float _time;
    /// <summary>
    /// Stores color and time so Dispose can replay them as the matching fade in.
    /// </summary>
    public FadeHandle(Color color,float time) {
        _col = color;
        _time = time;
        FadeFunc.Instance.FadeOut(color,time);
    }
    public void Dispose() {
        FadeFunc.Instance.FadeIn(_col,_time);
    }

}

public class FadeFunc : MonoBehaviour {

	//シングルトン実装用変数
	private static FadeFunc mInstance;

	/// <summary>
	/// インスタンスを返す(getterのみ)
	/// </summary>
	public static FadeFunc Instance {
		get {
			/// プロパティがnullの場合はシーン内を検索する
			if (mInstance == null) {
				mInstance = FindObjectOfType (typeof(FadeFunc)) as FadeFunc;
				/// シーン内にもいない場合は新たに作る
				if (mInstance == null) {
					mInstance = new GameObject ("FadeFunc").AddComponent<FadeFunc>();
				}
			}
			return mInstance;
		}
	}

	//フェードの開始時間
	private float startTime = 0;
	//フェードにかかる時間
	private float fadeTime = 0;

	//フェードのベースになる色の初期値
	private Color fromColor;

	//フェードで目標とする色
	private Color toColor;

	//フェードしている途中の色
	private Color fadingColor;

    /// <summary>
    /// Name of the running coroutine, so StopCoroutine can stop it by the same string.
    /// </summary>
    private string sequence;

	//フェード中だったらtrue
	private bool isFading = false;

	//フェードインだったらtrue、フェードアウトだったらfalse
	private bool isFadeIn = true;

	//フェード用の長方形のテクスチャ
	private Texture2D texture;

	//フェードが時間の影響を受けなかったらtrue、時間の影響を受けたらfalse
	private bool isUnscaled = false;

    //必ず最初に呼ばれる関数
    void Awake() {
        if(mInstance == null) {
            mInstance = this;
        }
        texture = new Texture2D(1,1,TextureFormat.ARGB32,false);
        texture.SetPixel(0,0,Color.white);
        texture.Apply();
        DontDestroyOnLoad(this);
    }
	/// <summary>
	/// 自分を消去する（デストラクタ）
	/// </summary>
	void Die() {
		mInstance = null;
		Destroy(gameObject);
	}

	//アプリケーションが終了した時に呼ばれる関数
	void OnApplicationQuit()
	{
		mInstance = null;
	}

	//描画に関する処理が書かれている関数
	public void OnGUI()
	{
		// Nothing is drawn until FadeOut sets isFading; a fade in clears it when it ends.
		if(!this.isFading)
			return;
		
		//GUIの表示色を設定する
		GUI.color = this.fadingColor;
		//GUIのテクスチャを描画していく
		GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height),this.texture);
	}

	/// <summary>
	/// フェードインを行う
	/// </summary>
	public void FadeInUnscaled(Color color, float time)
	{
		// Timed with unscaled delta time, so it still runs while Time.timeScale is 0.
		this.fadeTime = time;
		this.fromColor = toColor = color;
		this.toColor = new Color(this.fromColor.r,this.fromColor.g,this.fromColor.b,0);
		this.isFadeIn = true;
		this.isUnscaled = true;
		StartSequence("FadeAction");
	}

	/// <summary>
	/// フェードインを行う
	/// </summary>
	public void FadeIn(Color color, float time)
	{
        // Does not set isFading, so it only shows when a FadeOut has left the overlay on.
        this.isFadeIn = true;
		this.isUnscaled = false;
		this.fadeTime = time;
		this.fromColor = toColor = color;
		this.toColor = new Color(this.fromColor.r,this.fromColor.g,this.fromColor.b,0);
		StartSequence("FadeAction");
	}

	//フェードアウトの開始
	public void FadeOut(Color color, float time)
	{
		this.fadeTime = time;
		this.fromColor = toColor = color;
		// Goes from alpha 0 to the color; isFading stays true afterwards, keeping the screen
		// covered until a fade in ends.
		this.fromColor = new Color(this.fromColor.r,this.fromColor.g,this.fromColor.b,0);
		this.isFadeIn = false;
		this.isUnscaled = false;
		this.isFading = true;
        // Every fade goes through StartSequence, so a new one stops the one still running.
        StartSequence("FadeAction");
	}

	/// <summary>
	/// フェードを実行する
	/// </summary>
	IEnumerator FadeAction()
	{
		// With fadeTime 0 or less the target color is set at once; otherwise a 0.5 s fade is
		// halfway after 0.25 s, and Color.Lerp clamps the ratio at 1.
		float now_time = 0;

		//経過時間がフェードにかかる時間を超えるまでループする
		while(0 < this.fadeTime && now_time < this.fadeTime)
		{
			//経過時間を足していく
			now_time += isUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
			//fadingColorをlerpで変更する
			this.fadingColor = Color.Lerp(this.fromColor,this.toColor,now_time / this.fadeTime);
			yield return null;
		}

		//fadingColorをtoColorに設定
		this.fadingColor = toColor;
		//フェードインの場合は終了する
		if(this.isFadeIn)
		{
			this.isFading = false;
		}
		yield break;
	}

    /// <summary>
    /// 重複を防ぐ
    /// </summary>
    private void StartSequence(string funcname)
    {
        if (this.sequence != null)
        {
            StopCoroutine(this.sequence);
            this.sequence = null;
        }
        this.sequence = funcname;
        StartCoroutine(this.sequence);
    }

}
