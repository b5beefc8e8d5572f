/*
 * Runs the withdraw confirmation dialog opened from the win panel. Start localises the prompt for
 * the current mode and wires Yes and No. No hides the dialog, shows MenuController's win panel
 * again and clears isTerminalPanelShow. Yes returns to the main menu in QuickGame; in other modes
 * it swaps the win panel for the prize panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Z_Sprite;

public class WithdrawPanelController : MonoBehaviour
{
    public GameObject prizePanel;
    public GameObject winPanel;

    public Text textInfo;
    public Text textYes;
    public Text textNo;

    public Transform buttonYes;
    public Transform buttonNo;

    private GameManager _gameManager;

    private void Start()
    {
        _gameManager = GameManager.Instance;
        // Promotion and TwoPlayer change text only in Chinese and keep the scene's English text;
        // only QuickGame writes English strings.
        switch (_gameManager.CurrentPlayerMode)
        {
            case PlayerMode.Promotion:
            case PlayerMode.TwoPlayer:
                if (_gameManager.LanguageIsChinese)
                {
                    textInfo.text = "你 真 的 想 退 出 游 戏 吗？\n（你 将 输 掉 这 场 比 赛 !）";
                    textYes.text = "是";
                    textNo.text = "否";
                    textInfo.fontSize = 30;
                }
                break;

            case PlayerMode.QuickGame:
                if (_gameManager.LanguageIsChinese)
                {
                    textInfo.text = "你 真 的 想 放 弃 这 场 游 戏 吗？";
                    textYes.text = "是";
                    textNo.text = "否";
                    textInfo.fontSize = 30;
                }
                else
                {
                    textInfo.text = "Do you really want to withdraw the Game?";
                    textYes.text = "YES";
                    textNo.text = "NO";
                }
                break;
        }

        UIEventExtend.SetButtonClick(buttonYes, YesClick);
        // Undoes the opening of the dialog: the win panel comes back and the flag that
        // WinPanelController.WithDrawGame set is cleared.
        UIEventExtend.SetButtonClick(buttonNo, ()=> 
        {
            gameObject.SetActive(false);
            MenuController.Instance.winPanel.gameObject.SetActive(true);
            MenuController.Instance.isTerminalPanelShow = false;
        });
    }

    /// <summary>
    /// 当点击yes时，跳转到奖励界面，如果是promotionMode那么直接退出返回主菜单
    /// </summary>
    private void YesClick()
    {
        // Resets the global Time.timeScale to 1 before loading the menu scene for the current
        // language, since the scale persists across scene loads.
        if (_gameManager.CurrentPlayerMode == PlayerMode.QuickGame)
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
            // Other modes replace the win panel with the prize panel and keep isTerminalPanelShow
            // set while the prize panel shows.
            winPanel.SetActive(false);
            prizePanel.SetActive(true);
            MenuController.Instance.isTerminalPanelShow = true;
            this.gameObject.SetActive(false);
        }
    }
}
