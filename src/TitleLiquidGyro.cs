/*
 * Each frame this enables the gyroscope and turns this object to the device attitude. It then
 * keeps only the Z angle and sets _liquidGO's Z rotation to 90 degrees minus that angle.
 */
using UnityEngine;

public class TitleLiquidGyro : MonoBehaviour
{
	[SerializeField] private GameObject _liquidGO;
	private readonly Quaternion _BASE_ROTATION = Quaternion.Euler(90f, 0f, 0f);

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
		Input.gyro.enabled = true;
		if (Input.gyro.enabled)
		{
			// クォータニオンを使って記述すると上手く表現できました
			Quaternion gyroQuat = Input.gyro.attitude;
			// Negating x and y converts the gyro attitude to Unity's coordinate handedness, and
			// the 90° X base rotation stands it upright.
			transform.localRotation = _BASE_ROTATION * new Quaternion(-gyroQuat.x, -gyroQuat.y, gyroQuat.z, gyroQuat.w);


			transform.localEulerAngles = new Vector3(0f, 0f, transform.localEulerAngles.z);



			// Example: a Z angle of 30 gives the liquid a rotation of 60 degrees.
			float zRot = 90 - transform.localEulerAngles.z;
			_liquidGO.transform.localEulerAngles = new Vector3(0f, 0f, zRot);
		}
	}
}
