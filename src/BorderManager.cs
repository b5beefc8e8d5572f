/*
 * Trigger on the court border that stops the ball named Tennis, lets BallMoveController decide the
 * point, then hides the ball.
 */
using UnityEngine;

public class BorderManager : MonoBehaviour
{
    /// <summary>
    /// Called when the trigger enters.
    /// </summary>
    /// <param name="other">Other.</param>
    public void OnTriggerEnter(Collider other)
    {
        // The match is by object name, so any other collider passes through untouched.
        if (other.name.Equals("Tennis"))
        {
            BallMoveController controller = other.GetComponent<BallMoveController>();
            controller.curVelocity = Vector3.zero;
            controller.BallIsOut();
            other.gameObject.SetActive(false);
        }
    }
}
