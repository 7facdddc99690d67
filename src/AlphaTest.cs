/*
 * Turns a left-button press on an on-screen arrow pad into a direction command for
 * ControllerManager. On each press it briefly activates the pad objects, raycasts through every
 * collider under the pointer, and sorts the hits nearest first. It acts only if every hit carries
 * the JyuujiKey tag. The first hit whose texture is fully opaque at the hit point clears the
 * double-tap state of the paint, erase and cross buttons, and passes its name to ControllerManager
 * if it is Up, Down, Left or Right. On release, ControllerManager is told the press ended and the
 * per-press lists are emptied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AlphaTest : MonoBehaviour
{
    /// <summary>
    /// Update writes ray on each press and SortDistances reads it, casting along it and keeping the
    /// raw hits in hits.
    /// </summary>
    RaycastHit[] hits;
    Ray ray;

    [SerializeField]
    Camera myCam;

    [SerializeField]
    GameObject[] goArr;

    [SerializeField]
    private Button _btnPaint;
    [SerializeField]
    private Button _btnErase;
    [SerializeField]
    private Button _btnCross;

    private bool _isDrag;
    private Vector2 _mouseMoveValV2;

    private float _canDragVal = 0.03f;
    private Vector2 _touchPtV2;
    

    private DataManager _dataManager;
    private SoundManager _soundManager;
    private Text _debugBlockNumText;
    private ControllerManager _controllerManager;
    private BtnHintBarManager _btnHintBarManager;


    private List<GameObject> _disabledGOList = new List<GameObject>();

    // GameObject
    private List<GameObject> _hitGOList = new List<GameObject>();

    /// <summary>
    /// Holds the current press's hits as RaycastResult copies; SortDistances clears and refills it,
    /// so it only ever reflects the latest press.
    /// </summary>
    private List<RaycastResult> _hitList = new List<RaycastResult>();
    /// <summary>
    /// Copies the distance, collider and texture coordinate of a RaycastHit and compares by
    /// distance, so List.Sort puts the nearest hit first.
    /// </summary>
    public class RaycastResult : IComparable<RaycastResult>
    {
        public float distance;
        public Collider collider;
        public Vector2 textureCoord;

        public RaycastResult(RaycastHit hit)
        {
            distance = hit.distance;
            collider = hit.collider;
            textureCoord = hit.textureCoord;
        }
        public int CompareTo(RaycastResult other)
        {
            return distance.CompareTo(other.distance);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Each manager is found by object name; Update reads _btnHintBarManager every frame, so
        // these objects must exist when Start runs.
        _dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
        _soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        _controllerManager = GameObject.Find("ControllerManager").GetComponent<ControllerManager>();
        _btnHintBarManager = GameObject.Find("BtnHintBarManager").GetComponent<BtnHintBarManager>();
        _hitGOList = new List<GameObject>();
        // Pad objects start hidden; Update shows them only for the moment of its raycast.
        for (int i = 0; i < goArr.Length; i++)
        {
            goArr[i].SetActive(false);
        }
    }

    public void Init()
    {
    }

    /// <summary>
    /// Collects every collider along the stored ray, not just the first, and sorts them nearest
    /// first; the caller must set ray before calling.
    /// </summary>
    void SortDistances()
    {
        _hitList.Clear();

        hits = Physics.RaycastAll(ray);

        foreach (RaycastHit hit in hits)
        {
            _hitList.Add(new RaycastResult(hit));
        }

        _hitList.Sort();
    }
    /// <summary>
    /// Presses are ignored while the hint button area is shown, while a tapBlockBG object exists,
    /// or after the puzzle is cleared; the release branch is skipped in those frames too.
    /// </summary>
    private void Update() {
        if( _btnHintBarManager.IsShowHintBtnAreaFunc())
        {
            return;
        }

        // TapBlock中はタップできない
        if(GameObject.Find( "tapBlockBG"))
        {
            return;
        }

        if (GameStatusManager.IsGameClear) {
			return;
		}

        if (Input.GetMouseButtonDown(0))
        {
            _isDrag = true;

            _mouseMoveValV2 = Vector2.zero;
            _touchPtV2 = myCam.ScreenToWorldPoint(Input.mousePosition);

            //今はgoArr[i]は矢印オブジェクト１つだけ
            for (int i = 0; i < goArr.Length; i++)
            {
                // Pad objects are switched on just for the raycast so their colliders take part,
                // and switched off again right after it.
                goArr[i].SetActive(true);
            }

            ray = myCam.ScreenPointToRay(Input.mousePosition);
            SortDistances();

            for (int i = 0; i < goArr.Length; i++)
            {
                goArr[i].SetActive(false);
            }

            if (_hitList.Count == 0) {
				//何にも当たってなかったらスキップ
				return;
			}

			//JyuujiKey以外に当たっていたらスキップ
			for (int i = 0; i < _hitList.Count; i++)
            {
				// Any hit without the JyuujiKey tag, wherever it lies along the ray, cancels the
				// whole press.
				if (_hitList[i].collider.tag != "JyuujiKey") {
					return;
				}
            }

			for (int i = 0; i < _hitList.Count; i++)
            {
                if(_hitList[i].collider.tag != "JyuujiKey")
                {
                    continue;
                }

                GameObject hitGO = _hitList[i].collider.gameObject;

                Renderer dRender = _hitList[i].collider.GetComponent<Renderer>();
                Texture2D t2D = dRender.material.mainTexture as Texture2D;
                // A hit whose material has no Texture2D ends the press without checking farther
                // hits.
                if (!t2D)
                {
                    return;
                }
                Vector2 ptV2 = _hitList[i].textureCoord;
                // Texture coordinates run from 0 to 1, so scaling by the texture size gives a
                // pixel; e.g. (0.5, 0.25) on a 128x64 texture reads pixel (64, 16).
                ptV2.x *= t2D.width;
                ptV2.y *= t2D.height;

                // Only fully opaque pixels count, so a tap on a transparent part of an arrow image
                // falls through to the next, farther hit.
                if (t2D.GetPixel((int)ptV2.x, (int)ptV2.y).a >= 1f)
                {
                    // All three drawing buttons lose their double-tap state on any opaque hit,
                    // before a direction is sent.
                    _btnErase.GetComponent<BtnDraw>().ResetIsDoubleTapFunc();
                    _btnPaint.GetComponent<BtnDraw>().ResetIsDoubleTapFunc();
                    _btnCross.GetComponent<BtnDraw>().ResetIsDoubleTapFunc();

                    _hitGOList.Add(hitGO);
                    // Only objects named Up, Down, Left or Right send a command; any other opaque
                    // JyuujiKey object still ends the press here.
                    if (hitGO.name == "Up")
                    {
                        _controllerManager.TapArrowControllFunc("Up");
                    }
                    else if (hitGO.name == "Down")
                    {
                        _controllerManager.TapArrowControllFunc("Down");
                    }
                    else if (hitGO.name == "Left")
                    {
                        _controllerManager.TapArrowControllFunc("Left");
                    }
                    else if (hitGO.name == "Right")
                    {
                        _controllerManager.TapArrowControllFunc("Right");
                    }
                    return;
                }
            }
        }
        // Release ends the press whatever was hit: ControllerManager is notified, and the
        // per-press lists and movement value are reset.
        if (Input.GetMouseButtonUp(0))
        {
            _isDrag = false;
            _controllerManager.MouseUpFunc();
            _hitGOList.Clear();
            _disabledGOList.Clear();
            _mouseMoveValV2 = Vector2.zero;
        }
    }
}
