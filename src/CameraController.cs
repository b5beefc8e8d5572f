/*
 * Drives the match camera. It snaps to a start pose, waits until the opening tween completes or is
 * tapped through, then follows the player from behind and above. StartCalcCamera resets the pose
 * and the followers and starts ChangeGameState. After 0.3 seconds that coroutine starts the game
 * or the tutorial tips, has the computer serve when it is its turn, and sets needCalcCamera so
 * FixedUpdate begins following, except in TwoPlayer mode. SmoothFollowerObj is a damped follower
 * that leads its target by the target's estimated velocity.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class CameraController : MonoBehaviour {
	
	private Vector3 positionVector;
	
	/// <summary>
	/// Copied into positionVector on each StartCalcCamera call. While following, its z sets the
	/// distance behind the player and its y is replaced by a height derived from startPosition.
	/// </summary>
	public Vector3 targetPositionVector = new Vector3(0.0f,4.0f,14.0f);
	
	public Vector3 startRotation = new Vector3(20f,0f,0f);
	
	public Vector3 startPosition = new Vector3(0.0F, 7.8f, -25.0f);
	
	public float rotationFactor = 13.0f;
	
	public string targetPlayerTag = "Player";
	private SmoothFollowerObj posFollow;
	
	private SmoothFollowerObj lookFollow;
	
	private Vector3 lastVelocityDir = Vector3.zero;
	
	private Vector3 lastPos = Vector3.zero;
	[HideInInspector]
	public bool needCalcCamera;
	private Transform character;
	private SceneController _sceneController;
	private static CameraController _instance;
	public static CameraController Instance
	{get{return _instance;}}
	void Awake()
	{
		_instance = this;
		transform.DORotate(startRotation,0f);
		// Zero-length tweens apply the start pose, and the completion callback then calls
		// StartCalcCamera.
		transform.DOLocalMove(startPosition,0f).OnComplete(StartCalcCamera);
	}
	// Use this for initialization
	void Start () {
		_sceneController = SceneController.Instance;
		needCalcCamera = false;
	}
	private Vector3 tempCharacterP;
	private float t;
	private Vector3 currentRotation;
	void FixedUpdate()
	{
		if (SceneController.Instance.CurrentGameState == GameState.IsGaming && needCalcCamera == true)
		{
			if (character == null)
				character = GameObject.FindGameObjectWithTag (targetPlayerTag).transform;
			tempCharacterP = character.position;
			
			// calc from velocity
			lastVelocityDir += (tempCharacterP - lastPos) * 8;
			
			lastPos = tempCharacterP;
			
			// add in character forward
			lastVelocityDir += character.forward * Time.deltaTime;
			
			// Dropping x keeps the direction in the y-z plane.
			lastVelocityDir.x = 0;
			// ditch vertical
			lastVelocityDir = lastVelocityDir.normalized;
			
			// calc from current position
			Vector3 curDir = transform.position - tempCharacterP;
			
			curDir.x = 0;
			
			Vector3 projPoint = curDir;
			
			Vector3 onto = character.up;
			
			// OrthoNormalize turns projPoint into a unit vector perpendicular to the player's up,
			// so a camera more than one unit away gets a unit direction that is later scaled by
			// positionVector.z.
			Vector3.OrthoNormalize(ref onto, ref projPoint);
			
			if (curDir.sqrMagnitude > projPoint.sqrMagnitude)
			{
				// preserve current distance
				curDir = projPoint;
			}
			
			// The follow target sits on the centre line x = 0, so the camera does not pan sideways
			// with the player.
			tempCharacterP.x = 0;
			
			Vector3 finalDir = curDir;
			
			// t is the fraction of the way from the start z toward z = 0. With a start z of -25
			// and a camera z of -15, t = 0.4 and the height becomes 7.8 - 0.8 = 7.0.
			t = (Mathf.Abs ((startPosition.z - transform.position.z)/startPosition.z));
			currentRotation = startRotation;
			
			currentRotation.x = rotationFactor + (transform.position.z/startPosition.z)*(startRotation.x - rotationFactor);
			positionVector.y = startPosition.y-2*t;
			if(GameManager.Instance.CurrentPlayerMode != PlayerMode.TwoPlayer)
			transform.position =
				posFollow.Update(tempCharacterP + finalDir * Mathf.Abs(positionVector.z) + onto * positionVector.y, Time.deltaTime);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A tap during the opening animation, or on the first tutorial tip, kills the running
		// camera tween and starts following at once.
		if(_sceneController.CurrentGameState == GameState.OpeningAnimation
			||( _sceneController.CurrentGameState == GameState.GameTutorial && TutorialManager.Instance.GetTipsIndex == 0))
		{
			if (Input.GetMouseButtonUp(0))
			{
				transform.DOKill();
				StartCalcCamera();
			}
		}
	}
	


	
	public void resetCameraPos()
    {
        transform.position = startPosition;
        Debug.LogWarning("resetCamera");
    }

	public void StartCalcCamera()
	{
        if (_sceneController.CurrentGameState == GameState.GameTutorial)
        {
            TutorialManager.Instance.HideTips();
        }
		character = GameObject.FindGameObjectWithTag(targetPlayerTag).transform;
		transform.position = startPosition;
		transform.rotation = Quaternion.Euler(startRotation);
		positionVector = targetPositionVector;
		// The position follower blends over 0.5 seconds and leads the target by 1.3 times its
		// estimated velocity.
		posFollow = new SmoothFollowerObj(0.5f, 1.3f);
		
		lookFollow = new SmoothFollowerObj(0.1f, 0.0f);
		
		
		// The reset calls place each follower on its current target with zero velocity.
		posFollow.Update(transform.position, 0, true);
		lookFollow.Update(character.position, 0, true);
		
		lastVelocityDir = character.forward;
		lastPos = character.position;
		StartCoroutine(ChangeGameState());
	}
	
	IEnumerator ChangeGameState()
	{
		yield return new WaitForSeconds(0.3f);
		// Stops any other coroutine on this component, such as one started by an earlier
		// StartCalcCamera call.
		StopAllCoroutines ();
        if (_sceneController.CurrentGameState != GameState.GameTutorial)
        {
            _sceneController.StartGame();
        }
        else
        {
            // In the tutorial the game is not started here; the tips show again unless the
            // tutorial is already carrying on.
            if (!TutorialManager.Instance.CarryOn)
            {
                TutorialManager.Instance.ShowTips();
            }
        }

        // The computer's serve is started here only in modes that have a computer opponent.
        if (_sceneController.servePlayer == PlayerTag.Computer)
		{
			switch(GameManager.Instance.CurrentPlayerMode)
			{
			case PlayerMode.Promotion:
			case PlayerMode.QuickGame:
				GameObject.FindGameObjectWithTag("Computer").GetComponent<ComputerController>().StartServeBall();
				break;
			case PlayerMode.TwoPlayer:break;
			default:break;
			}
		}
		
		needCalcCamera = true;
	}
}

public class SmoothFollowerObj
{
	private Vector3 targetPosition;
	
	private Vector3 position;
	
	private Vector3 velocity;
	
	private float smoothingTime;
	
	private float prediction;
	
	public SmoothFollowerObj(float smoothingTime)
	{
		this.targetPosition = Vector3.zero;
		this.position = Vector3.zero;
		this.velocity = Vector3.zero;
		this.smoothingTime = smoothingTime;
		this.prediction = 1.0f;
	}
	
	public SmoothFollowerObj(float smoothingTime, float prediction)
	{
		this.targetPosition = Vector3.zero;
		this.position = Vector3.zero;
		this.velocity = Vector3.zero;
		this.smoothingTime = smoothingTime;
		this.prediction = prediction;
	}
	
	public Vector3 Update(Vector3 targetPositionNew, float deltaTime)
	{
		// The target's velocity is estimated as its change since the previous call divided by
		// deltaTime.
		Vector3 targetVelocityNew = (targetPositionNew - this.targetPosition)/deltaTime;
		
		this.targetPosition = targetPositionNew;
		
		// With a smoothingTime of 0.5 and a deltaTime of 0.02, 0.04 of the new desired velocity is
		// mixed in; a deltaTime at or above smoothingTime jumps straight to it.
		float blendFactor = Mathf.Min(1.0f, deltaTime/this.smoothingTime);
		
		// The desired velocity points from the current position to the target, led by prediction
		// times the target's velocity.
		this.velocity = this.velocity * (1.0f - blendFactor) + 
			(this.targetPosition + targetVelocityNew * this.prediction - this.position) * blendFactor;
		
		this.position += this.velocity * Time.deltaTime;
		
		return this.position;
	}
	
	/// <summary>
	///  For resetting at start of game etc.
	/// </summary>
	public Vector3 Update(Vector3 targetPositionNew, float deltaTime, bool reset)
	{
		// A reset snaps the follower to the target and clears its velocity, and deltaTime is not
		// used.
		if (reset)
		{
			this.targetPosition = targetPositionNew;
			this.position = targetPositionNew;
			this.velocity = Vector3.zero;
			return this.position;
		}
		
		return Update(targetPositionNew, deltaTime);
	}
	
	public Vector3 GetPosition()
	{
		return position;
	}
	
	public Vector3 GetVelocity()
	{
		return this.velocity;
	}
}
