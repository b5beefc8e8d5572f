/*
 * Runs the tutorial as a sequence of tip objects indexed by tipsIndex. Start shows the first tip
 * and finds the controllers, ShowTips advances to the next tip and shows it, and HideTips hides
 * the current one. CalculateTouch checks each input against what the current step asks for, hides
 * the tip on a match, and reports whether it matched. Tips from index 2 on freeze Time.timeScale
 * until hidden, and carryOn is true while a shown tip is waiting. Step 4 ends the tutorial by
 * setting up both sides and starting the game after a short coroutine.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour
{
    public GameObject[] tips;
    public int tipsIndex = 0;
    public GameObject tutorialUI;
    public GameObject gameUI;
    private static TutorialManager _instance;
    public static TutorialManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private ComputerController _computerController;
    private PlayerController _playerController;
    private SceneController _sceneController;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        tips[tipsIndex].SetActive(true);
        // Any Inspector value is replaced by the object found at this hierarchy path.
        tutorialUI = GameObject.Find("Canvas/TutorialUI");

        // Only Promotion and QuickGame have a computer opponent, so _computerController stays null
        // in TwoPlayer.
        switch (GameManager.Instance.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.QuickGame:
                _computerController = GameObject.FindGameObjectWithTag("Computer").GetComponent<ComputerController>();
                break;
            case PlayerMode.TwoPlayer:
                break;
        }
        _playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        _sceneController = SceneController.Instance;
    }

    /// <summary>
    /// 隐藏动画提示信息
    /// </summary>
    public void HideTips()
    {
        tips[tipsIndex].SetActive(false);
        Time.timeScale = 1f;
       	carryOn = false;
    }


    /// <summary>
    /// 显示附加的动画提示信息
    /// </summary>
    public void ShowTips()
    {
        tipsIndex++;
        // Index 1 shows with time running; from index 2 on the game pauses until HideTips sets the
        // scale back to 1.
        if (tipsIndex > 1)
        {
            Time.timeScale = 0f;
        }
      	carryOn = true;
        tips[tipsIndex].SetActive(true);
    }

    public int GetTipsIndex
    {
        get
        {
            return tipsIndex;
        }
    }

    private bool carryOn = true;

    public bool CarryOn
    {
        get
        {
            return carryOn;
        }
    }
    /// <summary>
    /// 计算滑动时
    /// </summary>
    public bool CalculateTouch(Vector3 touchDirection)
    {
        //点击后
        if (tipsIndex == 1)
        {
  
            HideTips();
            return true;
              
        }
        //左滑动后
        else if (tipsIndex == 2)
        {
            // Vector3.Angle is unsigned, so only the angle from the x axis counts. Example: a
            // swipe of (-10, 10) gives 135° with sqrMagnitude 200, which passes; (-10, -10) also
            // gives 135° and passes. A sqrMagnitude above 100 means a length above 10.
            float angle = Vector3.Angle(Vector3.right, touchDirection);
            if (angle > 120 && angle < 160 && touchDirection.sqrMagnitude > 100)
            {
             
                HideTips();
				return true;
                
            }
			return false;
        }
        //右滑动后
        else if (tipsIndex == 3)
        {
            // Same test over 20° to 80°: for example, (10, 10) gives 45° and passes.
            float angle = Vector3.Angle(Vector3.right, touchDirection);
            if (angle >20 && angle <80 && touchDirection.sqrMagnitude > 100)
            {
              
                HideTips();
				return true;
             
            }
			return false;
        }
        //上滑动后
        else if (tipsIndex == 4)
        {
            // The final step checks no direction and calls no HideTips. It restores time, hides
            // the whole tutorial UI and starts the match.
            Time.timeScale = 1f;
            _sceneController.InitializePlayer();
            tutorialUI.SetActive(false);
            // _computerController is assigned only in Promotion and QuickGame; TwoPlayer has no
            // computer to set up.
            if (_computerController != null)
            {
                _computerController.InitializeGame(true);
            }
            _playerController.InitializeGame(true);

            _sceneController.SetDelayState();
            StartCoroutine(SwitchGameStart());
            gameUI.SetActive(true);

            PlayerPrefs.SetInt("FirstInGame", 1);
            return true;
        }

		return false;
    }

    IEnumerator SwitchGameStart()
    {
        // Waits 0.3 s of scaled time, which runs because step 4 already set the scale back to 1.
        yield return new WaitForSeconds(0.3f);
        _sceneController.StartGame();

        if(GameManager.Instance.CurrentPlayerMode == PlayerMode.QuickGame)
        {
			MenuController.Instance.InitPanelInfo(0,0,0,0);
        }

        // The serve speeds and serve counts of every side are zeroed before camera tracking
        // starts, so the match begins with empty serve statistics.
        if (_playerController != null)
        {
            _playerController.maxServeSpeed = 0;
        }
		if (_computerController != null)
        {
            _computerController.maxServeSpeed = 0;
		}
		if(_sceneController != null){
			Debug.Log("清空发球数据");
			_sceneController.com_serve_fault = 0;
			_sceneController.com_serve_total = 0;
			_sceneController.pone_serve_fault = 0;
			_sceneController.pone_serve_total = 0;
			_sceneController.ptwo_serve_fault = 0;
			_sceneController.ptwo_serve_total = 0;
		}

        CameraController.Instance.StartCalcCamera();
    }
}
