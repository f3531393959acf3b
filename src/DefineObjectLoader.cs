/*
 * Holds an inspector-set GameObject array and does nothing at Awake.
 */
using UnityEngine;

public class DefineObjectLoader : MonoBehaviour  {
    public GameObject[] LoadList;

	void Awake () {
	}
}
