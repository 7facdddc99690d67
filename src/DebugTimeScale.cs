using UnityEngine;

//デバッグ用
//Time.timeScaleを変更する
public class DebugTimeScale : MonoBehaviour
{

	[SerializeField]
	private int _timeScaleNum;

	// Use this for initialization
	void Start()
	{
		// The int is applied directly, so 0 pauses anything driven by scaled time, and 2 runs it
		// at double speed.
		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { Time.timeScale = _timeScaleNum; });
	}

	// Update is called once per frame
	void Update()
	{

	}
}
