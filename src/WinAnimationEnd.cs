/*
 * When the animator leaves the state this behaviour is attached to, it calls ReserverBall(false,
 * -1), unless the game is over, which is only logged.
 */
using UnityEngine;

public class WinAnimationEnd : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (SceneController.Instance.CurrentGameState != GameState.GameOver)
        {
            SceneController.Instance.ReserverBall(false, -1);
        }
        else
        {
            Debug.LogWarning("胜利动画播放完成，当前游戏已经结束！   " + animator.gameObject.name);
        }
    }
}
