/*
 * Holds one machine row: a kind number and an integer purchase flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class MachineData
{
    public int kind;//マシン種別
    public int enabled;//購入可能フラグ
}
