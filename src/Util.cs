/*
 * Ball-flight maths for a constant vertical acceleration of gravity (-5). TimeToFloor and
 * TimeToHeight solve y0 + v·t − 2.5·t² for a target height and return the earliest non-negative
 * time. CalcMinSpeedToHitNet gives the vertical speed needed to be at a given height when the ball
 * reaches z = 0.
 */
using UnityEngine;

public class Util
{
    #region 基础设置
    public const float gravity = -5f;
    public const float borderMaxX = 4f;
    public const float borderMinX = -4f;
    public const float speedZScaleFactor = 0.3f;
    public const float animationFactor = 2f; //动画参数
    #endregion
    #region 电脑行为用到的参数
    public Vector3 pLeftServePoint = new Vector3(-1.767f, 3.223f, -11.793f);//玩家在左边发球时手的位置
    public Vector3 pRightServePoint = new Vector3(1.767f, 3.223f, -11.793f);//玩家在右边发球时手的位置
    public Vector3 cLeftServePoint = Vector3.zero;//电脑在左边发球时手的位置
    public Vector3 cRightServePoint = Vector3.zero;//电脑在右边发球时手的位置

    #endregion
    public static float TimeToFloor(float startPositionY, float ballVelocityY)
    {
        // Roots of y0 + vy·t − 2.5·t² = 0. Example: y0 = 1.25 and vy = 0 give root √12.5 ≈ 3.536,
        // timeA ≈ −0.707 and timeB ≈ 0.707, so 0.707 is returned. If vy² + 10·y0 is negative, the
        // square root and the result are NaN.
        float root = Mathf.Sqrt(ballVelocityY * ballVelocityY - -2f * -gravity * startPositionY);
        float timeA = (-ballVelocityY + root) / gravity;
        float timeB = (-ballVelocityY - root) / gravity;
        if (timeA >= 0 && timeB >= 0)
        {
            return timeA < timeB ? timeA : timeB;
        }

        return timeA < 0 ? timeB : timeA;
    }
    public static float TimeToHeight(float velocityY, float timeToFloor, float bounceHeight)
    {
        // The landing speed with its sign flipped is the upward speed after the bounce. Example:
        // velocityY 0 and timeToFloor 1 give 5; for bounceHeight 1.25 delta is 12.5 and the roots
        // are about 0.293 and 1.707, so 0.293 is returned. A negative delta means the height is
        // never reached, and the constant 0.3 comes back.
        float v_y = (velocityY + timeToFloor * gravity) * -1;
        float delta = v_y * v_y + 2f * gravity * bounceHeight;
        if (delta < 0)
        {
            return speedZScaleFactor;
        }
        float differenceHeightA = (-v_y + Mathf.Sqrt(delta)) / gravity;
        float differenceHeightB = (-v_y - Mathf.Sqrt(delta)) / gravity;
        if (differenceHeightA >= 0 && differenceHeightB >= 0)
        {
            return differenceHeightA < differenceHeightB ? differenceHeightA : differenceHeightB;
        }
        if (differenceHeightA < 0)
        {
            return differenceHeightB;
        }
        return differenceHeightA;
    }
    /// <summary>
    /// 计算某时刻的速度
    /// </summary>
    /// <param name="currentPosition"></param>
    /// <param name="speedY"></param>
    /// <param name="speedZ"></param>
    /// <returns></returns>
    public static float MinSpeedToNet(Vector3 currentPosition, float speedY, float speedZ)
    {
        if (currentPosition.y < 1f)
        {
            return speedZ;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// 电脑根据当前球的位置，速度计算出能否上网
    /// </summary>
    /// <param name="currentPosition"></param>
    /// <param name="currentSpeedZ"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public static float CalcMinSpeedToHitNet(Vector3 currentPosition, float currentSpeedZ, float height = 1.1f)
    {
        // 计算到达网的时刻
        float time = Mathf.Abs(currentPosition.z) / currentSpeedZ;
        // 计算高度速度 ， g = -5
        float currentSpeedY;
        // -2.5 = (0-Y)/t*t
        if (currentPosition.y > height)
        {
            // Solves height = y + v·t − 2.5·t² for v. Example: z = −10 and speed 10 give t = 1,
            // and then y = 1 with height 1.1 gives v = 2.6. A zero currentSpeedZ divides by zero.
            currentSpeedY = (height - currentPosition.y - (-2.5f * time * time)) / time;
        }
        else
        {
            currentSpeedY = (height - currentPosition.y - (-2.5f * time * time)) / time;
        }
        return currentSpeedY;
    }
}
