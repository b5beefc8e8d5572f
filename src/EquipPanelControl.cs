/*
 * Dresses the menu's player model in the equipment GameManager reports as equipped, and lets the
 * player preview and equip items by tab. Equipped indices come from GetEquipPropIndex for each
 * category key; they are applied by swapping textures on shared materials and decide which hat,
 * headband and hair objects are active. OnEnable applies them on each opening, Update reapplies
 * them and swaps models when ChoosePlayerPanel raises ShouldResetEquipment, and the public Select
 * methods preview a picked item and equip it only if it is already bought. Textures are set on
 * Material assets, so every renderer that shares a material changes with them.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipPanelControl : MonoBehaviour {

	public Toggle toggleTennisRacket;							//网球拍
	public Toggle toggleHeadBand;								//头带
	public Toggle toggleHat;									//帽子
	public Toggle toggleShirt;									//衣服

	public GameObject scrollViewTennisRacket;					//装备面板对象
	public GameObject scrollViewHeadBand;						//装备面板对象
	public GameObject scrollViewHat;							//装备面板对象
	public GameObject scrollViewShirt;							//装备面板对象

	[Header("------------------------------", order = 10)]
	public GameObject manPlayerModel;
	public GameObject manHair1;									//毛发
	public GameObject manHair2;									//毛发
	public GameObject manHat;									//帽子
	public GameObject manHeadBand;								//头带

	[Header("Man People Material", order = 15)]
	public Material materialBody;								//玩家身体材质
	public Material materialHead;								//玩家头部材质
	public Material materialTennisRacket;						//网球拍材质
	public Material materialHeadBand;							//头带
	public Material materialHat;								//帽子
	public Material materialShirt;								//衣服

	[Header("Man People Texture")]
	public Texture[] textureBody;								//玩家身体材质
	public Texture[] textureHead;								//玩家头部材质
	public Texture[] textureShirt;								//衣服

	[Header("------------------------------", order = 20)]
	public GameObject womanPlayerModel;
	public GameObject womanHat;
	public GameObject womanHeadBand;

	[Header("Woman People Material", order = 25)]
	public Material w_MaterialBody;								//玩家身体材质
	public Material w_MaterialHead;								//玩家头部材质
	public Material w_MaterialTennisRacket;						//网球拍材质
	public Material w_MaterialHeadBand;							//头带
	public Material w_MaterialHat;								//帽子
	public Material w_MaterialShirt;							//衣服

	[Header("Woman People Texture")]
	public Texture[] w_TextureBody;								//玩家身体材质
	public Texture[] w_TextureHead;								//玩家头部材质
	public Texture[] w_TextureShirt;							//衣服

	[Header("Common Texture")]
	public Texture[] textureTennisRacket;						//网球拍材质
	public Texture[] textureHeadBand;							//头带
	public Texture[] textureHat;								//帽子

	GameManager _gameManager;

	/// <summary>
	/// Hat and headband keep -1 to mean not worn; shirt and racket are clamped to 0 after loading.
	/// </summary>
	public int hat;							//已装备的帽子索引
	public int headBand;					//已装备的头带索引
	public int skin;						//已装备的皮肤索引
	public int shirt;						//已装备的球衣索引
	public int racket;						//已装备的网球拍索引

	void Awake()
	{
		_gameManager = GameManager.Instance;
	}

	void OnEnable()
	{
		// These category keys match the prefixes used in the Select methods, where the key plus
		// the index forms the item name passed to EquipAlreadyBuy.
		headBand = _gameManager.GetEquipPropIndex("toudai");
		hat = _gameManager.GetEquipPropIndex("Hat");
		skin = _gameManager.GetEquipPropIndex("skin");
		shirt = _gameManager.GetEquipPropIndex("N");
		racket = _gameManager.GetEquipPropIndex("Racket");
		// A shirt and a racket are always drawn, so a negative index falls back to the first
		// texture rather than indexing below 0.
		if (shirt < 0) {
			shirt = 0;
		}
		if (racket < 0) {
			racket = 0;
		}
		if (_gameManager.CurrentPlayerIsMan) {
			// Skin indices below 3, including -1, map to the first body and head pair, and 3 or
			// more to the second; for example, skin 4 uses index 1.
			if (skin < 3) {
				materialBody.mainTexture = textureBody [0];
				materialHead.mainTexture = textureHead [0];
			}
			else {
				materialBody.mainTexture = textureBody [1];
				materialHead.mainTexture = textureHead [1];
			}
			materialShirt.mainTexture = textureShirt [shirt];
			materialTennisRacket.mainTexture = textureTennisRacket[racket];
			// -1 hides the hat; any other value is used directly as an index into textureHat.
			if (hat == -1) {
				manHat.SetActive (false);
			}
			else {
				manHat.SetActive (true);
				materialHat.mainTexture = textureHat[hat];
				// Hair is hidden under a hat too, as HatSelect does.
				if (manHair1) {
					manHair1.SetActive (false);
				}
				if (manHair2) {
					manHair2.SetActive (false);
				}
			}
			if (headBand == -1) {
				manHeadBand.SetActive (false);
			}
			else {
				manHeadBand.SetActive (true);
				materialHeadBand.mainTexture = textureHeadBand[headBand];
				if (manHair1) {
					manHair1.SetActive (false);
				}
				if (manHair2) {
					manHair2.SetActive (false);
				}
			}
		}
		else {
			if (skin < 3) {
				w_MaterialBody.mainTexture = w_TextureBody [0];
				w_MaterialHead.mainTexture = w_TextureHead [0];
			}
			else {
				w_MaterialBody.mainTexture = w_TextureBody [1];
				w_MaterialHead.mainTexture = w_TextureHead [1];
			}
			Debug.Log ("shirt  =  " + shirt);
			w_MaterialShirt.mainTexture = w_TextureShirt [shirt];
			w_MaterialTennisRacket.mainTexture = textureTennisRacket[racket];
			if (hat == -1) {
				womanHat.SetActive (false);
			}
			else {
				womanHat.SetActive (true);
				w_MaterialHat.mainTexture = textureHat[hat];
			}
			if (headBand == -1) {
				womanHeadBand.SetActive (false);
			}
			else {
				womanHeadBand.SetActive (true);
				w_MaterialHeadBand.mainTexture = textureHeadBand[headBand];
			}
		}

		// Hair is shown again only when neither hat nor headband is worn, and only for the man
		// model, since no hair objects are referenced for the woman.
		if (hat == -1 && headBand == -1 && _gameManager.CurrentPlayerIsMan) {
			//帽子与头带都没有戴才显示毛发
			if (manHair1) {
				manHair1.SetActive (true);
			}
			if (manHair2) {
				manHair2.SetActive (true);
			}
		}
	}

	void Start () {
		toggleTennisRacket.onValueChanged.AddListener(ShowTennisRacket);
		toggleHeadBand.onValueChanged.AddListener(ShowHeadBand);
		toggleHat.onValueChanged.AddListener(ShowHat);
		toggleShirt.onValueChanged.AddListener(ShowShirt);
		// Turning the racket tab on fires ShowTennisRacket, so the racket list starts visible; the
		// other lists follow their own toggles.
		toggleTennisRacket.isOn = true;
		// OnEnable does not switch models itself; only Start and Update choose which model is
		// active.
		if (_gameManager.CurrentPlayerIsMan) {
			womanPlayerModel.SetActive (false);
			manPlayerModel.SetActive (true);
		}
		else {
			womanPlayerModel.SetActive (true);
			manPlayerModel.SetActive (false);
		}
	}

	void Update()
	{
		// This runs once each time the flag is raised and clears it at the end, so later frames
		// skip the work; it repeats the OnEnable logic and adds the model swap.
		if (_gameManager.ShouldResetEquipment) {
			//设置当前材质
			headBand = _gameManager.GetEquipPropIndex("toudai");
			hat = _gameManager.GetEquipPropIndex("Hat");
			skin = _gameManager.GetEquipPropIndex("skin");
			shirt = _gameManager.GetEquipPropIndex("N");
			racket = _gameManager.GetEquipPropIndex("Racket");
			if (shirt < 0) {
				shirt = 0;
			}
			if (racket < 0) {
				racket = 0;
			}

			if (_gameManager.CurrentPlayerIsMan) {
				womanPlayerModel.SetActive (false);
				manPlayerModel.SetActive (true);
				if (skin < 3) {
					materialBody.mainTexture = textureBody [0];
					materialHead.mainTexture = textureHead [0];
				}
				else {
					materialBody.mainTexture = textureBody [1];
					materialHead.mainTexture = textureHead [1];
				}
				materialShirt.mainTexture = textureShirt [shirt];
				materialTennisRacket.mainTexture = textureTennisRacket[racket];
				if (hat == -1) {
					manHat.SetActive (false);
				}
				else {
					manHat.SetActive (true);
					materialHat.mainTexture = textureHat[hat];
				}
				if (headBand == -1) {
					manHeadBand.SetActive (false);
				}
				else {
					manHeadBand.SetActive (true);
					materialHeadBand.mainTexture = textureHeadBand[headBand];
					if (manHair1) {
						manHair1.SetActive (false);
					}
					if (manHair2) {
						manHair2.SetActive (false);
					}
				}
			}
			else {
				womanPlayerModel.SetActive (true);
				manPlayerModel.SetActive (false);
				if (skin < 3) {
					w_MaterialBody.mainTexture = w_TextureBody [0];
					w_MaterialHead.mainTexture = w_TextureHead [0];
				}
				else {
					w_MaterialBody.mainTexture = w_TextureBody [1];
					w_MaterialHead.mainTexture = w_TextureHead [1];
				}
				w_MaterialShirt.mainTexture = w_TextureShirt [shirt];
				w_MaterialTennisRacket.mainTexture = textureTennisRacket[racket];
				if (hat == -1) {
					womanHat.SetActive (false);
				}
				else {
					womanHat.SetActive (true);
					w_MaterialHat.mainTexture = textureHat[hat];
				}
				if (headBand == -1) {
					womanHeadBand.SetActive (false);
				}
				else {
					womanHeadBand.SetActive (true);
					w_MaterialHeadBand.mainTexture = textureHeadBand[headBand];
				}
			}

			if (hat == -1 && headBand == -1 && _gameManager.CurrentPlayerIsMan) {
				//帽子与头带都没有戴才显示毛发
				if (manHair1) {
					manHair1.SetActive (true);
				}
				if (manHair2) {
					manHair2.SetActive (true);
				}
			}
			_gameManager.ShouldResetEquipment = false;
		}
	}

	void ShowTennisRacket(bool isOn)
	{
		// Each tab toggle shows its own scroll view while on and hides it when off.
		scrollViewTennisRacket.SetActive(isOn);
	}

	void ShowHeadBand(bool isOn)
	{
		scrollViewHeadBand.SetActive (isOn);
	}

	void ShowHat(bool isOn)
	{
		scrollViewHat.SetActive (isOn);
	}

	void ShowShirt(bool isOn)
	{
		scrollViewShirt.SetActive (isOn);
	}

	public void TennisRacketSelect(int index)
	{
		// The singleton is fetched here if Awake has not yet set it.
		if (_gameManager == null) {
			_gameManager = GameManager.Instance;
		}
		// The preview texture is applied even for an item that is not bought; for example, an
		// unbought "Racket2" shows texture 2 but is not equipped through GameManager.
		if (_gameManager.EquipAlreadyBuy("Racket" + index.ToString())) {
			_gameManager.EquipProp("Racket", index);
		}
		if (_gameManager.CurrentPlayerIsMan) {
			materialTennisRacket.mainTexture = textureTennisRacket [index];
		} else {
			w_MaterialTennisRacket.mainTexture = textureTennisRacket[index];
		}
	}

	public void HeadBandSelect(int index)
	{
		if (_gameManager == null) {
			_gameManager = GameManager.Instance;
		}
		if (_gameManager.EquipAlreadyBuy("toudai" + index.ToString())) {
			_gameManager.EquipProp("toudai", index);
		}
		if (_gameManager.CurrentPlayerIsMan) {
			materialHeadBand.mainTexture = textureHeadBand[index];
			// A headband hides the hat and hair; as in OnEnable, a model may have no hair objects.
			if (manHair1) {
				manHair1.SetActive (false);
			}
			if (manHair2) {
				manHair2.SetActive (false);
			}
			manHat.SetActive (false);
			manHeadBand.SetActive(true);
		}
		else {
			w_MaterialHeadBand.mainTexture = textureHeadBand[index];
			womanHat.SetActive (false);
			womanHeadBand.SetActive(true);
		}
	}

	public void HatSelect(int index)
	{
		if (_gameManager == null) {
			_gameManager = GameManager.Instance;
		}
		if (_gameManager.EquipAlreadyBuy("Hat" + index.ToString())) {
			_gameManager.EquipProp("Hat", index);
		}
		// Hat and headband are mutually exclusive on the model: showing the hat hides the headband
		// and, on the man model, the hair.
		if (_gameManager.CurrentPlayerIsMan) {
			materialHat.mainTexture = textureHat[index];
			manHat.SetActive (true);
			if (manHair1) {
				manHair1.SetActive (false);
			}
			if (manHair2) {
				manHair2.SetActive (false);
			}
			manHeadBand.SetActive (false);
		}
		else {
			w_MaterialHat.mainTexture = textureHat[index];
			womanHat.SetActive (true);
			womanHeadBand.SetActive (false);
		}
	}

	public void ShirtSelect(int index)
	{
		if (_gameManager == null) {
			_gameManager = GameManager.Instance;
		}
		if (_gameManager.EquipAlreadyBuy("N" + index.ToString())) {
			_gameManager.EquipProp("N", index);
		}
		// Shirt previews use texture arrays for each gender, unlike the racket, headband and hat.
		if (_gameManager.CurrentPlayerIsMan) {
			materialShirt.mainTexture = textureShirt [index];
		}
		else {
			w_MaterialShirt.mainTexture = w_TextureShirt[index];
		}
	}
}
