/*
 * Builds and restores the 16-player promotion bracket. When PromotionLevel is -1, it draws 16
 * distinct IDs from 0–31 and makes sure the current player is among them. It then hands the IDs in
 * pairs to the first-round VSPanelControl panels, saves them to PlayerPrefs under per-field keys
 * and sets the level to 0. At higher levels it reloads the saved pairs instead. At level 3 it
 * shows the final pairing, taking as opponent the winner of the half the player is not in.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class PromotionPanel : MonoBehaviour
{
    public RectTransform bgTransform;
    /// <summary>
    /// Each panel takes two consecutive IDs from the 16 drawn, so this array must hold at most 8
    /// entries.
    /// </summary>
    public VSPanelControl[] vsPanelsLevel1;
    /// <summary>
    /// The top panel of each half; InitPromotionLevel3 checks which one holds the current player.
    /// </summary>
    public VSPanelControl leftUpperPanel;
    public VSPanelControl rightUpperPanel;

    public Image imagePlayer1;
    public GameObject imageQuestionMask1;
    public Image imagePlayer2;
    public GameObject imageQuestionMask2;

    private GameManager _gameManager;
    List<int> computerList;

    bool needReplaceNumber = true;

    // Use this for initialization
    void Awake()
    {
        _gameManager = GameManager.Instance;
        // Below about 3:2 (4:3 gives 1.33), the background's horizontal offsets are set to zero so
        // it fills the parent's width.
        if ((float)Screen.currentResolution.width / Screen.currentResolution.height < 1.51f)
        {
            var tempOffsetMax = bgTransform.offsetMax;
            tempOffsetMax.x = 0;
            bgTransform.offsetMax = tempOffsetMax;

            var tempOffsetMin = bgTransform.offsetMin;
            tempOffsetMin.x = 0;
            bgTransform.offsetMin = tempOffsetMin;
        }

    }

    void OnEnable()
    {
        needReplaceNumber = true;
        // Past the first round the on-screen back button is hidden, so that button cannot abandon
        // the bracket.
        if (_gameManager.PromotionLevel > 0)
        {
            MainMenuController.Instance.buttonBack.gameObject.SetActive(false);
        }

        if (_gameManager.PromotionLevel == -1)
        {
            computerList = GetListItems();
            foreach (var item in computerList)
            {
                if (item == _gameManager.currentPlayerID)
                {
                    needReplaceNumber = false;
                    break;
                }
            }
            // If the player was not drawn, a random one of the 16 slots is overwritten with the
            // player's ID. Slot 5, for example, makes the player bottomPlayerID of panel 2.
            if (needReplaceNumber)
            {
                var slot = Random.Range(0, 16);
                computerList[slot] = _gameManager.currentPlayerID;
            }

            for (int i = 0; i < vsPanelsLevel1.Length; i++)
            {
                vsPanelsLevel1[i].upPlayerID = computerList[i * 2];
                vsPanelsLevel1[i].bottomPlayerID = computerList[i * 2 + 1];

                // The key is the field name, then "PID", then the slot; slot 3 on the Hard field,
                // for example, is stored as "HardPID3".
                PlayerPrefs.SetInt(_gameManager.SelectedField.ToString() + "PID" + (i * 2).ToString(), computerList[i * 2]);
                PlayerPrefs.SetInt(_gameManager.SelectedField.ToString() + "PID" + (i * 2 + 1).ToString(), computerList[i * 2 + 1]);
            }

            imagePlayer1.gameObject.SetActive(false);
            imagePlayer2.gameObject.SetActive(false);
            imageQuestionMask1.SetActive(true);
            imageQuestionMask2.SetActive(true);
            // With the level at 0, later enables take the restore branch instead of drawing a new
            // bracket.
            _gameManager.PromotionLevel = 0;

        }
        else if (_gameManager.PromotionLevel > -1)
        {
            for (int i = 0; i < vsPanelsLevel1.Length; i++)
            {
                // GetInt returns 0 when a key is missing.
                vsPanelsLevel1[i].upPlayerID = PlayerPrefs.GetInt(_gameManager.SelectedField.ToString() + "PID" + (i * 2).ToString());
                vsPanelsLevel1[i].bottomPlayerID = PlayerPrefs.GetInt(_gameManager.SelectedField.ToString() + "PID" + (i * 2 + 1).ToString());
            }

            switch (_gameManager.PromotionLevel)
            {
                // Only level 3 gets extra setup here; the other levels rely on
                // VSPanelControl.InitPanel.
                case 3:
                    StartCoroutine(InitPromotionLevel3());
                    break;
                default:
                    break;
            }
        }

    }
    /// <summary>
    /// The 0.3 s wait gives the VSPanelControl coroutines started on enable time to run first.
    /// </summary>
    IEnumerator InitPromotionLevel3()
    {
        yield return new WaitForSeconds(0.3f);
        int tempComputerWinner = -1;
        // If the player is in the left half, the opponent is the right half's winner, and the
        // other way round. GetCurrentWinner decides and stores that winner if none is recorded
        // yet.
        if (leftUpperPanel.upPlayerID == _gameManager.currentPlayerID
                            || leftUpperPanel.bottomPlayerID == _gameManager.currentPlayerID)
        {
            tempComputerWinner = rightUpperPanel.GetCurrentWinner(362880);
        }
        else
        {
            tempComputerWinner = leftUpperPanel.GetCurrentWinner(362880);
        }

        if (_gameManager.CurrentPlayerIsMan)
        {
            imagePlayer1.sprite = _gameManager.manHeadSprites[_gameManager.currentPlayerID];
            imagePlayer2.sprite = _gameManager.manHeadSprites[tempComputerWinner];
        }
        else
        {
            imagePlayer1.sprite = _gameManager.womanHeadSprites[_gameManager.currentPlayerID];
            imagePlayer2.sprite = _gameManager.womanHeadSprites[tempComputerWinner];
        }
        imagePlayer1.gameObject.SetActive(true);
        imagePlayer2.gameObject.SetActive(true);
        imageQuestionMask1.SetActive(false);
        imageQuestionMask2.SetActive(false);

        // The opponent's name is the name of its head sprite.
        _gameManager.currentComputerID = tempComputerWinner;
        _gameManager.CurrentComputerName = imagePlayer2.sprite.name;
        yield break;
    }
    /// <summary>
    /// Draws without replacement: each of 16 rounds removes a random entry from 0–31, so the result
    /// holds 16 distinct IDs in random order.
    /// </summary>
    List<int> GetListItems()
    {
        var arr = new List<int>();
        var tempList = new List<int>();
        for (int i = 0; i < 32; i++)
        {
            arr.Add(i);
        }

        for (int i = 0; i < 16; i++)
        {
            if (arr.Count > 0)
            {
                var index = Random.Range(0, arr.Count);
                tempList.Add(arr[index]);
                arr.RemoveAt(index);
            }
            else
            {
                break;
            }
        }
        return tempList;
    }
}
