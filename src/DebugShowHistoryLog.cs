using UnityEngine;

//デバッグ用
public class DebugShowHistoryLog : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
		{
			// The manager is looked up on each click, so it only has to exist when the button is
			// pressed.
			BlockHistoryManager myManager = GameObject.Find("BlockHistoryManager").GetComponent<BlockHistoryManager>();
			myManager.DebugShowHistoryLogFunc();

		});
	}

	// Update is called once per frame
	void Update()
	{

	}
}
