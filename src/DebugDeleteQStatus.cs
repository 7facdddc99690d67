/*
 * Clicking this object's Button deletes the ES2 data at GameData/QuestionState/, clearing the
 * stored question status.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugDeleteQStatus : MonoBehaviour {
	public DebugDeleteQStatus() {
	}

	// Use this for initialization
	void Start () {
		this.GetComponent<Button>().onClick.AddListener(()=> {
			DeleteQStatusFunc();
		});
	}

	private void DeleteQStatusFunc() {
		Debug.Log("DeleteQStatusFunc");
		ES2.Delete("GameData/QuestionState/");
	}
}
