/*
 * Runs one tennis match scene. Awake spawns both players for the chosen mode, either against the
 * computer or against a second local player, and can restore a saved promotion match; Start then
 * finds their controllers by tag. During play, HitScore, BallIsOut, ServerPlayerFouled and
 * AcesNumberAdd all feed into UpdateScore, which advances the point, game and set tallies, has the
 * audio manager call the score and refreshes the menu panels. ReserverBall places server and
 * receiver for the next point unless the state is GameOver. ContinueGame, when called, either
 * starts the next game with the serve switched or leaves the scene. The tallies and serve
 * statistics are shared fields that InitializeGame, RematchGame and Awake reset at different
 * scopes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SceneController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake with no other check, so Instance stays null until this component has
    /// woken, and the last SceneController to wake replaces any earlier one.
    /// </summary>
    private static SceneController _instance;
    public static SceneController Instance { get { return _instance; } }

    /// <summary>
    /// Gates ReserverBall: while this is GameOver no player is repositioned. GameOver is set after
    /// every finished game, not only at the end of the match.
    /// </summary>
    private GameState currentGameState;
    private PlayState currentPlayState;

    /// <summary>
    /// Points in the current game, kept as plain counts from 0 to winPoint, with winPoint + 1
    /// meaning advantage. UpdateScore pulls both back whenever they would both pass winPoint, so
    /// two scores above winPoint never persist.
    /// </summary>
    private int playerScore;
    private int computerScore;

    /// <summary>
    /// Filled in Start by tag lookup. _ComputerController stays null in TwoPlayer and
    /// _player2Controller stays null in the other modes, and RematchGame's null check depends on
    /// exactly this.
    /// </summary>
    private PlayerController _PlayerController;
    private ComputerController _ComputerController;
    private PlayerController _player2Controller;

    /// <summary>
    /// Flipped by UpdateScore after every point to alternate the serving court. During a tie-break,
    /// ReserverBall overrides it from serverCount.
    /// </summary>
    public bool isRightServer;
    private GameManager _gameManager;
    private AudioManager _audioManager;
    /// <summary>
    /// This class only ever assigns People or Computer here. In TwoPlayer, Computer stands for
    /// player two serving.
    /// </summary>
    [HideInInspector] public PlayerTag servePlayer;
    /// <summary>
    /// Incremented once per point in UpdateScore and cleared by GameOver. During a tie-break,
    /// ReserverBall reads it to pick server and court.
    /// </summary>
    private int serverCount;

    /// <summary>
    /// Total points won in the current game, counted separately from playerScore, which UpdateScore
    /// pulls back at deuce.
    /// </summary>
    [HideInInspector] public int playerScorePoint = 0;
    [HideInInspector] public int computerScorePoint = 0;
    /// <summary>
    /// Counts serves that had at least one fault. It is saved and restored with the promotion data,
    /// which is why it survives a resumed match.
    /// </summary>
    [HideInInspector] public float firstFouledCount = 0;
    [HideInInspector] public int acesCount = 0;

    /// <summary>
    /// By the way UpdateScore uses them, these count games won in the current set: each won game
    /// adds one, and they are compared against 6 and 7. ResetWinSetCount restarts them at
    /// GamesNumber rather than 0.
    /// </summary>
    [HideInInspector] public int playerWinSetCount = 0;
    [HideInInspector] public int computerWinSetCount = 0;

    /// <summary>
    /// Incremented when a set is decided (in QuickGame, when a game is won). pw1..pw5 take a copy
    /// of playerWinSetCount in the slot given by _MenuController.setCount, from 1 to 5.
    /// </summary>
    [HideInInspector] public int playerWinGameCount = 0;
    public int pw1 = 0, pw2 = 0, pw3 = 0, pw4 = 0, pw5 = 0;
    [HideInInspector] public int computerWinGameCount = 0;
    public int cw1 = 0, cw2 = 0, cw3 = 0, cw4 = 0, cw5 = 0;

    public GameObject manPlayerPrefab;
    public GameObject manComPrefab;

    public GameObject womanPlayerPrefab;
    public GameObject womanComPrefab;

    public GameObject gameUI;
    public GameObject tutorlizeUI;
    public GameObject prizePanel;

    public Texture[] bodyTexture_Man;
    public Texture[] headTexture_Man;
    public Texture[] headTexture_Woman;
    public Texture[] bodyTexture_Woman;
    public Texture[] hatTexture;
    public Texture[] shirtTexture_Man;
    public Texture[] shirtTexture_Woman;
    public Texture[] tennisRacketTexture;
    public Texture[] headBandTexture;

    #region----------SprinkleUI------------------------
    /// <summary>
    /// Recomputed on every point by UpdateScore: 3 in a normal game, 6 in a tie-break. A game is
    /// won by passing it by two, for example 4-2 normally or 8-6 in a tie-break.
    /// </summary>
    private int winPoint;
    /// <summary>
    /// Raised by one each time ReserverBall actually resets a point. InitializeGame sets it to 0
    /// just before calling ReserverBall, so a fresh game starts counting at 1.
    /// </summary>
    [HideInInspector] public float firstServeCount = 1;          //发球一共需要次数
    [HideInInspector] public MenuController _MenuController;
    /// <summary>
    /// Serve attempts left on the current point. It counts 2, then 1, then 0, and
    /// ServerPlayerFouled refills it to 2 after a double fault.
    /// </summary>
    public int serverFouledCount = 2;                                      //发球失误次数
    /// <summary>
    /// Only used in QuickGame, where ContinueGame accepts 1, 3 or 5 and ends the match once one
    /// side has won more than half of them.
    /// </summary>
    private int roundCount = 1;                                             //比赛场数
    /// <summary>
    /// Stops firstFouledCount from counting the same serve twice. ServerPlayerFouled clears it, and
    /// each ReserverBall sets it again.
    /// </summary>
    private bool recordServe = true;                                        //是否记录发球失误次数 
    private bool resumedServe;                                              //恢复的比赛：开局时交还保存的发球方和发球区
    public int com_serve_total = 0;                         //电脑发球总数
    public int com_serve_fault = 0;                           //电脑发球失误次数
    public int pone_serve_total = 0;                        //玩家发球总数
    public int pone_serve_fault = 0;                          //玩家发球失误数
    public int ptwo_serve_total = 0;                        //玩家2发球总数
    public int ptwo_serve_fault = 0;                          //玩家2发球失误次数



    /// <summary>
    /// Resets the state of one game (points, serve statistics and faults) but keeps the game and
    /// set counts, so the match carries on. It then pushes those counts to the menu panel.
    /// ContinueGame calls it before ReserverBall.
    /// </summary>
    private void InitializeGame()
    {
        isRightServer = true;
        playerScore = 0;
        playerScorePoint = 0;
        computerScore = 0;
        computerScorePoint = 0;

        currentPlayState = PlayState.RoundPlaying;   //球局开始

        recordServe = true;
        firstServeCount = 0;
        firstFouledCount = 0;
        acesCount = 0;
        com_serve_total = 0;
        com_serve_fault = 0;
        pone_serve_total = 0;
        pone_serve_fault = 0;
        ptwo_serve_total = 0;
        ptwo_serve_fault = 0;

        _MenuController.InitPanelInfo(playerWinSetCount, computerWinSetCount, playerWinGameCount, computerWinGameCount);
    }
    #endregion
    /// <summary>
    /// The players are instantiated here rather than in Start, so that they and their tags already
    /// exist when Start searches for them. After that, the restore block can override the server
    /// that InitializePlayer picked.
    /// </summary>
    void Awake()
    {
        _instance = this;
        _gameManager = GameManager.Instance;

        _audioManager = BaseSingleton<AudioManager>.Instance;
        _audioManager.PeriodIsTB = false;

        currentGameState = GameState.OpeningAnimation;//开场动画

        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.QuickGame:

                if (_gameManager.CurrentPlayerIsMan)
                {
                    currentPlayer = Instantiate(manPlayerPrefab);
                    currentComputer = Instantiate(manComPrefab);
                }
                else
                {
                    currentPlayer = Instantiate(womanPlayerPrefab);
                    currentComputer = Instantiate(womanComPrefab);
                }

                // A missing FirstInGame key reads as 0, so the tutorial runs until some other code
                // stores a non-zero value. The tutorial path skips InitializePlayer entirely.
                if (PlayerPrefs.GetInt("FirstInGame", 0) == 0)
                {
                    InitializeTutorial();
                    currentGameState = GameState.GameTutorial;
                }
                else
                {
                    tutorlizeUI.SetActive(false);
                    InitializePlayer();
                }

                break;
            // Both players come from the human prefab. The second one is given the People2 tag
            // value and the "Player2" object tag, so Start's "Player" and "Player2" lookups can
            // tell them apart.
            case PlayerMode.TwoPlayer:
                if (_gameManager.CurrentPlayerIsMan)
                {
                    currentPlayer = Instantiate(manPlayerPrefab);
                    currentComputer = Instantiate(manPlayerPrefab);
                }
                else
                {
                    currentPlayer = Instantiate(womanPlayerPrefab);
                    currentComputer = Instantiate(womanPlayerPrefab);
                }

                currentComputer.GetComponent<PlayerController>().currentPlayerTag = PlayerTag.People2;
                currentComputer.tag = "Player2";
                tutorlizeUI.SetActive(false);
                InitializePlayer();
                break;
        }


        // serverSide is the saved serve court, where 0 means the right court.
        if (_gameManager.MainUIState == MainMenuUI.PromotionUI && _gameManager.PromotionIsAlreadyPlay())
        {
            // GetPromotionData overwrites the tallies, per-set copies, court side and fault count
            // through its ref parameters.
            int serverSide = 0;
            _gameManager.GetPromotionData(ref playerWinGameCount, ref playerWinSetCount, ref playerScore, ref pw1, ref pw2, ref pw3, ref pw4, ref pw5, ref computerWinGameCount, ref computerWinSetCount, ref computerScore, ref cw1, ref cw2, ref cw3, ref cw4, ref cw5, ref serverSide, ref firstFouledCount);

            // The tie-break flag is stored per field under the field's name plus "ISTB". A stored
            // 1 means the saved game was in a tie-break, so winPoint becomes 6 from the first
            // point.
            _audioManager.PeriodIsTB = PlayerPrefs.GetInt(_gameManager.SelectedField.ToString() + "ISTB", 0) == 1 ? true : false;

            isRightServer = serverSide == 0 ? true : false;
            // InitializePlayer picked the server before the save was read; StartGame sets both sides up.
            servePlayer = _gameManager.CurrentIsPlayerOneServer ? PlayerTag.People : PlayerTag.Computer;
            _MenuController.SwitchServeImage(servePlayer);
            // StartGame consumes this flag exactly once, calling ReserverBall so that the restored
            // server and court take effect.
            resumedServe = true;
        }
        else
        {
            // A fresh match: these lines reset the same values as InitializeGame except the serve
            // totals, which Start clears, and they don't touch the panel, which Start fills.
            isRightServer = true;
            playerScore = 0;
            playerScorePoint = 0;
            computerScore = 0;
            computerScorePoint = 0;

            currentPlayState = PlayState.RoundPlaying;   //球局开始

            recordServe = true;
            firstServeCount = 0;
            firstFouledCount = 0;
            acesCount = 0;
        }
    }

    /// <summary>
    /// The tutorial always has the player serving, and it fixes the same court positions used by
    /// InitializePlayer.
    /// </summary>
    private void InitializeTutorial()
    {
        servePlayer = PlayerTag.People; //玩家发球

        // The player starts in the serving state and the computer waits. ComputerController is
        // fetched here, which the tutorial's modes provide because the opponent comes from a
        // computer prefab.
        currentPlayer.GetComponent<PlayerController>().currentState = PlayerState.Bounce;
        currentComputer.GetComponent<ComputerController>().currentState = PlayerState.Waiting;

        currentPlayer.transform.position = new Vector3(1.36f, 0, -12.54f);
        currentComputer.transform.position = new Vector3(-0.96f, 0, 11.82f);

        tutorlizeUI.SetActive(true);
        gameUI.SetActive(false);
        // The menu controller is fetched here because this path never reaches InitializePlayer,
        // and Awake's restore block and Start both use _MenuController afterwards.
        _MenuController = this.gameObject.GetComponent<MenuController>();

        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.TwoPlayer:
                // Sets every game count to GamesNumber, the same start that InitializePlayer uses
                // for Promotion.
                playerWinSetCount = _gameManager.GamesNumber;
                pw1 = _gameManager.GamesNumber;
                pw2 = _gameManager.GamesNumber;
                pw3 = _gameManager.GamesNumber;
                pw4 = _gameManager.GamesNumber;
                pw5 = _gameManager.GamesNumber;

                computerWinSetCount = _gameManager.GamesNumber;
                cw1 = _gameManager.GamesNumber;
                cw2 = _gameManager.GamesNumber;
                cw3 = _gameManager.GamesNumber;
                cw4 = _gameManager.GamesNumber;
                cw5 = _gameManager.GamesNumber;
                break;
        }
    }

    /// <summary>
    /// Chooses the first server and starting game counts for each mode, then places both players at
    /// fixed spots and shows the serve icon. In Promotion the server follows
    /// GameManager.CurrentIsPlayerOneServer. QuickGame and TwoPlayer always start with player one
    /// serving, and QuickGame starts its game counts from 0 rather than GamesNumber.
    /// </summary>
    public void InitializePlayer()
    {
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
                playerWinSetCount = _gameManager.GamesNumber;
                pw1 = _gameManager.GamesNumber;
                pw2 = _gameManager.GamesNumber;
                pw3 = _gameManager.GamesNumber;
                pw4 = _gameManager.GamesNumber;
                pw5 = _gameManager.GamesNumber;

                computerWinSetCount = _gameManager.GamesNumber;
                cw1 = _gameManager.GamesNumber;
                cw2 = _gameManager.GamesNumber;
                cw3 = _gameManager.GamesNumber;
                cw4 = _gameManager.GamesNumber;
                cw5 = _gameManager.GamesNumber;

                if (_gameManager.CurrentIsPlayerOneServer == true)
                {
                    servePlayer = PlayerTag.People; //玩家发球

                    currentPlayer.GetComponent<PlayerController>().currentState = PlayerState.Bounce;
                    currentComputer.GetComponent<ComputerController>().currentState = PlayerState.Waiting;

                }
                else
                {
                    currentPlayer.GetComponent<PlayerController>().currentState = PlayerState.Waiting;
                    currentComputer.GetComponent<ComputerController>().currentState = PlayerState.Bounce;
                    servePlayer = PlayerTag.Computer; //电脑发球
                }
                break;
            case PlayerMode.QuickGame:
                roundCount = _gameManager.RoundCount;
                servePlayer = PlayerTag.People; //玩家发球
                playerWinSetCount = 0;
                computerWinSetCount = 0;
                break;
            case PlayerMode.TwoPlayer:
                currentComputer.GetComponent<PlayerController>().currentState = PlayerState.Waiting;
                roundCount = _gameManager.RoundCount;
                servePlayer = PlayerTag.People; //玩家发球
                playerWinSetCount = _gameManager.GamesNumber;
                computerWinSetCount = _gameManager.GamesNumber;
                break;
        }

        // Same spawn spots as InitializeTutorial. The real serve positions come later from
        // ResetServer and ResetWaitPosition in ReserverBall.
        currentPlayer.transform.position = new Vector3(1.36f, 0, -12.54f);
        currentComputer.transform.position = new Vector3(-0.96f, 0, 11.82f);

        _MenuController = this.gameObject.GetComponent<MenuController>();
        _MenuController.SwitchServeImage(servePlayer);
    }

    void Start()
    {
        // Finds the first object tagged "Player". That works in TwoPlayer only because Awake
        // re-tagged the second human as "Player2".
        _PlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.QuickGame:
                _ComputerController = GameObject.FindGameObjectWithTag("Computer").GetComponent<ComputerController>();
                break;
            case PlayerMode.TwoPlayer:
                _player2Controller = GameObject.FindGameObjectWithTag("Player2").GetComponent<PlayerController>();
                break;
        }

        currentPlayState = PlayState.RoundPlaying;   //球局开始

        // Fills the panel with the counts that Awake either restored or initialised.
        _MenuController.InitPanelInfo(playerWinSetCount, computerWinSetCount, playerWinGameCount, computerWinGameCount);
        _MenuController.UpdateScorePanel(playerScore, computerScore);

        // Narrower screens get a wider view. For example, 1024x768 gives 1.333 and 3:2 gives 1.5,
        // both inside the range, while 16:9 gives 1.778 and keeps the scene's own field of view.
        if (Screen.width * 1f / Screen.height <= 1.5f && Screen.width * 1f / Screen.height >= 1.3f)
        {
            Camera.main.fieldOfView = 50f;
        }

        // Serve statistics always start at zero for the scene, including a resumed promotion,
        // since the save does not restore them.
        com_serve_total = 0;
        com_serve_fault = 0;
        pone_serve_total = 0;
        pone_serve_fault = 0;
        ptwo_serve_total = 0;
        ptwo_serve_fault = 0;
    }

    /// <summary>
    /// Returns false when the match is decided and the scene is left or a result panel is shown.
    /// Returns true once the next game has been set up.
    /// </summary>
    public bool ContinueGame()
    {
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.TwoPlayer:
                // The sets needed to win are half of SetsNumber + 1, truncated: 3 gives 2 and 5
                // gives 3. Either side reaching that number ends the match.
                if (playerWinGameCount == (int)((_gameManager.SetsNumber + 1) * 0.5f)
                    || computerWinGameCount == (int)((_gameManager.SetsNumber + 1) * 0.5f))
                {
                    if (_gameManager.CurrentPlayerMode == PlayerMode.Promotion)
                    {
                        _gameManager.MainUIState = MainMenuUI.PromotionUI;
                        if (playerWinGameCount == (int)((_gameManager.SetsNumber + 1) * 0.5f))
                        {
                            // A won promotion match raises the level. Past level 3, the prize
                            // panel replaces the win panel, the field's promotion is reset and the
                            // menu state returns to MainUI.
                            _gameManager.PromotionLevel = _gameManager.PromotionLevel + 1;

                            if (_gameManager.PromotionLevel > 3)
                            {
                                prizePanel.SetActive(true);
                                MenuController.Instance.winPanel.gameObject.SetActive(false);
                                _gameManager.ResetPromotion(_gameManager.SelectedField);
                                _gameManager.MainUIState = MainMenuUI.MainUI;
                                return false;
                            }

                            // The menu scene is requested first, and then the promotion UI is
                            // asked for through MainMenuController.Instance.
                            BackToMainMenu();
                            MainMenuController.Instance.ShowSpecialUI(MainMenuUI.PromotionUI);
                            return false;
                        }
                        else
                        {
                            // When the computer reaches the winning count, this shows the prize
                            // panel, hides the win panel, and stays in the scene.
                            prizePanel.SetActive(true);
                            MenuController.Instance.winPanel.gameObject.SetActive(false);
                            return false;
                        }
                    }
                    else
                    {
                        _gameManager.MainUIState = MainMenuUI.MainUI;
                        BackToMainMenu();
                        return false;
                    }

                }
                else
                {
                    // The serve alternates every game. InitializeGame then clears the game state,
                    // and ReserverBall places the new server.
                    switch (servePlayer)
                    {
                        case PlayerTag.Computer:
                            servePlayer = PlayerTag.People;
                            break;
                        case PlayerTag.People:
                            servePlayer = PlayerTag.Computer;
                            break;
                    }

                    currentGameState = GameState.IsGaming;
                    InitializeGame();
                    ReserverBall(false, -1);
                }
                break;
            case PlayerMode.QuickGame:
                // A one-game match always ends here whatever the result, paying 2500 only if the
                // player took the game.
                if (roundCount == 1)
                {
                    if (playerWinGameCount == 1)
                    {
                        _gameManager.Money += 2500;
                    }

                    BackToMainMenu();

                    return false;
                }
                else if (roundCount == 3)
                {
                    // Best of three: first to 2, and a player win pays 7500. Best of five below
                    // works the same way with 3 and 12500.
                    if (playerWinGameCount == 2 || computerWinGameCount == 2)
                    {
                        if (playerWinGameCount == 2)
                        {
                            _gameManager.Money += 7500;
                        }

                        BackToMainMenu();

                        return false;
                    }
                    else
                    {
                        switch (servePlayer)
                        {
                            case PlayerTag.Computer:
                                servePlayer = PlayerTag.People;
                                break;
                            case PlayerTag.People:
                                servePlayer = PlayerTag.Computer;
                                break;
                        }

                        currentGameState = GameState.IsGaming;
                        InitializeGame();
                        ReserverBall(false, -1);
                    }
                }
                else if (roundCount == 5)
                {
                    if (playerWinGameCount == 3 || computerWinGameCount == 3)
                    {
                        if (playerWinGameCount == 3)
                        {
                            _gameManager.Money += 12500;
                        }

                        BackToMainMenu();

                        return false;
                    }
                    else
                    {
                        switch (servePlayer)
                        {
                            case PlayerTag.Computer:
                                servePlayer = PlayerTag.People;
                                break;
                            case PlayerTag.People:
                                servePlayer = PlayerTag.Computer;
                                break;
                        }

                        currentGameState = GameState.IsGaming;
                        InitializeGame();
                        ReserverBall(false, -1);
                    }
                }
                else
                {
                    // Any other round count only logs the error, skips starting a game, and still
                    // reaches the return of true below.
                    Debug.LogError("SceneController->ContinueGame->round错误！");
                }



                break;
        }

        _MenuController.SwitchServeImage(servePlayer);

        return true;
    }

    /// <summary>
    /// This resets the match to 0-0 with the player serving from the right. The opponent's fastest
    /// serve is cleared on _ComputerController, or on player two in TwoPlayer, which has none.
    /// </summary>
    public void RematchGame()
    {
        playerWinGameCount = 0;
        computerWinGameCount = 0;
        playerWinSetCount = 0;
        computerWinSetCount = 0;
        playerScore = 0;
        computerScore = 0;
        playerScorePoint = 0;
        computerScorePoint = 0;

        // The null check picks the opponent: in TwoPlayer _ComputerController was never found, so
        // player two is reset instead.
        _PlayerController.maxServeSpeed = 0;
        if (_ComputerController != null)
        {
            _ComputerController.maxServeSpeed = 0;
        }
        else
        {
            _player2Controller.maxServeSpeed = 0;
        }
        /*-------球局开始-------*/
        currentPlayState = PlayState.RoundPlaying;   //球局开始

        recordServe = true;
        firstServeCount = 0;
        firstFouledCount = 0;
        acesCount = 0;
        com_serve_total = 0;
        com_serve_fault = 0;
        pone_serve_total = 0;
        pone_serve_fault = 0;
        ptwo_serve_total = 0;
        ptwo_serve_fault = 0;


        // Must be set before ReserverBall, which does nothing but update the serve icon while the
        // state is GameOver.
        currentGameState = GameState.IsGaming;  
        isRightServer = true;

        //玩家发球
        servePlayer = PlayerTag.People;
        ReserverBall(false, -1);
    }

    public void BackToMainMenu()
    {
        // Unlike SaveQuit, this does not restore Time.timeScale before loading.
        if (_gameManager.LanguageIsChinese)
            SceneManager.LoadScene("MainMenuScene_C");
        else
            SceneManager.LoadScene("MainMenuScene");
    }

    #region--------------------------------------------------------
    #region       控制游戏生命周期
    public GameState CurrentGameState { get { return currentGameState; } }

    public PlayState CurrentPlayState { get { return currentPlayState; } }

    public void ServerPlayerFouled()  //发球Fault,还原发球
    {
        Debug.Log("发球失误");

        // Counts a faulted serve once. Because ReserverBall at the end sets recordServe again, the
        // next fault counts again.
        if (recordServe == true)
        {
            firstFouledCount++;
            recordServe = false;
        }

        // From 2, the first fault leaves 1 and plays Fault. The second leaves 0 and plays
        // DoubleFault.
        serverFouledCount--;

        if (serverFouledCount == 1)
        {
            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Fault, 1);
        }
        else
        {
            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.DoubleFault, 1);
        }

        // A double fault refills the attempts and gives the point to the receiver. If that point
        // ends the game, UpdateScore sets GameOver, and the ReserverBall below then only updates
        // the serve icon.
        if (serverFouledCount == 0)
        {
            Debug.Log("还原发球失误次数阈值");
            serverFouledCount = 2;
            switch (servePlayer)
            {
                case PlayerTag.Computer:
                    UpdateScore(PlayerTag.People, false);
                    break;
                case PlayerTag.People:
                    UpdateScore(PlayerTag.Computer, false);
                    break;
            }
        }

        ReserverBall(true, serverFouledCount);
    }

    public GameObject AceDisplay;
    public void AcesNumberAdd() //Ace
    {
        // The ace banner is hidden after 0.5 seconds of scaled time, so a pause during that time
        // keeps it showing.
        AceDisplay.SetActive(true);
        Invoke("HideAce", 0.5f);
        acesCount++;
        // An ace is scored as a normal point for the current server, with isOut false.
        UpdateScore(servePlayer, false);
    }

    public void HideAce()
    {
        AceDisplay.SetActive(false);
    }

    public int GetAcesCount(PlayerTag tag)
    {
        // acesCount is one shared counter for the current game, so only the side now serving is
        // credited; the other side gets 0.
        if (tag == servePlayer)
        {
            return acesCount;
        }
        return 0;
    }

    public string GetFirstServe(PlayerTag tag)
    {
        string result = "0%";
        switch (tag)
        {
            case PlayerTag.People:
                Debug.Log(1);
                //首发成功率 = (发球局数-首发次数)/发球局数 
                if (pone_serve_total == 0)
                {
                    return "0%";
                }
                else
                {
                    // Rate of serves without a fault. For example, 8 serves with 2 faults gives
                    // 0.75, returned as "75.00%". A perfect rate returns "100%" with no decimals,
                    // and no serves returns "0%" to avoid dividing by zero.
                    float rate = (pone_serve_total - pone_serve_fault) * 1.0f / pone_serve_total;
                    Debug.LogWarning(pone_serve_total + "  " + pone_serve_fault + "    " + rate);
                    if (rate == 1)
                    {
                        Debug.Log(2);
                        return "100%";
                    }
                    else
                    {
                        Debug.Log(3);
                        return (rate * 100).ToString("f2") + "%";
                    }
                }
            // Player two's figure comes from its own pair of counters, computed the same way as
            // player one's.
            case PlayerTag.People2:
                if (ptwo_serve_total == 0)
                {
                    return "0%";
                }
                else
                {
                    float rate = (ptwo_serve_total - ptwo_serve_fault) * 1.0f / ptwo_serve_total;
                    Debug.LogWarning(ptwo_serve_total + "  " + ptwo_serve_fault + "    " + rate);
                    if (rate == 1)
                    {
                        return "100%";
                    }
                    else
                    {
                        return (rate * 100).ToString("f2") + "%";
                    }

                }

            // The computer's figure uses the com_ counters with the same formula.
            case PlayerTag.Computer:
                if (com_serve_total == 0)
                {
                    return "0%";
                }
                else
                {
                    float rate = (com_serve_total - com_serve_fault) * 1.0f / com_serve_total;
                    Debug.LogWarning(com_serve_total + "  " + com_serve_fault + "    " + rate);
                    if (rate == 1)
                    {
                        return "100%";
                    }
                    else
                    {
                        return (rate * 100).ToString("f2") + "%";
                    }
                }




        }

        // Reached only for tags without a case above, which get "0%".
        return result;
    }

    //准备得分函数
    public void HitScore(PlayerTag curPlayer)
    {
        // The hitter named here wins the point. No out call is added to the referee audio.
        UpdateScore(curPlayer, false);
    }

    //有人出界，某人得分
    public void BallIsOut(PlayerTag curPlayer)
    {
        // The tag names the player who hit the ball out, so the opponent scores with an out call.
        // An out by People2 gives the point to People, which UpdateScore treats as player one.
        switch (curPlayer)
        {
            case PlayerTag.People:
                UpdateScore(PlayerTag.Computer, true);
                break;
            case PlayerTag.Computer:
                UpdateScore(PlayerTag.People, true);
                break;
            case PlayerTag.People2:
                UpdateScore(PlayerTag.People, true);
                break;
        }
    }

    //开始播放开场动画
    public void StartGameAnimation()
    {
        currentGameState = GameState.OpeningAnimation;
    }

    //开始正式游戏
    public void StartGame()
    {
        currentGameState = GameState.IsGaming;
        // Used once, after a restored promotion, so that the saved server and court are applied
        // when play starts.
        if (resumedServe)
        {
            resumedServe = false;
            ReserverBall(false, -1);
        }
        _MenuController.ShowPromotionSet(playerWinGameCount, computerWinGameCount);

        // At 0-0 in a tie-break, the tie-break banner is shown.
        if (playerScore == 0 && computerScore == 0 && _audioManager.PeriodIsTB == true)
        {
            _MenuController.ShowTieBreak();
        }

        if (_gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer)
        {
            CameraController.Instance.resetCameraPos();
        }

    }

    /// <summary>
    /// Same state as GameOver, but serverCount keeps its value, so the tie-break serve rotation is
    /// not restarted.
    /// </summary>
    public void SetDelayState()
    {
        currentGameState = GameState.GameOver;
    }

    //游戏暂停
    public void PauseGame()
    {
        currentGameState = GameState.Pause;
        // Freezes scaled time, including pending Invoke calls such as HideAce, until ResumeGame or
        // SaveQuit sets it back to 1.
        Time.timeScale = 0;
    }

    //继续游戏
    public void ResumeGame()
    {
        currentGameState = GameState.IsGaming;
        Time.timeScale = 1;
    }

    //游戏结束，禁止双方运动                     
    public void GameOver()
    {
        currentGameState = GameState.GameOver;
        // Clearing serverCount makes the tie-break rotation in ReserverBall start at step 0, with
        // player one serving from the right.
        serverCount = 0;
    }

    /// <summary>
    /// Created in Awake. In TwoPlayer, currentComputer holds the second human player rather than a
    /// computer opponent.
    /// </summary>
    private GameObject currentPlayer;
    private GameObject currentComputer;


    //重新发球，servePlayer表示每局的服务方，isRightServer表示该局是右区服务还left区服务
    public void ReserverBall(bool isServerFouled, int serverFouledCount)
    {
        // After a won game nothing is reset here. Only the serve icon at the end is updated, until
        // some other code changes the state.
        if (currentGameState != GameState.GameOver)
        {
            firstServeCount++;//发球总局数量计数

            recordServe = true; //是否记录发球失误次数

            currentPlayState = PlayState.RoundPlaying;   //开始新一轮对局

            switch (_gameManager.CurrentPlayerMode)
            {
                case PlayerMode.Promotion:
                case PlayerMode.TwoPlayer:
                    #region---------抢七规则-----------
                    // Tie-break serving at 6-6 games. UpdateScore raises serverCount once per
                    // point, so the steps run 0 (player, right), 1 (opponent, left), 2 (opponent,
                    // right), 3 (player, left), 4 (player, right, back to 0). The next point is
                    // step 1 again, which gives the serve order P, C, C, P, P, C, C…
                    if (_gameManager.TieBreakIsOn == true && playerWinSetCount == 6 && computerWinSetCount == 6)
                    {
                        if (serverCount == 0)
                        {
                            servePlayer = PlayerTag.People;
                            isRightServer = true;
                        }
                        else if (serverCount == 1)
                        {
                            isRightServer = false;
                            servePlayer = PlayerTag.Computer;
                        }
                        else if (serverCount == 2)
                        {
                            isRightServer = true;
                            servePlayer = PlayerTag.Computer;
                        }
                        else if (serverCount == 3)
                        {
                            isRightServer = false;
                            servePlayer = PlayerTag.People;
                        }
                        else if (serverCount == 4)
                        {
                            isRightServer = true;
                            servePlayer = PlayerTag.People;
                            serverCount = 0;
                        }
                    }

                    #endregion
                    break;
                case PlayerMode.QuickGame:

                    break;
            }


            // The server goes to the serve position on the chosen court and the other side waits
            // on the matching court. In TwoPlayer the opponent role is player two's
            // PlayerController.
            switch (servePlayer)
            {
                //用户发球
                case PlayerTag.People:
                    _PlayerController.ResetServer(isRightServer);

                    switch (_gameManager.CurrentPlayerMode)
                    {
                        case PlayerMode.Promotion:
                        case PlayerMode.QuickGame:
                            _ComputerController.ResetWaitPosition(isRightServer);
                            break;
                        case PlayerMode.TwoPlayer:
                            _player2Controller.ResetWaitPosition(isRightServer);
                            break;
                    }

                    break;
                //电脑发球
                case PlayerTag.Computer:
                    _PlayerController.ResetWaitPosition(isRightServer);

                    switch (_gameManager.CurrentPlayerMode)
                    {
                        case PlayerMode.Promotion:
                        case PlayerMode.QuickGame:
                            _ComputerController.ResetServer(isRightServer);
                            break;
                        case PlayerMode.TwoPlayer:
                            _player2Controller.ResetServer(isRightServer);
                            break;
                    }
                    break;
            }
        }

        // Runs even in GameOver, so the serve icon always matches servePlayer.
        _MenuController.SwitchServeImage(servePlayer);
    }

    //服务方得分局的时候，更新比分，换区发球
    private void UpdateScore(PlayerTag tag, bool isOut)
    {
        // The court flips on every point, so deuce and advantage points alternate sides as well.
        isRightServer = !isRightServer;

        serverCount++;

        if (_audioManager.PeriodIsTB == true)
        {
            winPoint = 6;
        }
        else
        {
            winPoint = 3;
        }


        currentPlayState = PlayState.RoundEnd;        // 一局结束

        // People adds a point to player one. Computer and People2 share the second branch, so
        // player two's points go into computerScore.
        switch (tag)
        {
            case PlayerTag.People:
                playerScore++;
                playerScorePoint++;        // 球员得分回合

                // Pulls both scores back to deuce after the opponent loses its advantage. For
                // example, at 3-4 the player scores for 4-4; the computer drops to 3, then the
                // player also drops to 3, giving 3-3.
                if (computerScore > winPoint)
                {
                    computerScore--;

                    if (playerScore > winPoint)
                    {
                        playerScore--;
                    }
                }

                // Above winPoint is either a game win, such as 4-2 (against fewer than winPoint)
                // or 5-3 after advantage, which both get applause, or else advantage at 4-3, which
                // is called for server or receiver.
                if (playerScore > winPoint)
                {
                    if (playerScore > winPoint && computerScore < winPoint)
                    {

                        _audioManager.PlayAudienceAudio(E_AudioClip_Audience.Lause, 1);
                    }
                    else if (playerScore > winPoint + 1)
                    {
                        _audioManager.PlayAudienceAudio(E_AudioClip_Audience.Lause, 1);
                    }
                    else
                    {
                        if (servePlayer == PlayerTag.People)
                        {
                            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Advantage, E_AudioClip_Referee.Server, 1);
                        }
                        else
                        {
                            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Advantage, E_AudioClip_Referee.Receiver, 1);
                        }
                    }

                }
                else if (playerScore == winPoint && computerScore == winPoint)
                {
                    _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Deuce, E_AudioClip_Referee.None, 1);
                }
                else
                {
                    // Ordinary scores are called by casting the two point counts into referee
                    // clips, always in player-then-opponent order. Level scores use All, and an
                    // out call is played first when isOut is set.
                    if (isOut == true)
                    {
                        if (playerScore == computerScore)
                        {
                            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Out2, (E_AudioClip_Referee)playerScore, E_AudioClip_Referee.All, 1);

                        }
                        else
                        {
                            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Out2, (E_AudioClip_Referee)playerScore, (E_AudioClip_Referee)computerScore, 1);
                        }
                    }
                    else
                    {
                        if (playerScore == computerScore)
                        {
                            _audioManager.PlayRefereeAudio((E_AudioClip_Referee)playerScore, E_AudioClip_Referee.All, 1);
                        }
                        else
                        {
                            _audioManager.PlayRefereeAudio((E_AudioClip_Referee)playerScore, (E_AudioClip_Referee)computerScore, 1);
                        }
                    }
                }

                // The scorer plays its win animation while the loser is sent back to wait for the
                // next serve.
                _PlayerController.PlayWinAnimation();//得分动画
                switch (_gameManager.CurrentPlayerMode)
                {
                    case PlayerMode.Promotion:
                    case PlayerMode.QuickGame:
                        _ComputerController.ResetWaitServer();
                        break;
                    case PlayerMode.TwoPlayer:
                        _player2Controller.ResetWaitServer();
                        break;
                }
                BaseSingleton<AudioManager>.Instance.PlayAudienceAudio(E_AudioClip_Audience.Lause, 1);
                break;
            case PlayerTag.Computer:
            case PlayerTag.People2:
                computerScore++;
                computerScorePoint++;    // Computer得分回合

                // Mirror of the player branch. For example, at 4-3 the opponent scores for 4-4;
                // the player drops to 3, then the opponent drops to 3, giving deuce.
                if (playerScore > winPoint)
                {
                    playerScore--;
                    if (computerScore > winPoint)
                    {
                        computerScore--;
                    }
                }

                if (computerScore > winPoint)
                {
                    if (playerScore < winPoint && computerScore > winPoint)
                    {
                        _audioManager.PlayAudienceAudio(E_AudioClip_Audience.Surprise, 1);
                    }
                    else if (computerScore > winPoint + 1)
                    {
                        _audioManager.PlayAudienceAudio(E_AudioClip_Audience.Surprise, 1);
                    }
                    else
                    {
                        if (servePlayer == PlayerTag.Computer || servePlayer == PlayerTag.People2)
                        {
                            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Advantage, E_AudioClip_Referee.Server, 1);
                        }
                        else
                        {
                            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Advantage, E_AudioClip_Referee.Receiver, 1);
                        }
                    }
                }
                else if (playerScore == winPoint && computerScore == winPoint)
                {
                    _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Deuce, E_AudioClip_Referee.None, 1);
                }
                else
                {
                    if (isOut == true)
                    {
                        if (playerScore == computerScore)
                        {
                            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Out2, (E_AudioClip_Referee)playerScore, E_AudioClip_Referee.All, 1);

                        }
                        else
                        {
                            _audioManager.PlayRefereeAudio(E_AudioClip_Referee.Out2, (E_AudioClip_Referee)playerScore, (E_AudioClip_Referee)computerScore, 1);
                        }
                    }
                    else
                    {
                        if (playerScore == computerScore)
                        {
                            _audioManager.PlayRefereeAudio((E_AudioClip_Referee)playerScore, E_AudioClip_Referee.All, 1);
                        }
                        else
                        {
                            _audioManager.PlayRefereeAudio((E_AudioClip_Referee)playerScore, (E_AudioClip_Referee)computerScore, 1);
                        }
                    }

                }

                switch (_gameManager.CurrentPlayerMode)
                {
                    case PlayerMode.Promotion:
                    case PlayerMode.QuickGame:
                        _ComputerController.PlayWinAnimation();//得分动画
                        break;
                    case PlayerMode.TwoPlayer:
                        _player2Controller.PlayWinAnimation();//得分动画
                        break;
                }

                _PlayerController.ResetWaitServer();
                _audioManager.PlayAudienceAudio(E_AudioClip_Audience.Surprise, 1);
                break;
        }


        #region---------UI显示---------
        // Break points are not recorded in a tie-break in Promotion or TwoPlayer, because both
        // players serve within it.
        if ((_gameManager.CurrentPlayerMode == PlayerMode.Promotion || _gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer) && _audioManager.PeriodIsTB == true)
        {

        }
        else
        {
            // A break point exists when the receiver is one point from taking the game. The four
            // branches cover the receiver scoring to reach that position and the server losing a
            // point into it. Player 2 scores as People2 but serves as Computer, so the sides are
            // compared as player one or not.
            if ((tag == PlayerTag.People) != (servePlayer == PlayerTag.People))
            {
                if (tag == PlayerTag.Computer || tag == PlayerTag.People2)
                {
                    // For example, with the player serving at 2-2 and the opponent winning a
                    // point, 2-3 puts the receiver at winPoint against fewer points, so a break
                    // point is recorded against the server.
                    if ((computerScore == winPoint && playerScore < winPoint) || (computerScore > winPoint && playerScore == winPoint))
                    {
                        _MenuController.RecordBreakPoint(servePlayer);
                    }
                }
                else
                {
                    if ((playerScore == winPoint && computerScore < winPoint) || (playerScore > winPoint && computerScore == winPoint))
                    {
                        _MenuController.RecordBreakPoint(servePlayer);
                    }
                }
            }
            else
            {
                if (tag == PlayerTag.Computer || tag == PlayerTag.People2)
                {
                    if ((playerScore == winPoint && computerScore < winPoint) || (playerScore > winPoint && computerScore == winPoint))
                    {
                        _MenuController.RecordBreakPoint(servePlayer);
                    }
                }
                else
                {
                    if ((computerScore == winPoint && playerScore < winPoint) || (computerScore > winPoint && playerScore == winPoint))
                    {
                        _MenuController.RecordBreakPoint(servePlayer);
                    }
                }
            }
        }

        #endregion

        // Game to player one. For example, 4-2 passes the first test, and 5-3 after an advantage
        // passes the second. Breaking the computer's serve also records a converted break point.
        if ((playerScore > winPoint && computerScore < winPoint) || playerScore > winPoint + 1)
        {
            if (servePlayer == PlayerTag.Computer)
            {
                _MenuController.RecordConvertedBreakPoint(servePlayer);
            }

            playerWinSetCount++;
            // The game count is copied into the slot of the current set. A setCount outside 1 to 5
            // stores nothing.
            switch (_MenuController.setCount)
            {
                case 1:
                    pw1 = playerWinSetCount;
                    break;
                case 2:
                    pw2 = playerWinSetCount;
                    break;
                case 3:
                    pw3 = playerWinSetCount;
                    break;
                case 4:
                    pw4 = playerWinSetCount;
                    break;
                case 5:
                    pw5 = playerWinSetCount;
                    break;
            }

            // Every won game ends play with GameOver, which also clears serverCount for the next
            // tie-break rotation.
            GameOver();
            _PlayerController.PlayWinAnimation();//得分动画

            switch (_gameManager.CurrentPlayerMode)
            {
                case PlayerMode.Promotion:
                case PlayerMode.TwoPlayer:
                    // With tie-break on, a set ends at 7 games to at most 5 or 6 games to at most
                    // 4. At 6-6 the tie-break flag is raised, and after it any count of 7 or more
                    // takes the set and clears the flag. Without tie-break, reaching 6 alone takes
                    // the set.
                    if (_gameManager.TieBreakIsOn == true)
                    {
                        if (playerWinSetCount == 7 && computerWinSetCount <= 5)
                        {
                            playerWinGameCount++;
                            ResetWinSetCount();
                        }
                        else if (playerWinSetCount == 6 && computerWinSetCount <= 4)
                        {
                            playerWinGameCount++;
                            ResetWinSetCount();
                        }
                        else if (computerWinSetCount == 6 && playerWinSetCount == 6)
                        {
                            _audioManager.PeriodIsTB = true;
                        }
                        else
                        {
                            if (playerWinSetCount >= 7)
                            {
                                playerWinGameCount++;
                                _audioManager.PeriodIsTB = false;
                                ResetWinSetCount();
                            }
                        }
                    }
                    else
                    {
                        if (playerWinSetCount == 6)
                        {
                            playerWinGameCount++;
                            ResetWinSetCount();
                        }
                    }
                    break;
                case PlayerMode.QuickGame:
                    // In QuickGame there is no set stage: every won game is added straight to the
                    // match count that ContinueGame checks.
                    playerWinGameCount++;
                    break;
            }


            // The last argument tells the panel that a game has ended.
            _MenuController.UpdateMessagePanel(playerScore, computerScore, playerWinGameCount, computerWinGameCount, true);
            _audioManager.PlayAudienceAudio(E_AudioClip_Audience.WinGland, 1f);

        }
        else if ((playerScore < winPoint && computerScore > winPoint) || computerScore > winPoint + 1)
        {
            // If the player was serving, this game is a converted break for the computer.
            if (servePlayer == PlayerTag.People)
            {
                _MenuController.RecordConvertedBreakPoint(servePlayer);
            }

            computerWinSetCount++;
            switch (_MenuController.setCount)
            {
                case 1:
                    cw1 = computerWinSetCount;
                    break;
                case 2:
                    cw2 = computerWinSetCount;
                    break;
                case 3:
                    cw3 = computerWinSetCount;
                    break;
                case 4:
                    cw4 = computerWinSetCount;
                    break;
                case 5:
                    cw5 = computerWinSetCount;
                    break;
            }

            GameOver();
            switch (_gameManager.CurrentPlayerMode)
            {
                case PlayerMode.Promotion:
                case PlayerMode.QuickGame:
                    _ComputerController.PlayWinAnimation();//得分动画
                    break;
                case PlayerMode.TwoPlayer:
                    _player2Controller.PlayWinAnimation();//得分动画
                    break;
            }

            switch (_gameManager.CurrentPlayerMode)
            {
                case PlayerMode.Promotion:
                case PlayerMode.TwoPlayer:
                    // Same set rules for the opponent. At 7-5 the first two tests fail but the
                    // last one still takes the set, so the outcome matches the player's side.
                    if (_gameManager.TieBreakIsOn == true)
                    {
                        if (playerWinSetCount <= 4 && computerWinSetCount == 7)
                        {
                            computerWinGameCount++;
                            ResetWinSetCount();
                        }
                        else if (computerWinSetCount == 6 && playerWinSetCount <= 4)
                        {
                            computerWinGameCount++;
                            ResetWinSetCount();
                        }
                        else if (computerWinSetCount == 6 && playerWinSetCount == 6)
                        {
                            _audioManager.PeriodIsTB = true;
                        }

                        else
                        {
                            if (computerWinSetCount >= 7)
                            {
                                computerWinGameCount++;
                                _audioManager.PeriodIsTB = false;
                                ResetWinSetCount();
                            }
                        }
                    }
                    else
                    {
                        if (computerWinSetCount == 6)
                        {
                            computerWinGameCount++;
                            ResetWinSetCount();
                        }
                    }
                    break;
                case PlayerMode.QuickGame:
                    computerWinGameCount++;
                    break;
            }

            _MenuController.UpdateMessagePanel(playerScore, computerScore, playerWinGameCount, computerWinGameCount, true);
        }
        else
        {
            // The game goes on: TwoPlayer recentres the camera and the panel shows the new point
            // score.
            if (_gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer)
            {
                CameraController.Instance.resetCameraPos();
            }
            _MenuController.UpdateMessagePanel(playerScore, computerScore, playerWinGameCount, computerWinGameCount, false);
        }
    }

    /// <summary>
    /// Both sides restart the next set from GamesNumber, the same start that InitializePlayer uses
    /// in Promotion and TwoPlayer.
    /// </summary>
    private void ResetWinSetCount()
    {
        playerWinSetCount = _gameManager.GamesNumber;
        computerWinSetCount = _gameManager.GamesNumber;
    }
    #endregion
    #endregion

    public void SaveQuit()
    {
        // Saving costs 2500. With less money, the scene is still left but nothing is saved.
        if (_gameManager.Money >= 2500)
        {
            _gameManager.Money -= 2500;
            // The server is saved as 0 for player one and 1 otherwise, and the court as 0 for
            // right and 1 for left, which is the serverSide encoding Awake reads back.
            _gameManager.SavePromotionData(playerWinGameCount, playerWinSetCount, playerScore, pw1, pw2, pw3, pw4, pw5, computerWinGameCount, computerWinSetCount, computerScore, cw1, cw2, cw3, cw4, cw5, servePlayer == PlayerTag.People ? 0 : 1, isRightServer ? 0 : 1, firstFouledCount, _audioManager.PeriodIsTB);
        }

        _audioManager.StopAllCoroutines();

        // Time.timeScale is global and survives a scene load, so quitting from PauseGame would
        // otherwise leave the menu frozen.
        Time.timeScale = 1;

        if (_gameManager.LanguageIsChinese)
            SceneManager.LoadScene("MainMenuScene_C");
        else
            SceneManager.LoadScene("MainMenuScene");
    }
}
