/*
 * Runs a human tennis player: it reads swipe gestures (the mouse in single-player modes, touches
 * on one half of the screen in TwoPlayer), turns them into serve and return velocities, and moves
 * the character with DOTween to where the opponent's ball will be met. Update only records the
 * swipe vector in touchDirection and stamps gestureTime. FixedUpdate compares gestureTime with
 * prevGestureTime to step from Bounce to Serve to GoBack. AnimationServeHit and AnimationHit
 * compute a ball velocity, check it with BallMoveController.CalcTargetPosition and pass it to the
 * opponent's StartMoveToTarget, which is either the ComputerController or the other
 * PlayerController. The reset methods place the player between points and clear per-rally flags on
 * both sides.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// In TwoPlayer there are two instances: People plays the negative-z end and People2 the positive-z
/// end, and each finds the other through the "Player" or "Player2" GameObject tag.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Picks the court end, the camera, the score texts, which half of the screen is read for
	/// touches, and the facing direction (+z for People, -z for People2).
	/// </summary>
	public PlayerTag currentPlayerTag = PlayerTag.People;

	/// <summary>
	/// Used as the z of People2's serve and wait spots.
	/// </summary>
	const float maxZPosition = 11.82f;
	const float middle = 0f;
	const float maxXPosition = 4.107f;
	const float minXPosition = -4.107f;

	[HideInInspector]
	public int currentScore;
	[HideInInspector]
	public int acesNumber;

	Text textSpeed;
	Transform speedPanel;
    Text textScore;
    Text textWinCount;

    CameraController cameraController;
	Animator currentAnimator;

	Transform tennisBall;
	/// <summary>
	/// Ball start spots for serving, picked by ResetServer, InitializeGame and InitializeTutorial;
	/// the "2" pair lies at the People2 end (z +11.793).
	/// </summary>
	Vector3 tennisBallRightPosition = new Vector3(1.3f, 3.223f, -11.793f);
	Vector3 tennisBallLeftPosition = new Vector3(-0.43f, 3.223f, -11.793f);

	Vector3 tennisBallRightPosition2 = new Vector3(-0.43f, 3.223f, 11.793f);
	Vector3 tennisBallLeftPosition2 = new Vector3(0.81f, 3.223f, 11.793f);

	/// <summary>
	/// Recovery points: middlePosition and middlePosition2 are the baseline centres, and the
	/// CloseNet pair at z ±1.25 is used once isCloseNet is set.
	/// </summary>
	Vector3 middlePosition = new Vector3(0f, 0f, -12.06f);
	Vector3 middlePositionCloseNet = new Vector3(0f, 0f, -1.25f);
	Vector3 middlePosition2 = new Vector3(0f, 0f, 12f);
	Vector3 middlePositionCloseNet2 = new Vector3(0f, 0f, 1.25f);

	/// <summary>
	/// Default aim points for returns on the opponent's half: People aims at z 7 through
	/// standardPoint, People2 at z -7 through standardPoint2.
	/// </summary>
	Vector3 standardPoint2 = new Vector3(0f, 0f, -7f);
	Vector3 standardPoint = new Vector3(0f, 0f, 7f);

	/// <summary>
	/// Running speed in m/s that every chase and recovery distance is divided by; InitializeGame
	/// and InitializeTutorial overwrite it.
	/// </summary>
	float playerSpeed = 8f; // m/s

	/// <summary>
	/// Reset by InitializeGame and InitializeTutorial, then raised in InitializeGame by the hat and
	/// racket indices.
	/// </summary>
	float topSpinRange = 0.8f;
	[HideInInspector]
	public float maxServeSpeed;

	/// <summary>
	/// Screen-space swipe, end position minus start position, with signs flipped per camera layout
	/// in TwoPlayer; its angle from +x steers the ball's x velocity.
	/// </summary>
	Vector3 touchDirection = Vector3.zero;

	public Material bodyMaterial;
	public Material headMaterial;
	public Material hatMaterial;
	public Material shirtMaterial;
	public Material tennisRacketMaterial;
	public Material headBandMaterial;
	public GameObject hairObj;
	public GameObject hairObj2;
	public GameObject hatObj;
	public GameObject headBandObj;

	/// <summary>
	/// Set by OtherHitNet; while true, a baseline chase ends in "wait" instead of a swing.
	/// ResetParameter clears it.
	/// </summary>
	bool otherHitNet = false;

	/// <summary>
	/// Becomes true in AnimationHitEnd once the player hits from nearer the net than z ±6.8. From
	/// then on StartMoveToTarget meets the ball at the net before it bounces, and AnimationHit
	/// allows a shorter swipe window. The reset methods clear it.
	/// </summary>
	bool isCloseNet = false;
	/// <summary>
	/// Side this player serves from; it picks the ball and player spots in ResetServer and the x
	/// aiming range in AnimationServeHit.
	/// </summary>
	bool serverIsRight = true;

	Transform _Transform;

	[Space(10)]
	public GameObject virtualBall;
	/// <summary>
	/// FixedUpdate reacts only in Bounce and Serve; the other states are set by tween callbacks and
	/// reset methods.
	/// </summary>
	public PlayerState currentState;
	PlayerMode currentMode;

	MessageController _MessageController;
	Touch currentTouch;
	Vector3 touchBeganPosition;
	/// <summary>
	/// A swipe counts as new only while gestureTime &gt; prevGestureTime; FixedUpdate brings
	/// prevGestureTime forward once it has used a swipe.
	/// </summary>
	float gestureTime = 0f;
	float prevGestureTime = 0f;
	/// <summary>
	/// Time of the latest StartMoveToTarget call; AnimationHit accepts only swipes stamped after
	/// it.
	/// </summary>
	float startMoveTime = 0f;
	/// <summary>
	/// Start of the serve animation, used for the 1.5 s drop-out timeout in FixedUpdate.
	/// </summary>
	float aniStartTime = 0f;

	BallMoveController ballMoveController;
	GameManager _gameManager;
    SceneController _sceneController;
    ComputerController _computerController;
    PlayerController _player2Controller;
	MenuController _menuController;
    CameraManager cameraManager;
    CameraState currentCameraState;
	/// <summary>
	/// Half the screen width in pixels: People tracks touches that begin on the right half, People2
	/// tracks touches that begin on the left half.
	/// </summary>
	int screenMiddlePosition;

	int skin;
	int shirt;
	/// <summary>
	/// -1 means nothing equipped; InitializeGame then raises these by one for its bonus sums.
	/// </summary>
	int hat = -1;
	int headBand = -1;
	int tennisRacket = -1;
    /// <summary>
    /// Finger being tracked for this player's swipe; -1 means none.
    /// </summary>
    int fingerId = -1;

	/// <summary>
	/// Result of CalcTargetPosition for the last serve; it decides whether the receiver is sent to
	/// move and whether AnimationServeHitEnd glides back.
	/// </summary>
	bool serveHitBack = false;
	/// <summary>
	/// Serve x velocities that land at the two edges and the centre of the aimed range, all over
	/// the same flight time _timeToFloor.
	/// </summary>
	float maxSpeedX = 0f;
	float minSpeedX = 0f;
	float standardSpeedX = 0f;

	float standardSpeedZ = 0f;

	/// <summary>
	/// False when StartMoveToTarget finds the ball cannot be reached in time; AnimationHit then
	/// skips the return and AnimationHitEnd plays "serverwait".
	/// </summary>
	bool catchBall = true;

	Vector3 tempTennisballPos;
	Vector3 _tempCurVelocity;
	float _timeToFloor = 0f;
    float touchDeltaDegree;
	bool targetIsLeft;
	float timeToNet = 0f;
	float waitTime;

    /// <summary>
    /// Resolves the UI, the ball and the animator before Start, which reads _gameManager and
    /// tennisBall.
    /// </summary>
    private void Awake()
    {
		_gameManager = GameManager.Instance;
		currentMode = _gameManager.CurrentPlayerMode;

		if (textSpeed == null)
        {
			speedPanel = GameObject.Find("Canvas/GameUI/SpeedPanel").transform;
			textSpeed = GameObject.Find("Canvas/GameUI/SpeedPanel/TextSpeed").GetComponent<Text>();
        }

		// Single-player modes use the fixed score texts and the main camera's controller;
		// TwoPlayer sets these per player in Start instead.
		switch (_gameManager.CurrentPlayerMode)
        {
			case PlayerMode.Promotion:
			case PlayerMode.QuickGame:
				if(textScore == null)
                {
					textScore = GameObject.Find("Canvas/GameUI/PanelFraction/TextYouScore").GetComponent<Text>();
				}

				if(textWinCount == null)
                {
					textWinCount = GameObject.Find("Canvas/GameUI/PanelFraction/TextYouWinCount").GetComponent<Text>();
				}
				cameraController = Camera.main.GetComponent<CameraController>();

				break;
			default:
				break;
        }
		_menuController = GameObject.Find("ScriptObject").GetComponent<MenuController> ();
		// The shared ball transform comes from MenuController; every ball position and
		// BallMoveController lookup here goes through it.
		tennisBall = _menuController.tennisBall;

        currentAnimator = GetComponent<Animator>();
        maxServeSpeed = 0;
		
    }

    /// <summary>
    /// Resolves the opponent reference, dresses the model from equipped items, then starts either a
    /// game or the tutorial.
    /// </summary>
    void Start()
    {
		_sceneController = SceneController.Instance;
        _Transform = transform;

		switch (_gameManager.CurrentPlayerMode)
        {
			case PlayerMode.Promotion:
			case PlayerMode.QuickGame:
				_computerController = GameObject.FindGameObjectWithTag ("Computer").GetComponent<ComputerController> ();
				break;
			// TwoPlayer needs camera-layout events and the screen split, because both players
			// share one screen.
			case PlayerMode.TwoPlayer:
				// 获得相机实例
				cameraManager = CameraManager.Instance;
				// 添加事件监听方法
				cameraManager.SwitchCurCameraState += SwitchCameraState;
				// 获取屏幕中间位置
				screenMiddlePosition = Screen.width / 2;

				switch (currentPlayerTag)
                {
					case PlayerTag.People:
						cameraController = GameObject.Find("Camera1").GetComponent<CameraController>();
						textScore = GameObject.Find("Canvas/GameUI/PanelFraction/Fraction1/TextYouScore").GetComponent<Text>();
						textWinCount = GameObject.Find("Canvas/GameUI/PanelFraction/Fraction1/TextYouWinCount").GetComponent<Text>();
						break;
					case PlayerTag.People2:
						cameraController = GameObject.Find("Camera2").GetComponent<CameraController>();
						textScore = GameObject.Find("Canvas/GameUI/PanelFraction/Fraction2/TextComputerScore").GetComponent<Text>();
						textWinCount = GameObject.Find("Canvas/GameUI/PanelFraction/Fraction2/TextComputerWinCount").GetComponent<Text>();
						// People2 plays the +z end, so it turns to face -z toward the net.
						_Transform.LookAt(transform.position - Vector3.forward);
						break;
					default:
						break;
                }
				// Each human player keeps the other as opponent; this reference plays the same
				// role _computerController has in single-player modes.
				if(currentPlayerTag == PlayerTag.People)
                {
					_player2Controller = GameObject.FindGameObjectWithTag("Player2").GetComponent<PlayerController>();
                }
				else
                {
					_player2Controller = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
				}
				break;
			default:
				// In any other mode both opponent references stay null, and AnimationServeHit then
				// only logs an error.
				Debug.LogError("PlayerController-------Start-------");
				break;
        }

        _MessageController = MessageController.Instance;

		// Equipped item indices from GameManager; the shirt, racket, hat and headband indices
		// index texture arrays directly.
		skin = _gameManager.GetEquipPropIndex("skin");

		shirt = _gameManager.GetEquipPropIndex("N");

		hat = _gameManager.GetEquipPropIndex("Hat");

		if (_gameManager.CurrentPlayerIsMan)
        {
			// Skin indices below 3 use the first body and head texture, 3 and above the second;
			// for example skin 4 uses index 1.
			if(skin < 3)
            {
				bodyMaterial.mainTexture = _sceneController.bodyTexture_Man[0];
				headMaterial.mainTexture = _sceneController.headTexture_Man[0];
            }
			else
            {
				bodyMaterial.mainTexture = _sceneController.bodyTexture_Man[1];
				headMaterial.mainTexture =  _sceneController.headTexture_Man[1];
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
				headMaterial.mainTexture =  _sceneController.headTexture_Woman[1];
			}
			shirtMaterial.mainTexture = _sceneController.shirtTexture_Woman[shirt];
		}
        // A hat index of -1 hides the hat model; any other index shows it with that texture.
        if (hat == -1)
        {
			 hatObj.SetActive(false);
        }
        else
        {
			hatObj.SetActive(true);
			hatMaterial.mainTexture = _sceneController.hatTexture[hat];
 		}

		tennisRacket = _gameManager.GetEquipPropIndex("Racket");
		tennisRacketMaterial.mainTexture = _sceneController.tennisRacketTexture[tennisRacket];

		headBand = _gameManager.GetEquipPropIndex("toudai");
        // A headband hides hairObj but leaves hairObj2 as it is.
        if(headBand == -1)
        {
			headBandObj.SetActive(false);
		}
        else
        {
			headBandObj.SetActive(true);

			if (hairObj)
			{
				hairObj.SetActive(false);
			}
			headBandMaterial.mainTexture = _sceneController.headBandTexture[headBand];
		}

		// Hair is switched on only when neither hat nor headband is worn; with a hat alone, the
		// hair keeps its scene state.
		if(hat == -1 && headBand == -1)
        {
			if (hairObj)
			{
				hairObj.SetActive(true);
			}

			if (hairObj2)
			{
				hairObj2.SetActive(true);
			}
		}

		// OpeningAnimation leads into a full game set-up; every other state starts the tutorial.
		if (_sceneController.CurrentGameState == GameState.OpeningAnimation)
        {
			InitializeGame(false);
        }
		else
        {
			InitializeTutorial();
		}
    }
    /// <summary>
    /// Subscribed in Start for TwoPlayer; Update reads the stored layout to flip the touch vector.
    /// </summary>
    void SwitchCameraState(CameraState state)
    {
        currentCameraState = state;
    }

    /// <summary>
    /// Resets speed, ball and animation state for a new game and applies the equipment bonuses.
    /// needKillTween stops every DOTween tween in the scene, not only this player's.
    /// </summary>
    public void InitializeGame(bool needKillTween)
    {
		if (needKillTween)
		{
			DOTween.KillAll();
		}

		topSpinRange = 0.8f;
		// Base speed is 6 m/s, or 7 m/s in TwoPlayer, before the headband and shirt bonus.
		playerSpeed = 6f; // m/s

		if (_gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer)
        {
			playerSpeed = 7f; // m/s
		}

		// The BallMoveController is fetched lazily from the shared ball here and in the hit
		// methods, so whichever runs first caches it.
		if (ballMoveController == null)
        {
			ballMoveController = tennisBall.GetComponent<BallMoveController>();
        }
		ballMoveController.ResetAll();

		// Only the serving player is forced into Bounce; the other keeps whatever state it had,
		// which the switch below then acts on.
		if(_sceneController.servePlayer == currentPlayerTag)
        {
			currentState = PlayerState.Bounce;
		}

		// Clears pending triggers first, so one left from the last rally cannot fire after
		// "bounce" or "wait".
		ResetAllTriggers();
		switch (currentState)
        {
			case PlayerState.Bounce:
				currentAnimator.SetTrigger("bounce");

				prevGestureTime = Time.realtimeSinceStartup;

				switch (currentPlayerTag)
				{
					case PlayerTag.People:
						tennisBall.position = tennisBallRightPosition;
						break;
					case PlayerTag.People2:
						tennisBall.position = tennisBallRightPosition2;
						break;
					default:
						break;
				}
				// The virtual ball is shown while bouncing; AnimationServeHit hides it and
				// activates the real ball.
				virtualBall.SetActive(true);
				break;
			case PlayerState.Waiting:
				currentAnimator.SetTrigger("wait");
				virtualBall.SetActive(false);
				break;
			default:
				break;
        }

		// hat and headBand are incremented here so -1 (none) counts as 0; because this runs on
		// every InitializeGame call, the bonus grows each time it is called again.
		hat++;
		// Example: no hat (-1 becomes 0) and racket index 2 give 0.8 + 2 × 0.02 = 0.84.
		topSpinRange += (hat + tennisRacket) * 0.02f;

		headBand++;
		// Example: no headband (-1 becomes 0) and shirt index 3 in Promotion give 6 + 3 × 0.2 =
		// 6.6 m/s.
		playerSpeed += (headBand + shirt) * 0.2f;

		// Turns the player toward the net: +z for People, -z for People2.
		switch (currentPlayerTag)
		{
			case PlayerTag.People:
				_Transform.LookAt(_Transform.position + Vector3.forward);
				break;
			case PlayerTag.People2:
				_Transform.LookAt(_Transform.position - Vector3.forward);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// The tutorial always starts this player bouncing, with fixed values of 1 and 8 m/s and no
	/// equipment bonus.
	/// </summary>
	void InitializeTutorial()
    {
		currentState = PlayerState.Bounce;
		currentAnimator.SetTrigger("bounce");

		prevGestureTime = Time.realtimeSinceStartup;

		switch (currentPlayerTag)
		{
			case PlayerTag.People:
				tennisBall.position = tennisBallRightPosition;
				break;
			case PlayerTag.People2:
				tennisBall.position = tennisBallRightPosition2;
				break;
			default:
				break;
		}

		topSpinRange = 1f;
		playerSpeed = 8f; // m/s
	}
    /// <summary>
    /// Only records input during play; nothing here moves the player. FixedUpdate and AnimationHit
    /// read touchDirection and gestureTime.
    /// </summary>
    void Update()
    {
		if((_sceneController.CurrentGameState == GameState.IsGaming || _sceneController.CurrentGameState == GameState.GameTutorial) && _sceneController.CurrentPlayState == PlayState.RoundPlaying)
        { 
			switch (currentPlayerTag)
			{
				case PlayerTag.People:
					switch (currentMode)
					{
						case PlayerMode.Promotion:
						case PlayerMode.QuickGame:
							// Press stores the start point and release builds the swipe vector, so
							// a whole swipe spans two frames.
							if (Input.GetMouseButtonDown(0))
							{
								touchBeganPosition = Input.mousePosition;
							}
							if (Input.GetMouseButtonUp(0))
							{
								touchDirection = Input.mousePosition - touchBeganPosition;
								if (_sceneController.CurrentGameState == GameState.GameTutorial)
                                {
                                    // In the tutorial a swipe counts only after the first tip and
                                    // while CarryOn is set, and only if CalculateTouch accepts it
                                    // below tip index 4; otherwise gestureTime is set back to
                                    // prevGestureTime, so FixedUpdate sees no new gesture.
                                    if(TutorialManager.Instance.GetTipsIndex > 0 && TutorialManager.Instance.CarryOn)
                                    {
                                        if (TutorialManager.Instance.CalculateTouch(touchDirection) && TutorialManager.Instance.GetTipsIndex < 4)
                                        {
                                            gestureTime = Time.realtimeSinceStartup;
                                        }
                                        else
                                        {
                                            gestureTime = prevGestureTime;
                                        }
                                    }
								}
                                else
                                {
                                    // Swipes during DropOut or GameOver leave gestureTime
                                    // unchanged, so they cannot start a serve or a return.
                                    if (currentState != PlayerState.DropOut && _sceneController.CurrentGameState != GameState.GameOver)
                                    {
                                        gestureTime = Time.realtimeSinceStartup;
                                    }
                                }
							}
							break;
						case PlayerMode.TwoPlayer:
							if (Input.touchCount > 0)
							{
                                // Each player tracks one finger; a new touch that begins on its
                                // half replaces the tracked finger, and Moved or Stationary phases
                                // are ignored.
                                foreach(Touch beginTouch  in Input.touches)
                                {
                                    if(beginTouch.phase == TouchPhase.Began)
                                    {
                                        if(beginTouch.position.x > screenMiddlePosition)
                                        {
                                            touchBeganPosition = beginTouch.position;
                                            fingerId = beginTouch.fingerId;
                                        }
                                    }
                                    else
                                    {
                                        if(beginTouch.fingerId == fingerId)
                                        {
                                            if (beginTouch.phase == TouchPhase.Ended || beginTouch.phase == TouchPhase.Canceled)
                                            {
                                                touchDirection = (Vector3)beginTouch.position - touchBeganPosition;

                                                // FaceToFace flips the vertical part, Crisscross
                                                // flips both parts, and SameSide leaves the swipe as
                                                // it is.
                                                switch (currentCameraState)
                                                {
                                                    case CameraState.FaceToFace:
                                                        touchDirection.y *= -1;
                                                        break;
                                                    case CameraState.Crisscross:
                                                        touchDirection *= -1;
                                                        break;
                                                    case CameraState.SameSide:
                                                        break;
                                                    default:
                                                        Debug.LogError("PlayerController： Update->PlayerMode.TwoPlayer->相机状态出错！");
                                                        break;
                                                }

                                                if (currentState != PlayerState.DropOut && _sceneController.CurrentGameState != GameState.GameOver)
                                                {
                                                    gestureTime = Time.realtimeSinceStartup;
                                                }
                                                // Releasing the tracked finger lets the next touch
                                                // that begins on this half be tracked.
                                                fingerId = -1;
                                            }
                                        }
                                    }
                                }
							}
							break;
						default:
							break;
					}
					break;
				case PlayerTag.People2:
					if (Input.touchCount > 0)
					{
						foreach (Touch beginTouch in Input.touches)
						{

							if (beginTouch.phase == TouchPhase.Began)
							{
								// People2 takes touches that begin on the left half, the mirror of
								// People.
								if (beginTouch.position.x < screenMiddlePosition)
								{
									touchBeganPosition = beginTouch.position;
									fingerId = beginTouch.fingerId;

								}
							}
							else
							{
								if (beginTouch.fingerId == fingerId)
								{
									if (beginTouch.phase == TouchPhase.Ended || beginTouch.phase == TouchPhase.Canceled)
									{
										touchDirection = (Vector3)beginTouch.position - touchBeganPosition;

                                        // For People2 every known camera layout flips only the
                                        // horizontal part of the swipe.
                                        switch (currentCameraState)
                                        {
                                            case CameraState.FaceToFace:
                                                touchDirection.x *= -1;
                                                break;
                                            case CameraState.Crisscross:
                                                touchDirection.x *= -1;
                                                break;
                                            case CameraState.SameSide:
                                                touchDirection.x *= -1;
                                                break;
                                            default:
                                                Debug.LogError("PlayerController： Update->PlayerMode.TwoPlayer->相机状态出错！");
                                                break;
                                        }

                                        if (currentState != PlayerState.DropOut && _sceneController.CurrentGameState != GameState.GameOver)
                                        {
                                            gestureTime = Time.realtimeSinceStartup;
                                        }
										fingerId = -1;
									}
								}
							}
						}
					}

					break;
				default:
					Debug.LogError("玩家标签未定义： " + currentPlayerTag);
					break;
			}
		}

		// There is no computer to turn in TwoPlayer.
		if (Input.GetKeyDown(KeyCode.T) && _computerController != null)
		{
			Debug.LogWarning("Test");
			_computerController.transform.LookAt(_computerController.transform.position - Vector3.forward);
		}
	}

	/// <summary>
	/// Uses swipes recorded by Update: the first new swipe while bouncing starts the serve, and the
	/// next one hits it.
	/// </summary>
	void FixedUpdate()
    {
		// 如果手势大于上一次手势时间并且人物状态是拍球的状态，那人物挥动网球拍发球
		switch(currentState)
        {
			case PlayerState.Bounce:
				// Example: prevGestureTime 10.0 and a swipe stamped at 10.4 start the serve, and
				// prevGestureTime becomes 10.4.
				if (gestureTime > prevGestureTime)
				{
					prevGestureTime = gestureTime;

					currentAnimator.SetTrigger("serve");
					currentState = PlayerState.Serve;
					SetAniStartTime();
				}
				break;
			case PlayerState.Serve:
				// 如果发球过程中 手势大于上次手势 准备接球
				if (gestureTime > prevGestureTime)
				{
					// Set to the current time rather than to gestureTime, so any swipe stamped
					// earlier is already old.
					prevGestureTime = Time.realtimeSinceStartup;

					currentAnimator.SetTrigger("servehit");

					// FixedUpdate ignores swipes in GoBack until a reset or RestartBounce puts the
					// player back into Bounce.
					currentState = PlayerState.GoBack;
					SetAniStartTime();
				}
				else
				{
					// 1.5秒没有接到球，打丢球
					if(_sceneController.CurrentGameState != GameState.GameTutorial)
                    {
						// Outside the tutorial, 1.5 s after the serve animation began with no
						// second swipe, the serve is dropped.
						if (Time.realtimeSinceStartup - aniStartTime > 1.5f)
						{
							currentAnimator.SetTrigger("dropout");

							currentState = PlayerState.DropOut;
							// 1秒钟后重新拍球
							StartCoroutine(RestartBounce());
						}
					}
				}
				break;
			default:

				break;
        }
    }

	/// <summary>
	/// WaitForSeconds uses scaled time. Swipes made during DropOut were not stamped, so the next
	/// serve needs a fresh swipe.
	/// </summary>
	IEnumerator RestartBounce()
    {
		yield return new WaitForSeconds(1f);
		currentState = PlayerState.Bounce;
		currentAnimator.SetTrigger("bounce");
    }
	/// <summary>
	/// Turns the serve swipe into a ball velocity: y comes from a fixed start velocity, z is chosen
	/// so the ball reaches a fixed depth in the flight time, and x is blended between two edge
	/// targets by the swipe angle. The result is checked, sent to the receiver, and shown on the
	/// speed panel.
	/// </summary>
	public void AnimationServeHit()
	{
		tennisBall.gameObject.SetActive(true);
		virtualBall.SetActive(false);

		if (ballMoveController == null)
        {
			ballMoveController = tennisBall.GetComponent<BallMoveController>();
        }

        if (_computerController != null || _player2Controller != null)
        {
            tempTennisballPos = new Vector3(tennisBall.position.x, tennisBall.position.y, tennisBall.position.z);

			if(_sceneController.CurrentGameState != GameState.GameTutorial)
            {
				// Only y of this start velocity sets the flight time; x and z are replaced below.
				_tempCurVelocity = new Vector3(3f, -3f, 15f);
			}
            else
            {
				_tempCurVelocity = new Vector3(3f, -1f, 15f);
			}

			_timeToFloor = Util.TimeToFloor(tempTennisballPos.y, _tempCurVelocity.y);

			if(currentPlayerTag == PlayerTag.People)
            {
				// z velocity that carries the ball to z 6.18 in the flight time; for example, from
				// z -11.793 with a flight time of 0.5 s it is (6.18 + 11.793) / 0.5 ≈ 35.95.
				standardSpeedZ = (6.18f - tempTennisballPos.z) / _timeToFloor;

				// Serving from the right aims between x -3 and 1 with -1.9 as the standard; from
				// the left the range is -1 to 3 with 1.9. People2 pairs the sides the other way
				// round because it faces -z.
				if (serverIsRight)
				{
					maxSpeedX = (1f - tempTennisballPos.x) / _timeToFloor;
					minSpeedX = (-3f - tempTennisballPos.x) / _timeToFloor;
					standardSpeedX = (-1.9f - tempTennisballPos.x) / _timeToFloor;
				}
				else
				{
					maxSpeedX = (3f - tempTennisballPos.x) / _timeToFloor;
					minSpeedX = (-1f - tempTennisballPos.x) / _timeToFloor;
					standardSpeedX = (1.9f - tempTennisballPos.x) / _timeToFloor;
				}

				// Per-player serve counters kept on SceneController.
				_sceneController.pone_serve_total++;
				Debug.Log("pone_serve_total  " + _sceneController.pone_serve_total);
			}
            else
            {
				standardSpeedZ = (-6.2f - tempTennisballPos.z) / _timeToFloor;

				if (!serverIsRight)
				{
					maxSpeedX = (1f - tempTennisballPos.x) / _timeToFloor;
					minSpeedX = (-3f - tempTennisballPos.x) / _timeToFloor;
					standardSpeedX = (-1.9f - tempTennisballPos.x) / _timeToFloor;
				}
				else
				{
					maxSpeedX = (3f - tempTennisballPos.x) / _timeToFloor;
					minSpeedX = (-1f - tempTennisballPos.x) / _timeToFloor;
					standardSpeedX = (1.9f - tempTennisballPos.x) / _timeToFloor;
				}

				_sceneController.ptwo_serve_total++;
				Debug.Log("ptwo_serve_total    " + _sceneController.ptwo_serve_total);
			}
			
            // Vector3.Angle gives 0 to 180 degrees. Its cosine blends x: 0° gives maxSpeedX, 90°
            // gives standardSpeedX, 180° gives standard − (standard − min) = minSpeedX, and 60°
            // gives standard + 0.5 × (max − standard).
            touchDeltaDegree = Vector3.Angle(Vector3.right, touchDirection);

            if (touchDeltaDegree < 90.0f)
            {
                _tempCurVelocity.x = standardSpeedX + (maxSpeedX - standardSpeedX) * Mathf.Cos(touchDeltaDegree * Mathf.Deg2Rad);
            }
            else
            {
                _tempCurVelocity.x = standardSpeedX + (standardSpeedX - minSpeedX) * Mathf.Cos(touchDeltaDegree * Mathf.Deg2Rad);
            }

            _tempCurVelocity.z = standardSpeedZ;

            // Only a serve that CalcTargetPosition accepts sends the receiver moving; otherwise
            // the server just waits.
            serveHitBack = ballMoveController.CalcTargetPosition(_timeToFloor, _tempCurVelocity, true, currentPlayerTag, serverIsRight);
            if (serveHitBack)
            {
                switch (_gameManager.CurrentPlayerMode)
                {
                    case PlayerMode.Promotion:
                    case PlayerMode.QuickGame:
                        _computerController.StartMoveToTarget(tempTennisballPos, _tempCurVelocity, _timeToFloor, true);
                        break;
                    case PlayerMode.TwoPlayer:
						_player2Controller.StartMoveToTarget(tempTennisballPos, _tempCurVelocity, _timeToFloor, true);
						break;
                    default:
                        break;
                }
            }
            else
            {
                currentAnimator.SetTrigger("wait");
            }

            _tempCurVelocity.y = 0;

            // The displayed speed is the horizontal velocity magnitude scaled by 4.8, because y
            // was zeroed just above.
            float speed = _tempCurVelocity.magnitude * 4.8f;
			textSpeed.text = speed.ToString("f1") + "km/h";

			// The panel slides 20 units, up in TwoPlayer and down otherwise, over 0.5 s, waits 0.5
			// s, slides back over 0.3 s and hides. SetUpdate(true) runs these tweens on unscaled
			// time.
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
			// The callback changes the captured tempPosition back by 20, so the second tween
			// returns to the starting height.
			speedPanel.DOLocalMoveY(tempPosition, 0.5f).SetUpdate(true).OnComplete(()=> 
            {
				if (_gameManager.CurrentPlayerMode == PlayerMode.TwoPlayer)
				{
					tempPosition -= 20;
				}
				else
				{
					tempPosition += 20;
				}

				speedPanel.DOLocalMoveY(tempPosition, 0.3f).SetUpdate(true).OnComplete(() => 
                {
					speedPanel.gameObject.SetActive(false);
				}).SetDelay(0.5f);
            }
            );

			if (maxServeSpeed <= speed)
            {
				maxServeSpeed = speed;
            }
		}
		else
		{
			Debug.LogError("ComputerController is null");
		}
	}
	/// <summary>
	/// After a serve that is in, the server glides back to the baseline centre at 3 m/s whatever
	/// playerSpeed is; for example 1.2 m takes 0.4 s. After a serve that is out, it stays where it
	/// is.
	/// </summary>
	void AnimationServeHitEnd()
	{
		// Stops any running move so the new tween alone controls the transform.
		_Transform.DOKill();

		float runTime = Vector3.Distance(currentPlayerTag == PlayerTag.People2 ? middlePosition2 : middlePosition, _Transform.position) / 3;

		if (serveHitBack)
		{
			// 回位状态
			currentState = PlayerState.GoBack;

			switch (currentPlayerTag)
			{
				case PlayerTag.People:
					if (serverIsRight)
					{
						currentAnimator.SetTrigger("glissadeleft");
						Debug.Log("<——<——<——<——<——<——");
						_Transform.DOLocalMove(middlePosition, runTime).OnComplete(()=> 
                        {
							currentAnimator.SetTrigger("wait");
							currentState = PlayerState.Waiting;
						});
					}
					else
					{
						Debug.Log("——>——>——>——>——>——>");
						currentAnimator.SetTrigger("glissaderight");
						_Transform.DOLocalMove(middlePosition, runTime).OnComplete(()=> 
                        {
							currentAnimator.SetTrigger("wait");
							currentState = PlayerState.Waiting;
						});
					}
					SetAniStartTime();

					break;
				case PlayerTag.People2:
					if (serverIsRight)
					{
						currentAnimator.SetTrigger("glissadeleft");
						// For People2 the completion only triggers "wait" and leaves currentState
						// as GoBack.
						_Transform.DOLocalMove(middlePosition2, runTime).OnComplete(()=> 
                        {
							currentAnimator.SetTrigger("wait");
						});
					}
					else
					{
						currentAnimator.SetTrigger("glissaderight");
						// 回位状态
						_Transform.DOLocalMove(middlePosition2, runTime).OnComplete(() =>
						{
							currentAnimator.SetTrigger("wait");
						});
					}
					break;
				default:
					break;
			}
		}
	}

    void SetAniStartTime()
    {
		aniStartTime = Time.realtimeSinceStartup;
    }

	public void SetHitBallTime()
	{
	}

	public bool CatchBall
	{
		get {
			return catchBall;
		}
	}

	/// <summary>
	/// Called by the opponent after its hit, with the ball's start position, velocity, time to
	/// floor and whether it lands in. It works out the meeting point, shifts it so the ball comes
	/// to the racket side, and delays the run so the player arrives just before the swing is due.
	/// </summary>
	public void StartMoveToTarget(Vector3 startPosition, Vector3 ballVelocity, float timeToFloor, bool ballIsNotOut)
	{
		startMoveTime = Time.realtimeSinceStartup;

		Vector3 finalTarget = Vector3.zero;
		// At the net the ball is met where it crosses a plane near the net, z -1 for People and z
		// 1.25 for People2; for example, from z 7 at vz -14, People's time is |7 + 1| / 14 ≈ 0.57
		// s.
		if (isCloseNet)
		{
            switch(currentPlayerTag)
            {
				case PlayerTag.People:
					// 离网时着陆点
					timeToNet = Mathf.Abs((startPosition.z + 1f)) / Mathf.Abs((ballVelocity.z));
					break;
				case PlayerTag.People2:
					timeToNet = Mathf.Abs((middlePositionCloseNet2.z - startPosition.z)) / (ballVelocity.z);
					break;
				default:
					break;
            }
			// Straight-line position after timeToNet; y is cleared further down.
			finalTarget = ballVelocity * timeToNet + startPosition;
		}
		else
		{
			// 计算反弹达到1.4m所需的时间, 计算X、Z方向的位移
			float upCalcTime = Util.TimeToHeight(ballVelocity.y, timeToFloor, 1.4f);
			// Landing point plus the extra x and z travel while the ball rises back to 1.4 m, with
			// z scaled by Util.speedZScaleFactor; the total time grows to match.
			finalTarget = startPosition + ballVelocity * timeToFloor + new Vector3(ballVelocity.x * upCalcTime, 0, ballVelocity.z * upCalcTime * Util.speedZScaleFactor);
			finalTarget.y = 0f;
			timeToFloor = timeToFloor + upCalcTime;
		}

		// Offsets the stop point so the ball passes on the swing side: a ball landing at smaller x
		// than People stands People 1.424 m to its right (1 m at the net) and 0.5 m behind, for a
		// backhand; otherwise 1 m to the left (0.5 m at the net). People2 mirrors this, with
		// "behind" meaning +z.
		switch (currentPlayerTag)
		{
			case PlayerTag.People:
				// 根据目标位置判断哪个方向击球
				if (finalTarget.x < _Transform.position.x)
				{
					if (isCloseNet)
					{
						finalTarget += new Vector3(1f, 0, -0.5f);
					}
					else
					{
						finalTarget += new Vector3(1.424f, 0, -0.5f);
					}

					targetIsLeft = true;

				}
				else
				{
					if (isCloseNet)
					{
						finalTarget += new Vector3(-0.5f, 0, -0.5f);
					}
					else
					{
						finalTarget += new Vector3(-1f, 0, -0.5f);
					}
					targetIsLeft = false;
				}
				break;
			case PlayerTag.People2:
				if (finalTarget.x < _Transform.position.x)
				{
					if (isCloseNet)
					{
						finalTarget += new Vector3(0.5f, 0, 0.5f);
					}
					else
					{
						finalTarget += new Vector3(1f, 0, 0.5f);
					}
					targetIsLeft = false;

				}
				else
				{
					if (isCloseNet)
					{
						finalTarget -= new Vector3(1f, 0, -0.5f);
					}
					else
					{
						finalTarget -= new Vector3(1.424f, 0, -0.5f);
					}
					targetIsLeft = true;
				}

				break;
			default:
				break;
        }

		finalTarget.y = 0f;
		// Run time at playerSpeed over the ground distance, with y cleared.
		float runTime = (finalTarget - _Transform.position).magnitude / playerSpeed;

		// Wait = ball time − run time − swing lead (0.333 s on the backhand side, 0.265 s on the
		// forehand side). Example: ball time 1.2 s, run 0.6 s, backhand gives 0.267 s of waiting
		// before the run.
		if (isCloseNet)
		{
			// 等待时间
			waitTime = timeToNet - runTime;
		}
		else
		{
			waitTime = timeToFloor - runTime;
		}

		if(targetIsLeft)
		{
			waitTime -= 0.333f;
		}
		else
		{
			waitTime -= 0.265f;
		}

		switch (currentPlayerTag)
		{
			case PlayerTag.People:
				_Transform.LookAt(_Transform.position + Vector3.forward);
				break;
			case PlayerTag.People2:
				_Transform.LookAt(_Transform.position - Vector3.forward);
				break;
			default:
				break;
        }

		// Replaces any recovery or earlier chase tween still running.
		_Transform.DOKill();

		// A non-negative wait means the ball can be reached: the run starts after waitTime, and on
		// arrival the player faces the net and swings, except on a baseline ball that is out or
		// after the opponent hit the net.
		if (waitTime >= 0f)
        {
			catchBall = true;
			_Transform.DOLocalMove(finalTarget, runTime).SetDelay(waitTime).OnStart(() =>
			{
				// 在移动之前开启奔跑动画
				_Transform.LookAt(finalTarget);
				currentAnimator.SetTrigger("run");
			}).OnComplete(() =>
			{
				switch (currentPlayerTag)
				{
					case PlayerTag.People:
						_Transform.LookAt(_Transform.position + Vector3.forward);
						break;
					case PlayerTag.People2:
						_Transform.LookAt(_Transform.position - Vector3.forward);
						break;
					default:
						break;
				}
				// 播放正握击球 targetIsLeft => true 在球场左边
				if (targetIsLeft)
				{
					if (isCloseNet)
					{
						currentAnimator.SetTrigger("backhandhitleft");
					}
					else
					{
						if(ballIsNotOut && !otherHitNet)
                        {
							currentAnimator.SetTrigger("backhandhitleft");
						}
                        else
                        {
							currentAnimator.SetTrigger("wait");
						}
					}
				}
				else // 右边
				{
					if (isCloseNet)
					{
						currentAnimator.SetTrigger("foretwohand");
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
				}
			});
		}
        else
        {
			// A negative wait means the ball cannot be reached: the player runs toward the target
			// after 0.1 s, clamped to x ±6 and to its own half in z, and then only waits.
			catchBall = false;
			finalTarget.x = Mathf.Clamp(finalTarget.x, -6f, 6f);
			if (currentPlayerTag == PlayerTag.People2)
			{
				finalTarget.z = Mathf.Clamp(finalTarget.z, 0f, 13.5f);
			}
			else
			{
				finalTarget.z = Mathf.Clamp(finalTarget.z, -13.5f, 0f);
			}
			runTime = (finalTarget - _Transform.position).magnitude / playerSpeed;

			_Transform.DOLocalMove(finalTarget, runTime).SetDelay(0.1f).OnStart(() =>
			{
				// 在移动之前开启奔跑动画
				currentAnimator.SetTrigger("run");
				_Transform.LookAt(finalTarget);
			}).OnComplete(() =>
			{
				switch (currentPlayerTag)
				{
					case PlayerTag.People:
						_Transform.LookAt(_Transform.position + Vector3.forward);
						break;
					case PlayerTag.People2:
						_Transform.LookAt(_Transform.position - Vector3.forward);
						break;
					default:
						break;
				}
				currentAnimator.SetTrigger("wait");
			});
		}
	}

	/// <summary>
	/// Returns the ball only if a swipe ended after the chase began and recently enough: within 0.2
	/// s at the net and 0.8 s at the baseline. For example, a swipe at 10.0 and contact at 10.5
	/// pass at the baseline but not at the net.
	/// </summary>
	public void AnimationHit()
	{
		if (catchBall)
		{
			float currentTime = Time.realtimeSinceStartup;
			if (isCloseNet)
			{
				if (gestureTime > startMoveTime && currentTime - gestureTime < 0.2f)
				{
					CalcBallSpeedDirection();
				}
			}
			else
			{
				if (gestureTime > startMoveTime && currentTime - gestureTime < 0.8f)
				{
					CalcBallSpeedDirection();
				}
			}
		}
		else
		{
			Debug.Log("AnimationHit>>>>>>>>>>>>>>>>>>>>>>>>>>>没有接到球！");
		}
	}

	/// <summary>
	/// Builds the return velocity the same way as the serve: fixed y, z aimed at this player's
	/// standardPoint, and x blended by swipe angle between the court borders from Util. The result
	/// goes to the opponent together with whether it lands in.
	/// </summary>
	void CalcBallSpeedDirection()
    {
		if (ballMoveController == null)
		{
			ballMoveController = tennisBall.GetComponent<BallMoveController>();
		}

		_tempCurVelocity = Vector3.zero;
		if (_sceneController.CurrentGameState != GameState.GameTutorial)
		{
			_tempCurVelocity.y = 0.3f;
		}
		else
		{
			_tempCurVelocity.y = 1f;
		}

		_timeToFloor = Util.TimeToFloor(tennisBall.position.y, _tempCurVelocity.y);
		float maxSpeedX = (Util.borderMaxX - tennisBall.position.x) / _timeToFloor;
		float minSpeedX = (Util.borderMinX - tennisBall.position.x) / _timeToFloor;

		float standardSpeedX = 0f;
		float standardSpeedZ = 0f;

        switch(currentPlayerTag)
        {
			// For the Computer tag the standard speeds stay 0, so z is 0 and x blends around 0.
			case PlayerTag.Computer:

				break;
			case PlayerTag.People:
				standardSpeedX = (standardPoint.x - tennisBall.position.x) / _timeToFloor;
				standardSpeedZ = (standardPoint.z - tennisBall.position.z) / _timeToFloor;
				break;
			case PlayerTag.People2:
				standardSpeedX = (standardPoint2.x - tennisBall.position.x) / _timeToFloor;
				standardSpeedZ = (standardPoint2.z - tennisBall.position.z) / _timeToFloor;
				break;
			default:
				break;
        }

        float touchDeltaDegree = Vector3.Angle(Vector3.right, touchDirection);
		if(_sceneController.CurrentGameState == GameState.GameTutorial)
        {
			// The tutorial clamps the angle to 20–140°, so the cosine stays between about 0.94 and
			// −0.77 and the ball never reaches the full borders.
			touchDeltaDegree = Mathf.Clamp(touchDeltaDegree, 20f, 140f);
		}

		if (touchDeltaDegree < 90.0f)
		{
			_tempCurVelocity.x = standardSpeedX + (maxSpeedX - standardSpeedX) * Mathf.Cos(touchDeltaDegree * Mathf.Deg2Rad);
		}
		else
		{
			_tempCurVelocity.x = standardSpeedX + (standardSpeedX - minSpeedX) * Mathf.Cos(touchDeltaDegree * Mathf.Deg2Rad);
		}

		_tempCurVelocity.z = standardSpeedZ;

		bool ballNotOut = ballMoveController.CalcTargetPosition(_timeToFloor, _tempCurVelocity, false, currentPlayerTag, SceneController.Instance.isRightServer);

        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.QuickGame:
				_computerController.StartMoveToTarget(tennisBall.position, _tempCurVelocity, _timeToFloor, ballNotOut);
                break;
            case PlayerMode.TwoPlayer:
				_player2Controller.StartMoveToTarget(tennisBall.position, _tempCurVelocity, _timeToFloor, ballNotOut);
                break;
            default:
                break;
        }

		_tempCurVelocity.y = 0;
	}

	/// <summary>
	/// Recovers after a swing: People nearer the net than z -6.8, or already at the net, moves to
	/// the net point and stays in net mode; otherwise it returns to the baseline centre, both at
	/// playerSpeed. People2 mirrors this around z 6.8. A missed chase plays "serverwait" instead.
	/// </summary>
	public void AnimationHitEnd()
	{
		if (catchBall)
        {
			_Transform.DOKill();

			switch (currentPlayerTag)
			{
				case PlayerTag.People:
					// 判断 ? 1.到网前 : 2.反方向网前 : 3.返回原位
					if (isCloseNet || _Transform.position.z > -6.8f)
					{
						isCloseNet = true;
						// 离球网近 机器人回位点
						float runTime = (_Transform.position - middlePositionCloseNet).magnitude / playerSpeed;
						_Transform.DOLocalMove(middlePositionCloseNet, runTime).OnStart(() =>
						{
							currentAnimator.SetTrigger("run");
							_Transform.LookAt(middlePositionCloseNet);
						}).OnComplete(() =>
						{
							_Transform.LookAt(_Transform.position + Vector3.forward);
							currentAnimator.SetTrigger("wait");
						});
					}
					else
					{
						// 回位状态 可能会跑回来导致动画出错需要Kill 
						float runTime = (_Transform.position - middlePosition).magnitude / playerSpeed;
						_Transform.DOLocalMove(middlePosition, runTime).OnStart(() =>
						{
							currentAnimator.SetTrigger("run");
							_Transform.LookAt(middlePosition);
						}).OnComplete(() =>
						{
							_Transform.LookAt(_Transform.position + Vector3.forward);
							currentAnimator.SetTrigger("wait");
						});
					}

					break;
				case PlayerTag.People2:
					// People2 turns toward -z before running, since its recovery tweens start from
					// here.
					_Transform.LookAt(_Transform.position - Vector3.forward);
					if (isCloseNet || _Transform.position.z < 6.8f)
					{
						isCloseNet = true;
						// 离球网近 机器人回位点
						float runTime = (_Transform.position - middlePositionCloseNet2).magnitude / playerSpeed;
						_Transform.DOLocalMove(middlePositionCloseNet2, runTime).OnStart(() =>
						{
							currentAnimator.SetTrigger("run");
							_Transform.LookAt(middlePositionCloseNet2);
						}).OnComplete(() =>
						{
							_Transform.LookAt(_Transform.position - Vector3.forward);
							currentAnimator.SetTrigger("wait");
						});
					}
					else
					{
						// 回位状态 可能会跑回来导致动画出错需要Kill 
						float runTime = (_Transform.position - middlePosition2).magnitude / playerSpeed;
						_Transform.DOLocalMove(middlePosition2, runTime).OnStart(() =>
						{
							currentAnimator.SetTrigger("run");
							_Transform.LookAt(middlePosition2);
						}).OnComplete(() =>
						{
							_Transform.LookAt(_Transform.position - Vector3.forward);
							currentAnimator.SetTrigger("wait");
						});
					}
					break;
				default:
					break;
            }
		}
		else
		{
			currentAnimator.SetTrigger("serverwait");
		}
	}

	/// <summary>
	/// Readies this player to serve from the given side. Clearing both gesture times means no
	/// earlier swipe can start the serve; the player and ball move to fixed spots, and old triggers
	/// are cleared before "bounce".
	/// </summary>
	public void ResetServer(bool isRight)
	{
		virtualBall.SetActive(true);

		gestureTime = 0f;
		prevGestureTime = 0f;
		serverIsRight = isRight;

		StopAndWait();
		switch (currentPlayerTag)
		{
			case PlayerTag.People2:
				if (serverIsRight)
				{
					_Transform.position = new Vector3(-0.96f, 0f, maxZPosition);
					tennisBall.position = tennisBallRightPosition2;
				}
				else
				{
					_Transform.position = new Vector3(1.36f, 0f, maxZPosition);
					tennisBall.position = tennisBallLeftPosition2;
				}
				_Transform.LookAt(_Transform.position - Vector3.forward);
				break;
			case PlayerTag.People:
				if (serverIsRight)
				{
					_Transform.position = new Vector3(0.86f, 0f, -12.54f);
					tennisBall.position = tennisBallRightPosition;
				}
				else
				{
					_Transform.position = new Vector3(-0.96f, 0f, -12.54f);
					tennisBall.position = tennisBallLeftPosition;
				}
				_Transform.LookAt(_Transform.position + Vector3.forward);
				break;
			default:
				break;
		}
		ResetAllTriggers();
		// 休息状态
		currentAnimator.SetTrigger("bounce");
		currentState = PlayerState.Bounce;
	}

	/// <summary>
	/// Places the receiver 1.7 m off centre on its baseline, clears its own and the opponent's
	/// rally flags, and restarts the camera calculation unless the game is over.
	/// </summary>
	public void ResetWaitPosition(bool isRight)
	{
		isCloseNet = false;
		virtualBall.SetActive(false);

		StopAndWait();
		switch (currentPlayerTag)
		{
			case PlayerTag.People:
				if (isRight)
				{
					_Transform.position = new Vector3(1.7f, 0f, -12.54f);
				}
				else
				{
					_Transform.position = new Vector3(-1.7f, 0f, -12.54f);
				}
				_Transform.LookAt(_Transform.position + Vector3.forward);
				break;
			case PlayerTag.People2:
				if (isRight)
				{
					_Transform.position = new Vector3(-1.7f, 0f, maxZPosition);
				}
				else
				{
					_Transform.position = new Vector3(1.7f, 0f, maxZPosition);
				}
				_Transform.LookAt(_Transform.position - Vector3.forward);
				break;
			default:
				break;
		}

		currentState = PlayerState.Waiting;

		ResetParameter();

        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.QuickGame:
				_computerController.ResetParameter();
				break;
            case PlayerMode.TwoPlayer:
				_player2Controller.ResetParameter();
				break;
            default:
                break;
        }

		if (_sceneController.CurrentGameState != GameState.GameOver)
        {
			cameraController.StartCalcCamera();
		}
	}

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so this picks 1, 2 or 3, matching triggers
    /// win1 to win3.
    /// </summary>
    public void PlayWinAnimation()
    {
		_Transform.DOKill();

		switch (currentPlayerTag)
		{
			case PlayerTag.People:
				_Transform.LookAt(_Transform.position + Vector3.forward);
				break;
			case PlayerTag.People2:
				_Transform.LookAt(_Transform.position - Vector3.forward);
				break;
			default:
				break;
        }

		int random = Random.Range(1, 4);
		currentAnimator.SetTrigger("win" + random);
    }
    public void StopAndWait()
    {
		_Transform.DOKill();
		currentAnimator.SetTrigger("wait");
    }

	/// <summary>
	/// Keeps the player in place and leaves "serverwait" as the only pending trigger, because
	/// ResetAllTriggers clears the earlier "wait" triggers first.
	/// </summary>
	public void ResetWaitServer()
	{
		virtualBall.SetActive(false);
		isCloseNet = false;

		StopAndWait();
		currentAnimator.SetTrigger("wait");
		switch (currentPlayerTag)
		{
			case PlayerTag.People:
				_Transform.LookAt(_Transform.position + Vector3.forward);
				break;
			case PlayerTag.People2:
				_Transform.LookAt(_Transform.position - Vector3.forward);
				break;
			default:
				break;
		}
		ResetAllTriggers();
		currentAnimator.SetTrigger("serverwait");

		ResetParameter();

        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.QuickGame:
				_computerController.ResetParameter();
				break;
            case PlayerMode.TwoPlayer:
				_player2Controller.ResetParameter();
				break;
            default:
                break;
        }
	}

	/// <summary>
	/// Clears the per-rally flags; the reset methods call it for both this player and the opponent.
	/// </summary>
	public void ResetParameter()
    {
		isCloseNet = false;
		otherHitNet = false;

		catchBall = true;
	}

	/// <summary>
	/// Stops the current chase and turns toward the ball; the flag also stops a baseline chase
	/// still in progress from ending in a swing.
	/// </summary>
	public void OtherHitNet()
	{
		otherHitNet = true;

		StopAndWait();
		currentAnimator.SetTrigger("wait");
		_Transform.LookAt(ballMoveController.transform);
	}

	public void UpdateTips()
    {
		if (_sceneController.CurrentGameState == GameState.GameTutorial )
		{
			TutorialManager.Instance.ShowTips();
		}
	}

    /// <summary>
    /// Clears every trigger this class sets, plus "forehandlow", so a trigger set but not yet used
    /// cannot fire after a reset.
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
