/*
 * Runs the serve toss before a match: it shows both portraits, charges the fee for the selected
 * field once, flips a coin with DOTween and loads the game scene when the coin settles. OnEnable
 * resets the coin and portraits on each opening, and Update redraws the portraits when
 * ChoosePlayerPanel raises the promotion flag. OnDisable kills the pending side move, so its
 * completion cannot load the scene after the panel closes. RaceGame loads the scene straight away,
 * with no toss.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Z_Sprite;

public class CoinTossPanel : MonoBehaviour {
	public MainMenuController mainMenuController;
	//玩家头像
	public Image imagePlayer;
	//虚拟玩家头像
	public Image imageComputer;
	public GameObject buttonToss;
	public Transform coin;
	public GameObject buttonRace;
	public AnimationCurve coinCurve;			//硬币动画缓动曲线

	GameManager _gameManager;
	Tweener coinTweener;

	void Awake()
	{
		_gameManager = GameManager.Instance;
	}

	void OnEnable()
	{
		// Puts the coin back in its start pose, because an earlier toss on this panel left it
		// moved and turned.
		coin.localPosition = new Vector3(0, -60, -134);
		coin.localRotation = new Quaternion(0, 0, 1, 0);
		buttonToss.SetActive(true);
		coinTweener = null;
		if(_gameManager.CurrentPlayerIsMan) {
			imagePlayer.sprite = _gameManager.manHeadSprites[_gameManager.currentPlayerID];
			imageComputer.sprite = _gameManager.manHeadSprites[_gameManager.currentComputerID];
		}
		else {
			imageComputer.sprite = _gameManager.womanHeadSprites[_gameManager.currentComputerID];
			imagePlayer.sprite = _gameManager.womanHeadSprites[_gameManager.currentPlayerID];
		}
		// Records the opponent's sprite name in GameManager for later use.
		_gameManager.CurrentComputerName = imageComputer.sprite.name;
	}

	void Start()
	{
		buttonToss.SetButtonClick(TossCoin);
		buttonRace.SetButtonClick(RaceGame);
	}

	void Update()
	{
		if (_gameManager.ShouldShowPlayerID_Promotion) {
			if (_gameManager.CurrentPlayerIsMan) {
				imagePlayer.sprite = _gameManager.manHeadSprites [_gameManager.currentPlayerID];
				imageComputer.sprite = _gameManager.manHeadSprites [_gameManager.currentComputerID];
			}
			else {
				imageComputer.sprite = _gameManager.womanHeadSprites [_gameManager.currentComputerID];
				imagePlayer.sprite = _gameManager.womanHeadSprites [_gameManager.currentPlayerID];
			}
			_gameManager.CurrentComputerName = imageComputer.sprite.name;
			_gameManager.ShouldShowPlayerID_Promotion = false;
		}
	}

	void TossCoin()
	{
		//逻辑部分
		var promotionIdx = _gameManager.GetPromotionField ();
		// If the stored promotion field index is already one of the values listed for the selected
		// mode, nothing is charged; otherwise the fee is taken from Money and the field is set to
		// that mode's value.
		switch (_gameManager.SelectedField) {
		case FieldMode.Hard:
			if (!(promotionIdx == 3 || promotionIdx == 7 || 
			    promotionIdx == 8 || promotionIdx == 12)) {
				_gameManager.Money -= 150000;
				_gameManager.SetPromotionField (3);
			}
			break;
		case FieldMode.Clay:
			if (!(promotionIdx == 4 || promotionIdx == 7 || 
				promotionIdx == 9 || promotionIdx == 12)) {
				_gameManager.Money -= 300000;
				_gameManager.SetPromotionField (4);
			}
			break;
		case FieldMode.Grass:
			if (!(promotionIdx == 5 || promotionIdx == 8 || 
				promotionIdx == 9 || promotionIdx == 12)) {
				_gameManager.Money -= 600000;
				_gameManager.SetPromotionField (5);
			}
			break;
		default:
			break;
		}
		mainMenuController.UpdateCoinLabel();
		//表现部分
		buttonToss.SetActive(false);
		// The int overload of Random.Range excludes the upper bound, so coinRate is 0 or 1 with
		// equal odds.
		int coinRate = Random.Range (0, 2);
		coin.DOLocalMoveY(160, 2).SetEase(coinCurve);
		if (BaseSingleton<AudioManager>.Instance.EffectMusicIsOn) {
			coin.GetComponent<AudioSource>().Play();
		}
		if (coinRate == 0) {
			//0为玩家1发球
			GameManager.Instance.CurrentIsPlayerOneServer = true;
			// 7200 degrees is 20 full turns, which ends on the starting face; 7380 adds a half
			// turn of 180 degrees, so the coin ends showing the other face.
			coin.DORotate(new Vector3(7200, 0, 0), 2, RotateMode.LocalAxisAdd);
			// The side move starts 2.5 s in, after the 2 s rise and spin; only this tweener is
			// kept for OnDisable, and its completion loads the game scene.
			coinTweener = coin.DOLocalMoveX (-150, 0.8f).SetDelay (2.5f)
				.OnComplete (ShowRace);
		}
		else {
			//1为玩家2发球
			GameManager.Instance.CurrentIsPlayerOneServer = false;
			coin.DORotate(new Vector3(7380, 0, 0), 2, RotateMode.LocalAxisAdd);
			coinTweener = coin.DOLocalMoveX (150, 0.8f).SetDelay (2.5f)
				.OnComplete (ShowRace);
		}
	}

	void ShowRace()
	{
		mainMenuController.LoadGameScene();
	}

	void RaceGame()
	{
		mainMenuController.LoadGameScene();
	}

	public void OnDisable()
	{
		if (coinTweener != null) {
			coinTweener.Kill ();
		}
	}
}
