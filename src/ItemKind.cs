/*
 * Holds an integer item kind on an item inside the catcher.
 */
using UnityEngine;

//キャッチャー内のアイテム保持しておく　ジュエル、コイン
public class ItemKind : MonoBehaviour {

	public int itemKind;

}
