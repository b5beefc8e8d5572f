using UnityEngine;
using UnityEngine.UI;
using Z_Sprite;

/// <summary>
/// Settings screen: difficulty, tie-break, sound effects, music and music volume. Each control
/// shows the saved value when the panel opens; the setters save to PlayerPrefs.
/// </summary>
public class SettingPanel : MonoBehaviour {
	public GameObject buttonDifficultyDown;
	public GameObject buttonDifficultyUp;
	public Text textDifficulty;
	public Toggle toggleTieBreak;
	public Toggle toggleEffectMusic;
	public Toggle toggleBgMusic;
	public Slider sliderBgVolume;

	GameManager _gameManager;
	AudioManager _audioManager;

	void Awake()
	{
		_gameManager = GameManager.Instance;
		_audioManager = AudioManager.Instance;
	}

	void OnEnable()
	{
		textDifficulty.text = _gameManager.DifficultyLevel.ToString();
		toggleTieBreak.isOn = _gameManager.TieBreakIsOn;
		toggleEffectMusic.isOn = _audioManager.EffectMusicIsOn;
		toggleBgMusic.isOn = _audioManager.BgMusicIsOn;
		sliderBgVolume.value = _audioManager.BgMusicVolume;
	}

	// Listeners are added after the first OnEnable has set the controls, so showing a value does
	// not change it.
	void Start()
	{
		buttonDifficultyDown.SetButtonClick(() => StepDifficulty(-1));
		buttonDifficultyUp.SetButtonClick(() => StepDifficulty(1));
		toggleTieBreak.onValueChanged.AddListener(isOn => _gameManager.TieBreakIsOn = isOn);
		toggleEffectMusic.onValueChanged.AddListener(isOn => _audioManager.ToggleEffectMusic());
		toggleBgMusic.onValueChanged.AddListener(isOn => _audioManager.ToggleBgMusic());
		sliderBgVolume.onValueChanged.AddListener(_audioManager.SetBgVolume);
	}

	// DifficultyLevel wraps, so -1 from 0 gives 2 and +1 from 2 gives 0.
	void StepDifficulty(int step)
	{
		_gameManager.DifficultyLevel += step;
		textDifficulty.text = _gameManager.DifficultyLevel.ToString();
	}
}
