/*
 * Keeps tap state for the grid: InitFunc copies the grid size from GameStatusManager and creates
 * the lists, and DelayMethodFunc runs a callback after a delay in seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TapManager : MonoBehaviour {
	
[SerializeField] private GameObject _pointerBlockGO;
[SerializeField] private bool _isDrag;


public bool CanTapMendako;

private GameObject _tapGO;
private List<GameObject> _tapMendakoList;
private List<GameObject> _tmpCheckedConnectMendakoList;

private int _col;
private int _row;



	void Start () {}

/// <summary>
/// Must run before the lists are used; until then they are null.
/// </summary>
public void InitFunc(){
	_col = GameStatusManager.Col;
	_row = GameStatusManager.Row;

	_isDrag = false;
	_tapGO = null;
	_tapMendakoList = new List<GameObject>();
	_tmpCheckedConnectMendakoList = new List<GameObject>();
}


	void Update () {}

public void ResetTapMendakoListFunc(){
	_tapMendakoList = new List<GameObject>();
}


private IEnumerator DelayMethodFunc( float delay, System.Action action ){
	yield return new WaitForSeconds(delay);
	// A null action just waits and ends.
	if( action != null ) action();
}



}
