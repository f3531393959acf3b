/*
 * Keeps the GameObject holding this component alive across scene loads, starting from its first
 * frame.
 */
using UnityEngine;

/// <summary>
///  シーンをまたいでも破棄されないようにするクラス。
/// </summary>
///  
public class DontDestroyMe : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this);
    }
}
