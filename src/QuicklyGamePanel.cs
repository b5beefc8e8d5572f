using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exhibition screen: shows the player and an opponent drawn at random from the player's list,
/// and names that opponent for the match.
/// </summary>
public class QuicklyGamePanel : MonoBehaviour {
	//玩家头像
	public Image imagePlayer;
	//虚拟玩家头像
	public Image imageComputer;

	GameManager _gameManager;

	void Awake()
	{
		_gameManager = GameManager.Instance;
	}

	// The head sprites of the player's list.
	Sprite[] Heads {
		get { return _gameManager.CurrentPlayerIsMan ? _gameManager.manHeadSprites : _gameManager.womanHeadSprites; }
	}

	void OnEnable()
	{
		var heads = Heads;
		// Draws from the list less one and skips the player's index, so the opponent is never the player.
		int id = Random.Range(0, heads.Length - 1);
		_gameManager.currentComputerID = id < _gameManager.currentPlayerID ? id : id + 1;
		imagePlayer.sprite = heads[_gameManager.currentPlayerID];
		imageComputer.sprite = heads[_gameManager.currentComputerID];
		_gameManager.CurrentComputerName = imageComputer.sprite.name;
	}

	void Update()
	{
		// Shows a newly chosen player once; the flag is cleared.
		if (_gameManager.ShouldShowPlayerID_Quick) {
			imagePlayer.sprite = Heads[_gameManager.currentPlayerID];
			_gameManager.ShouldShowPlayerID_Quick = false;
		}
	}
}
