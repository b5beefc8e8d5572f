/*
 * Each time the panel is enabled, it shows the number of the set about to be played, in Chinese or
 * English, then fades the panel out and deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AutoFadeOut : MonoBehaviour {
	public CanvasGroup panel;
	public Text textSet;
	public Font chineseFont;
	private SceneController _sceneController;
	// Use this for initialization
	void Awake () {
		if(GameManager.Instance.LanguageIsChinese)
		{
			textSet.font = chineseFont;
		}
		_sceneController = SceneController.Instance;
	}
	void OnEnable () {
		if(GameManager.Instance.LanguageIsChinese)
		{
			// The set number is the wins of both sides plus one, so 2 and 1 wins gives set 4.
			textSet.text = "第 "+(_sceneController.playerWinGameCount+_sceneController.computerWinGameCount + 1).ToString() + " 盘";
		}
		else
		{
			textSet.text = "Set "+(_sceneController.playerWinGameCount+_sceneController.computerWinGameCount + 1).ToString();
		}
		panel.alpha = 1f;
		// SetUpdate(true) runs the tween on unscaled time, so the panel still fades when the time
		// scale is zero.
		panel.DOFade(0.0f, 0.5f).SetDelay(1f).SetUpdate(true)
			.OnComplete(()=>{
			gameObject.SetActive(false);
		});
	}
}
