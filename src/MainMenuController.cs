/*
 * Runs the main menu scene as a small state machine. GameManager.MainUIState records which screen
 * is showing, and each button handler sets the next state and then switches panels inside a
 * SceneMask fade callback. When the scene starts, ShowSpecialUI rebuilds the screen from the
 * stored state. ButtonBackClick, which the Escape key also calls, maps each state to the screen
 * one step back. The field buttons let the player into the promotion bracket only with enough
 * GameManager.Money; otherwise they start a rewarded video, and its callback GetMoney credits the
 * reward.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Z_Sprite;


public class MainMenuController : MonoBehaviour
{

    #region 单例
    /// <summary>
    /// Assigned in Awake, so other components such as PromotionPanel can reach this controller
    /// through Instance only after this object has run Awake.
    /// </summary>
    private static MainMenuController instance;
    public static MainMenuController Instance { get { return instance; } }
    #endregion
    #region 界面

    [Header("选择玩家面板")]
    public GameObject choosePlayerPanel;

    [Header("主菜单界面")]
    public GameObject mainUIPanel;
    public Transform buttonGrandslam;
    public Transform buttonExhibition;
    public Transform buttonSetting;
    public Transform buttonRate;
    public Transform buttonMore;
    public Transform buttonTwoPeople;



    [Header("模式选择界面")]
    public GameObject modelSelectPanel;
    public Transform buttonHardField;
    public Text textHardCoin;
    public Transform buttonClayField;
    public Text textClayCoin;
    public Transform buttonGrassField;
    public Text textGrassCoin;



    [Header("晋级表")]
    public GameObject promotionPanel;
    /// <summary>
    /// Bound to ContinuePromotion, which either starts the match or opens the coin toss.
    /// </summary>
    public GameObject buttonContinue;

    [Header("抛硬币")]
    public GameObject coinTossPanel;


    [Header("快速游戏界面")]
    public GameObject quicklyGamePanel;
    public GameObject buttonOne;
    public GameObject buttonThree;
    public GameObject buttonFive;


    [Header("设置菜单")]
    public GameObject settingPanel;


    [Header("通用菜单界面")]
    public GameObject commonPanel;
    public Transform buttonBack;
    public Transform panelDiamonds;
    public Transform panelMoney;
    /// <summary>
    /// Shows GameManager.Money. UpdateCoinLabel refreshes it in Start, before a field's bracket
    /// opens, and after each rewarded-video callback.
    /// </summary>
    public Text textMoney;
    public GameObject buttonEquipment;
    public GameObject buttonRace;
    public Transform buttonGetCoin;
    public GameObject equipPanel;

    #endregion

    /// <summary>
    /// ButtonBackClick opens this from the main screen. Its Yes button quits the application, and
    /// No hides it and sets the state back to MainUI.
    /// </summary>
    public GameObject quitPanel;
    public GameObject buttonQuitYes;
    public GameObject buttonQuitNo;
    [Space(10)]
    public SceneMask sceneMask;

    private AudioManager _AudioManager;
    private GameManager _GameManager;
    private Advertisement _advertisement;



    /// <summary>
    /// Caches the singletons so that Start and the handlers can use them. The banner ad is shown as
    /// soon as the menu loads and is hidden again in LoadGameScene.
    /// </summary>
    void Awake()
    {
        _AudioManager = AudioManager.Instance;
        _GameManager = GameManager.Instance;
        _advertisement = Advertisement.Instance;
        _advertisement.ShowAdmobBar();
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Fades the mask in on entry, then deactivates its GameObject so it stops covering the
        // menu.
        sceneMask.FadeIn(() =>
        {
            sceneMask.gameObject.SetActive(false);
        });
        #region 设置按钮回调
        buttonGrandslam.SetButtonClick(GrandslamClick);
        buttonExhibition.SetButtonClick(ExhibitionClick);
        buttonTwoPeople.SetButtonClick(TwoPeopleRace);

        buttonHardField.SetButtonClick(HardField);
        buttonClayField.SetButtonClick(ClayField);
        buttonGrassField.SetButtonClick(GrassField);
        buttonContinue.SetButtonClick(ContinuePromotion);

        buttonBack.SetButtonClick(ButtonBackClick);
        buttonSetting.SetButtonClick(Setting);
        buttonRate.SetButtonClick(Rate);
        buttonRace.SetButtonClick(QuickGameRace);
        buttonGetCoin.SetButtonClick(BuyCoin);

        buttonEquipment.SetButtonClick(ShowEquipPanel);

        buttonOne.SetButtonClick(ButtonOneClick);
        buttonThree.SetButtonClick(ButtonThreeClick);
        buttonFive.SetButtonClick(ButtonFiveClick);
        // Application.Quit closes the built player and does nothing inside the editor.
        buttonQuitYes.SetButtonClick(Application.Quit);
        buttonQuitNo.SetButtonClick(() => { quitPanel.SetActive(false); _GameManager.MainUIState = MainMenuUI.MainUI; });
        #endregion
        // Paired with the removal in OnDestroy, so the handler does not stay attached after this
        // controller is destroyed.
        _advertisement.rewardedDelegate += GetMoney;
        UpdateCoinLabel();
        // Background music starts unless the menu opens straight onto player selection.
        if (_GameManager.MainUIState != MainMenuUI.ChoosePlayerUI)
        {
            _AudioManager.PlayBgMusic();
        }
        // Game info is reset first, and then ShowSpecialUI restores whichever screen MainUIState
        // names when the scene starts.
        _GameManager.ResetGameInfo();

        ShowSpecialUI(_GameManager.MainUIState);
    }

    void OnEnable()
    {
        // On screens wider than 2:1 (for example 2340×1080, about 2.17), the settings and
        // equipment buttons move inward to anchored x -100 and -140. The zero duration applies the
        // move at once.
        if(Screen.width*1.0f/Screen.height>2)
        {
            buttonSetting.GetComponent<RectTransform>().DOAnchorPosX(-100, 0);
            buttonEquipment.GetComponent<RectTransform>().DOAnchorPosX(-140, 0);
        }
    }

    /// <summary>
    /// 显示折射的界面。包括了所有特殊函数和对应的界面
    /// </summary>
    /// <param name="ui"></param>
    public void ShowSpecialUI(MainMenuUI ui)
    {
        // Turns on only the panels the target screen needs and leaves the rest in their scene
        // defaults.
        switch (ui)
        {
            case MainMenuUI.MainUI:
                mainUIPanel.SetActive(true);
                buttonEquipment.SetActive(true);
                break;
            case MainMenuUI.PromotionUI:
                if (mainUIPanel != null)
                    mainUIPanel.SetActive(false);
                if (promotionPanel != null)
                    promotionPanel.SetActive(true);
                if (commonPanel != null)
                    commonPanel.SetActive(true);
                break;
            case MainMenuUI.QuicklyGameUI:
                mainUIPanel.SetActive(false);
                commonPanel.SetActive(true);
                quicklyGamePanel.SetActive(true);
                buttonRace.SetActive(true);
                break;
            case MainMenuUI.ChoosePlayerUI:
                choosePlayerPanel.SetActive(true);
                break;
            // The coin toss is not reopened here. The bracket is shown and the state is rewritten
            // to PromotionUI, so Back then follows the bracket path.
            case MainMenuUI.CoinTossUI:
                promotionPanel.SetActive(true);
                commonPanel.SetActive(true);
                _GameManager.MainUIState = MainMenuUI.PromotionUI;
                break;
            default:
                // ModelSelectUI, SettingUI, EquipUI and QuitUI have no case here, so they only log
                // this error.
                Debug.LogError("需要显示的UI未定义-----MainMenuController" + ui);
                break;
        }
    }


    void Update()
    {
        // Unity reports the Android back button as Escape, so both keys and the on-screen back
        // button share one handler.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonBackClick();
        }
    }

    public void ButtonBackClick()
    {
        // Back presses are dropped while a fade is running, so panels and state are not changed
        // again in the middle of a transition.
        if (sceneMask.IsPlayTween)
            return;
        print("当前界面： " + _GameManager.MainUIState);
        // Each case undoes the screen that the state names. In the faded cases the new state is
        // written inside the callback rather than at the moment Back is pressed.
        switch (_GameManager.MainUIState)
        {
            // Back does nothing on the quit dialog; only its No button closes it.
            case MainMenuUI.QuitUI:
                break;
            case MainMenuUI.MainUI:
                // MainUI also covers the player selection opened by TwoPeopleRace, which leaves
                // the state at MainUI. If that panel is open, Back closes it; otherwise Back opens
                // the quit dialog.
                if (choosePlayerPanel.activeSelf == false)
                {
                    quitPanel.SetActive(true);
                    _GameManager.MainUIState = MainMenuUI.QuitUI;
                }
                else
                {
                    choosePlayerPanel.SetActive(false);
                    buttonEquipment.SetActive(true);
                    mainUIPanel.SetActive(true);
                    _GameManager.MainUIState = MainMenuUI.MainUI;
                }
                break;
            case MainMenuUI.ModelSelectUI:
                sceneMask.FadeOutToIn(() =>
                {
                    choosePlayerPanel.SetActive(false);
                    mainUIPanel.SetActive(true);
                    modelSelectPanel.SetActive(false);
                    commonPanel.SetActive(false);
                    buttonEquipment.SetActive(true);
                    _GameManager.MainUIState = MainMenuUI.MainUI;
                    // Leaving mode selection clears all promotion progress.
                    _GameManager.ResetAllPromotion();
                });
       
                break;
            // PromotionPanel hides the back button once PromotionLevel is above 0, but the Escape
            // key still reaches this case.
            case MainMenuUI.PromotionUI:
                sceneMask.FadeOutToIn(() =>
                {
                    choosePlayerPanel.SetActive(false);
                    modelSelectPanel.SetActive(true);
                    promotionPanel.SetActive(false);
                    buttonRace.SetActive(false);
                    _GameManager.MainUIState = MainMenuUI.ModelSelectUI;
                });
          
                break;
            case MainMenuUI.QuicklyGameUI:
                sceneMask.FadeOutToIn(()=>
                {
                    choosePlayerPanel.SetActive(false);
                    mainUIPanel.SetActive(true);
                    quicklyGamePanel.SetActive(false);
                    commonPanel.SetActive(false);
                    buttonRace.SetActive(false);
                    buttonEquipment.SetActive(true);
                    _GameManager.MainUIState = MainMenuUI.MainUI;
                    // Leaving the quick-game screen also clears promotion progress, just as
                    // leaving mode selection does.
                    _GameManager.ResetAllPromotion();
                });
                break;

            case MainMenuUI.SettingUI:
                sceneMask.FadeOutToIn(() =>
                {
                    mainUIPanel.SetActive(true);
                    settingPanel.SetActive(false);
                    commonPanel.SetActive(false);
                    buttonEquipment.SetActive(true);
                    _GameManager.MainUIState = MainMenuUI.MainUI;
                });
                break;

            case MainMenuUI.EquipUI:
                sceneMask.FadeOutToIn(() =>
                {
                    mainUIPanel.SetActive(true);
                    commonPanel.SetActive(false);
                    equipPanel.SetActive(false);
                    buttonEquipment.SetActive(true);
                    _GameManager.MainUIState = MainMenuUI.MainUI;
                });
    
                break;
            // Backing out of the coin toss returns to the bracket with the race button hidden.
            case MainMenuUI.CoinTossUI:
                sceneMask.FadeOutToIn(() =>
                {
                    coinTossPanel.SetActive(false);
                    _GameManager.MainUIState = MainMenuUI.PromotionUI;
                    promotionPanel.SetActive(true);
                    buttonRace.SetActive(false);
                });
             
                break;
        }
    }


    /// <summary>
    /// Both branches store ModelSelectUI before the fade. Without a chosen player, the
    /// player-selection panel opens instead, and GameButtonClick later uses the stored state to go
    /// on to mode selection.
    /// </summary>
    void GrandslamClick()
    {
        if (!_GameManager.IsChosenPlayer())
        {
            _GameManager.MainUIState = MainMenuUI.ModelSelectUI;
            _GameManager.CurrentPlayerMode = PlayerMode.Promotion;
            sceneMask.FadeOutToIn(() =>
            {
                mainUIPanel.SetActive(false);
                choosePlayerPanel.SetActive(true);
                buttonEquipment.SetActive(false);
                choosePlayerPanel.SetActive(true);
            });
       

        }
        else
        {
            _GameManager.MainUIState = MainMenuUI.ModelSelectUI;
            _GameManager.CurrentPlayerMode = PlayerMode.Promotion;
            sceneMask.FadeOutToIn(() =>
            {
                mainUIPanel.SetActive(false);
                modelSelectPanel.SetActive(true);
                commonPanel.SetActive(true);
                buttonEquipment.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Same pattern as GrandslamClick, using QuicklyGameUI. CurrentPlayerMode is set to QuickGame
    /// here only when a player is already chosen; otherwise GameButtonClick sets it after
    /// selection.
    /// </summary>
    void ExhibitionClick()
    {
        if (!_GameManager.IsChosenPlayer())
        {
            _GameManager.MainUIState = MainMenuUI.QuicklyGameUI;

            sceneMask.FadeOutToIn(() =>
            {
                mainUIPanel.SetActive(false);
                choosePlayerPanel.SetActive(true);
                buttonEquipment.SetActive(false);
            });
        }
        else
        {
            _GameManager.MainUIState = MainMenuUI.QuicklyGameUI;
            sceneMask.FadeOutToIn(() =>
            {
                mainUIPanel.SetActive(false);
                quicklyGamePanel.SetActive(true);
                commonPanel.SetActive(true);
                buttonEquipment.SetActive(false);
                buttonRace.SetActive(true);
            });
       
            _GameManager.CurrentPlayerMode = PlayerMode.QuickGame;
        }
    }

    /// <summary>
    /// Keeps the state at MainUI and fixes the field to Hard. With a chosen player the match loads
    /// at once; otherwise the MainUI case of GameButtonClick loads it after selection.
    /// </summary>
    void TwoPeopleRace()
    {
        if (!_GameManager.IsChosenPlayer())
        {
            _GameManager.MainUIState = MainMenuUI.MainUI;
            _GameManager.SelectedField = FieldMode.Hard;
            _GameManager.CurrentPlayerMode = PlayerMode.TwoPlayer;
            sceneMask.FadeOutToIn(() =>
            {
                mainUIPanel.SetActive(false);
                choosePlayerPanel.SetActive(true);
                buttonEquipment.SetActive(false);
            });
   
        }
        else
        {
            _GameManager.MainUIState = MainMenuUI.MainUI;
            _GameManager.SelectedField = FieldMode.Hard;
            _GameManager.CurrentPlayerMode = PlayerMode.TwoPlayer;
            LoadGameScene();

        }
    }

    /// <summary>
    /// 玩家点击【比赛按钮】时调用，根据进入比赛的模式决定去做什么
    /// </summary>
    public void GameButtonClick()
    {
        // The three cases repeat the chosen-player branches of GrandslamClick, ExhibitionClick and
        // TwoPeopleRace, selected by the state those methods stored before opening player
        // selection. Any other state does nothing.
        switch (_GameManager.MainUIState)
        {
            case MainMenuUI.ModelSelectUI:
                _GameManager.MainUIState = MainMenuUI.ModelSelectUI;
                _GameManager.CurrentPlayerMode = PlayerMode.Promotion;
                sceneMask.FadeOutToIn(() =>
                {
                    mainUIPanel.SetActive(false);
                    modelSelectPanel.SetActive(true);
                    commonPanel.SetActive(true);
                    buttonEquipment.SetActive(false);
                });
                break;
            case MainMenuUI.QuicklyGameUI:

                _GameManager.MainUIState = MainMenuUI.QuicklyGameUI;
                sceneMask.FadeOutToIn(() =>
                {
                    mainUIPanel.SetActive(false);
                    quicklyGamePanel.SetActive(true);
                    commonPanel.SetActive(true);
                    buttonEquipment.SetActive(false);
                    buttonRace.SetActive(true);
                });
                _GameManager.CurrentPlayerMode = PlayerMode.QuickGame;
                break;
            case MainMenuUI.MainUI:
                _GameManager.MainUIState = MainMenuUI.MainUI;
                _GameManager.SelectedField = FieldMode.Hard;
                _GameManager.CurrentPlayerMode = PlayerMode.TwoPlayer;
                LoadGameScene();
                break;
            default:
                break;
        }
    }


    void HardField()
    {
        ToggleToPromotionPanel(FieldMode.Hard);
    }

    void ClayField()
    {
        ToggleToPromotionPanel(FieldMode.Clay);
    }

    void GrassField()
    {
        ToggleToPromotionPanel(FieldMode.Grass);
    }

    /// <summary>
    /// For each field, a listed set of values from GetPromotionField skips the money check.
    /// Otherwise, money below that field's threshold (150000 Hard, 300000 Clay, 600000 Grass) opens
    /// a rewarded video and returns, leaving state and panels unchanged. For example, with index 0
    /// and 200000 money, Hard goes ahead but Clay shows the video.
    /// </summary>
    void ToggleToPromotionPanel(FieldMode mode)
    {
        int index = _GameManager.GetPromotionField();
        switch (mode)
        {
            case FieldMode.Hard:
                if (index == 3 || index == 7 || index == 8 || index == 12)
                {

                }
                else if(_GameManager.Money < 150000)
                {
                    _advertisement.ShowRewardedVideo();
                    return;
                }
                break;
            case FieldMode.Clay:
                if (index == 4 || index == 7 || index == 9 || index == 12)
                {
                    print("Clay已购买");
                }
                else if (_GameManager.Money < 300000)
                {
                    _advertisement.ShowRewardedVideo();
                    return;
                }
                break;
            case FieldMode.Grass:
                if (index == 5 || index == 8 || index == 9 || index == 12)
                {

                }
                else if (_GameManager.Money < 600000)
                {
                    _advertisement.ShowRewardedVideo();
                    return;
                }
                break;
            default:
                break;
        }
        UpdateCoinLabel();

        // PromotionPanel builds its PlayerPrefs keys from SelectedField, so each field keeps its
        // own saved bracket.
        _GameManager.SelectedField = mode;
        _GameManager.MainUIState = MainMenuUI.PromotionUI;
        sceneMask.FadeOutToIn(() =>
        {
            modelSelectPanel.SetActive(false);
            promotionPanel.SetActive(true);
            buttonEquipment.SetActive(false);
        });
    }

    /// <summary>
    /// If PromotionIsAlreadyPlay returns true, the match loads straight away. Otherwise the coin
    /// toss panel replaces the bracket and the state becomes CoinTossUI.
    /// </summary>
    void ContinuePromotion()
    {
        if (_GameManager.PromotionIsAlreadyPlay())
        {
            QuickGameRace();
        }
        else
        {
            _GameManager.MainUIState = MainMenuUI.CoinTossUI;
            sceneMask.FadeOutToIn(() =>
            {
                coinTossPanel.SetActive(true);
                promotionPanel.SetActive(false);
            });
    
           
        }
    }

    /// <summary>
    /// Records SettingUI before the fade so that ButtonBackClick can undo this screen.
    /// </summary>
    void Setting()
    {
        _GameManager.MainUIState = MainMenuUI.SettingUI;
        sceneMask.FadeOutToIn(() =>
        {
            mainUIPanel.SetActive(false);
            settingPanel.SetActive(true);
            commonPanel.SetActive(true);
            buttonEquipment.SetActive(false);
        });
    }

    void Rate()
    {
        _advertisement.ShowRateApp();
    }

    /// <summary>
    /// Flips the "TEST" PlayerPrefs int between 0 and 1; a missing key counts as 0.
    /// </summary>
    void _testMode()
    {
        if (PlayerPrefs.GetInt("TEST", 0) == 0)
        {
            PlayerPrefs.SetInt("TEST", 1);
        }
        else
        {
            PlayerPrefs.SetInt("TEST", 0);
        }
    }

    void ShowEquipPanel()
    {
        _GameManager.MainUIState = MainMenuUI.EquipUI;
        sceneMask.FadeOutToIn(() =>
        {
            mainUIPanel.SetActive(false);
            commonPanel.SetActive(true);
            equipPanel.SetActive(true);
            buttonEquipment.SetActive(false);
        });
    }
    #region 快速比赛上的选择按钮
    /// <summary>
    /// These only store RoundCount; the match starts separately through buttonRace.
    /// </summary>
    void ButtonOneClick()
    {
        _GameManager.RoundCount = 1;
    }

    void ButtonThreeClick()
    {
        _GameManager.RoundCount = 3;
    }

    void ButtonFiveClick()
    {
        _GameManager.RoundCount = 5;
    }
    #endregion

    void QuickGameRace()
    {
        LoadGameScene();
    }

    /// <summary>
    /// Fades out to the scene named "MiddleScene" and hides the banner ad. Every match start in
    /// this controller comes through here.
    /// </summary>
    public void LoadGameScene()
    {
        sceneMask.FadeOut("MiddleScene");
        _advertisement.HideAdmobBar();
    }

    /// <summary>
    /// 购买游戏币
    /// </summary>
    public void BuyCoin()
    {
        _advertisement.ShowRewardedVideo();
    }



    /// <summary>
    /// The reward arrives as a string. If it parses as an int (for example "5000"), that amount is
    /// credited through RewardMoney; text that is not a number only logs an error. The label is
    /// refreshed in both cases.
    /// </summary>
    void GetMoney(string message)
    {
        int reward = 0;
        if (int.TryParse(message, out reward))
        {
            _GameManager.RewardMoney(reward);
        }
        else
        {
            Debug.LogError("广告传入信息有误！");
        }
        UpdateCoinLabel();
    }

    /// <summary>
    ///  更新游戏币的数量
    /// </summary>
    public void UpdateCoinLabel()
    {
        textMoney.text = _GameManager.Money.ToString();
    }

    #region OnDestroy
    void OnDestroy()
    {
        _advertisement.rewardedDelegate -= GetMoney;
    }
    #endregion
}
