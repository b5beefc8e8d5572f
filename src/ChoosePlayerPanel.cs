/*
 * Lets the player browse portrait sprites from GameManager's woman and man arrays with left and
 * right buttons, see the matching name, and confirm a choice. Each list keeps its own index, so
 * switching the toggles returns to the spot last reached in that list. The toggle callbacks redraw
 * the portrait, LeftSprite and RightSprite step the active list's index, and Continue saves the
 * pick through GameManager, raises its refresh flags and hands control back to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.ZUI;
using Z_Sprite;

public class ChoosePlayerPanel : MonoBehaviour {
	public Image imageHeadPortrait;					//虚拟玩家头像
	Text _playerName;								//虚拟玩家头像名字
	public GameObject buttonLeft;					//左按钮
	public GameObject buttonRight;					//右按钮
	public GameObject buttonContinue;				//继续按钮
	public GameObject buttonBack;					//返回按钮
	public ZToggle womanToggle;						//切换男女选项
	public ZToggle manToggle;						//切换男女选项
	public MainMenuController mainMenu;				//主界面控制器组件
	public GameObject quitPanel;					//退出界面
	public SceneMask sceneMask;						//场景遮罩

	/// <summary>
	/// Both indices start at 0, which matches the first woman sprite that Start shows.
	/// </summary>
	int womanIndex;									//女性列表索引
	int manIndex;									//男性列表索引

	GameManager _gameManager;

	void Awake()
	{
		// Looked up by child name, so a child called "PlayerName" with a Text component must exist
		// before Start reads it.
		_playerName = transform.Find("PlayerName").GetComponent<Text>();
	}

	void Start()
	{
		_gameManager = GameManager.Instance;
		// Start shows woman sprite 0 without checking either toggle, so the panel opens on the
		// woman list.
		imageHeadPortrait.sprite = _gameManager.womanHeadSprites[0];
		// In Chinese mode the shown name comes from GameManager by list tag and sprite name;
		// otherwise the sprite's asset name is shown as it is.
		if (_gameManager.LanguageIsChinese) {
			_playerName.text = _gameManager.GetChineseName("Woman", _gameManager.womanHeadSprites[womanIndex].name);
		}
		else {
			_playerName.text = _gameManager.womanHeadSprites [womanIndex].name;
		}

		buttonLeft.SetButtonClick(LeftSprite);			//添加按钮回调函数
		buttonRight.SetButtonClick(RightSprite);
		buttonContinue.SetButtonClick(Continue);
		buttonBack.SetButtonClick(mainMenu.ButtonBackClick);

		womanToggle.onValueChanged.AddListener(FemaleToggle);
		manToggle.onValueChanged.AddListener(MaleToggle);
	}

	void LeftSprite()
	{
		if (womanToggle.isOn) {
			// Stepping left wraps around: from index 0 in a list of 32 sprites the index becomes
			// 31.
			womanIndex--;
			if (womanIndex < 0) {
				womanIndex = _gameManager.womanHeadSprites.Length - 1;
			}
			imageHeadPortrait.sprite = _gameManager.womanHeadSprites[womanIndex];
			if (_gameManager.LanguageIsChinese) {
				_playerName.text = _gameManager.GetChineseName("Woman", _gameManager.womanHeadSprites[womanIndex].name);
			}
			else {
				_playerName.text = _gameManager.womanHeadSprites [womanIndex].name;
			}
		}
		else {
			manIndex--;
			if (manIndex < 0) {
				manIndex = _gameManager.manHeadSprites.Length - 1;
			}
			imageHeadPortrait.sprite = _gameManager.manHeadSprites [manIndex];
			if (_gameManager.LanguageIsChinese) {
				_playerName.text = _gameManager.GetChineseName("Man", _gameManager.manHeadSprites[manIndex].name);
			}
			else {
				_playerName.text = _gameManager.manHeadSprites[manIndex].name;
			}
		}
	}

	void RightSprite()
	{
		if (womanToggle.isOn) {
			womanIndex++;
			// Stepping right wraps back to 0 once the index reaches 32, so 31 steps to 0.
			if (womanIndex >= 32) {
				womanIndex = 0;
			}
			imageHeadPortrait.sprite = _gameManager.womanHeadSprites[womanIndex];
			if (_gameManager.LanguageIsChinese) {
				_playerName.text = _gameManager.GetChineseName("Woman", _gameManager.womanHeadSprites[womanIndex].name);
			}
			else {
				_playerName.text = _gameManager.womanHeadSprites [womanIndex].name;
			}
		}
		else {
			manIndex++;
			if (manIndex >= 32) {
				manIndex = 0;
			}
			imageHeadPortrait.sprite = _gameManager.manHeadSprites [manIndex];
			if (_gameManager.LanguageIsChinese) {
				_playerName.text = _gameManager.GetChineseName("Man", _gameManager.manHeadSprites[manIndex].name);
			}
			else {
				_playerName.text = _gameManager.manHeadSprites[manIndex].name;
			}
		}
	}

	void Continue()
	{
		// CoinTossPanel.Update and EquipPanelControl.Update poll the promotion and equipment flags
		// each frame, redraw for the new player, then clear them.
		_gameManager.ShouldShowPlayerID_Quick = true;
		_gameManager.ShouldShowPlayerID_Promotion = true;
		_gameManager.ShouldResetEquipment = true;
		// The man toggle picks which list is saved, and the flag passed is true for the man list;
		// the index saved is the one kept for that list.
		if (manToggle.isOn) {
			//选择男性
			_gameManager.SavePlayerID(_gameManager.manHeadSprites [manIndex].name, true, manIndex);
		}
		else {
			//选择女性
			_gameManager.SavePlayerID(_gameManager.womanHeadSprites [womanIndex].name, false, womanIndex);
		}
		// Hides this panel before the main menu moves on to the next screen.
		gameObject.SetActive(false);
		mainMenu.GameButtonClick();
	}

	void MaleToggle(bool isOn)
	{
		// The portrait changes only when this toggle turns on, but the name is rewritten on both
		// on and off, so it shows whichever toggle callback ran last.
		if (isOn) {
			imageHeadPortrait.sprite = _gameManager.manHeadSprites [manIndex];
		}
		if (_gameManager.LanguageIsChinese) {
			_playerName.text = _gameManager.GetChineseName("Man", _gameManager.manHeadSprites[manIndex].name);
		}
		else {
			_playerName.text = _gameManager.manHeadSprites[manIndex].name;
		}
	}

	void FemaleToggle(bool isOn)
	{
		if (isOn) {
			imageHeadPortrait.sprite = _gameManager.womanHeadSprites [womanIndex];
		}
		if (_gameManager.LanguageIsChinese) {
			_playerName.text = _gameManager.GetChineseName("Woman", _gameManager.womanHeadSprites[womanIndex].name);
		}
		else {
			_playerName.text = _gameManager.womanHeadSprites [womanIndex].name;
		}
	}
}
