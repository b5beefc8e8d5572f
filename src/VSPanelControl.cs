/*
 * One match box in the promotion bracket. On enable it waits according to its floor. If the
 * bracket has reached that floor, it fills its two slots with head sprites and names: at floor 0
 * from the IDs PromotionPanel assigned, and above that from the winners of upPanel and
 * bottomPanel. On the floor equal to PromotionLevel, it highlights the current player's slot and
 * records the other slot as the opponent in GameManager. GetCurrentWinner returns the stored
 * result for this position and index, or decides one and stores it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VSPanelControl : MonoBehaviour
{
    /// <summary>
    /// Passed together with an index to the promotion-winner calls of GameManager.
    /// </summary>
    public string position = "L";

    /// <summary>
    /// This panel's bracket round, 0 for the first. It sets the start delay and decides whether the
    /// panel is revealed.
    /// </summary>
    public int currentFloor;
    /// <summary>
    /// Indexes passed to the child panels' GetCurrentWinner to read their results.
    /// </summary>
    public int upIndex;
    public int bottomIndex;

    public int upPlayerID;
    public int bottomPlayerID;

    public VSPanelControl upPanel;
    public VSPanelControl bottomPanel;

    public GameObject vsInfo;
    public GameObject playerBG;
    public Image playerHeadPortrait;
    public Text playerName;
    public GameObject computerBG;
    public Image computerHeadPortrait;
    public Text computerName;

    public GameObject questionMask;

    private GameManager _gameManager;


    void Awake()
    {
        _gameManager = GameManager.Instance;

    }

    void OnEnable()
    {
        StartCoroutine(InitPanel());
    }

    public IEnumerator InitPanel()
    {
        // The delay grows with the floor (0.02 s at floor 0, 0.04 s at floor 1), and one more frame
        // per floor follows, since a slow frame can end several floors' delays at once. Child panels
        // therefore settle their winners before a parent reads them.
        yield return new WaitForSeconds(currentFloor * 0.02f  +0.02f);
        for (int i = 0; i < currentFloor; i++)
        {
            yield return null;
        }
        // Rounds up to PromotionLevel are revealed, and later ones keep the question mask. At
        // level 1, for example, floors 0 and 1 show players and floor 2 shows the mask.
        if (currentFloor <= _gameManager.PromotionLevel)
        {
            if (currentFloor > 0)
            {
                upPlayerID = upPanel.GetCurrentWinner(upIndex);
                bottomPlayerID = bottomPanel.GetCurrentWinner(bottomIndex);
            }

            if (_gameManager.CurrentPlayerIsMan)
            {
                // The sprite arrays are indexed by player ID, so every ID must fall inside the
                // small arrays here and inside the large ones used by PromotionPanel.
                playerHeadPortrait.sprite = _gameManager.manHeadSpritesSmall[upPlayerID];
                computerHeadPortrait.sprite = _gameManager.manHeadSpritesSmall[bottomPlayerID];
           
                    if (_gameManager.LanguageIsChinese)
                    {
                        // Chinese names are looked up by sprite name; in other languages the
                        // sprite name itself is displayed.
                        playerName.text = _gameManager.GetChineseName("Man", playerHeadPortrait.sprite.name);
                        computerName.text = _gameManager.GetChineseName("Man", computerHeadPortrait.sprite.name);
                        playerName.fontStyle = FontStyle.Normal;
                        computerName.fontStyle = FontStyle.Normal;
                }
                    else
                    {
                        playerName.text = playerHeadPortrait.sprite.name;
                        computerName.text = computerHeadPortrait.sprite.name;
                        playerName.fontStyle = FontStyle.Normal;
                        computerName.fontStyle = FontStyle.Normal;

                }
            }
            else
            {
                playerHeadPortrait.sprite = _gameManager.womanHeadSpritesSmall[upPlayerID];
                computerHeadPortrait.sprite = _gameManager.womanHeadSpritesSmall[bottomPlayerID];
                if (_gameManager.LanguageIsChinese)
                {
                    playerName.text = _gameManager.GetChineseName("Woman", playerHeadPortrait.sprite.name);
                    computerName.text = _gameManager.GetChineseName("Woman", computerHeadPortrait.sprite.name);
                    playerName.fontStyle = FontStyle.Normal;
                    computerName.fontStyle = FontStyle.Normal;
                }
                else
                {
                    playerName.text = playerHeadPortrait.sprite.name;
                    computerName.text = computerHeadPortrait.sprite.name;
                    playerName.fontStyle = FontStyle.Normal;
                    computerName.fontStyle = FontStyle.Normal;
                }
            }
            vsInfo.SetActive(true);
            questionMask.SetActive(false);
        }
        else
        {
            questionMask.SetActive(true);
            vsInfo.SetActive(false);

        }

        // Only on the current round does the player's slot get its background, and the other slot
        // becomes the opponent. On any other floor, or when the player is not in this match, both
        // backgrounds are hidden.
        if (currentFloor == _gameManager.PromotionLevel)
        {
            if (upPlayerID == _gameManager.currentPlayerID)
            {
                playerBG.SetActive(true);
                computerBG.SetActive(false);
                _gameManager.currentComputerID = bottomPlayerID;
                _gameManager.CurrentComputerName = computerHeadPortrait.sprite.name;
            }
            else if (bottomPlayerID == _gameManager.currentPlayerID)
            {
                computerBG.SetActive(true);
                playerBG.SetActive(false);
                _gameManager.currentComputerID = upPlayerID;
                _gameManager.CurrentComputerName = playerHeadPortrait.sprite.name;
            }
            else
            {
                computerBG.SetActive(false);
                playerBG.SetActive(false);
            }
        }
        else
        {
            computerBG.SetActive(false);
            playerBG.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the recorded winner when GetPromotionWinner gives a value above -1. Otherwise the
    /// current player wins any match they are in, and a coin flip decides between two computer
    /// players. The result is stored so that later calls and parent panels get the same winner.
    /// </summary>
    public int GetCurrentWinner(int index)
    {
        var winner = _gameManager.GetPromotionWinner(position, index);
        if (winner >-1)
            return winner;
        if (upPlayerID == _gameManager.currentPlayerID)
        {
            winner = upPlayerID;
        }
        else if (bottomPlayerID == _gameManager.currentPlayerID)
        {
            winner = bottomPlayerID;
        }
        else if (Random.Range(0, 1.0f) > 0.5f)
        {
            winner = bottomPlayerID;
        }
        else
        {
            winner = upPlayerID;
        }
        _gameManager.SetPromotionWinner(position, index, winner);
        return winner;
    }

}
