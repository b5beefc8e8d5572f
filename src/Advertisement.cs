/*
 * Creates one persistent GameObject carrying this component on first use, looks up the current
 * Android activity through UnityPlayer, and forwards each ad, rating and event-logging request to
 * that activity as a Java method call by name. Instance must be read before any forwarding method,
 * because that getter is what fills currentActivity. Reward results come back through UpdateReward
 * to a delegate the caller sets. Interstitials can also be throttled to one per 50 seconds of real
 * time.
 */
using System;
using UnityEngine;

public class Advertisement : MonoBehaviour
{
	/// <summary>
	/// Minimum gap in seconds between throttled interstitials, compared against
	/// Time.realtimeSinceStartup.
	/// </summary>
	private const int FULLSCREENAD_DURATION = 50;
	public AndroidJavaClass jc;                              //类  
	public AndroidJavaObject currentActivity;
	private static Advertisement advertisement;
	public delegate void RewardedDelegate(string message);
	public RewardedDelegate rewardedDelegate;
	private Advertisement() { }

	private static readonly object syncObject = new object(); //静态的object
	public static Advertisement Instance
	{
		get {
			// Double-checked lock: the outer test avoids locking once the object exists, and the
			// inner test stops a second object being made if two callers pass the outer test
			// together.
			if (advertisement == null) {
				lock (syncObject) {
					if (advertisement == null) {
						GameObject gameObj = new GameObject ("Advertisement");
						advertisement = gameObj.AddComponent<Advertisement> ();
						// Must run before any forwarding method, since every one of them calls
						// through currentActivity.
						advertisement.CreateAndroidReference ();
						// Keeps the object, and with it the Java references, alive across scene
						// loads.
						DontDestroyOnLoad (gameObj);
					}

				}
			}
			return advertisement;
		}
	}

	private float _fullScreenAD_Duration;
	/// <summary>
	/// Stored as whole seconds and starts at 0, so the first throttled interstitial is shown only
	/// once 50 seconds have passed since startup.
	/// </summary>
	private int _lastFullScreenADPlayTime;

	/// <summary>
	/// 创建android引用
	/// </summary>
	public void CreateAndroidReference(){
		Debug.Log ("******创建android引用");
		jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer"); 
		currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity"); 
	}

	/// <summary>
	/// 显示admob条形广告
	/// </summary>
	public void ShowAdmobBar(){
		Debug.Log ("******显示Admob条形广告");
		currentActivity.Call ("ShowAdmobBar");
	}

	/// <summary>
	/// 隐藏admob条形广告
	/// </summary>
	public void HideAdmobBar(){
		Debug.Log ("******隐藏Admob条形广告");
		currentActivity.Call ("HideAdmobBar");
	}

	/// <summary>
	/// 显示admob方形广告
	/// </summary>
	public void ShowAdmobRect(){
		Debug.Log ("******显示Admob方形广告");
		currentActivity.Call ("ShowAdmobRect");
	}

	/// <summary>
	/// 隐藏admob方形广告
	/// </summary>
	public void HideAdmobRect(){
		Debug.Log ("*******隐藏Admob方形广告");
		currentActivity.Call ("HideAdmobRect");
	}

	/// <summary>
	/// 在期待的时间内显示插页广告
	/// </summary>
	public void ShowInterstitialInDuration(){
		// Example: with the last play at 120, a realtime of 171.4 gives 51.4 and the ad is shown;
		// a realtime of 165 gives 45 and nothing is shown.
		_fullScreenAD_Duration = Time.realtimeSinceStartup - _lastFullScreenADPlayTime;
		if (_fullScreenAD_Duration >= FULLSCREENAD_DURATION) {
			Debug.Log ("UNITY******显示inDuration插页广告");
			_lastFullScreenADPlayTime = (int)Time.realtimeSinceStartup;
			currentActivity.Call ("ShowInterstitial");
		}
	}

	/// <summary>
	/// 立刻显示插页广告
	/// </summary>
	public void ShowInterstitial(){
		Debug.Log ("******立刻显示插页广告");
		// Unlike the throttled version, this does not update the last play time, so it does not
		// push back the next throttled interstitial.
		currentActivity.Call ("ShowInterstitial");
	}

	/// <summary>
	/// 显示奖励视频
	/// </summary>
	public void ShowRewardedVideo(){
		Debug.Log ("******显示奖励视频");
		currentActivity.Call ("ShowRewardedVideo");
	}

	/// <summary>
	/// 显示评价界面
	/// </summary>
	public void ShowRateApp(){
		Debug.Log ("******显示评价界面");
		currentActivity.Call ("ShowRateApp");
	}

	/// <summary>
	/// flurry统计分析
	/// </summary>
	public void FlurryLogEvent(int index){
		Debug.Log ("******Flurry统计分析");
		// The index is passed to the Java method as its single int argument.
		currentActivity.Call ("FlurryLogEvent",index);
	}

	/// <summary>
	/// 在游戏中初始化广告，用于提高启动速度
	/// </summary>
	public void InitAdsInGame(){
		Debug.Log ("******在游戏中初始化广告，用于提高启动速度");
		currentActivity.Call ("InitAdsInGame");
	}

	/// <summary>
	/// 更新奖励
	/// </summary>
	/// <param name="message">Message.</param>
	public void UpdateReward(string message){
		Debug.Log ("******收到："+message);
		// The interstitial timer restarts only when a listener handled the reward, so no throttled
		// interstitial follows within 50 seconds of it.
		if (rewardedDelegate != null) {
			rewardedDelegate (message);
			_lastFullScreenADPlayTime = (int)Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// 提交分数到排行榜
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="score">Score.</param>
	public void SubmitScore(int type,int score){
		Debug.Log ("******提交分数到排行榜 类型： " + type + " 分数："+score);
	}

	/// <summary>
	/// 显示排行榜
	/// </summary>
	/// <param name="type">Type.</param>
	public void ShowLeaderboard(int type){
		Debug.Log ("******显示排行榜 类型： " + type);
	}
}
