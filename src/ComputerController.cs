/*
 * Drives the computer-controlled tennis opponent: it serves, chases and returns the ball, and
 * moves back into position. Awake and Start look up UI texts, the ball and the managers, then
 * apply the chosen look and either match or tutorial settings. Methods named like Animation*
 * compute shot velocities, send them to the ball and human controllers, and start DOTween moves.
 * Court positions and flags such as isCloseNet, otherHitNet, catchBall and serverHitBack carry
 * state from one shot to the next. The Reset* methods put that state back between points.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ComputerController : MonoBehaviour
{
    public PlayerTag currentPlayerTag;
    /// <summary>
    /// Ball spot for a serve from the right side, used by ResetServer.
    /// </summary>
    private Vector3 tennisBallRightPosition = new Vector3(-0.43f, 3.223f, 11.793f);
    private Vector3 tennisBallLeftPosition = new Vector3(0.81f, 3.223f, 11.793f);
    /// <summary>
    /// Baseline recovery spot the player runs back to after a return, or after a serve the opponent
    /// returned.
    /// </summary>
    private Vector3 middlePosition = new Vector3(0, 0, 12f);
    /// <summary>
    /// Near-net recovery spot, used once isCloseNet is set.
    /// </summary>
    private Vector3 middlePositionCloseNet = new Vector3(0, 0, 1.25f);
    private Animator currentAnimator;
    private Transform tennisBall;
    private BallMoveController ballMoveController;
    public GameObject virtualBall;
    public PlayerState currentState;
    private Text textSpeed;
    private Transform speedPanel;
    private Text textScore, textWinCount;
    #region property

    [HideInInspector]
    public float maxServeSpeed;
    #endregion

    #region Service value
    /// <summary>
    /// Only the z value is used: returns are aimed at this depth on the human's side.
    /// </summary>
    private Vector3 standardPoint = new Vector3(0, 0, -7);
    private float playerSpeed = 6;
    /// <summary>
    /// Set per difficulty in InitializeGame and per tutorial in InitializeTutorial, but not read in
    /// this class.
    /// </summary>
    private float topSpinRange = 0.8f;
    /// <summary>
    /// Widens or narrows the random x range of returns in AnimationHit. Larger values spread shots
    /// past the court borders more often, and the negative tutorial value pulls them inside.
    /// </summary>
    private float fieldScaleFactor = 0.5f;
    private bool serverIsRight = true;
    /// <summary>
    /// otherHitNet makes the next run end in "wait" rather than a swing. isCloseNet stays true
    /// until ResetParameter, so once the player is at the net he keeps recovering there.
    /// </summary>
    private bool otherHitNet, isCloseNet;

    #endregion
    /**
     * 目标位置
     */
    public Vector3 targetPosition;
    private int currentScore = 0;
    public Material bodyMaterial;
    public Material headMaterial;
    public Material hatMaterial;
    public Material shirtMaterial;
    public Material tennisRacketMaterial;
    public Material headBandMaterial;
    private int hat = -1, headBand = -1, tennisRacket = -1;
    public GameObject hairObj, hairObj2, hatObj, headBandObj;
    private Transform _Transform;
    SceneController _sceneController;
    GameManager _gameManager;
    PlayerController _PlayerController;
    MenuController _menuController;
    int skin;
    int shirt;
    bool targetIsLeft;
    bool serverHitBack;
    float maxSpeedX;
    float minSpeedX;
    float standardSpeedZ;
    float speedLength;
    void Awake()
    {
        // UI objects are found by hierarchy path, so renaming or moving them in the Canvas makes
        // these lookups throw.
        if (textSpeed == null)
        {
            speedPanel = GameObject.Find("Canvas/GameUI/SpeedPanel").transform;
            textSpeed = GameObject.Find("Canvas/GameUI/SpeedPanel/TextSpeed").GetComponent<Text>();
        }
        if (textScore == null)
        {
            textScore = GameObject.Find("Canvas/GameUI/PanelFraction/TextYouScore").GetComponent<Text>();
        }
        if (textWinCount == null)
        {
            textWinCount = GameObject.Find("Canvas/GameUI/PanelFraction/TextYouWinCount").GetComponent<Text>();
        }
        _menuController = GameObject.Find("ScriptObject").GetComponent<MenuController>();
        // The ball comes from the MenuController on "ScriptObject", so that object must exist
        // before this Awake runs.
        tennisBall = _menuController.tennisBall;
        currentAnimator = this.GetComponent<Animator>();
        ballMoveController = tennisBall.GetComponent<BallMoveController>();
        maxServeSpeed = 0;
        _Transform = transform;
    }

    void Start()
    {
        _PlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        _sceneController = SceneController.Instance;
        _gameManager = GameManager.Instance;
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
                if (_gameManager.PromotionLevel == 0)
                {
                    playerSpeed = 6;
                }
                else if (_gameManager.PromotionLevel == 1)
                {
                    playerSpeed = 10;
                }
                else
                {
                    playerSpeed = 16;
                }
                break;
            case PlayerMode.QuickGame:
                if (_gameManager.DifficultyLevel == 0)
                {
                    playerSpeed = 6;
                }
                else if (_gameManager.DifficultyLevel == 1)
                {
                    playerSpeed = 10;
                }
                else
                {
                    playerSpeed = 16;
                }
                break;
            default:
                break;
        }
        // ReadPlayerData fills skin, hat, headBand, shirt and tennisRacket through ref; -1 for hat
        // or headBand means none.
        if (_gameManager.CurrentPlayerIsMan)
        {
            _gameManager.ReadPlayerData("Man", _gameManager.CurrentComputerName, ref skin, ref hat, ref headBand, ref shirt, ref tennisRacket);
        }
        else
        {
            _gameManager.ReadPlayerData("Woman", _gameManager.CurrentComputerName, ref skin, ref hat, ref headBand, ref shirt, ref tennisRacket);
        }
        if (_gameManager.CurrentPlayerIsMan)
        {
            // Skin values below 3 use the first body and head texture, and all others use the
            // second.
            if (skin < 3)
            {
                bodyMaterial.mainTexture = _sceneController.bodyTexture_Man[0];
                headMaterial.mainTexture = _sceneController.headTexture_Man[0];
            }
            else
            {
                bodyMaterial.mainTexture = _sceneController.bodyTexture_Man[1];
                headMaterial.mainTexture = _sceneController.headTexture_Man[1];
            }
            shirtMaterial.mainTexture = _sceneController.shirtTexture_Man[shirt];
        }
        else
        {
            if (skin < 3)
            {
                bodyMaterial.mainTexture = _sceneController.bodyTexture_Woman[0];
                headMaterial.mainTexture = _sceneController.headTexture_Woman[0];
            }
            else
            {
                bodyMaterial.mainTexture = _sceneController.bodyTexture_Woman[1];
                headMaterial.mainTexture = _sceneController.headTexture_Woman[1];
            }
            shirtMaterial.mainTexture = _sceneController.shirtTexture_Woman[shirt];
        }
        // If both a hat and a headband are set, the headband branch runs second and hides the hat,
        // so the headband wins. Hair is only switched on when neither is worn.
        if (hat == -1)
        {
            hatObj.SetActive(false);
        }
        else
        {
            headBandObj.SetActive(false);
            hatMaterial.mainTexture = _sceneController.hatTexture[hat];
        }
        tennisRacketMaterial.mainTexture = _sceneController.tennisRacketTexture[tennisRacket];
        if (headBand == -1)
        {
            headBandObj.SetActive(false);
        }
        else
        {
            hatObj.SetActive(false);
            headBandObj.SetActive(true);
            headBandMaterial.mainTexture = _sceneController.headBandTexture[headBand];
        }
        if (headBand == -1 && hat == -1)
        {
            if (hairObj)
                hairObj.SetActive(true);
            if (hairObj2)
                hairObj2.SetActive(true);
        }
        // Both branches overwrite the playerSpeed chosen above: InitializeGame resets it to 6
        // before scaling it, and InitializeTutorial sets 16.
        if (_sceneController.CurrentGameState == GameState.OpeningAnimation)
        {
            InitializeGame();
        }
        else
        {
            InitializeTutorial();
        }
    }
    /// <summary>
    /// Set by StartMoveToTarget to whether the run can reach the ball in time. AnimationHit returns
    /// only when it is true, and AnimationHitEnd picks recovery or "serverwait" from it.
    /// </summary>
    bool catchBall = true;
    /**
     * 初始化
     */
    public void InitializeGame(bool needKillTween = false)
    {
        if (needKillTween)
        {
            // DOTween.KillAll stops every running tween in the scene, not only this player's.
            DOTween.KillAll();
        }
        playerSpeed = 6;
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
                if (_gameManager.PromotionLevel == 0)
                {
                    topSpinRange = 0.8f;
                    fieldScaleFactor = 0.5f;
                }
                else if (_gameManager.PromotionLevel == 1)
                {
                    topSpinRange = 0.9f;
                    fieldScaleFactor = 0.3f;
                }
                else
                {
                    topSpinRange = 0.9f;
                    fieldScaleFactor = 0.2f;
                }
                break;
            case PlayerMode.QuickGame:
                if (_gameManager.DifficultyLevel == 0)
                {
                    topSpinRange = 0.8f;
                    fieldScaleFactor = 0.5f;
                }
                else if (_gameManager.DifficultyLevel == 1)
                {
                    topSpinRange = 0.9f;
                    fieldScaleFactor = 0.3f;
                }
                else
                {
                    topSpinRange = 0.95f;
                    fieldScaleFactor = 0.1f;
                }
                break;
            default:
                break;
        }
        // Every new game starts with a serve from the right.
        serverIsRight = true;
        if (ballMoveController == null)
        {
            ballMoveController = tennisBall.GetComponent<BallMoveController>();
        }
        ballMoveController.ResetAll();
        ResetAllTriggers();
        // The serving side starts in Bounce with the ball placed in hand and the virtual ball
        // shown; the other side waits.
        if (_sceneController.servePlayer == currentPlayerTag)
        {
            currentState = PlayerState.Bounce;
        }
        else
        {
            currentState = PlayerState.Waiting;
        }
        // Speed grows 10% per difficulty level and, in Promotion, another 5% per promotion level.
        // For example, difficulty 2 gives 6 + 6*2*0.1 = 7.2, and promotion level 2 then adds
        // 7.2*2*0.05 = 0.72 for 7.92.
        playerSpeed += playerSpeed * _gameManager.DifficultyLevel * 0.1f;
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
                playerSpeed += playerSpeed * _gameManager.PromotionLevel * 0.05f;
                break;
            case PlayerMode.QuickGame:
                break;
            case PlayerMode.TwoPlayer:
                break;
            default:
                break;
        }
        switch (currentState)
        {
            case PlayerState.Bounce:
                currentAnimator.SetTrigger("bounce");
                tennisBall.position = new Vector3(-0.43f, 2.827f, 11.8f);
                virtualBall.SetActive(true);
                break;
            case PlayerState.Waiting:
                currentAnimator.SetTrigger("wait");
                virtualBall.SetActive(false);
                break;
            default:
                Debug.LogError("游戏玩家状态未定义相应操作！: " + currentState);
                break;
        }
        // Looking at position minus forward turns the player to face world -z, toward the other
        // side of the court; the same idiom is used throughout.
        _Transform.LookAt(_Transform.position - Vector3.forward);
    }

    /**
     * 教程初始化
     */
    private void InitializeTutorial()
    {
        // Tutorial shots use the fastest run speed and a negative fieldScaleFactor, which pulls
        // returns inside the borders.
        fieldScaleFactor = -0.5f;
        playerSpeed = 16;
        topSpinRange = 1;
    }

    //自己获得加分数
    public void OtherSideFouled()
    {
        // Scores step 0, 15, 30, 45, and 45 is then cut by 5 to 40. A point at 40 plays the win
        // trigger and leaves the score unchanged.
        if (currentScore == 40)
        {
            print("当前玩家获胜！");
            currentAnimator.SetTrigger("win");
        }
        else
        {
            currentScore += 15;
            if (currentScore > 40)
            {
                currentScore -= 5;
            }
        }
    }
    public bool CatchBall
    {
        get
        {
            return catchBall;
        }
    }
    Vector3 finalTarget = Vector3.zero;
    /// <summary>
    /// Computes where the player should stand to hit the incoming ball, then schedules a run there.
    /// The run starts only late enough that it ends a swing-lead time before the ball arrives. If
    /// no such start exists, the player runs to a clamped spot without swinging.
    /// </summary>
    public void StartMoveToTarget(Vector3 startPosition, Vector3 ballVelocity, float timeToFloor, bool ballIsNotOut)
    {
        finalTarget = Vector3.zero;  //先清零
        if (isCloseNet)
        {
            // At the net the player intercepts on the near-net z line: the time is the z distance
            // to 1.25 divided by the ball's z speed.
            float tempTime = Mathf.Abs(middlePositionCloseNet.z - startPosition.z) / ballVelocity.z;
            finalTarget = ballVelocity * tempTime + startPosition;
            finalTarget.y = 0;
        }
        else
        {
            //计算到达球落点位置的时间，根据到达时间和速度得出走动距离
            float tempTime = Util.TimeToHeight(ballVelocity.y, timeToFloor, 1.4f);
            // Otherwise the target is the bounce point plus extra travel for the time
            // Util.TimeToHeight gives, with the z part scaled by Util.speedZScaleFactor. That time
            // is added to timeToFloor so the move timing matches.
            finalTarget = startPosition + ballVelocity * timeToFloor + new Vector3(ballVelocity.x * tempTime, 0, ballVelocity.z * tempTime * Util.speedZScaleFactor);
            finalTarget.y = 0;
            timeToFloor += tempTime;
        }
        // A ball passing to the player's lower-x side is taken forehand, so he stands 1 to the
        // right. Otherwise he stands 1.424 to the left for a backhand. Both offsets add 0.5 in z.
        if (finalTarget.x < _Transform.position.x)
        {
            finalTarget += new Vector3(1f, 0, 0.5f);
            targetIsLeft = false;
        }
        else
        {
            finalTarget -= new Vector3(1.424f, 0, -0.5f);
            targetIsLeft = true;
        }
        // Example: target 6 away at speed 6 gives moveTime 1. With timeToFloor 1.2 the delay is
        // 0.2, and the forehand lead of 0.265 makes it -0.065, so the ball counts as unreachable.
        float moveTime = (finalTarget - _Transform.position).magnitude / playerSpeed;
        float moveDelay = timeToFloor - moveTime;
        if (targetIsLeft)
            moveDelay -= 0.333f;
        else
            moveDelay -= 0.265f;
        _Transform.LookAt(_Transform.position - Vector3.forward);
        // Kills any earlier move so two tweens never drive the transform at once.
        _Transform.DOKill();
        if (moveDelay >= 0)
        {
            catchBall = true;
            _Transform.DOLocalMove(finalTarget, moveTime).SetDelay(moveDelay).OnStart(delegate ()
            {
                _Transform.LookAt(finalTarget);
                currentAnimator.SetTrigger("run");
            }).OnComplete(delegate ()
            {
                _Transform.LookAt(_Transform.position - Vector3.forward);
                if (targetIsLeft)
                {
                    // A swing is played only for an in-court ball the human did not hit into the
                    // net; otherwise the run ends in "wait".
                    if (ballIsNotOut && !otherHitNet)
                    {
                        currentAnimator.SetTrigger("backhandhitleft");
                    }
                    else
                    {
                        currentAnimator.SetTrigger("wait");
                    }
                }
                else
                {
                    if (ballIsNotOut && !otherHitNet)
                    {
                        currentAnimator.SetTrigger("foretwohand");
                    }
                    else
                    {
                        currentAnimator.SetTrigger("wait");
                    }
                }
            });
        }
        else
        {
            catchBall = false;
            // Unreachable balls still get a run, but it is clamped to x -6..6 and z 0..13.5 so the
            // player stays on his half.
            finalTarget.x = Mathf.Clamp(finalTarget.x, -6, 6);
            finalTarget.z = Mathf.Clamp(finalTarget.z, 0, 13.5f);
            moveTime = (finalTarget - _Transform.position).magnitude / playerSpeed;
            _Transform.DOLocalMove(finalTarget, moveTime).SetDelay(0.1f).OnStart(delegate ()
            {
                _Transform.LookAt(finalTarget);
                currentAnimator.SetTrigger("run");
            }).OnComplete(delegate ()
            {
                _Transform.LookAt(_Transform.position - Vector3.forward);
                currentAnimator.SetTrigger("wait");
            });
        }
    }

    void AnimationServeHit()
    {
        tennisBall.gameObject.SetActive(true);
        if (ballMoveController == null)
        {
            ballMoveController = tennisBall.GetComponent<BallMoveController>();
        }
        virtualBall.SetActive(false);
        Vector3 position = tennisBall.position;
        _sceneController.com_serve_total++;
        if (_PlayerController != null)
        {
            // Starting velocity. x and z are replaced below, and y = -1 is also passed to
            // Util.TimeToFloor.
            Vector3 ballVelocity = new Vector3(-3f, -1f, -15f);
            float timeToFloor = Util.TimeToFloor(tennisBall.position.y, -1);
            //发球X轴速度，正反手发球速度范围不同
            if (serverIsRight)
            {
                // x speed is chosen so the serve lands between x -0.06 and 4.182 from the right,
                // or between -4.182 and 0.06 from the left. The random pick adds a 0.1 margin
                // either side.
                maxSpeedX = (4.182f - position.x) / timeToFloor;
                minSpeedX = (-0.06f - position.x) / timeToFloor;
            }
            else
            {
                maxSpeedX = (0.06f - position.x) / timeToFloor;
                minSpeedX = (-4.182f - position.x) / timeToFloor;
            }
            // z speed makes the serve land at depth -6.18.
            standardSpeedZ = (-6.18f - position.z) / timeToFloor;
            ballVelocity.x = Random.Range(minSpeedX - 0.1f, maxSpeedX + 0.1f);
            ballVelocity.z = standardSpeedZ;

            // The ball controller's verdict is stored in serverHitBack for AnimationServeHitEnd.
            // When true, the human controller is told to run for the serve; otherwise the computer
            // goes straight to "wait".
            if (serverHitBack = ballMoveController.CalcTargetPosition(timeToFloor, ballVelocity, true, currentPlayerTag, SceneController.Instance.isRightServer))
            {
                _PlayerController.StartMoveToTarget(position, ballVelocity, timeToFloor, transform);
            }
            else
            {
                currentAnimator.SetTrigger("wait");
            }

            ballVelocity.y = 0;
            // The displayed figure is the full velocity magnitude with y zeroed, scaled by 4.8 to
            // give km/h.
            float speedLength = ballVelocity.magnitude * 4.8f;
            textSpeed.text = speedLength.ToString("f1") + "km/h";
            // The panel slides 20 units (up in TwoPlayer, down otherwise) over 0.5 s, holds 0.5 s,
            // slides back over 0.3 s and hides. SetUpdate(true) runs these tweens independently of
            // Time.timeScale.
            float tempPosition = speedPanel.localPosition.y;
            if (_gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer)
            {
                tempPosition += 20;
            }
            else
            {
                tempPosition -= 20;
            }
            speedPanel.gameObject.SetActive(true);
            speedPanel.DOLocalMoveY(tempPosition, 0.5f).SetUpdate(true).OnComplete(() =>
            {
                if (_gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer)
                {
                    // tempPosition is captured by the closure, so undoing the 20 here returns the
                    // panel to its start height.
                    tempPosition -= 20;
                }
                else
                {
                    tempPosition += 20;
                }
                speedPanel.DOLocalMoveY(tempPosition, 0.3f).SetUpdate(true).SetDelay(0.5f).OnComplete(() =>
                {
                    speedPanel.gameObject.SetActive(false);
                });
            });
            // Keeps the fastest serve shown in this game; Awake starts it at 0.
            if (speedLength >= maxServeSpeed)
            {
                maxServeSpeed = speedLength;
            }
        }
        else
        {
            Debug.LogError("AnimationServeHit>>>>>>m_PlayerController is null");
        }
    }

    void AnimationHit()
    {
        // Nothing happens when StartMoveToTarget judged the ball unreachable.
        if (catchBall)
        {
            if (ballMoveController == null)
            {
                ballMoveController = tennisBall.GetComponent<BallMoveController>();
            }
            Vector3 ballVelocity = Vector3.zero;
            if (_sceneController.CurrentGameState != GameState.GameTutorial)
            {
                // Tutorial returns leave the racket with a higher upward speed.
                ballVelocity.y = 0.3f;
            }
            else
            {
                ballVelocity.y = 1f;
            }
            float timeToFloor = Util.TimeToFloor(tennisBall.position.y, ballVelocity.y);
            // x speed makes the return land between Util.borderMinX and borderMaxX, with the range
            // widened on both ends by fieldScaleFactor before the random pick.
            float maxSpeedX = (Util.borderMaxX - tennisBall.position.x) / timeToFloor;
            float minSpeedX = (Util.borderMinX - tennisBall.position.x) / timeToFloor;
            ballVelocity.x = Random.Range(minSpeedX - fieldScaleFactor, maxSpeedX + fieldScaleFactor);
            // z speed aims at depth -7 and is then randomised from 4 faster to 2 slower. For
            // example, a ball at z 11 with timeToFloor 1 gives -18, picked from -22 to -16.
            ballVelocity.z = (standardPoint.z - tennisBall.position.z) / timeToFloor;
            ballVelocity.z = Random.Range(ballVelocity.z - 4f, ballVelocity.z + 2f);
            bool ballIsNotOut = ballMoveController.CalcTargetPosition(timeToFloor, ballVelocity, false, currentPlayerTag, SceneController.Instance.isRightServer);
            _PlayerController.StartMoveToTarget(tennisBall.position, ballVelocity, timeToFloor, ballIsNotOut);
            if (_sceneController.CurrentGameState == GameState.GameTutorial)
            {
                StartCoroutine(ShowTips());
            }
            ballVelocity.y = 0;
        }
    }
    IEnumerator ShowTips()
    {
        // Example: tip index 2 waits 2*0.1 + 0.3 = 0.5 s, and the branch below adds 0.3 for 0.8 s.
        float waitTime = TutorialManager.Instance.GetTipsIndex * 0.1f + 0.3f; //播放提示动画，等待0.3秒再播放，不然电脑不能及时响应
        if(TutorialManager.Instance.GetTipsIndex>=2) //播放二手反拍提示动画时，稍等0.3秒再播放，以便电脑及时做出正反手抉择
        {
            waitTime += 0.3f;
        }
        yield return new WaitForSeconds(waitTime); 
        TutorialManager.Instance.ShowTips();
    }

    void AnimationHitEnd()
    {
        if (catchBall)
        {
            _Transform.DOKill();
            // Once the player has taken a ball closer than z 6.8, isCloseNet latches and he
            // recovers to the net spot instead of the baseline.
            if (isCloseNet || _Transform.position.z < 6.8f)
            {
                isCloseNet = true;
                float moveTime = (_Transform.position - middlePositionCloseNet).magnitude / playerSpeed;
                _Transform.DOLocalMove(middlePositionCloseNet, moveTime).OnStart(delegate ()
                {
                    currentAnimator.SetTrigger("run");
                    _Transform.LookAt(middlePositionCloseNet);
                }).OnComplete(delegate ()
                {
                    _Transform.LookAt(_Transform.position - Vector3.forward);
                    currentAnimator.SetTrigger("wait");
                });
            }
            else
            {
                float moveTime = (_Transform.position - middlePosition).magnitude / playerSpeed;
                _Transform.DOLocalMove(middlePosition, moveTime).OnStart(delegate ()
                {
                    currentAnimator.SetTrigger("run");
                    _Transform.LookAt(middlePosition);
                }).OnComplete(delegate ()
                {
                    _Transform.LookAt(_Transform.position - Vector3.forward);
                    currentAnimator.SetTrigger("wait");
                });
            }
        }
        else
        {
            currentAnimator.SetTrigger("serverwait");
        }
    }

    void AnimationServeHitEnd()
    {
        _Transform.DOKill();
        _Transform.LookAt(_Transform.position - Vector3.forward);
        // Recovery after a serve runs at speed 3, not playerSpeed, and only when the serve was
        // returned; otherwise the "wait" set in AnimationServeHit stands.
        float moveTime = Vector3.Distance(middlePosition, _Transform.position) / 3;
        if (serverHitBack)
        {
            if (serverIsRight)
            {
                currentAnimator.SetTrigger("glissadeleft");
                _Transform.DOLocalMove(middlePosition, moveTime).OnComplete(delegate ()
                {
                    currentAnimator.SetTrigger("wait");
                });
            }
            else
            {
                currentAnimator.SetTrigger("glissaderight");
                _Transform.DOLocalMove(middlePosition, moveTime).OnComplete(delegate ()
                {
                    currentAnimator.SetTrigger("wait");
                });
            }
        }
    }
    //等待发球
    public void ResetServer(bool isRight)
    {
        // Kills any running move before the player is placed at the serving spot for the given
        // side.
        StopAndWait();
        serverIsRight = isRight;
        if (serverIsRight)
        {
            _Transform.position = new Vector3(-0.96f, 0, 11.82f);
            tennisBall.position = tennisBallRightPosition;
        }
        else
        {
            _Transform.position = new Vector3(1.36f, 0, 11.82f);
            tennisBall.position = tennisBallLeftPosition;
        }
        _Transform.LookAt(_Transform.position - Vector3.forward);
        ResetAllTriggers();
        currentAnimator.SetTrigger("bounce");
        virtualBall.SetActive(true);
        StartServeBall();
    }
    /// <summary>
    /// 准备发球时，让电脑播放左脚推地的动画，并开始发球
    /// </summary>
    public void StartServeBall()
    {
        // Stopping all coroutines cancels an earlier pending ServeBall and any pending ShowTips,
        // so only one serve is queued.
        StopAllCoroutines();
        StartCoroutine(ServeBall());
    }
    IEnumerator ServeBall()
    {
        // The serve fires 2.5 s after being queued; "serve" and "servehit" are set together.
        yield return new WaitForSeconds(2.5f);
        currentAnimator.SetTrigger("serve");
        currentAnimator.SetTrigger("servehit");
    }
    /// <summary>
    /// 发球后，重置球员到等待位置
    /// </summary>
    public void ResetWaitPosition(bool isRight)
    {
        virtualBall.SetActive(false);
        StopAndWait();
        if (isRight)
        {
            _Transform.position = new Vector3(-1.7f, 0, 11.82f);
        }
        else
        {
            _Transform.position = new Vector3(1.7f, 0, 11.82f);
        }
        _Transform.LookAt(_Transform.position - Vector3.forward);
        // Clears this player's and the human controller's per-point flags so the next rally starts
        // fresh.
        ResetParameter();
        _PlayerController.ResetParameter();
    }
    public void StopAndWait()
    {
        _Transform.DOKill();
        currentAnimator.SetTrigger("wait");
    }

    public void PlayWinAnimation()
    {
        _Transform.DOKill();
        _Transform.LookAt(_Transform.position - Vector3.forward);
        // Integer Random.Range excludes the upper bound, so this picks 1 to 3, matching triggers
        // win1 to win3.
        int animationNum = Random.Range(1, 4);
        currentAnimator.SetTrigger("win" + animationNum);
    }
    /**
     * 重置为等待发球状态
     */
    public void ResetWaitServer()
    {
        StopAndWait();
        _Transform.LookAt(_Transform.position - Vector3.forward);
        ResetAllTriggers();
        currentAnimator.SetTrigger("serverwait");
        ResetParameter();
        _PlayerController.ResetParameter();
    }
    
    public void ResetParameter()
    {
        isCloseNet = false;
        otherHitNet = false;
        catchBall = true;
    }
    public void OtherHitNet()
    {
        // Marks the human's net ball for any later StartMoveToTarget run, stops the current run,
        // and turns the player toward the ball.
        otherHitNet = true;
        StopAndWait();
        currentAnimator.SetTrigger("wait");
        _Transform.LookAt(ballMoveController.transform);
    }
    /// <summary>
    /// Clears queued triggers so one left over from an earlier state cannot fire after a reset.
    /// </summary>
    void ResetAllTriggers()
    {
        currentAnimator.ResetTrigger("bounce");
        currentAnimator.ResetTrigger("serve");
        currentAnimator.ResetTrigger("servehit");
        currentAnimator.ResetTrigger("glissadeleft");
        currentAnimator.ResetTrigger("glissaderight");
        currentAnimator.ResetTrigger("wait");
        currentAnimator.ResetTrigger("run");
        currentAnimator.ResetTrigger("forehandlow");
        currentAnimator.ResetTrigger("foretwohand");
        currentAnimator.ResetTrigger("backhandhitleft");
        currentAnimator.ResetTrigger("win1");
        currentAnimator.ResetTrigger("win2");
        currentAnimator.ResetTrigger("win3");
        currentAnimator.ResetTrigger("serverwait");
    }

}
