/*
 * Drives the result panel shown between sets or at match end. Awake registers Instance and
 * localises labels to Chinese when that language is on. In any mode but QuickGame it hides the
 * rematch button and prize display; in QuickGame it hides the side titles and shifts the layout up
 * instead. Start wires the buttons to MenuController and this panel's withdraw handler, then fills
 * the side names. Callers pass each side's statistics to SetPlayerPar and SetComputerPar, which
 * raise the WIN or FAILED title once a side holds a majority of sets. In QuickGame, SwitchButton
 * then chooses between continue/withdraw and main menu/rematch.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Z_Sprite;


public class WinPanelController : MonoBehaviour
{
    /// <summary>
    /// Points at the last WinPanelController to run Awake.
    /// </summary>
    public static WinPanelController Instance;

	#region Panel Element
    //赢得页面
    //mode 2
    public GameObject TextComputerTitle;   //计算机在暂停页面中的标注名称
    public GameObject TextYouTitle;        //玩家在暂停页面中的标注名称
    public Transform TextYou;
    public Transform TextComputer;
    public Transform YourSocre;
    public Transform ComputerScore;
    public Transform TextList;
    //mode 3
    public Transform Prize;
    public Transform Diamond;
    public Transform Win;

    /// <summary>
    /// Assigned in the Inspector rather than taken from MenuController.Instance; Start and the
    /// per-set code depend on it being set.
    /// </summary>
    public MenuController _menuController;

    public Transform prizePanel;   
    public Text textTittle;//胜利失败标题
    public Text textPrizeTittle;//胜利失败标题
    public Text textPrize;//奖励
    public GameObject diamondsObj;

    public Transform buttonContinue;
    public Transform buttonRematch;
    public GameObject buttonMain;
    public GameObject buttonWithdraw;
    public GameObject withdrawPanel;
    //玩家属性
    [Header("Player Parameter List")]
    public Text p_PlayerName;
    public Text p_WinCount;
    public Text p_FirstServes;             //发球成功率
    public Text p_Aces;                    //Aces
    public Text p_FastestServe;            //最快发球速度
    public Text p_Winners;                 //赢球数
    public Text p_TotalPointsWin;          //Total points w
    public Text p_BreakPointsConver;              //破发点Conversion
    public Text WP_Title;//玩家分页标题
    public Text WP_Text1;//每盘得分
    public Text WP_Text2;//每盘得分
    public Text WP_Text3;//每盘得分
    public Text WP_Text4;//每盘得分
    public Text WP_Text5;//每盘得分
    
	//计算机属性
    [Header("Computer Parameter List")]
    public Text c_ComputerName;
    public Text c_WinCount;
    public Text c_FirstServes;             //发球成功率
    public Text c_Aces;                    //Aces
    public Text c_FastestServe;            //最快发球速度
    public Text c_Winners;                 //赢球数
    public Text c_TotalPointsWin;          //Total points won
    public Text c_BreakPointsConver;       //破发点Conversion
    public Text wc_Title;//计算机分页标题
    public Text wc_Text1;//每盘得分
    public Text wc_Text2;//每盘得分
    public Text wc_Text3;//每盘得分
    public Text wc_Text4;//每盘得分
    public Text wc_Text5;//每盘得分

    /// <summary>
    /// Holds the winCount last passed to SetPlayerPar.
    /// </summary>
    private int prevPlayerWinCount;            //玩家本局赢局数量

    //中间属性
    [Header("Middle Parameter")]
    public Text firstServe;
    public Text aces;
    public Text fastestServe;
    public Text winners;
    public Text totalPointsWin;
    public Text breakPointsConverted;
    public Font chineseFont;

    /// <summary>
    /// Awake replaces these four button captions with Chinese text when that language is on.
    /// </summary>
    [Header("中英文切换")]
    public Text textContinue;
    public Text textWithdraw;
    public Text textPlayAgain;
    public Text textMainMenu;
    #endregion

    private GameManager _gameManager;

    /// <summary>
    /// GameManager.Instance must exist before this runs, since language and mode are read at once.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        _gameManager = GameManager.Instance;

        if (_gameManager.LanguageIsChinese)
        {
            firstServe.font = chineseFont;
            aces.font = chineseFont;
            fastestServe.font = chineseFont;
            winners.font = chineseFont;
            totalPointsWin.font = chineseFont;
            breakPointsConverted.font = chineseFont;

            c_ComputerName.font = chineseFont;
            c_ComputerName.fontStyle = FontStyle.Normal;

            p_PlayerName.font = chineseFont;
            p_PlayerName.fontStyle = FontStyle.Normal;

            // Only Promotion restyles the side titles to size 25 chineseFont. QuickGame hides them
            // further down, and TwoPlayer keeps its scene styling.
            if(_gameManager.CurrentPlayerMode == PlayerMode.Promotion)
            {
                TextComputerTitle.GetComponent<Text>().font = chineseFont;
                TextComputerTitle.GetComponent<Text>().fontSize = 25;

                TextYouTitle.GetComponent<Text>().font = chineseFont;
                TextYouTitle.GetComponent<Text>().fontSize = 25;
            }

            firstServe.text = "发球成功率";
            aces.text = "爱司球";
            fastestServe.text = "发球最高速";
            winners.text = "胜利盘数";
            totalPointsWin.text = "得分";
            breakPointsConverted.text = "破发点转换";

            textPrizeTittle.text = "奖励钻石";
            textPrizeTittle.font = chineseFont;
            textContinue.text = "继续";
            textWithdraw.text = "放弃";
            textPlayAgain.text = "重玩";
            textMainMenu.text = "主菜单";
        }

        // The prize diamonds and the rematch button belong only to QuickGame, so every other mode
        // hides them here. SwitchButton toggles rematch only in QuickGame.
        if (_gameManager.CurrentPlayerMode != PlayerMode.QuickGame)
        {       
            buttonRematch.gameObject.SetActive(false);
            textPrizeTittle.gameObject.SetActive(false);
            diamondsObj.SetActive(false);
        }
        else
        {
            // With the titles hidden, QuickGame moves the names and the Win element up 40, and the
            // scores, list, prize and diamond up 20. localPosition returns a Vector3 copy, so each
            // value is edited in a local and assigned back; setting the property's y directly
            // would not compile.
            TextComputerTitle.SetActive(false);
            TextYouTitle.SetActive(false);

            Vector3 _TextYou = TextYou.localPosition;
            Vector3 _TextComputer = TextComputer.localPosition;
            Vector3 _YourSocre = YourSocre.localPosition;
            Vector3 _ComputerScore = ComputerScore.localPosition;
            Vector3 _TextList = TextList.localPosition;

            Vector3 _Prize = Prize.localPosition;
            Vector3 _Diamond = Diamond.localPosition;
            Vector3 _Win = Win.localPosition;

            _TextYou.y += 40;
            TextYou.localPosition = _TextYou;
            _TextComputer.y += 40;
            TextComputer.localPosition = _TextComputer;
            _YourSocre.y += 20;
            YourSocre.localPosition = _YourSocre;
            _ComputerScore.y += 20;
            ComputerScore.localPosition = _ComputerScore;
            _TextList.y += 20;
            TextList.localPosition = _TextList;

            _Prize.y += 20;
            Prize.localPosition = _Prize;
            _Diamond.y += 20;
            Diamond.localPosition = _Diamond;
            _Win.y += 40;
            Win.localPosition = _Win;
        }
    }
    private void Start()
    {
        // buttonMain and buttonContinue both call MenuController.ContinueGame. In QuickGame,
        // SwitchButton shows only one of them at a time.
        UIEventExtend.SetButtonClick(buttonMain, _menuController.ContinueGame);
        UIEventExtend.SetButtonClick(buttonRematch, _menuController.RematchGame);
        UIEventExtend.SetButtonClick(buttonContinue, _menuController.ContinueGame);
        UIEventExtend.SetButtonClick(buttonWithdraw, WithDrawGame);

        // Same name rules as the pause panel. Promotion also fills the per-set titles wc_Title and
        // WP_Title, QuickGame fills only the name fields, and TwoPlayer puts the same player label
        // on both sides.
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
                if (_gameManager.LanguageIsChinese)
                {
                    if (_gameManager.CurrentPlayerIsMan)
                    {
                        c_ComputerName.text = _gameManager.GetChineseName("Man", _gameManager.CurrentComputerName);

                        wc_Title.text = c_ComputerName.text;

                        p_PlayerName.text = "玩家";
                        WP_Title.text = "玩家";
                    }
                    else
                    {
                        c_ComputerName.text = _gameManager.GetChineseName("Woman", _gameManager.CurrentComputerName);

                        wc_Title.text = c_ComputerName.text;

                        p_PlayerName.text = "玩家";
                        WP_Title.text = "玩家";
                    }
                }
                else
                {
                    c_ComputerName.text = _gameManager.CurrentComputerName.ToUpper();
                    wc_Title.text = _gameManager.CurrentComputerName.ToUpper();

                    p_PlayerName.text = "YOU";
                    WP_Title.text = "YOU";
                }
                break;

            case PlayerMode.QuickGame:
                if (_gameManager.LanguageIsChinese)
                {
                    // Logs the computer name to the Unity console before it is looked up.
                    print(_gameManager.CurrentComputerName);
                    if (_gameManager.CurrentPlayerIsMan)
                    {
                        c_ComputerName.text = _gameManager.GetChineseName("Man", _gameManager.CurrentComputerName);
                        p_PlayerName.text = "玩家"; 
                    }
                    else
                    {
                        c_ComputerName.text = _gameManager.GetChineseName("Woman", _gameManager.CurrentComputerName);
                        p_PlayerName.text = "玩家"; 
                    }
                }
                else
                {
                    c_ComputerName.text = _gameManager.CurrentComputerName.ToUpper();
                    p_PlayerName.text = "YOU";
                }
                break;

            case PlayerMode.TwoPlayer:
                if (_gameManager.LanguageIsChinese)
                {
                    c_ComputerName.text = "玩家";
                    p_PlayerName.text = "玩家";
                }
                else
                {
                    c_ComputerName.text = "YOU";
                    p_PlayerName.text = "YOU";
                }
                break;
        }

        // The result title gets the Chinese font here; SetPlayerPar and SetComputerPar set its
        // text later.
        if (_gameManager.LanguageIsChinese)
        {
            textTittle.font = chineseFont;
        }

    }

    /// <summary>
    /// 当点击Withdraw时，弹出Withdraw确认页面
    /// </summary>
    private void WithDrawGame()
    {
        // QuickGame and TwoPlayer leave at once for the main menu scene that matches the language.
        // Time.timeScale is global and survives scene loads, so it is set back to 1 first;
        // otherwise the menu would run at whatever scale was in effect.
        if (_gameManager.CurrentPlayerMode == PlayerMode.QuickGame || _gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer)
        {
            Time.timeScale = 1;
			if (_gameManager.LanguageIsChinese)
			{
				SceneManager.LoadScene("MainMenuScene_C");
			}
			else
			{
				SceneManager.LoadScene("MainMenuScene");
			}
        }
        else
        {
			// Promotion asks for confirmation first (its Yes shows the prize panel), marks a
			// terminal panel as showing, and hides this panel.
			withdrawPanel.SetActive(true);
            MenuController.Instance.isTerminalPanelShow = true;
            this.gameObject.SetActive(false);


        }
    }
    /// <summary>
    /// 切换按钮
    /// </summary>
    /// <param name="playerWinCount"></param>
    /// <param name="computerWinCount"></param>
    public void SwitchButton(int playerWinCount, int computerWinCount)
    {
        // A match is over once either side reaches a majority of RoundCount, found with integer
        // division. RoundCount 3 needs (3+1)/2 = 2 wins, 5 needs 3, and 1 needs 1. A finished
        // match offers main menu and rematch; an unfinished one offers withdraw and continue.
        // Other modes leave the buttons untouched.
        if (_gameManager.CurrentPlayerMode == PlayerMode.QuickGame)
        {
            if (playerWinCount == ((_gameManager.RoundCount + 1) / 2) || computerWinCount == ((_gameManager.RoundCount + 1) / 2))
            {
                buttonMain.SetActive(true);
                buttonRematch.gameObject.SetActive(true);
                buttonWithdraw.SetActive(false);
                buttonContinue.gameObject.SetActive(false);
            }
            else
            {
                buttonWithdraw.SetActive(true);
                buttonContinue.gameObject.SetActive(true);
                buttonMain.SetActive(false);
                buttonRematch.gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// 设置玩家的具体属性
    /// </summary>
    /// <param name="winCount">玩家赢得盘数</param>
    /// <param name="firstServices">玩家一发成功率</param>
    /// <param name="aces">玩家打出Ace的次数</param>
    /// <param name="fastestService">玩家最快发球速率</param>
    /// <param name="totalPoint">玩家赢得总分</param>
    /// <param name="breakPointConver">玩家破发点转化率</param>
    public void SetPlayerPar(int winCount, string firstServices, int aces, float fastestService, int totalPoint, string breakPointConver)
    {
        // Promotion and TwoPlayer judge a win against SetsNumber, and QuickGame against
        // RoundCount, both with the same majority formula: SetsNumber 5 makes 3 sets a win. The
        // title is only ever switched on here, never off, and stays unchanged while the player has
        // not yet won.
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.TwoPlayer:
                if (winCount == ((_gameManager.SetsNumber + 1) / 2))
                {
                    textTittle.gameObject.SetActive(true);
                    if (_gameManager.LanguageIsChinese)
                    {
                        textTittle.text = "胜利";
                    }
                    else
                    {
                        textTittle.text = "WIN";
                    }
                }
                break;

            case PlayerMode.QuickGame:
                // The QuickGame prize depends on match length and pays only when winCount is
                // exactly the majority. 1 of 1 gives 2500, 2 of 3 gives 7500 and 3 of 5 gives
                // 12500. Any other pair, including a count short of the majority, shows +0.
                if (_gameManager.RoundCount == 1 && winCount == 1)
                    textPrize.text = "+ 2500";
                else if (_gameManager.RoundCount == 3 && winCount == 2)
                    textPrize.text = "+ 7500";
                else if (_gameManager.RoundCount == 5 && winCount == 3)
                    textPrize.text = "+ 12500";
                else
                    textPrize.text = "+ 0";

                if (winCount == ((_gameManager.RoundCount + 1) / 2))
                {
                    textTittle.gameObject.SetActive(true);
                    if (_gameManager.LanguageIsChinese)
                    {
                        textTittle.text = "胜利";
                    }
                    else
                    {
                        textTittle.text = "WIN";
                    }
                }
                break;
        }

		// Per-set score cells follow setCount as in the pause panel. setCount 2 fills two cells
		// from pw1 and pw2 and puts "-" in the rest; values outside 1 to 5 leave the cells
		// unchanged.
		if(GameManager.Instance.CurrentPlayerMode == PlayerMode.Promotion){
			switch (_menuController.setCount) {
			case 1:
				WP_Text1.text = SceneController.Instance.pw1.ToString ();
				WP_Text2.text = "-";
				WP_Text3.text = "-";
				WP_Text4.text = "-";
				WP_Text5.text = "-";
				break;
			case 2:
				WP_Text1.text = SceneController.Instance.pw1.ToString ();
				WP_Text2.text = SceneController.Instance.pw2.ToString ();
				WP_Text3.text = "-";
				WP_Text4.text = "-";
				WP_Text5.text = "-";
				break;
			case 3:
				WP_Text1.text = SceneController.Instance.pw1.ToString ();
				WP_Text2.text = SceneController.Instance.pw2.ToString ();
				WP_Text3.text = SceneController.Instance.pw3.ToString ();
				WP_Text4.text = "-";
				WP_Text5.text = "-";
				break;
			case 4:
				WP_Text1.text = SceneController.Instance.pw1.ToString ();
				WP_Text2.text = SceneController.Instance.pw2.ToString ();
				WP_Text3.text = SceneController.Instance.pw3.ToString ();
				WP_Text4.text = SceneController.Instance.pw4.ToString ();
				WP_Text5.text = "-";
				break;
			case 5:
				WP_Text1.text = SceneController.Instance.pw1.ToString ();
				WP_Text2.text = SceneController.Instance.pw2.ToString ();
				WP_Text3.text = SceneController.Instance.pw3.ToString ();
				WP_Text4.text = SceneController.Instance.pw4.ToString ();
				WP_Text5.text = SceneController.Instance.pw5.ToString ();
				break;
			default:
				break;
			}
		}
        // Both p_WinCount and p_Winners show winCount. The serve speed is shown to one decimal
        // place with a km/h suffix.
        prevPlayerWinCount = winCount;
        p_WinCount.text = winCount.ToString();
        p_FirstServes.text = firstServices;
        p_Aces.text = aces.ToString();
        p_FastestServe.text = fastestService.ToString("f1") + "km/h";

        p_Winners.text = winCount.ToString();
        p_TotalPointsWin.text = totalPoint.ToString();
        p_BreakPointsConver.text = breakPointConver;
    }

    /// <summary>
    /// 设置计算机的具体属性
    /// </summary>
    /// <param name="winCount">计算机赢得盘数</param>
    /// <param name="firstServices">计算机一发成功率</param>
    /// <param name="aces">计算机打出Ace的次数</param>
    /// <param name="fastestService">计算机最快发球速率</param>
    /// <param name="totalPoint">计算机赢得总分</param>
    /// <param name="breakPointConver">计算机破发点转化率</param>
    public void SetComputerPar(int winCount, string firstServices, int aces, float fastestService, int totalPoint, string breakPointConver)
    {
        // Mirrors SetPlayerPar for the computer, setting the title to FAILED when the computer
        // reaches the majority; no prize is written here. If both sides reach the majority,
        // whichever method runs last decides the title text.
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.TwoPlayer:
                if (winCount == ((_gameManager.SetsNumber + 1) / 2))
                {
                    textTittle.gameObject.SetActive(true);
                    if (_gameManager.LanguageIsChinese)
                    {
                        textTittle.text = "失败";
                    }
                    else
                    {
                        textTittle.text = "FAILED";
                    }
                }
                break;

            case PlayerMode.QuickGame:
                if (winCount == ((_gameManager.RoundCount + 1) / 2))
                {
                    textTittle.gameObject.SetActive(true);
                    if (_gameManager.LanguageIsChinese)
                    {
                        textTittle.text = "失败";
                    }
                    else
                    {
                        textTittle.text = "FAILED";
                    }
                }
                break;
        }

		// The computer's per-set cells read cw1 to cw5 under the same setCount rule.
		if(GameManager.Instance.CurrentPlayerMode == PlayerMode.Promotion){
			switch (_menuController.setCount) {
			case 1:
				wc_Text1.text = SceneController.Instance.cw1.ToString ();
				wc_Text2.text = "-";
				wc_Text3.text = "-";
				wc_Text4.text = "-";
				wc_Text5.text = "-";
				break;
			case 2:
				wc_Text1.text = SceneController.Instance.cw1.ToString ();
				wc_Text2.text = SceneController.Instance.cw2.ToString ();
				wc_Text3.text = "-";
				wc_Text4.text = "-";
				wc_Text5.text = "-";
				break;
			case 3:
				wc_Text1.text = SceneController.Instance.cw1.ToString ();
				wc_Text2.text = SceneController.Instance.cw2.ToString ();
				wc_Text3.text = SceneController.Instance.cw3.ToString ();
				wc_Text4.text = "-";
				wc_Text5.text = "-";
				break;
			case 4:
				wc_Text1.text = SceneController.Instance.cw1.ToString ();
				wc_Text2.text = SceneController.Instance.cw2.ToString ();
				wc_Text3.text = SceneController.Instance.cw3.ToString ();
				wc_Text4.text = SceneController.Instance.cw4.ToString ();
				wc_Text5.text = "-";
				break;
			case 5:
				wc_Text1.text = SceneController.Instance.cw1.ToString ();
				wc_Text2.text = SceneController.Instance.cw2.ToString ();
				wc_Text3.text = SceneController.Instance.cw3.ToString ();
				wc_Text4.text = SceneController.Instance.cw4.ToString ();
				wc_Text5.text = SceneController.Instance.cw5.ToString ();
				break;
			default:
				break;
			}
		}
        c_WinCount.text = winCount.ToString();
        c_FirstServes.text = firstServices;
        c_Aces.text = aces.ToString();
        c_FastestServe.text = fastestService.ToString("f1") + "km/h";

        c_Winners.text = winCount.ToString();
        c_TotalPointsWin.text = totalPoint.ToString();
        c_BreakPointsConver.text = breakPointConver;

    }
}
