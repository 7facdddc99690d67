using UnityEngine;

/// <summary>
/// This button has no behaviour: Start and Update are both empty.
/// </summary>
public class BtnSettingRestore : MonoBehaviour
{
	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
	}
}
