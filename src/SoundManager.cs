/*
 * Plays BGM and sound effects through two AudioSources on an object kept across scenes. The bgm
 * setting is read once at Awake into the static IsBGM. The se setting is read from the save for
 * every effect, so a changed se setting applies at once.
 */
using UnityEngine;

/// <summary>
/// BGMとSE（保存した "bgm" "se" 設定に従う）
/// </summary>
public class SoundManager : MonoBehaviour
{
	// BGMを流すか
	public static bool IsBGM = true;

	[SerializeField] private AudioSource _audioSourceBGM;
	[SerializeField] private AudioSource _audioSourceSE;

	// シーンごとのBGM
	[SerializeField] private AudioClip _bgmTitle;
	[SerializeField] private AudioClip _bgmSelectStage;
	[SerializeField] private AudioClip _bgmGame;

	[SerializeField] private AudioClip _seClick;
	[SerializeField] private AudioClip _seParticle;
	[SerializeField] private AudioClip _seParticle2;
	[SerializeField] private AudioClip _seGameClear;
	[SerializeField] private AudioClip _seGachaJingle;

	private DataManager _dataManager;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		IsBGM = GetDataManagerFunc().GetSettingStateFunc("bgm");
	}

	/// <summary>
	/// 今のシーンのBGMに切り替え
	/// </summary>
	public void ChangeBGMFunc()
	{
		_audioSourceBGM.Stop();
		// The music stops before the check, so with IsBGM false the call simply silences it.
		if (!IsBGM)
		{
			return;
		}
		// Any scene other than SelectStage or Game, including a null NowSceneName, gets the title
		// BGM.
		AudioClip clip = _bgmTitle;
		if (StatusManager.NowSceneName == "SelectStage")
		{
			clip = _bgmSelectStage;
		}
		else if (StatusManager.NowSceneName == "Game")
		{
			clip = _bgmGame;
		}
		_audioSourceBGM.clip = clip;
		_audioSourceBGM.loop = true;
		_audioSourceBGM.Play();
	}

	/// <summary>
	/// ボタンのクリック音
	/// </summary>
	public void PlayClickSEFunc(GameObject btnGO)
	{
		PlaySEFunc(_seClick);
	}

	public void PlayParticleSEFunc()
	{
		PlaySEFunc(_seParticle);
	}

	public void PlayParticleSE2Func()
	{
		PlaySEFunc(_seParticle2);
	}

	public void PlayGameClearSEFunc()
	{
		PlaySEFunc(_seGameClear);
	}

	public void PlayGachaJingleFunc()
	{
		PlaySEFunc(_seGachaJingle);
	}

	private void PlaySEFunc(AudioClip clip)
	{
		if (GetDataManagerFunc().GetSettingStateFunc("se"))
		{
			_audioSourceSE.PlayOneShot(clip);
		}
	}

	private DataManager GetDataManagerFunc()
	{
		if (!_dataManager)
		{
			_dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
		}
		return _dataManager;
	}
}
