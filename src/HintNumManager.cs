/*
 * Builds the clue number area around the grid. InitFunc needs Start to have found BlockManager and
 * the two root objects first. It lays out background cells: a strip to the left of each row and a
 * stack above each column, with slot counts and a start position chosen by
 * StatusManager.SelectLevel. SetHintNumFunc then places one Text per clue over one of those cells.
 * Other code reads either cell array through GetHintNumBGArrFunc.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class HintNumManager : MonoBehaviour {

	[SerializeField]
	private Font[] _fontArr;
	
	private BlockManager _blockManager;
	private GameObject[][] _leftHintNumBGGOArr;
	private GameObject[][] _upHintNumBGGOArr;
	private BlockLineManager _blockLineManager;

	private GameObject _hintNumRootGO;
	private GameObject _hintNumBGRootGO;

	private Color _bgColor;

	void Start () {
		// When the first font slot is empty, all five slots are filled, so the array needs at
		// least five entries.
		if(!_fontArr[0]){
			_fontArr[0] = Font.CreateDynamicFontFromOSFont("ArialMove",60);
			_fontArr[1] = Font.CreateDynamicFontFromOSFont("ArialMove",50);
			_fontArr[2] = Font.CreateDynamicFontFromOSFont("ArialMove",30);
			_fontArr[3] = Font.CreateDynamicFontFromOSFont("ArialMove",20);
			_fontArr[4] = Font.CreateDynamicFontFromOSFont("ArialMove",20);
		}
		_blockManager = GameObject.Find("BlockManager").GetComponent<BlockManager>();
		_hintNumBGRootGO = GameObject.Find("HintNumBGRootGO");
		_hintNumRootGO = GameObject.Find("HintNumRootGO");
	}

	public void InitFunc () {
		_bgColor = new Color(196/255f,192/255f,244/255f,255/255f);
		_leftHintNumBGGOArr = new GameObject[GameStatusManager.Row][];
		_upHintNumBGGOArr = new GameObject[GameStatusManager.Col][];
		_blockLineManager = GameObject.Find("BlockLineManager").GetComponent<BlockLineManager>();
		// Both calls return the same value, so column stacks have as many slots as row strips.
		int maxHintColNum = GetHintColNumFunc();
		int maxHintColUpNum = GetHintColNumFunc();
		int size = _blockManager.GetBlockSizeFunc();
		int sizeRow = size;
		int lineMin = _blockLineManager.GetLineMinPxFunc();
		int lineMax = _blockLineManager.GetLineMaxPxFunc();
		Vector2 hintNumStartLeftPosV2 = GetStartPosV2NumFunc();
		int lineMaxNum = 0;
		for(int i=0; i < GameStatusManager.Row; i++){
			// Integer division adds one lineMax gap for every five rows. For example, row 7 shifts
			// down by 1 × lineMax.
			lineMaxNum = (int)Mathf.Floor(i/5) * lineMax;
			_leftHintNumBGGOArr[i] = new GameObject[maxHintColNum];
			for(int j = 0; j < maxHintColNum; j++){
				GameObject tempGO = new GameObject("hintNumLeft" + i + "_" + j);
				tempGO.transform.SetParent(_hintNumBGRootGO.transform);
				tempGO.transform.localScale = Vector3.one;
				Image tempImage = tempGO.AddComponent<Image>();
				tempImage.sprite = _blockManager.SpriteBlockErase;
				tempImage.color = _bgColor;
				_leftHintNumBGGOArr[i][j] = tempGO;

				// ここでサイズ変更してよかった sizeText
				tempGO.GetComponent<RectTransform>().sizeDelta = new Vector2(size,sizeRow);

				float posX = hintNumStartLeftPosV2.x+j*size;
				float posY = hintNumStartLeftPosV2.y-i*sizeRow - lineMaxNum;

				tempGO.transform.localPosition = new Vector2(posX,posY);
			}
		}

		int lineUpMaxNum = 0;
		// The rightmost cell of the first row strip is the anchor for every column stack.
		Vector3 upPos = _leftHintNumBGGOArr[0][_leftHintNumBGGOArr[0].Length - 1].transform.localPosition;
		for(int i=0; i < GameStatusManager.Col; i++){
			// Columns get half of lineMax per five, in integer arithmetic. For example, column 5
			// with lineMax 3 gives 3/2 = 1.
			lineUpMaxNum = (int)Mathf.Floor(i/5) * lineMax/2;
			_upHintNumBGGOArr[i] = new GameObject[maxHintColUpNum];
			for(int j = 0; j < maxHintColUpNum; j++){
				GameObject tempGO = new GameObject("hintNumUp" + i + "_" + j);
				tempGO.transform.SetParent(_hintNumBGRootGO.transform);
				tempGO.transform.localScale = Vector3.one;
				Image tempImage = tempGO.AddComponent<Image>();
				tempImage.sprite = _blockManager.SpriteBlockErase;
				tempImage.color = _bgColor;
				_upHintNumBGGOArr[i][j] = tempGO;
				// ここでサイズ変更してよかった sizeText
				tempGO.GetComponent<RectTransform>().sizeDelta = new Vector2(size,sizeRow);

				// Column i starts one cell to the right of the anchor, plus line widths. Slot j
				// rises one cell height per step above the anchor row.
				float posX = upPos.x+i*size+size+lineMin+lineUpMaxNum+lineMin/2;
				float posY = upPos.y+sizeRow*j+sizeRow+lineMin;
				tempGO.transform.localPosition = new Vector2(posX,posY);
			}
		}
	}
	
	public void SetHintNumFunc(bool isX,int xNum,int yNum,int hintNum,int len){
		GameObject tempGO = new GameObject("hintNumText"+xNum+"_"+yNum);
		Text tempText = tempGO.AddComponent<Text>();
		// Levels 1 to 5 map to font slots 0 to 4. Level 1 uses a fixed size of 30; other levels
		// use the block size plus 1.
		tempText.font = _fontArr[StatusManager.SelectLevel-1];
		tempText.fontSize = StatusManager.SelectLevel == 1 ? 30 : _blockManager.GetBlockSizeFunc() + 1;
		tempText.color = new Color(29/255f,44/255f,102/255f,255/255f);
		tempText.text = hintNum.ToString();
		tempText.alignment = TextAnchor.MiddleCenter;
		tempText.raycastTarget = false;
		// Two-digit text gets a box 4 px wider.
		int plus = tempText.text.Length == 2 ? 4 : 0;
		tempGO.GetComponent<RectTransform>().sizeDelta = new Vector2(_blockManager.GetBlockSizeFunc() + 1 + plus,_blockManager.GetBlockSizeFunc() + 1);

		tempGO.transform.SetParent(_hintNumRootGO.transform);
		
		float plusX = 0;
		float plusY = 0;

		// Xの場合
		if(isX){
			// Right-aligns the clues in the row strip: the last clue (xNum = len-1) lands in the
			// rightmost cell.
			int targetNum = _leftHintNumBGGOArr[yNum].Length - 1 - (len-1-xNum);
			tempGO.transform.localPosition = new Vector2(_leftHintNumBGGOArr[yNum][targetNum].transform.localPosition.x + 1,_leftHintNumBGGOArr[yNum][targetNum].transform.localPosition.y + 1);

		// Yの場合
		}else{
			// Bottom-aligns the column clues: the last clue gets slot 0, the one nearest the grid,
			// and earlier clues stack upward.
			int targetPos = len-1-yNum;
			tempGO.transform.localPosition = new Vector2(_upHintNumBGGOArr[xNum][targetPos].transform.localPosition.x + 1,_upHintNumBGGOArr[xNum][targetPos].transform.localPosition.y + 1);
		}

		// ヒント数字の調整
		tempGO.transform.localScale = Vector3.one;
		// The two scales multiply. For example, 25 ends at 0.6 width, 12 at 0.8 and 7 at 1.
		if(hintNum >= 20){
			tempGO.transform.localScale = new Vector3(0.75f,1,1);
		}

		float scaleX = tempText.text.Length == 2 ? 0.8f : 1f;
		tempGO.transform.localScale = new Vector3(tempGO.transform.localScale.x*scaleX,1,1);
	}

	public int GetHintColNumFunc(){
		int rtn = -1;
		// Slot counts per level 1 to 5. A SelectLevel outside 1 to 5 throws on the index.
		int[] intArr = new int[5]{3,5,8,8,8};
		rtn = intArr[StatusManager.SelectLevel-1];
		return rtn;
	}

	private Vector2 GetStartPosV2NumFunc(){
		// fxl 3 : -270 263
		// fxl 5 : -290 318
		// fxl 10 : -300 313
		// fxl 20 : -300 353
		// fxl 35 : -300 353
		Vector2[] v2Arr = new Vector2[]{
			new Vector2(-270,263),
			new Vector2(-290,318),
			new Vector2(-300,313),
			new Vector2(-300,353),
			new Vector2(-300,353),
		};
		// Uses the same level-to-index rule as GetHintColNumFunc.
		return v2Arr[StatusManager.SelectLevel-1];
	}

	public GameObject[][] GetHintNumBGArrFunc(bool isHintX){
		if(isHintX){
			return _leftHintNumBGGOArr;
		}
		return _upHintNumBGGOArr;
	}
}
