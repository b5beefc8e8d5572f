/*
 * Fills the end-of-tour results screen and pays out the prize each time it is enabled. OnEnable
 * reads GameManager's PromotionLevel and SelectedField. The level picks the round and ranking
 * labels in Chinese or English. The level together with the court surface picks a fixed prize,
 * which is shown and then added to GameManager.Money after the promotion state is reset. The back
 * button restores normal time and loads the main menu scene for the current language.
 */
using UnityEngine;
using UnityEngine.UI;
using Z_Sprite;
using UnityEngine.SceneManagement;

public class MatchResultsController : MonoBehaviour {
    public Text matchTittle;
    public Text textRound;

    public Text textPointsTittle;
    public Text textPoints;
    public Text textRankingTittle;
    public Text textRanking;
    public Text textPrizeTittle;
    public Text textPrize;

    public GameObject buttonBackToMain;
    public Image backToWorldTour;
    public Sprite backToWorldTour_C;

    GameManager _gameManager;
    int money;

    /// <summary>
    /// Awake runs before OnEnable, so the cached GameManager is ready when OnEnable reads it; the
    /// points title stays hidden on this screen.
    /// </summary>
    void Awake() {
        _gameManager = GameManager.Instance;
        buttonBackToMain.SetButtonClick(BackToMainMenu);
        textPointsTittle.gameObject.SetActive(false);
    }

    void OnEnable() {
        // Initialize GUI
        if (_gameManager.LanguageIsChinese) {
            matchTittle.text = "比 赛 结 果";
            textRankingTittle.text = "晋 级 赛 等 级";
            textPrizeTittle.text = "获 得 奖 金";
            backToWorldTour.sprite = backToWorldTour_C;
            // A level below 1 is the first round, and 1 to 3 are the next three rounds up to the
            // final. Anything above 3 means the tour is won. The English branch below uses the
            // same split.
            if (_gameManager.PromotionLevel < 1) {
                textRanking.text = "八 分 之 一 决 赛";
                textRound.text = "您 当 前 在 第 一 轮！";
            } else if (_gameManager.PromotionLevel == 1) {
                textRanking.text = "四 分 之 一 决 赛";
                textRound.text = "您 当 前 在 第 二 轮！";
            } else if (_gameManager.PromotionLevel == 2) {
                textRanking.text = "半 决 赛";
                textRound.text = "您 当 前 在 第 三 轮！";
            } else if (_gameManager.PromotionLevel == 3) {
                textRanking.text = "决 赛";
                textRound.text = "您 当 前 在 最 后 一 轮！";
            } else {
                textRanking.text = "您 获 得 胜 利！";
                textRound.text = "比 赛 结 束！";
            }
        } else {
            
            if (_gameManager.PromotionLevel < 1) {
                textRanking.text = "Rank Eighth-Finals";
                textRound.text = "You are in first round！";
            } else if (_gameManager.PromotionLevel == 1) {
                textRanking.text = "Rank Quarter-Finals";
                textRound.text = "You are in second round！";
            } else if (_gameManager.PromotionLevel == 2) {
                textRanking.text = "Rank Semi-Finals";
                textRound.text = "You are in third round！";
            } else if (_gameManager.PromotionLevel == 3) {
                textRanking.text = "Rank Final";
                textRound.text = "You are in the final round！";
            } else {
                textRanking.text = "You Win";
                textRound.text = "All round over!";
            }
        }
        // Initialize Money
        if (_gameManager.PromotionLevel < 1) {
            // The prize grows with both level and surface, Hard lowest and Grass highest; e.g.
            // level 2 on Clay sets money to 375000 and shows "375,000". The number and its
            // displayed text are written side by side in each case.
            switch (_gameManager.SelectedField) {
                case FieldMode.Hard:
                    money = 37000;
                    textPrize.text = "37,000";
                    break;
                case FieldMode.Clay:
                    money = 75000;
                    textPrize.text = "75,000";
                    break;
                case FieldMode.Grass:
                    money = 170000;
                    textPrize.text = "170,000";
                    break;
            }
        } else if (_gameManager.PromotionLevel == 1) {
            switch (_gameManager.SelectedField) {
                case FieldMode.Hard:
                    money = 75000;
                    textPrize.text = "75,000";
                    break;
                case FieldMode.Clay:
                    money = 160000;
                    textPrize.text = "160,000";
                    break;
                case FieldMode.Grass:
                    money = 340000;
                    textPrize.text = "340,000";
                    break;
            }
        } else if (_gameManager.PromotionLevel == 2) {
            switch (_gameManager.SelectedField) {
                case FieldMode.Hard:
                    money = 180000;
                    textPrize.text = "180,000";
                    break;
                case FieldMode.Clay:
                    money = 375000;
                    textPrize.text = "375,000";
                    break;
                case FieldMode.Grass:
                    money = 780000;
                    textPrize.text = "780,000";
                    break;
            }
        } else if(_gameManager.PromotionLevel == 3) {
            switch (_gameManager.SelectedField) {
                case FieldMode.Hard:
                    money = 375000;
                    textPrize.text = "375,000";
                    break;
                case FieldMode.Clay:
                    money = 900000;
                    textPrize.text = "900,000";
                    break;
                case FieldMode.Grass:
                    money = 1850000;
                    textPrize.text = "1,850,000";
                    break;
            }
        } else {
            switch (_gameManager.SelectedField)
            {
                case FieldMode.Hard:
                    money = 1500000;
                    textPrize.text = "1,500,000";
                    break;
                case FieldMode.Clay:
                    money = 3600000;
                    textPrize.text = "3,600,000";
                    break;
                case FieldMode.Grass:
                    money = 7500000;
                    textPrize.text = "7,500,000";
                    break;
            }
            
        }
        // Every level-based label and prize above is chosen before this reset, so they reflect the
        // level the player reached rather than the reset state.
        _gameManager.ResetAllPromotion();
        // The prize is added to the held balance: with 100000 already held, a level 2 Clay finish
        // leaves Money at 475000.
        money = money + _gameManager.Money;
        _gameManager.Money = money;
    }

    /// <summary>
    /// Restores timeScale, which Unity keeps across scene loads, so the menu does not open paused.
    /// MainUIState is set to MainUI before the menu scene for the current language is loaded.
    /// </summary>
    void BackToMainMenu() {
        _gameManager.MainUIState = MainMenuUI.MainUI;
        Time.timeScale = 1f;
        if (_gameManager.LanguageIsChinese) {
            SceneManager.LoadScene("MainMenuScene_C");
        } else {
            SceneManager.LoadScene("MainMenuScene");
        }
    }
}
