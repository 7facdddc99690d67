/*
 * Destroys this object at Start outside debug mode once a previous scene name is recorded.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugDisableCheck : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(StatusManager.IsDebugMode == false && !string.IsNullOrEmpty(StatusManager.OldSceneName)) {
			Destroy(gameObject);
		}
	}
}
