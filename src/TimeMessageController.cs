/*
 * Shows a message in white on this object's Text. Half a second after each enable, the text's
 * alpha fades to zero over another half second.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 表示当前时间的控制器
/// </summary>
public class TimeMessageController : MonoBehaviour
{
    private Text textMessage;

    void OnEnable()
    {
        Invoke("DoFadeColor", 0.5f);
    }

    private void DoFadeColor()
    {
        textMessage.CrossFadeAlpha(0, 0.5f, false);
    }


    void SetMessage(string message)
    {
        if (textMessage == null)
        {
            textMessage = GetComponent<Text>();
        }
        textMessage.color = Color.white;
        textMessage.text = message;
    }
}
