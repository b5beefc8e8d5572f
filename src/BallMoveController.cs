/*
 * Moves the tennis ball with its own projectile integration in FixedUpdate, predicts where each
 * hit lands and whether that spot is in bounds, and reports outcomes to SceneController. Every hit
 * first goes through CalcTargetPosition, which stores the velocity, hitter and serve flag and sets
 * ballIsNotOut. BallIsOut, called from the border trigger, and HitTheNet then read that same state
 * to decide between aces, points, serve faults and out calls. Bounces are damped unless the shot
 * was in and the controllers report the rally as caught.
 */
using UnityEngine;
using System.Collections;

public class BallMoveController : MonoBehaviour {

    [HideInInspector]
    public Vector3 targetPosition;

    private MessageController m_MessageController;
	private AudioManager _AudioManager;
	public AudioClip audioLand;
	public AudioClip audioHitTennis;
	public AudioSource currentAudioSource;
	
	/// <summary>
	/// Velocity in units per second; gravity changes y on every physics step, while x and z change
	/// only at bounces or the net.
	/// </summary>
	public Vector3 curVelocity;
	public bool serveHit = true;
	private PlayerTag curPlayer;
	public PlayerTag CurPlayer
	{
		get{
			return curPlayer;
		}
	}
	private Transform _Transform;
	private SceneController _sceneController;
	private PlayerController _PlayerController;
    private PlayerController _player2Controller;
    private ComputerController _ComputerController;
	private GameManager _gameManager;
	public TrailRenderer tailingEffect;
    /// <summary>
    /// Set by CalcTargetPosition from the predicted landing spot, then read at each bounce and when
    /// the ball leaves play.
    /// </summary>
    private bool ballIsNotOut;
	void Awake()
	{
		_Transform = transform;
		_gameManager = GameManager.Instance;
        tailingEffect.enabled = true;
		
	}
	
	// Use this for initialization
	void Start () {
		_sceneController = SceneController.Instance;
		// A Player-tagged object is expected in every mode; the other side is the computer in
		// Promotion and QuickGame, a second human in TwoPlayer, and stays null in any other mode.
		_PlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		switch(_gameManager.CurrentPlayerMode)
		{
		case PlayerMode.Promotion:
		case PlayerMode.QuickGame:
			_ComputerController = GameObject.FindGameObjectWithTag("Computer").GetComponent<ComputerController>();
			break;
		case PlayerMode.TwoPlayer:
			_player2Controller = GameObject.FindGameObjectWithTag("Player2").GetComponent<PlayerController>();
			break;
		default:break;
		}
		_AudioManager = AudioManager.Instance;
        m_MessageController = MessageController.Instance;
    }
   
	/// <summary>
	/// 计算当前落点
	/// </summary>
	/// <returns><c>true</c>, if target position was calced, <c>false</c> otherwise.</returns>
	/// <param name="timeToFloor">Time to floor.</param>
	/// <param name="currentVelocity">Current velocity.</param>
	/// <param name="isServeHit">If set to <c>true</c> is serve hit.</param>
	/// <param name="currentPlayer">Current player.</param>
	/// <param name="isRightServe">If set to <c>true</c> is right serve.</param>
	public bool CalcTargetPosition(float timeToFloor, Vector3 currentVelocity, bool isServeHit,PlayerTag currentPlayer,bool isRightServe)
	{
		if(_AudioManager == null){
			_AudioManager = AudioManager.Instance;
		}
		_AudioManager.PlayOneShotAudio (currentAudioSource,audioHitTennis,1f);
		if(_PlayerController == null)
		{
			_PlayerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		}
		_PlayerController.SetHitBallTime();
		curVelocity = currentVelocity;
		serveHit = isServeHit;
		curPlayer = currentPlayer;
		// The landing spot ignores gravity on x and z: horizontal velocity times the caller's time
		// to floor, added to the current position. Example: velocity x 1, z -10, time 1.2 and
		// position (0.5, 1, 10) give (1.7, 0, -2).
		targetPosition.x = curVelocity.x * timeToFloor;
		targetPosition.z = curVelocity.z * timeToFloor;
		targetPosition += _Transform.position;
		targetPosition.y = 0;

        ballIsNotOut = true;
        Debug.Log("true");
		// Serves are checked on x only; the allowed half of the court depends on who serves and
		// from which side, with 0.05 of slack past the centre line.
		if(isServeHit)
		{
			switch(curPlayer)
			{
			case PlayerTag.Computer:
			case PlayerTag.People2:
				if(isRightServe)
				{
					// The computer or second player serving from the right must land in -0.05 to
					// 4.256, while the human player serving from the right gets the mirrored range
					// -4.256 to 0.05.
					if(targetPosition.x < -0.05f || targetPosition.x > 4.256f)
					    {
						    ballIsNotOut = false;
                        Debug.Log("false");
                    }
				}
				else
				{
					if(targetPosition.x < -4.256f || targetPosition.x > 0.05f)
					{
						ballIsNotOut = false;
                        Debug.Log("false");
                    }
				}
			break;
			case PlayerTag.People:
				if(isRightServe)
				{
					if(targetPosition.x < -4.256f || targetPosition.x > 0.05f)
					{
						ballIsNotOut = false;
                        Debug.Log("false");
                    }
				}
				else
				{
					if(targetPosition.x > 4.256f || targetPosition.x < -0.05f)
					{
						ballIsNotOut = false;
                        Debug.Log("false");
                    }
				}
			break;
			default:Debug.LogError("玩家标签未定义");break;
			}
		}
		else
        {
            // Rally shots must land within plus or minus 4.256 on x and 11.88 on z.
            if (targetPosition.x > 4.256f || targetPosition.x < -4.256f
			    ||targetPosition.z > 11.88f || targetPosition.z < -11.88f)
		    {
			    ballIsNotOut = false;
                Debug.Log("false");
            }
        }
		return ballIsNotOut;		
	}
	
    private float deltaTime;
    private Vector3 distance;

    void FixedUpdate () {
        deltaTime = Time.fixedDeltaTime;
        distance = curVelocity * deltaTime;    
        // This is the exact constant-acceleration step v·dt + g·dt²/2; the velocity is updated
        // only after it, so the step uses the velocity at the start of the interval.
        distance.y = curVelocity.y * deltaTime + Util.gravity * deltaTime * deltaTime / 2;
        curVelocity.y += Util.gravity * deltaTime;
		_Transform.position += distance;

		//落地
		if (_Transform.position.y <= 0)
		{
			_AudioManager.PlayOneShotAudio(currentAudioSource,audioLand,1f);
			// A full-strength bounce, with z scaled by Util.speedZScaleFactor, happens only when
			// the shot was in and both the player and one opponent controller report CatchBall.
			// Every other bounce keeps 60% of the vertical speed and 80% of the horizontal speed.
			if(ballIsNotOut == true && _PlayerController.CatchBall
				&& ((_ComputerController == null? false:_ComputerController.CatchBall) || (_player2Controller == null ? false :_player2Controller.CatchBall)))
			{
				curVelocity.y = - curVelocity.y;
				curVelocity.z *= Util.speedZScaleFactor;
			}
			else
			{
				curVelocity.y *= -0.6f;
				curVelocity.x *= 0.8f;
				curVelocity.z *= 0.8f;
			}
			// Lifting the ball to 0.1 keeps the y <= 0 test from firing again on the next step for
			// the same bounce.
			_Transform.position = new Vector3(_Transform.position.x, 0.1f, _Transform.position.z);
        }
	}
    public void BallIsOut()
    {
        Debug.LogWarning("触界");
        // An in-bounds shot that leaves play counts as an ace on a serve, and otherwise scores for
        // the hitter through HitScore.
        if(ballIsNotOut == true)
		{
			// The serve fault allowance is reset to 2 whenever a point ends.
			_sceneController.serverFouledCount = 2;
            Debug.Log("还原发球失误次数阈值");
            if(serveHit == true)
			{
				_sceneController.AcesNumberAdd();
			}
			else
				_sceneController.HitScore(curPlayer);			
		}
		else
        {
            m_MessageController.gameObject.SetActive(true);
            if (serveHit == true)
            {
                // A serve that lands out is a fault for the server and adds to that side's fault
                // tally; the allowance is not reset in this branch.
                m_MessageController.SetSpriteFoul();
                _sceneController.ServerPlayerFouled();
                switch (curPlayer)
                {
                    case PlayerTag.Computer:
                        _sceneController.com_serve_fault++;
                        break;
                    case PlayerTag.People2:
                        _sceneController.ptwo_serve_fault++;
                        break;
                    case PlayerTag.People:
                        _sceneController.pone_serve_fault++;
                        Debug.Log("pone_serve_fault     " + _sceneController.pone_serve_fault);
                        break;
                }
            }
            else
            {
                m_MessageController.SetSpriteOut();
                _sceneController.serverFouledCount = 2;
                Debug.Log("还原发球失误次数阈值");
                _sceneController.BallIsOut(curPlayer);
            }
        }

    }
    public void HitTheNet()
    {
        _sceneController.serverFouledCount = 2;
        Debug.Log("还原发球失误次数阈值");
        curVelocity.y = 0;
		curVelocity.x = 0;
		// Vertical and sideways speed are removed and the ball drifts back at a tenth of its z
		// speed, reversed.
		curVelocity.z = curVelocity.z*-0.1f;
        ballIsNotOut = false;
        Debug.Log("false");
        switch (curPlayer)
		{
		case PlayerTag.Computer:
		case PlayerTag.People2:
			// The ball is placed at z 0.15 whichever side hit it.
			_Transform.position = new Vector3(_Transform.position.x, _Transform.position.y, 0.15f);
			print("Computer/People2球击中球网！");
			_PlayerController.OtherHitNet();
			// The side that did not hit the net scores once CurrentHitNet finishes.
			StartCoroutine(CurrentHitNet(PlayerTag.People));
			break;
		case PlayerTag.People:
			_Transform.position = new Vector3(_Transform.position.x, _Transform.position.y, 0.15f);
			print("人物球击中球网！");
			if(_ComputerController)
			{_ComputerController.OtherHitNet();}
			else
			{_player2Controller.OtherHitNet();}
			StartCoroutine(CurrentHitNet(PlayerTag.Computer));
            break;
		}
    }
    /// <summary>
    /// Waits 1.5 seconds so the net hit stays visible, then hides the ball before the point is
    /// awarded.
    /// </summary>
    IEnumerator CurrentHitNet(PlayerTag tag)
    {
        yield return new WaitForSeconds(1.5f);
        this.gameObject.SetActive(false);
		_sceneController.HitScore(tag);
    }
    public void ResetAll()
    {
        // Clearing the velocity means a reactivated ball stays still until the next hit sets a new
        // velocity.
        curVelocity = Vector3.zero;
        this.gameObject.SetActive(false);
    }
}
