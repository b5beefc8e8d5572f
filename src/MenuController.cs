/*
 * Runs the in-match HUD and its panels: score and set/game counters, the serve marker, a short
 * score message per point, the tie-break banner, a pause panel with statistics, the end-of-match
 * panel, and the exit, rematch and continue flows. Other code reaches it through the static
 * Instance set in Awake. It reads game state and statistics from SceneController and mode and
 * language from GameManager. Start must find the player and, by mode, the computer or second
 * player, because both panels read their maxServeSpeed. The Record methods count break-point
 * attempts and conversions, which both panels show as converted/attempted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Z_Sprite;

public class MenuController : MonoBehaviour {

    [Header("网球")]
    public Transform tennisBall;
    public GameObject withdrawPanel;
    public bool isTerminalPanelShow;
    [Header("游戏界面速度菜单")]
    public Text textSpeed;
    [Header("游戏界面按钮")]
    public Transform buttonPause;
    [Header("游戏界面分数菜单")]
    public Text textPlayerName;
    public Text textComputerName;
    public Text textPlayerScore;
    public Text textComputerScore;
    public Text textPlayerWinSetCount;
    public Text textComputeWinSetCount;
    public Text textPlayerGameCount;
    public Text textComputerGameCount;
    public Text textMatchInfo;     //比赛生涯信息
    public GameObject playerServe;
    public GameObject computerServe;
    public Font chineseFont;
    [Header("游戏局数菜单")]
    public GameObject setPanel;    //开局display
    public int setCount;
    [Header("UI Mask")]
    public GameObject uiMaks;      //maks visible
    [Header("游戏提示菜单")]
    public CanvasGroup messagePanel; //好坏提示
    public Text textMessageScore;
    public Image imageTieBreak;
    [Header("游戏暂停菜单")]
    public Transform pausePanel;  //停止菜单
    public Transform buttonResume; //继续游戏
    public Transform buttonSaveQuit; //存档退出游戏
    public Transform buttonQuit;      //退出游戏
    [Header("游戏结束菜单")]
    public Transform winPanel;    //结束菜单
    public SceneMask sceneMask;

    [Header("中英文切换")]
    public Text textPauseTittle;
    public Image imageResume;
    public Image imageSetting;
    public Image imageQuit;
    public Sprite spriteResume;
    public Sprite spriteSetting;
    public Sprite spriteQuit;
    public Sprite spriteTieBreak;

    GameManager _gameManager;
    AudioManager _audioManager;
    SceneController _sceneController;
    PlayerController _playerController;
    PlayerController _player2Controller;
    ComputerController _computerController;
    Advertisement _advertisement;
    /// <summary>
    /// Holds the instance whose Awake ran most recently; it stays null until then.
    /// </summary>
    private static MenuController _menuController;
    public static MenuController Instance
    {
        get
        {
            return _menuController;
        }
    }

    /// <summary>
    /// Caches the manager singletons and, for Chinese, swaps in the localized font and sprites. The
    /// tie-break image is then resized so it matches the swapped sprite's own size.
    /// </summary>
    void Awake() {
        _gameManager = GameManager.Instance;
        _audioManager = AudioManager.Instance;
        _sceneController = SceneController.Instance;
        _menuController = this;
        _advertisement = Advertisement.Instance;
        // 如果是英文版，但判定设置为中文、加载中文差值
        if (_gameManager.LanguageIsChinese)
        {
            textMatchInfo.font = chineseFont;
            textPauseTittle.text = "暂停";
            imageResume.sprite = spriteResume;
            imageSetting.sprite = spriteSetting;
            imageQuit.sprite = spriteQuit;
            imageTieBreak.sprite = spriteTieBreak;
            imageTieBreak.SetNativeSize();
        }
    }

    void OnEnable() {
        // Every time the HUD is enabled, the speed readout restarts at 0.
        textSpeed.text = 0.ToString();
    }

    // Use this for initialization
    void Start () {
        // Read again here because every Awake in the loaded scene has finished before any Start,
        // so the button handlers bind to whatever SceneController.Instance holds by then.
        _sceneController = SceneController.Instance;

        // set button events
        buttonQuit.SetButtonClick(ExitGame);
        buttonPause.SetButtonClick(PauseGame);
        buttonResume.SetButtonClick(ResumeGame);
        buttonSaveQuit.SetButtonClick(_sceneController.SaveQuit);

        // Get Player Controller
        _playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        // _playerController, just found by the Player tag, is required. The opponent is found by
        // mode, which leaves _computerController null in two-player games and _player2Controller
        // null otherwise. That is why later stat code switches on the same mode.
        switch (_gameManager.CurrentPlayerMode) {
            case PlayerMode.Promotion:
            case PlayerMode.QuickGame:
                _computerController = GameObject.FindGameObjectWithTag("Computer").GetComponent<ComputerController>();
                break;
            case PlayerMode.TwoPlayer:
                _player2Controller = GameObject.FindGameObjectWithTag("Player2").GetComponent<PlayerController>();
                break;
            default:
                break;
        }
        // Cleared here; ExitGame sets it when the prize panel opens, which stops Escape from
        // pausing or resuming.
        isTerminalPanelShow = false;
        sceneMask.FadeIn();
	}

    void Update () {
        // Escape toggles between pause and play. In any other game state, or once a terminal panel
        // is up, it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (!isTerminalPanelShow) {
                if (_sceneController.CurrentGameState == GameState.IsGaming)
                    PauseGame();
                else if (_sceneController.CurrentGameState == GameState.Pause)
                    ResumeGame();
            }
        }
    }

    /// <summary>
    /// 初始化游戏面板数据
    /// </summary>
    /// <param name="playerWinSetCount">玩家局赛数</param>
    /// <param name="computerWinSetCount">电脑局赛数</param>
    /// <param name="playerGameCount">玩家胜利次数</param>
    /// <param name="computerGameCount">电脑胜利次数</param>
    public void InitPanelInfo(int playerWinSetCount, int computerWinSetCount, int playerGameCount, int computerGameCount)
    {
        Debug.Log("Init Panel Info");
        // Labels depend on mode and language. Against the computer, the Chinese branch maps
        // CurrentComputerName through GetChineseName, with Man or Woman chosen by
        // CurrentPlayerIsMan, and the English branch upper-cases it. In two-player games both
        // sides get the player label.
        if (_gameManager.LanguageIsChinese)
        {
            switch (_gameManager.CurrentPlayerMode)
            {
                case PlayerMode.Promotion:
                case PlayerMode.QuickGame:
                    if (_gameManager.CurrentPlayerIsMan)
                    {
                        textComputerName.text = _gameManager.GetChineseName("Man", _gameManager.CurrentComputerName);
                        textPlayerName.text = "玩家";
                    } else
                    {
                        textComputerName.text = _gameManager.GetChineseName("Woman", _gameManager.CurrentComputerName);
                        textPlayerName.text = "玩家";
                    }
                    break;
                case PlayerMode.TwoPlayer:
                    textComputerName.text = "玩家";
                    textPlayerName.text = "玩家";
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (_gameManager.CurrentPlayerMode) {
                case PlayerMode.Promotion:
                case PlayerMode.QuickGame:
                    textComputerName.text = _gameManager.CurrentComputerName.ToUpper();
                    textPlayerName.text = "YOU";
                    break;
                case PlayerMode.TwoPlayer:
                    textComputerName.text = "YOU";
                    textPlayerName.text = "YOU";
                    break;
                default:
                    break;
            }
        }
        // The four counts are written as given, whatever the mode or language.
        textPlayerWinSetCount.text      = playerWinSetCount.ToString();
        textComputeWinSetCount.text     = computerWinSetCount.ToString();
        textPlayerGameCount.text        = playerGameCount.ToString();
        textComputerGameCount.text      = computerGameCount.ToString();
    }

    public void ShowPromotionSet(int playerWinGameCount, int computerWinGameCount) {
        // setCount remembers the highest set number announced, taken as games won by both sides
        // plus one. E.g. counts 1 and 0 give set 2: with setCount at 1 it becomes 2 and setPanel
        // shows, while a repeat call with the same counts shows nothing. QuickGame never shows the
        // panel.
        switch (_gameManager.CurrentPlayerMode) {
            case PlayerMode.Promotion:
            case PlayerMode.TwoPlayer:
                if (setCount < (playerWinGameCount + computerWinGameCount + 1)) {
                    setCount = (playerWinGameCount + computerWinGameCount + 1);
                    setPanel.SetActive(true);
                }
                break;
            case PlayerMode.QuickGame:
                break;
            default:
                break;
        }
        
    }

    public void ShowTieBreak() {
        // Shows the banner at full opacity, waits 1.5 s, fades it out over 0.5 s on unscaled time,
        // then hides it. Resetting the color first undoes the previous fade.
        imageTieBreak.gameObject.SetActive(true);
        imageTieBreak.color = Color.white;
        imageTieBreak.DOFade(0f, 0.5f).SetUpdate(true).SetDelay(1.5f).OnComplete(()=> {
            imageTieBreak.gameObject.SetActive(false);
        });
    }

    public void SwitchServeImage(PlayerTag tag) {
        // Only People and Computer move the serve marker; any other tag, such as People2, leaves
        // both markers as they were.
        switch (tag) {
            case PlayerTag.People:
                computerServe.SetActive(false);
                playerServe.SetActive(true);
                break;
            case PlayerTag.Computer:
                playerServe.SetActive(false);
                computerServe.SetActive(true);
                break;
            default:
                break;
        }
    }

    /**************暂停菜单控制***************/
    void PauseGame() {

        // Acts only while the game is running; in any other state the call does nothing.
        if (_sceneController.CurrentGameState == GameState.IsGaming) {
            // Starts small so the scale tween at the end can pop the panel up to 0.8. That tween
            // runs on unscaled time, so it still plays if pausing stops scaled time.
            pausePanel.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            uiMaks.SetActive(true);
            _sceneController.PauseGame();
            pausePanel.gameObject.SetActive(true);

            string computerConverPoint = "0/0";
            string playerConverPoint = "0/0";
            // Clamps conversions to attempts so a ratio like 3/2 is never shown. The clamp changes
            // the stored counters, not just the text.
            if (playerBreakPoint < playerBreakPointConverted) {
                playerBreakPointConverted = playerBreakPoint;
            }
            if (computerBreakPoint < computerBreakPointConverted) {
                computerBreakPointConverted = computerBreakPoint;
            }

            // Either serving side produces the same pair of strings, e.g. 2 converted of 5
            // attempted gives "2/5". Any other servePlayer value keeps both at "0/0".
            switch (_sceneController.servePlayer) {
                case PlayerTag.People:
                    playerConverPoint = playerBreakPointConverted + "/" + playerBreakPoint;
                    computerConverPoint = computerBreakPointConverted + "/" + computerBreakPoint;
                    break;
                case PlayerTag.Computer:
                    computerConverPoint = computerBreakPointConverted + "/" + computerBreakPoint;
                    playerConverPoint = playerBreakPointConverted + "/" + playerBreakPoint;
                    break;
                default:
                    break;
            }

            // PausePanelControl must sit on pausePanel. The player row uses the People stats and
            // _playerController's top serve speed.
            PausePanelControl pausePanelControl = pausePanel.GetComponent<PausePanelControl>();
            //PlayerScore
            pausePanelControl.SetPlayerPar(_sceneController.playerWinGameCount, _sceneController.GetFirstServe(PlayerTag.People), 
                _sceneController.GetAcesCount(PlayerTag.People), _playerController.maxServeSpeed, 
                _sceneController.playerScorePoint, playerConverPoint);
            //ComputerScore
            switch (_gameManager.CurrentPlayerMode) {
                // The opponent row takes its top serve speed from the computer or the second
                // player, by mode. In two-player games the first-serve figure is looked up under
                // People2, while aces stay under Computer.
                case PlayerMode.Promotion:
                case PlayerMode.QuickGame:
                    pausePanelControl.SetComputerPar(_sceneController.computerWinGameCount, _sceneController.GetFirstServe(PlayerTag.Computer), 
                        _sceneController.GetAcesCount(PlayerTag.Computer), _computerController.maxServeSpeed, 
                        _sceneController.computerScorePoint, computerConverPoint);
                    break;
                case PlayerMode.TwoPlayer:
                    pausePanelControl.SetComputerPar(_sceneController.computerWinGameCount, _sceneController.GetFirstServe(PlayerTag.People2),
                       _sceneController.GetAcesCount(PlayerTag.Computer), _player2Controller.maxServeSpeed,
                       _sceneController.computerScorePoint, computerConverPoint);
                    break;
                default:
                    break;
            }
            
            pausePanel.DOScale(0.8f, 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

            // A banner ad shows while the pause panel is open; ResumeGame hides it.
            _advertisement.ShowAdmobBar();
        }
    }

    void ResumeGame() {
        // The panel, the mask and the game resume only once the 0.5 s shrink finishes on unscaled
        // time, while the banner hides at once. Update calls this only in the Pause state; the
        // resume button calls it directly.
        pausePanel.DOScale(0.3f, 0.5f).SetUpdate(true).OnComplete(() => {
            pausePanel.gameObject.SetActive(false);
            uiMaks.SetActive(false);
            _sceneController.ResumeGame();
        });
        _advertisement.HideAdmobBar();
    }

    /**************消息菜单控制***************/
    string strPlayerScore;
    /// <summary>
    /// Last formatted score strings; a score no branch below matches, such as a negative one,
    /// leaves the previous string in place.
    /// </summary>
    string strComputerScore;

    public void UpdateMessagePanel(int playerScore, int computerScore, int playerWinGameCount, int computerWinGameCount, bool gameOver) {
        // When the match is over, no point message is shown; the result panel opens from a
        // coroutine instead.
        if (gameOver) {
            StartCoroutine(ShowResultPanel(playerWinGameCount, computerWinGameCount));
            return;
        }

        // In a tie-break the raw point counts are shown. Otherwise 0, 1, 2 and 3 map to 0, 15, 30
        // and 40, and 4 or more to AD, e.g. scores 2 and 4 give "30 — AD".
        if (_audioManager.PeriodIsTB) {
            strPlayerScore = playerScore.ToString();
            strComputerScore = computerScore.ToString();
        } else {
            if (playerScore == 0)
                strPlayerScore = "0";
            else if (playerScore == 1)
                strPlayerScore = "15";
            else if (playerScore == 2)
                strPlayerScore = "30";
            else if (playerScore == 3)
                strPlayerScore = "40";
            else if (playerScore >= 4)
                strPlayerScore = "AD";

            if (computerScore == 0)
                strComputerScore = "0";
            else if (computerScore == 1)
                strComputerScore = "15";
            else if (computerScore == 2)
                strComputerScore = "30";
            else if (computerScore == 3)
                strComputerScore = "40";
            else if (computerScore >= 4)
                strComputerScore = "AD";
        }
        
        // In two-player games the computer-side score is listed first.
        if (_gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer) {
            textMessageScore.text = strComputerScore + " — " + strPlayerScore;
        } else {
            textMessageScore.text = strPlayerScore + " — " + strComputerScore;
        }

        messagePanel.gameObject.SetActive(true);
        // Alpha is zeroed before the fade-in, so each message starts invisible. It fades in over
        // 0.3 s, holds 1 s, fades out over 0.5 s, then hides. These tweens run on scaled time,
        // unlike the pause panel's.
        messagePanel.alpha = 0;
        // The HUD score and the deuce marker are refreshed along with the message.
        UpdateScorePanel(playerScore, computerScore);
        messagePanel.gameObject.SetActive(true);

        messagePanel.DOFade(1f, 0.3f).OnComplete(() => {
            messagePanel.DOFade(0f, 0.5f).SetDelay(1f).OnComplete(() => {
                messagePanel.gameObject.SetActive(false);
            });
        });
    }

    /// <summary>
    /// Break-point counters read by PauseGame and ShowResultPanel; each Converted value is clamped
    /// to its attempt count there before display.
    /// </summary>
    [HideInInspector]
    public int playerBreakPoint = 0;
    [HideInInspector]
    public int playerBreakPointConverted = 0;
    [HideInInspector]
    public int computerBreakPoint = 0;
    [HideInInspector]
    public int computerBreakPointConverted = 0;
    bool showBreakPoint = false;

    /// <summary>
    /// A Computer or People2 server adds to the player attempt counter, and a People server to the
    /// computer one. Other tags change nothing, though showBreakPoint is still set.
    /// </summary>
    public void RecordBreakPoint(PlayerTag server) {
        switch (server) {
            case PlayerTag.Computer:
            case PlayerTag.People2:
                playerBreakPoint++;
                break;
            case PlayerTag.People:
                computerBreakPoint++;
                break;
            default:
                break;
        }
        showBreakPoint = true;
    }

    /// <summary>
    /// Same tag-to-counter mapping as RecordBreakPoint, applied to the converted counters.
    /// </summary>
    public void RecordConvertedBreakPoint(PlayerTag t) {
        switch (t) {
            case PlayerTag.Computer:
            case PlayerTag.People2:
                playerBreakPointConverted++;
                break;
            case PlayerTag.People:
                computerBreakPointConverted++;
                break;
            default:
                break;
        }
    }

    int computerTotalPoint;
    int playerTotalPoint;

    //更新分数面板
    public void UpdateScorePanel(int playerScore, int computerScore) {
        // Tie-break points show as plain numbers and leave the deuce marker untouched; regular
        // points use the 0/15/30/40/AD scale.
        if (_audioManager.PeriodIsTB) {
            textPlayerScore.text = playerScore.ToString();
            textComputerScore.text = computerScore.ToString();
        } else {
            if (playerScore == 0) {
                textPlayerScore.text = "0";
            } else if (playerScore == 1) {
                textPlayerScore.text = "15";
            } else if (playerScore == 2) {
                textPlayerScore.text = "30";
            } else if (playerScore == 3) {
                textPlayerScore.text = "40";
            } else if (playerScore >= 4) {
                textPlayerScore.text = "AD";
            }

            if (computerScore == 0) {
                textComputerScore.text = "0";
            } else if (computerScore == 1) {
                textComputerScore.text = "15";
            } else if (computerScore == 2) {
                textComputerScore.text = "30";
            } else if (computerScore == 3) {
                textComputerScore.text = "40";
            } else if (computerScore >= 4) {
                textComputerScore.text = "AD";
            }

            // 设定状态为DEUCE
            if (playerScore == computerScore && playerScore >= 3) {
                // Equal scores of 3 or more, such as 3-3 or 5-5, show the label. A score of 4-3
                // shows AD against 40 and hides it.
                if (_gameManager.LanguageIsChinese) {
                    textMatchInfo.text = "平分";
                } else {
                    textMatchInfo.text = "Deuce";
                }
                textMatchInfo.gameObject.SetActive(true);
            } else {
                textMatchInfo.gameObject.SetActive(false);
            }
        }
    }

    IEnumerator ShowResultPanel(int playerWinGameCount, int computerWinGameCount) {
        // WaitForSeconds counts scaled time, so this 2.5 s delay before the panel follows the
        // game's time scale.
        yield return new WaitForSeconds(2.5f);
        winPanel.gameObject.SetActive(true);
        WinPanelController tempWinPanel = winPanel.GetComponent<WinPanelController>();

        string playerConverPoint = "0/0";
        string computerConverPoint = "0/0";
        // Same clamping and converted/attempted strings as in PauseGame.
        if (playerBreakPoint < playerBreakPointConverted) {
            playerBreakPointConverted = playerBreakPoint;
        }
        if (computerBreakPoint < computerBreakPointConverted) {
            computerBreakPointConverted = computerBreakPoint;
        }
        
        switch (_sceneController.servePlayer) {
            case PlayerTag.People:
                playerConverPoint = playerBreakPointConverted + "/" + playerBreakPoint;
                computerConverPoint = computerBreakPointConverted + "/" + computerBreakPoint;
                break;
            case PlayerTag.Computer:
                computerConverPoint = computerBreakPointConverted + "/" + computerBreakPoint;
                playerConverPoint = playerBreakPointConverted + "/" + playerBreakPoint;
                break;
            default:
                break;
        }

        // SwitchButton gets the final game counts before the stat rows are filled. The opponent
        // row picks its controller by mode, as in PauseGame.
        tempWinPanel.SwitchButton(playerWinGameCount, computerWinGameCount);
        tempWinPanel.SetPlayerPar(playerWinGameCount, _sceneController.GetFirstServe(PlayerTag.People), 
            _sceneController.GetAcesCount(PlayerTag.People), _playerController.maxServeSpeed, 
            _sceneController.playerScorePoint, playerConverPoint);

        switch (_gameManager.CurrentPlayerMode) {
            case PlayerMode.Promotion:
            case PlayerMode.QuickGame:
                tempWinPanel.SetComputerPar(computerWinGameCount, _sceneController.GetFirstServe(PlayerTag.Computer), 
                    _sceneController.GetAcesCount(PlayerTag.Computer), _computerController.maxServeSpeed, 
                    _sceneController.computerScorePoint, computerConverPoint);
                break;
            case PlayerMode.TwoPlayer:
                tempWinPanel.SetComputerPar(computerWinGameCount, _sceneController.GetFirstServe(PlayerTag.People2),
                    _sceneController.GetAcesCount(PlayerTag.Computer), _player2Controller.maxServeSpeed,
                    _sceneController.computerScorePoint, computerConverPoint);
                break;
            default:
                break;
        }

        uiMaks.SetActive(true);
        // Slides the panel to x = 0 with a bounce on unscaled time; RematchGame and ContinueGame
        // slide it back to -720.
        winPanel.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBounce).SetUpdate(true);

        // A banner and an interstitial are both requested once the panel is up.
        _advertisement.ShowAdmobBar();
        _advertisement.ShowInterstitialInDuration();
    }

    public Transform prizePanel;
    /// <summary>
    /// In Promotion mode the prize panel opens in place with no scene change, and
    /// isTerminalPanelShow blocks Escape. Other modes restore timeScale and load the main menu for
    /// the current language. LoadScene takes effect on the next frame, so the two-player reset
    /// below still runs.
    /// </summary>
    void ExitGame() {
        // Exit the tour match , back to main game
        if (_gameManager.CurrentPlayerMode == PlayerMode.Promotion) {
            prizePanel.gameObject.SetActive(true);
            isTerminalPanelShow = true;
            pausePanel.gameObject.SetActive(false);
        } else {
            Time.timeScale = 1f;
            if (_gameManager.LanguageIsChinese) {
                SceneManager.LoadScene("MainMenuScene_C");
            } else {
                SceneManager.LoadScene("MainMenuScene");
            }
            // if is tow player mode
            if (_gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer) {
                _gameManager.ResetAllPromotion();
            }
        }
    }

    public void RematchGame() {
        // The win panel title is hidden only if a WinPanelController instance exists.
        if (WinPanelController.Instance != null) {
            WinPanelController.Instance.textTittle.gameObject.SetActive(false);
        }
        // The scene is reset first, so InitUI at the end reads the counts RematchGame leaves.
        // StartGame waits until the panel has slid out to -720.
        _sceneController.RematchGame();
        winPanel.DOLocalMoveX(-720, 0.5f).OnComplete(() => {
            uiMaks.SetActive(false);
            winPanel.gameObject.SetActive(false);
            _sceneController.StartGame();
        });
        _advertisement.HideAdmobBar();
        InitUI();
    }

    public void ContinueGame() {
        if (WinPanelController.Instance != null) {
            WinPanelController.Instance.textTittle.gameObject.SetActive(false);
        }
        // If SceneController declines to continue, the win panel, mask and banner stay as they
        // are.
        if (_sceneController.ContinueGame()) {
            //隐藏结束菜单
            winPanel.DOLocalMoveX(-720, 0.5f).OnComplete(() => {
                uiMaks.SetActive(false);
                winPanel.gameObject.SetActive(false);
                _sceneController.StartGame();
            });
            _advertisement.HideAdmobBar();
            InitUI();
        }
    }

    // Init UI Data
    void InitUI () {
        // Points restart at 0 and set counts are copied from SceneController. Game counts are
        // copied too, except in QuickGame, which shows 0 games.
        textPlayerScore.text = 0.ToString();
        textComputerScore.text = 0.ToString();
        textPlayerWinSetCount.text = _sceneController.playerWinSetCount.ToString();
        textComputeWinSetCount.text = _sceneController.computerWinSetCount.ToString();
        if (_gameManager.CurrentPlayerMode != PlayerMode.QuickGame) {
            textPlayerGameCount.text = _sceneController.playerWinGameCount.ToString();
            textComputerGameCount.text = _sceneController.computerWinGameCount.ToString();
        } else {
            textPlayerGameCount.text = 0.ToString();
            textComputerGameCount.text = 0.ToString();
        }
        
    }
}
