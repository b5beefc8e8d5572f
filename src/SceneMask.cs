using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Z_Sprite
{
    /// <summary>
    /// Full-screen fade mask: fades its CanvasGroup's alpha between opaque (1) and clear (0).
    /// Fades run on unscaled time, so they work while the game is paused.
    /// </summary>
    public class SceneMask : MonoBehaviour
    {
        const float duration = 0.3f;
        bool isPlayTween;

        /// <summary>
        /// True while a fade runs.
        /// </summary>
        public bool IsPlayTween { get { return isPlayTween; } }

        public void FadeIn()
        {
            FadeIn(null);
        }

        /// <summary>
        /// From opaque to clear, then onComplete.
        /// </summary>
        public void FadeIn(Action onComplete)
        {
            Fade(1, 0, onComplete);
        }

        /// <summary>
        /// To opaque, then loads the scene.
        /// </summary>
        public void FadeOut(string sceneName)
        {
            Fade(0, 1, () => SceneManager.LoadScene(sceneName));
        }

        /// <summary>
        /// To opaque, runs inBetween while the screen is covered, then back to clear.
        /// </summary>
        public void FadeOutToIn(Action inBetween)
        {
            Fade(0, 1, () =>
            {
                inBetween();
                FadeIn();
            });
        }

        void Fade(float from, float to, Action onComplete)
        {
            gameObject.SetActive(true);
            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = from;
            isPlayTween = true;
            canvasGroup.DOFade(to, duration).SetUpdate(true).OnComplete(() =>
            {
                isPlayTween = false;
                if (onComplete != null)
                    onComplete();
            });
        }
    }
}
