/*
 * Reports whether AppC setup succeeded by logging "Succeed!" or "Failure..." and writing the same
 * text into an inspector-assigned Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {

    [SerializeField]
    private Text _text;

	// Use this for initialization
	void Start() {
	
	}

    public void FinishedSetupAppC( bool b )
    {
        Debug.Log("AppC Initialize " + (b ? "Succeed!" : "Failure..."));
        _text.text = "AppC Initialize " + (b ? "Succeed!" : "Failure...");
    }
}
