/*
 * Runs the big mode panel gacha. Start looks up the shared managers by object name and wires the
 * draw and close buttons. A draw checks and takes the diamond price, gathers the big mode
 * questions of the last selected page, opens the result canvas and starts DialogGetGachaPanel's
 * setup as a coroutine on this object. It then has SelectStageManager refresh that page. Update
 * keeps the correct-answer particle on the particleTargetGO child of the result canvas while
 * IsShowCorectParticle is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ビッグモードのパネルガチャ（ダイヤで1枚引く）
/// </summary>
public class GachaManager : MonoBehaviour
{
	// 結果演出の背景エフェクト
	public GameObject EffectBGRootGO;
	// 獲得パーティクル（コピー元、非表示のまま）
	public GameObject GetPrticleGO;
	// 正解パーティクルをparticleTargetGOに追従させるか
	public bool IsShowCorectParticle;

	// ガチャダイアログ
	[SerializeField] DialogGacha _dialogGacha;
	// 引くボタン
	[SerializeField] Button _btnGacha;
	// 閉じるボタン
	[SerializeField] Button _btnClose;
	// 価格と所持ダイヤ
	[SerializeField] Text _textDiaNum;
	// 結果ダイアログ
	[SerializeField] Canvas _canvasGetGachaPanel;
	[SerializeField] DialogGetGachaPanel _dialogGetGachaPanel;
	// 正解パーティクル
	[SerializeField] GameObject _corectParticleGO;

	// 1回のダイヤ数
	private const int _gachaDiaNum = 10;

	Transform _particleTargetTr;
	DiaManager _diaManager;
	DataManager _dataManager;
	StatusManager _statusManager;
	SoundManager _soundManager;

	void Start(){
		_diaManager = GameObject.Find("DiaManager").GetComponent<DiaManager>();
		_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		_statusManager = GameObject.Find("StatusManager").GetComponent<StatusManager>();
		_soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		_particleTargetTr = _canvasGetGachaPanel.transform.Find("particleTargetGO");

		_btnGacha.onClick.AddListener( GachaFunc );
		_btnClose.onClick.AddListener(() => {
			_soundManager.PlayClickSEFunc( gameObject );
			_dialogGacha.ScaleZeroAnimationFunc();
		});
	}

	void Update(){
		// 正解パーティクルは追従先について行く
		_corectParticleGO.SetActive( IsShowCorectParticle );
		if( IsShowCorectParticle ){
			_corectParticleGO.transform.position = _particleTargetTr.position;
		}
	}

	/// <summary>
	/// 指定位置で獲得パーティクルを再生
	/// </summary>
	public void ShowParticleFunc( Vector3 pos ){
		// Each call clones the hidden template under the same parent, so the copy keeps its
		// layout, and destroys it after two seconds.
		GameObject particleGO = Instantiate( GetPrticleGO, GetPrticleGO.transform.parent );
		particleGO.transform.position = pos;
		particleGO.SetActive( true );
		Destroy( particleGO, 2f );
		_soundManager.PlayParticleSEFunc();
	}

	/// <summary>
	/// ガチャダイアログを開く
	/// </summary>
	public void ShowDialogGachaFunc(){
		_soundManager.PlayClickSEFunc( gameObject );
		EffectBGRootGO.SetActive( false );
		_dialogGacha.gameObject.SetActive( true );
		_textDiaNum.text = "ダイヤ" + _gachaDiaNum + "個でパネルを1枚引きます\n所持ダイヤ：" + _diaManager.GetTotalDiaNumFunc();
	}

	/// <summary>
	/// 1回引く：表示中の絵画の問題群で結果ダイアログを開き、ページを作り直す
	/// </summary>
	void GachaFunc(){
		_soundManager.PlayClickSEFunc( gameObject );
		// With fewer than 10 diamonds only the text changes and nothing is charged.
		if( _diaManager.GetTotalDiaNumFunc() < _gachaDiaNum ){
			_textDiaNum.text = "ダイヤが足りません\n所持ダイヤ：" + _diaManager.GetTotalDiaNumFunc();
			return;
		}
		_diaManager.AddDiaFunc( -_gachaDiaNum );

		// ページ番号はベースID（"_"の前）の出てきた順
		int pageNum = _dataManager.GetLastSelectBigmodeNumFunc();
		List<string> baseIDArr = new List<string>();
		List<QuestionLoadManager.QuestionDataList> qIDList = new List<QuestionLoadManager.QuestionDataList>();
		// Index 4 is the big mode list. Pages count base IDs in order of first appearance: for
		// id99001_1, id99001_2, id99002_1, page 0 collects the two id99001 panels and page 1 only
		// id99002_1.
		foreach( QuestionLoadManager.QuestionDataList q in _statusManager.QuestionDataListsArr[4] ){
			string baseID = q.QId.Split('_')[0];
			if( !baseIDArr.Contains( baseID ) ){
				baseIDArr.Add( baseID );
			}
			if( baseIDArr.IndexOf( baseID ) == pageNum ){
				qIDList.Add( q );
			}
		}

		_canvasGetGachaPanel.gameObject.SetActive( true );
		// InitFuncは最初にStopAllCoroutinesするのでこちらで動かす
		StartCoroutine( _dialogGetGachaPanel.InitFunc( qIDList.ToArray() ) );

		// 抽選結果は保存済みなので後ろのページを更新
		GameObject.Find("SelectStageManager").GetComponent<SelectStageManager>().UpdateBigmodeFromGachaManagerFunc( pageNum );
	}
}
