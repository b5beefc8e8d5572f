/*
 * Drives the loading screen. On the very first launch it writes default settings through both
 * managers; it then loads the settings and picks the Chinese or default main-menu scene from the
 * system language. It loads that scene asynchronously with activation held back. Update lets the
 * scene activate once loading reaches Unity's 0.9 hold point and at least four real seconds have
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LoadingScene : MonoBehaviour
{

    private AudioManager _AudioManager;
    private GameManager _GameManager;

    private float startLoadingTime;
    private AsyncOperation loadOperation;
    private bool loadScene = false;



    public Image imageLoading;
    public Sprite spriteLoading;



    void Start()
    {
        _AudioManager = BaseSingleton<AudioManager>.Instance;
        _GameManager = GameManager.Instance;
        if (PlayerPrefs.GetInt("FirstLoad", 0) == 0)
        {
            PlayerPrefs.SetInt("FirstLoad", 1);
            _AudioManager.FirstLoadGame();
            _GameManager.FirstLoadGame();
        }
        _GameManager.MainUIState = MainMenuUI.MainUI;
        _AudioManager.InitAudioData();
        // InitGameData must run before the sprite check and StartLoadMainMenu, since it sets
        // LanguageIsChinese.
        _GameManager.InitGameData();
        if (_GameManager.LanguageIsChinese)
        {
            imageLoading.sprite = spriteLoading;
        }
        startLoadingTime = Time.realtimeSinceStartup;
        loadScene = true;
        StartLoadMainMenu();
        Advertisement.Instance.InitAdsInGame();
    }

    void Update()
    {
        if (loadScene && loadOperation.progress >= 0.8999f && Time.realtimeSinceStartup - startLoadingTime > 4.0f)
        {
            loadScene = false;
            loadOperation.allowSceneActivation = true;
        }
    }

    void StartLoadMainMenu()
    {
        if (_GameManager.LanguageIsChinese)
        {
            loadOperation = SceneManager.LoadSceneAsync("MainMenuScene_C");
        }
        else
        {
            loadOperation = SceneManager.LoadSceneAsync("MainMenuScene");
        }
        loadOperation.allowSceneActivation = false;
    }
}
