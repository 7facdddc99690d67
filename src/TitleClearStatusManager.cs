/*
 * Shows, for each level, the share of its questions already cleared, as an animated percentage
 * label and a liquid fill level. Nothing happens unless a "LiquidRootGO" object exists. InitFunc
 * sets every label to "0%", waits frame by frame for StatusManager's QuestionDataListsArr, then
 * counts cleared questions per level through DataManager. Each count drives a three-second DOTween
 * tween that raises a label and a LiquidVolume from 0 to the floored percentage. _textArr and
 * _liquidVolumeArr are indexed in step with the levels, so they must be no longer than the level
 * count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LiquidVolumeFX;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Random = UnityEngine.Random;

public class TitleClearStatusManager : MonoBehaviour
{
	[SerializeField] private Text[] _textArr;

	[SerializeField] private LiquidVolume[] _liquidVolumeArr;

	/// <summary>
	/// Jagged array with one array of question data per level.
	/// </summary>
	private QuestionLoadManager.QuestionDataList[][] _qListArr;

	private int[] _clearCntArr;

	private StatusManager _statusManager;
	private DataManager _dataManager;

	void Start()
	{
		StartCoroutine(InitFunc());
	}

	IEnumerator InitFunc()
	{
		if (!GameObject.Find("LiquidRootGO"))
		{
			yield break;
		}
		_statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
		_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		for (int i = 0; i < _textArr.Length; i++)
		{
			_textArr[i].text = "0%";
		}

		// _qListArr starts null, so the loop always waits at least one frame before reading from
		// StatusManager.
		while (_qListArr == null)
		{
			yield return null;
			_qListArr = _statusManager.QuestionDataListsArr;
		}

		yield return StartCoroutine(SetClearCntArrFunc());
	}

	IEnumerator SetClearCntArrFunc()
	{
		int[] cntArr = new int[_qListArr.Length];
		_clearCntArr = new int[_qListArr.Length];

		for (int i = 0; i < _qListArr.Length; i++)
		{
			// A per-iteration copy, so each lambda increments its own level's counter rather than
			// the shared loop variable.
			int ind = i;
			_clearCntArr[ind] = 0;

			for (int j = 0; j < _qListArr[i].Length; j++)
			{
				QuestionLoadManager.QuestionDataList qData = _qListArr[i][j];

				GetClearStatusFunc(qData, () => { _clearCntArr[ind]++; }, () => { cntArr[ind]++; });

			}
		}

		yield return null;
		for (int i = 0; i < _textArr.Length; i++)
		{
			// Example: 7 cleared out of 20 gives floor(7 / 20 × 100) = 35.
			int percentage = (int)Math.Floor(_clearCntArr[i] / (float)_qListArr[i].Length * 100);
			int j = i;
			int val = 0;

			// A 0% level gets a tiny nonzero fill instead of exactly zero, plus a slower speed
			// drawn from a narrower range.
			float minVal = percentage <= 0 ? UnityEngine.Random.Range(0.0001f, 0.0002f) : percentage;
			_liquidVolumeArr[j].speed = Random.Range(0.2f, 0.5f);

			//0%は早く静止する
			if (percentage <= 0)
			{
				_liquidVolumeArr[j].speed = Random.Range(0.2f, 0.275f);
			}
			DOTween.To(() => val, (int x) => {
				val = x;
				_textArr[j].text = val + "%";

				_liquidVolumeArr[j].alpha = 1f;
				// While the tweened value is 0, the stored minimum is used, so a 0% level keeps
				// its tiny fill.
				float levelPercent = x <= 0 ? minVal: x;
				_liquidVolumeArr[j].level = levelPercent / 100f;

			}, percentage, 3f);
		}
	}

	void GetClearStatusFunc(QuestionLoadManager.QuestionDataList qData, Action clearCntAction, Action checkCntAction)
	{
		// Strips "id" and '_' to form the save key. For example, "id30007" becomes "30007" and
		// "id99001_3" becomes "990013".
		string saveKey = qData.QId.Replace("id", string.Empty);
		saveKey = saveKey.Replace("_", string.Empty);

		checkCntAction();

		bool isClear = false;
		isClear = _dataManager.GetSaveClearQuestionIsClearFunc(saveKey);
		if (isClear)
		{
			clearCntAction();
		}
	}

}
