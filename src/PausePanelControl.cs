/*
 * Fills the pause screen's statistics panel for the current match. Awake registers the static
 * Instance, caches the GameManager, MenuController and SceneController singletons, and switches
 * the middle stat labels to Chinese when that language is on. Start adapts the layout to the
 * player mode and writes the two side names. SetPlayerPar and SetComputerPar are then called from
 * outside to write each side's statistics. In Promotion mode those two methods also copy per-set
 * scores from SceneController, showing only as many sets as MenuController.setCount gives.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class PausePanelControl : MonoBehaviour
{
    /// <summary>
    /// Awake sets this, so it stays null until this object has awoken and points to the last
    /// instance to wake if there are several.
    /// </summary>
    public static PausePanelControl Instance;

    #region Panel Element
    //暂停页面
    public Transform resume;
    /// <summary>
    /// Shown only in Promotion mode; Start hides it in every other mode.
    /// </summary>
    public GameObject saveQuit;
    public Transform quit;
    public GameObject TextComputerTitle;   //计算机在暂停页面中的标注名称
    public GameObject TextYouTitle;        //玩家在暂停页面中的标注名称
    public Transform TextYou;
    public Transform TextComputer;
    public Transform YourSocre;
    public Transform ComputerScore;
    public Transform TextList;

    //玩家属性
    [Header("Player Parameter List")]
    public Text p_PlayerName;
    public Text p_WinCount;
    public Text p_FirstServes;             //发球成功率
    public Text p_Aces;                    //Aces
    public Text p_FastestServe;            //最快发球速度
    public Text p_TotalPointsWin;          //Total points w
    public Text p_BreakPointsConver;              //破发点Conversion
    public Text P_Title;//玩家分页标题
    public Text P_Text1;//每盘得分
    public Text P_Text2;//每盘得分
    public Text P_Text3;//每盘得分
    public Text P_Text4;//每盘得分
    public Text P_Text5;//每盘得分

    //计算机属性
    [Header("Computer Parameter List")]
    public Text c_ComputerName;
    public Text c_WinCount;
    public Text c_FirstServes;             //发球成功率
    public Text c_Aces;                    //Aces
    public Text c_FastestServe;            //最快发球速度
    public Text c_TotalPointsWin;          //Total points won
    public Text c_BreakPointsConver;       //破发点Conversion
    /// <summary>
    /// Holds the winCount last passed to SetPlayerPar.
    /// </summary>
    private int prevPlayerWinCount;            //玩家本局赢局数量
    public Text c_Title;//计算机分页标题
    public Text c_Text1;//每盘得分
    public Text c_Text2;//每盘得分
    public Text c_Text3;//每盘得分
    public Text c_Text4;//每盘得分
    public Text c_Text5;//每盘得分
    //中间属性
    [Header("Middle Parameter")]
    public Text firstServe;
    public Text aces;
    public Text fastestServe;
    public Text totalPointsWin;
    public Text breakPointsConverted;
    /// <summary>
    /// Applied to labels that show Chinese text; in QuickGame, Start also puts it on the two side
    /// names whatever the language.
    /// </summary>
    public Font chineseFont;
    #endregion



    private GameManager _gameManager;
    private MenuController _menuController;
    private SceneController _sceneController;

    /// <summary>
    /// GameManager.Instance must already be set when this Awake runs, because LanguageIsChinese is
    /// read straight away; the MenuController is only cached here and used later by the stat
    /// setters.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        _gameManager = GameManager.Instance;
        _menuController = MenuController.Instance;
        _sceneController = SceneController.Instance;

        // Only the five middle row labels are localised here; in English they keep their scene
        // text.
        if (_gameManager.LanguageIsChinese)
        {
            firstServe.font = chineseFont;
            aces.font = chineseFont;
            fastestServe.font = chineseFont;
            totalPointsWin.font = chineseFont;
            breakPointsConverted.font = chineseFont;

            firstServe.text = "发球成功率";
            aces.text = "爱司球";
            fastestServe.text = "发球最高速";
            totalPointsWin.text = "得分";
            breakPointsConverted.text = "破发点转换";
        }
    }


    private void Start()
    {
        if (GameManager.Instance.CurrentPlayerMode != PlayerMode.Promotion)
        {
            saveQuit.SetActive(false);
            // QuickGame hides the two side title objects. The names move up 75 units into the
            // freed space, the score columns and stat list move up 40, and the resume and quit
            // buttons move up 10. The names also get size 25 normal-weight text in chineseFont.
            // Each offset is added to the current position, and Unity runs Start once per
            // component, so pausing again does not shift them further.
            if (GameManager.Instance.CurrentPlayerMode == PlayerMode.QuickGame)
            {
                TextComputerTitle.SetActive(false);
                TextYouTitle.SetActive(false);
                // Assigning a new Vector2 to localPosition converts it to a Vector3 with z set to
                // 0.
                TextYou.localPosition = new Vector2(TextYou.localPosition.x, TextYou.localPosition.y + 75);
                TextYou.GetComponent<Text>().fontSize = 25;
                TextYou.GetComponent<Text>().font = chineseFont;
                TextYou.GetComponent<Text>().fontStyle = FontStyle.Normal;

                TextComputer.localPosition = new Vector2(TextComputer.localPosition.x, TextComputer.localPosition.y + 75);
                TextComputer.GetComponent<Text>().fontSize = 25;
                TextComputer.GetComponent<Text>().font = chineseFont;
                TextComputer.GetComponent<Text>().fontStyle = FontStyle.Normal;

                YourSocre.localPosition = new Vector2(YourSocre.localPosition.x, YourSocre.localPosition.y + 40);
                ComputerScore.localPosition = new Vector2(ComputerScore.localPosition.x, ComputerScore.localPosition.y + 40);
                TextList.localPosition = new Vector2(TextList.localPosition.x, TextList.localPosition.y + 40);

                resume.localPosition = new Vector2(resume.localPosition.x, resume.localPosition.y + 10);
                quit.localPosition = new Vector2(quit.localPosition.x, quit.localPosition.y + 10);
            }
        }

        // Writes the side names. Promotion also fills the per-set score titles, and QuickGame
        // fills only the name fields. TwoPlayer gives both sides the same player label. Any other
        // mode leaves the texts unchanged.
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
                if (_gameManager.LanguageIsChinese)
                {
                    // The Chinese computer name comes from GetChineseName, keyed by "Man" or
                    // "Woman" from CurrentPlayerIsMan and the stored computer name.
                    if (_gameManager.CurrentPlayerIsMan)
                    {
                        c_ComputerName.text = _gameManager.GetChineseName("Man", _gameManager.CurrentComputerName);

                        c_Title.text = c_ComputerName.text;

                        p_PlayerName.text = "玩家";
                        P_Title.text = "玩家";
                    }
                    else
                    {
                        c_ComputerName.text = _gameManager.GetChineseName("Woman", _gameManager.CurrentComputerName);

                        c_Title.text = c_ComputerName.text;

                        p_PlayerName.text = "玩家";
                        P_Title.text = "玩家";
                    }
                }
                else
                {
                    // English shows the computer name upper-cased; a null CurrentComputerName
                    // would throw here.
                    c_ComputerName.text = _gameManager.CurrentComputerName.ToUpper();
                    c_Title.text = _gameManager.CurrentComputerName.ToUpper();

                    p_PlayerName.text = "YOU";
                    P_Title.text = "YOU";
                }
                break;

            case PlayerMode.QuickGame:
                if (_gameManager.LanguageIsChinese)
                {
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
		// In Promotion, setCount decides how many per-set cells show a score. With setCount 3,
		// cells 1 to 3 get pw1 to pw3 and cells 4 and 5 show "-". A setCount outside 1 to 5 leaves
		// all five cells as they were. Other modes skip the per-set cells entirely.
		if (GameManager.Instance.CurrentPlayerMode == PlayerMode.Promotion) {
			switch (_menuController.setCount) {
			case 1:
				P_Text1.text = SceneController.Instance.pw1.ToString ();
				P_Text2.text = "-";
				P_Text3.text = "-";
				P_Text4.text = "-";
				P_Text5.text = "-";
				break;
			case 2:
				P_Text1.text = SceneController.Instance.pw1.ToString ();
				P_Text2.text = SceneController.Instance.pw2.ToString ();
				P_Text3.text = "-";
				P_Text4.text = "-";
				P_Text5.text = "-";
				break;
			case 3:
				P_Text1.text = SceneController.Instance.pw1.ToString ();
				P_Text2.text = SceneController.Instance.pw2.ToString ();
				P_Text3.text = SceneController.Instance.pw3.ToString ();
				P_Text4.text = "-";
				P_Text5.text = "-";
				break;
			case 4:
				P_Text1.text = SceneController.Instance.pw1.ToString ();
				P_Text2.text = SceneController.Instance.pw2.ToString ();
				P_Text3.text = SceneController.Instance.pw3.ToString ();
				P_Text4.text = SceneController.Instance.pw4.ToString ();
				P_Text5.text = "-";
				break;
			case 5:
				P_Text1.text = SceneController.Instance.pw1.ToString ();
				P_Text2.text = SceneController.Instance.pw2.ToString ();
				P_Text3.text = SceneController.Instance.pw3.ToString ();
				P_Text4.text = SceneController.Instance.pw4.ToString ();
				P_Text5.text = SceneController.Instance.pw5.ToString ();
				break;
			default:
				break;
			}
		}
        // The stats below are written in every mode. The fastest serve is formatted to one
        // decimal, so 183.47 shows as "183.5km/h". The first-serve and break-point strings arrive
        // already formatted and are shown as given.
        prevPlayerWinCount = winCount;
        p_WinCount.text = winCount.ToString();
        p_FirstServes.text = firstServices;
        p_Aces.text = aces.ToString();
        p_FastestServe.text = fastestService.ToString("f1") + "km/h";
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
		// Mirrors SetPlayerPar for the computer side, reading cw1 to cw5 instead of pw1 to pw5
		// under the same setCount rule.
		if(GameManager.Instance.CurrentPlayerMode == PlayerMode.Promotion){
			switch (_menuController.setCount) {
			case 1:
				c_Text1.text = SceneController.Instance.cw1.ToString ();
				c_Text2.text = "-";
				c_Text3.text = "-";
				c_Text4.text = "-";
				c_Text5.text = "-";
				break;
			case 2:
				c_Text1.text = SceneController.Instance.cw1.ToString ();
				c_Text2.text = SceneController.Instance.cw2.ToString ();
				c_Text3.text = "-";
				c_Text4.text = "-";
				c_Text5.text = "-";
				break;
			case 3:
				c_Text1.text = SceneController.Instance.cw1.ToString ();
				c_Text2.text = SceneController.Instance.cw2.ToString ();
				c_Text3.text = SceneController.Instance.cw3.ToString ();
				c_Text4.text = "-";
				c_Text5.text = "-";
				break;
			case 4:
				c_Text1.text = SceneController.Instance.cw1.ToString ();
				c_Text2.text = SceneController.Instance.cw2.ToString ();
				c_Text3.text = SceneController.Instance.cw3.ToString ();
				c_Text4.text = SceneController.Instance.cw4.ToString ();
				c_Text5.text = "-";
				break;
			case 5:
				c_Text1.text = SceneController.Instance.cw1.ToString ();
				c_Text2.text = SceneController.Instance.cw2.ToString ();
				c_Text3.text = SceneController.Instance.cw3.ToString ();
				c_Text4.text = SceneController.Instance.cw4.ToString ();
				c_Text5.text = SceneController.Instance.cw5.ToString ();
				break;
			default:
				break;
			}
		}
        // No previous win count is recorded for the computer; the remaining fields are written as
        // in SetPlayerPar.
        c_WinCount.text = winCount.ToString();
        c_FirstServes.text = firstServices;
        c_Aces.text = aces.ToString();
        c_FastestServe.text = fastestService.ToString("f1") + "km/h";
        c_TotalPointsWin.text = totalPoint.ToString();
        c_BreakPointsConver.text = breakPointConver;

    }
}
