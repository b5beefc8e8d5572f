/*
 * Loops a pointing-hand hint and sets a tip text by the language GameManager reports; the hand
 * waits 1.2 s, slides to targetPosition in 1.5 s, holds, snaps home and repeats, all on unscaled
 * time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HelpHandController : MonoBehaviour {
    public Text textTip;
    [Tooltip("中文提示")]
    public string tipContent_C;
    public string tipContent;
    public Transform hand;
    public Vector3 targetPosition;

    private Vector3 originPosition;

    private void Start() {
        if (hand) {
            originPosition = hand.localPosition;
            StartHandAnimation();
        }
        if (GameManager.Instance.LanguageIsChinese) {
            textTip.text = tipContent_C;
        } else {
            textTip.text = tipContent;
        }
    }

    void StartHandAnimation() {
        hand.DOLocalMove(targetPosition, 1.5f).SetDelay(1.2f).SetUpdate(true)
            .OnComplete(EndHandAnimation);
    }
    void EndHandAnimation() {
        // The hand is already at targetPosition here, so this tween acts as a 0.5 s hold before
        // the snap back and restart.
        hand.DOLocalMove(targetPosition, 0.5f).SetUpdate(true)
            .OnComplete(() => {
                hand.localPosition = originPosition;
                StartHandAnimation();
            });
    }
}
