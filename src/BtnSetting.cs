/*
 * Wires a button so that each click loads the settings canvas prefab from Resources, places it at
 * the origin and plays the click sound through the scene's SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSetting : MonoBehaviour
{
    SoundManager _soundManager;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(()=>
        {
            // An existing settings canvas is removed only while the daily challenge canvas is
            // present.
            if( GameObject.Find("CanvasDailyChallenge") )
            {
                Destroy( GameObject.Find("CanvasSetting") );
            }

            GameObject obj = Instantiate( Resources.Load<GameObject>("Common/CanvasSetting") );
            obj.transform.localPosition = Vector3.zero;
            obj.name = "CanvasSetting";
            _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
            _soundManager.PlayClickSEFunc( gameObject );
            obj.SetActive(true);
        } );
    }
}
