/*
 * Shows a one-shot feedback image (good, early, late, out or foul) in the language GameManager
 * reports. Awake registers the static Instance and deactivates the object, so it starts hidden. A
 * SetSprite method picks the sprite. Each activation then runs OnEnable, which makes the image
 * opaque, sizes it to that sprite, waits 0.7 s, fades it out over 0.5 s on unscaled time and
 * deactivates the object again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MessageController : MonoBehaviour {
    
    public Image imageMessage;
    public Sprite spriteGood;
    public Sprite spriteEarly;
    public Sprite spriteLate;
    public Sprite spriteOut;
    public Sprite spriteFoul;
    [Header("中文切换")]
    public Sprite spriteGoodC;
    public Sprite spriteEarlyC;
    public Sprite spriteLateC;
    public Sprite spriteOutC;
    public Sprite spriteFoulC;

    private static MessageController m_MessageController;
    public static MessageController Instance {
        get {
            return m_MessageController;
        }
    }

    GameManager _gameManager;

    void Awake() {
        m_MessageController = this;
        _gameManager = GameManager.Instance;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The sprite must be set before activation, because SetNativeSize here sizes the image to
    /// whatever sprite is current.
    /// </summary>
    void OnEnable() {
        imageMessage.color = Color.white;
        imageMessage.SetNativeSize();
        imageMessage.DOFade(0, 0.5f).SetDelay(0.7f).SetUpdate(true).OnComplete(() => {
            this.gameObject.SetActive(false);
        });
    }

    public void SetSpriteFoul() {
        if (_gameManager.LanguageIsChinese) {
            imageMessage.sprite = spriteFoulC;
        } else {
            imageMessage.sprite = spriteFoul;
        }
    }

    public void SetSpriteOut() {
        if (_gameManager.LanguageIsChinese) {
            imageMessage.sprite = spriteOutC;
        } else {
            imageMessage.sprite = spriteOut;
        }
    }

    public void SetSpriteLate() {
        if (_gameManager.LanguageIsChinese) {
            imageMessage.sprite = spriteLateC;
        } else {
            imageMessage.sprite = spriteLate;
        }
    }

    public void SetSpriteEarly() {
        if (_gameManager.LanguageIsChinese) {
            imageMessage.sprite = spriteEarlyC;
        } else {
            imageMessage.sprite = spriteEarly;
        }
    }

    public void SetSpriteGood() {
        if (_gameManager.LanguageIsChinese) {
            imageMessage.sprite = spriteGoodC;
        } else {
            imageMessage.sprite = spriteGood;
        }
    }


}
