using System;
using UnityEngine;

/// <summary>
/// iTweenのコールバック用クラス
/// </summary>
public class iTweenEventHandler : MonoBehaviour {

    /// <summary>
    /// iTweenに指定するコールバックメソッド OnUpdate 時に実行するデリゲート
    /// </summary>
    public Action<Vector2> OnUpdateMoveDelegate { get; set; }
    /// <summary>
    /// iTweenに指定するコールバックメソッド OnUpdate 時に実行するデリゲート
    /// </summary>
    public void OnUpdateMove(Vector2 value)
    {
        // With no delegate assigned, the callback does nothing, so a tween may fire it before a
        // handler is set.
        if (OnUpdateMoveDelegate != null)
        {
            OnUpdateMoveDelegate(value);
        }
    }

    /// <summary>
    /// iTweenに指定するコールバックメソッド OnComplete 時に実行するデリゲート
    /// </summary>
    public Action OnCompleteDelegate { get; set; }
    /// <summary>
    /// iTweenに指定するコールバックメソッド OnComplete 時に実行するデリゲート
    /// </summary>
    public void OnComplete()
    {
        // With no handler assigned, completion is silently ignored.
        if (OnCompleteDelegate != null)
        {
            OnCompleteDelegate();
        }
    }

}
