/*
 * Drives one equipment shop entry: it picks the sprite for the current gender, shows the price or
 * hides it once the item is bought, marks the entry selected when it is the equipped item, and
 * buys the item on a button click. The sprite's name serves as the item name for ownership checks
 * and purchase. On purchase, that name is split into a category key and a trailing-digit index for
 * equipping. The size and scale captured in Awake let OnEnable restore the common sprite's layout
 * after the female sprite has been shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Z_Sprite;

public class EquipmentInfo : MonoBehaviour {

	private bool alreadyBuy;				//是否已经购买

	public int powerAttributeUp;			//POWER增幅
	public int speedAttributeUp;			//速度增幅
	public int priceDiamonds;				//价格（钻石）
	public int priceMoney;					//价格（金币）

	public Text attributeText;				//属性文本
	public Image imageEquip;				//装备图片
	[Tooltip("通用服装")]
	public Sprite spriteEquip;				//装备图片
	[Tooltip("女性玩家服装")]
	public Sprite w_SpriteEquip;			//装备图片

	public GameObject pricePanel;			//价格面板
	public Image imageIcon;					//价格图标	
	public Sprite spriteDiamonds;			//钻石图片
	public Sprite spriteMoney;				//金币图片
	public Text priceText;					//装备价格
	public GameObject buttonBuy;			//购买按钮
	[Tooltip("当前装备是否需要判断男女")]
	public bool needDistinction;			//当前装备是否需要判断男女
	public Toggle toggleSelect;				//当前装备选中状态

	GameManager _GameManager;
	public string powerString = "+POWER ";
	public string speedString = "+SPEED ";
	string currentEquipName;				//当前装备的名字
	Vector2 equipSize;						//装备图片在场景中的尺寸
	Vector3 equipScale;						//装备图片在场景中的缩放

	void Awake()
	{
		priceText.fontSize = 20;
		_GameManager = GameManager.Instance;
		// Captured once, before OnEnable changes them, as the layout for the common sprite.
		equipSize = imageEquip.rectTransform.sizeDelta;
		equipScale = imageEquip.transform.localScale;
		buttonBuy.SetButtonClick(BuyEquip);
	}

	void OnEnable()
	{
		// Only entries flagged needDistinction swap to w_SpriteEquip for the woman model, which is
		// drawn at native size and scaled to 0.4.
		if (needDistinction) {
			if (GameManager.Instance.CurrentPlayerIsMan) {
				imageEquip.sprite = spriteEquip;
				// Undoes the female sprite's size and scale from an earlier showing.
				imageEquip.rectTransform.sizeDelta = equipSize;
				imageEquip.transform.localScale = equipScale;
				alreadyBuy = _GameManager.EquipAlreadyBuy(spriteEquip.name);
				currentEquipName = spriteEquip.name;
				if (_GameManager.JudgeEquipProp (spriteEquip.name)) {
					toggleSelect.isOn = true;
				}
			}
			else {
				imageEquip.sprite = w_SpriteEquip;
				imageEquip.SetNativeSize();
				imageEquip.transform.localScale = new Vector3 (0.4f, 0.4f, 0.4f);
				alreadyBuy = _GameManager.EquipAlreadyBuy(w_SpriteEquip.name);
				currentEquipName = w_SpriteEquip.name;
			}
		}
		else {
			imageEquip.sprite = spriteEquip;
			alreadyBuy = _GameManager.EquipAlreadyBuy(spriteEquip.name);
			currentEquipName = spriteEquip.name;
		}
		// A bought item hides its price and turns the toggle on when GameManager reports it
		// equipped; nothing here turns the toggle off, so its state carries over from earlier
		// openings.
		if (alreadyBuy) {
			pricePanel.SetActive(false);
			if (needDistinction && !_GameManager.CurrentPlayerIsMan) {
				if (_GameManager.JudgeEquipProp (w_SpriteEquip.name)) {
					toggleSelect.isOn = true;
				}
			}
			else if (_GameManager.JudgeEquipProp (spriteEquip.name)) {
				toggleSelect.isOn = true;
			}
		}
		else {
			priceText.text = priceDiamonds.ToString();
		}

		// A positive power bonus takes precedence; otherwise the speed line is shown, even at 0%.
		if (powerAttributeUp > 0) {
			attributeText.text = powerString + powerAttributeUp.ToString() + "%";
		}
		else {
			attributeText.text = speedString + speedAttributeUp.ToString() + "%";
		}
	}

	void BuyEquip()
	{
		var money = _GameManager.Money;
		// The price is taken from Money, and nothing happens when Money falls short.
		if (money >= priceDiamonds) {
			money -= priceDiamonds;
			_GameManager.Money = money;
			_GameManager.BuyEquip(currentEquipName);
			MainMenuController.Instance.UpdateCoinLabel();
			// The item is equipped at once only while this entry's toggle is on.
			if (toggleSelect.isOn) {
				string AllID = imageEquip.sprite.name;
				// Only the last character is read as the index, and it must be a digit or
				// int.Parse throws; for example, sprite "Hat3" equips key "Hat" at index 3.
				int CustomType = int.Parse (AllID.Substring (AllID.Length - 1));
				AllID = AllID.Remove (AllID.Length - 1);
				_GameManager.EquipProp (AllID, CustomType);
			}
			pricePanel.SetActive(false);
		}
	}

}
