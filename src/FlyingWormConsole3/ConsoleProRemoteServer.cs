/*
 * Exposes port and NAT-punch settings, but Awake only logs that the remote server is disabled.
 */
using UnityEngine;

namespace FlyingWormConsole3
{
	public class ConsoleProRemoteServer : MonoBehaviour
	{
		public bool useNATPunch = false;
		public int port = 51000;

		public void Awake()
		{
			Debug.Log("Console Pro Remote Server is disabled in release mode, please use a Development build or define DEBUG to use it");
		}
	}
}
