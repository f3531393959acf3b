using UnityEngine;

/// <summary>
/// Plain data for one touch step. It computes nothing, so whoever fills it decides the values and
/// units.
/// </summary>
public class GestureInfo
{
    /// <summary>
    /// 0番目のタッチした場所
    /// </summary>
    public Vector3 ScreenPosition
    {
        get;
        set;
    }

    /// <summary>
    /// 前回からのドラッグの移動量(Δ)
    /// </summary>
    public Vector3 DeltaPosition
    {
        get;
        set;
    }

    /// <summary>
    /// 押した時
    /// </summary>
    public bool IsDown
    {
        get;
        set;
    }

    /// <summary>
    /// 離した時
    /// </summary>
    public bool IsUp
    {
        get;
        set;
    }

    /// <summary>
    /// ドラッグしたか
    /// </summary>
    public bool IsDrag
    {
        get;
        set;
    }

    /// <summary>
    /// 前のフレームからの時間
    /// </summary>
    public double DeltaTime
    {
        get;
        set;
    }

    /// <summary>
    /// 押したじてんからの移動量を返す
    /// </summary>
    public Vector3 DragDistance
    {
        get;
        set;
    }
}
