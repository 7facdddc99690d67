/*
 * On click, plays the click sound, then shows an ad movie only when the StatusManager reports a
 * network connection; the StatusManager and AdMovieManager are looked up by name on a click where
 * they are not yet set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnShowAdMovie : MonoBehaviour
{
    [SerializeField]
    private AdMovieManager _adMovieManager;
    StatusManager _statusManager;
    SoundManager _soundManager;
    // Start is called before the first frame update
    void Start()
    {
        _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        GetComponent<Button>().onClick.AddListener(()=>
        {

            _soundManager.PlayClickSEFunc(gameObject);

            // The StatusManager is cached after the first successful lookup, so later clicks skip
            // the scene search.
            if( !_statusManager )
            {
                GameObject sm = GameObject.Find("StatusManager");
                if( sm )
                {
                    _statusManager = sm.GetComponent<StatusManager>();
                }
            }

            // When offline, the click returns here before any ad lookup.
            if( !_statusManager.IsPurchaseNetWorkConnectFunc() )
            {
                //ネット未接続
                return;
            }

            if( !_adMovieManager )
            {
                _adMovieManager = GameObject.Find("AdMovieManager").GetComponent<AdMovieManager>();
            }

            if( _adMovieManager )
            {
                _adMovieManager.ShowAdMovieFunc();
            }        
        } );
    }
}
