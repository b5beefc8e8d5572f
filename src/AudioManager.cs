/*
 * Plays the game's background music and sound effects from one shared instance. FirstLoadGame
 * writes default settings to PlayerPrefs. InitAudioData must run before any playback: it reads the
 * settings and loads every clip from the Resources Audio folder, and until then the clip fields
 * are null. Background music plays on an AudioSource kept next to the current camera's
 * AudioListener and created on demand. Button, referee and audience sounds use scene objects
 * tagged Audio, found by name on first use and cached until ClearAllData. The effect switch gates
 * every effect call, and PeriodIsTB also silences the referee.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 音频管理器
/// </summary>
public class AudioManager : BaseSingleton<AudioManager>
{
    #region 音频资源名称
    /// <summary>
    /// 音频资源存储目录
    /// </summary>
    private const string audioDirectory = "Audio/";
    /// <summary>
    /// 音效开关key
    /// </summary>
    private const string keyEffectMusic = "EffectMusic";
    /// <summary>
    /// 背景音乐开关key
    /// </summary>
    private const string keyBgMusic = "BgMusic";
    /// <summary>
    /// 背景音乐音量
    /// </summary>
    private const string keyBgMusicVolume = "bgMusicVolum";
    #endregion

    #region 参数
    /// <summary>
    /// 音效开关
    /// </summary>
    private bool _effectMusicIsOn = false;
    /// <summary>
    /// 背景音乐开关
    /// </summary>
    private bool _bgMusicIsOn = false;
    #endregion

    #region 公用音频播放器
    /// <summary>
    /// 背景音乐播放器
    /// </summary>
    AudioSource audioBgCom;
    //音频播放器对象
    GameObject[] audioObj;
    //按钮音频播放器
    AudioSource audioSourceButton;
    /// <summary>
    /// 裁判音频播放器
    /// </summary>
    AudioSource audioSourceReferee;
    /// <summary>
    /// 看台音频播放器
    /// </summary>
    AudioSource audioSourceAudience;
    #endregion

    #region 所有音频文件（需要在加载游戏后初始化）
    /// <summary>
    /// 主菜单音乐
    /// </summary>
    private AudioClip audioMainMenuBG;

    /// <summary>
    /// 普通点击按钮音效
    /// </summary>
    private AudioClip audioNormalButton;

    /// <summary>
    /// 选择点击按钮音效
    /// </summary>
    private AudioClip audioSelectButton;

    /// <summary>
    /// 音频对象-0
    /// </summary>
    private AudioClip audioLove;

    /// <summary>
    /// 音频对象-15
    /// </summary>
    private AudioClip audioFifteen;

    /// <summary>
    /// 音频对象-30
    /// </summary>
    private AudioClip audioThirty;

    /// <summary>
    /// 音频对象-40
    /// </summary>
    private AudioClip audioForty;

    /// <summary>
    /// 音频对象-占先
    /// </summary>
    private AudioClip audioAdvantage;

    /// <summary>
    /// 音频对象-平分
    /// </summary>
    private AudioClip audioAll;

    /// <summary>
    /// 音频对象-同分
    /// </summary>
    private AudioClip audioDeuce;

    /// <summary>
    /// 音频对象-发球失误
    /// </summary>
    private AudioClip audioFault;

    /// <summary>
    /// 音频对象-双发失误
    /// </summary>
    private AudioClip audioDoubleFault;

    /// <summary>
    /// 音频对象-界外
    /// </summary>
    private AudioClip audioOut;

    /// <summary>
    /// 音频对象-界外（白人语音）
    /// </summary>
    private AudioClip audioOut2;

    /// <summary>
    /// 音频对象-接球方准备
    /// </summary>
    private AudioClip audioReceiver;

    /// <summary>
    /// 音频对象-发球方继续
    /// </summary>
    private AudioClip audioServer;

    /// <summary>
    /// 音频对象-出乎意料的球
    /// </summary>
    private AudioClip audioSurprise;

    /// <summary>
    /// 音频对象-赢得好球
    /// </summary>
    private AudioClip audioWinGland;

    /// <summary>
    /// 音频对象-赢得局末
    /// </summary>
    private AudioClip audioWinOneGame;

    /// <summary>
    /// 对方失误得分
    /// </summary>
    private AudioClip audioTennisCrapNet;

    /// <summary>
    /// 网球落地的声音
    /// </summary>
    private AudioClip audioLause;
    #endregion

    #region 比赛状态判断和特殊参量(决赛阶段关闭语音提示)
    /// <summary>
    /// 比赛状态判断
    /// </summary>
    private bool periodIsTB;
    /// <summary>
    /// 裁判语音
    /// </summary>
    private AudioClip refereeClip1, refereeClip2, refereeClip3;
    /// <summary>
    /// 看台语音
    /// </summary>
    private AudioClip audienceClip;
    /// <summary>
    /// 背景音乐音量参量
    /// </summary>
    private float _bgMusicVolume = 0.7f;
    #endregion

    #region 常规方法  
    private void Awake()
    {
        // When BaseSingleton.Instance creates the host GameObject, that object has the default
        // name; this replaces it with a fixed one.
        this.gameObject.name = "AudioManager";
    }
    /// <summary>
    /// 游戏第一次加载时初始化一些数据
    /// </summary>
    public void FirstLoadGame()
    {
        // Overwrites any saved settings with both switches on and volume 0.5. The values take
        // effect only when InitAudioData next reads them.
        PlayerPrefs.SetInt(keyEffectMusic, 1);
        PlayerPrefs.SetInt(keyBgMusic, 1);
        PlayerPrefs.SetFloat(keyBgMusicVolume, 0.5f);
    }
    /// <summary>
    /// 初始化音频数据(需要在加载游戏后调用)
    /// </summary>
    public void InitAudioData()
    {
        // A missing key reads as 1, so both switches default to on; any stored value other than 1
        // counts as off.
        _effectMusicIsOn = PlayerPrefs.GetInt(keyEffectMusic, 1) == 1;
        _bgMusicIsOn = PlayerPrefs.GetInt(keyBgMusic, 1) == 1;
        // No default is passed, so an absent key reads as 0 and replaces the 0.7 field
        // initializer; FirstLoadGame is what stores 0.5.
        _bgMusicVolume = PlayerPrefs.GetFloat(keyBgMusicVolume);

        //加载所有音频文件（需要在加载游戏后调用）
        audioMainMenuBG = Resources.Load<AudioClip>(audioDirectory + "BGMusic");
        // Each path resolves under a Resources folder, such as Audio/15. Resources.Load returns
        // null for a missing asset, so that field stays null; PlayBgMusic is the one caller that
        // checks for this and logs.
        audioNormalButton = Resources.Load<AudioClip>(audioDirectory + "BackButton");
        audioSelectButton = Resources.Load<AudioClip>(audioDirectory + "SelectButton");
        audioLove = Resources.Load<AudioClip>(audioDirectory + "0");
        audioFifteen = Resources.Load<AudioClip>(audioDirectory + "15");
        audioThirty = Resources.Load<AudioClip>(audioDirectory + "30");
        audioForty = Resources.Load<AudioClip>(audioDirectory + "40");
        audioAdvantage = Resources.Load<AudioClip>(audioDirectory + "advantage");
        audioAll = Resources.Load<AudioClip>(audioDirectory + "all");
        audioDeuce = Resources.Load<AudioClip>(audioDirectory + "deuce");
        audioFault = Resources.Load<AudioClip>(audioDirectory + "fault");
        audioDoubleFault = Resources.Load<AudioClip>(audioDirectory + "DF");
        audioOut = Resources.Load<AudioClip>(audioDirectory + "out");
        audioOut2 = Resources.Load<AudioClip>(audioDirectory + "out2");
        audioReceiver = Resources.Load<AudioClip>(audioDirectory + "receiver");
        audioServer = Resources.Load<AudioClip>(audioDirectory + "server");
        audioSurprise = Resources.Load<AudioClip>(audioDirectory + "surprise");
        audioWinGland = Resources.Load<AudioClip>(audioDirectory + "WinGland");
        audioWinOneGame = Resources.Load<AudioClip>(audioDirectory + "WinOneGame");
        audioTennisCrapNet = Resources.Load<AudioClip>(audioDirectory + "TennisCrapNet");

        audioLause = Resources.Load<AudioClip>(audioDirectory + "lause");
    }
    /// <summary>
    /// 游戏退出时释放资源
    /// </summary>
    public void ClearAllData()
    {
        // Only the cached sources are dropped, so the next play call searches the tagged objects
        // again. Loaded clips and switch settings are left as they are.
        audioObj = null;
        audioSourceButton = null;
        audioSourceReferee = null;
        audioSourceAudience = null;
    }
    #endregion

    #region 参数赋值和获取
    /// <summary>
    /// 是否开启背景音乐
    /// </summary>
    public bool BgMusicIsOn
    {
        get
        {
            return _bgMusicIsOn;
        }
        // Setting this neither saves to PlayerPrefs nor starts or stops playback; ToggleBgMusic
        // does both.
        set
        {
            _bgMusicIsOn = value;
        }
    }
    /// <summary>
    /// COM一局中的第几分的判断标识符（公平关闭语音提示）
    /// </summary>
    public bool PeriodIsTB
    {
        get
        {
            return periodIsTB;
        }
        // While true, every PlayRefereeAudio overload returns at once; button and audience sounds
        // are unaffected.
        set
        {
            periodIsTB = value;
        }
    }
    public float BgMusicVolume
    {
        get
        {
            return _bgMusicVolume;
        }
        // Unlike BgMusicIsOn, this setter saves the value to PlayerPrefs immediately. It does not
        // touch the playing source's volume, which SetBgVolume sets.
        set
        {
            _bgMusicVolume = value;

            PlayerPrefs.SetFloat(keyBgMusicVolume,_bgMusicVolume);
        }
    }
    /// <summary>
    /// 切换音乐的开关状态
    /// </summary>
    public void ToggleBgMusic()
    {
        // Saves the new state, then either restarts the music through PlayBgMusic or pauses the
        // camera's source. GetBgAudioCom finds or creates that source first, so the pause also
        // works on a camera that has none yet.
        _bgMusicIsOn = !_bgMusicIsOn;
        PlayerPrefs.SetInt(keyBgMusic, _bgMusicIsOn ? 1 : 0);
        if (_bgMusicIsOn)
        {
            PlayBgMusic();
        }
        else
        {
            GetBgAudioCom().Pause();
        }
    }
    /// <summary>
    /// 音效是否开启
    /// </summary>
    public bool EffectMusicIsOn
    {
        get
        {
            return _effectMusicIsOn;
        }
    }
    /// <summary>
    /// 切换音效的开关状态
    /// </summary>
    public void ToggleEffectMusic()
    {
        // Only flips and saves the flag. Sounds already playing go on; each later effect call
        // checks the flag.
        _effectMusicIsOn = !_effectMusicIsOn;
        PlayerPrefs.SetInt(keyEffectMusic, _effectMusicIsOn ? 1 : 0);
    }
    #endregion

    #region 播放背景音乐
    /// <summary>
    /// 播放背景音乐
    /// </summary>
    public void PlayBgMusic()
    {

        // With the switch off this does nothing. Otherwise Play is called every time, so a track
        // that is already playing starts over from the beginning.
        if (this.BgMusicIsOn)
        {
            if (this.audioMainMenuBG != null)
            {
                //获取当前摄像机
                Camera _camera = Camera.main;
                // Camera.main finds only an enabled camera tagged MainCamera, so any camera serves
                // as a fallback. The music source lives on the same GameObject as that camera's
                // AudioListener, and both are added if absent, so a new scene camera gets a new
                // source.
                if (_camera == null)
                {
                    _camera = FindObjectOfType<Camera>();
                }
                //播放背景音乐
                AudioListener _listCamera = _camera.GetComponent<AudioListener>();
                if (_listCamera == null)
                {
                    _listCamera = _camera.gameObject.AddComponent<AudioListener>();
                }
                AudioSource curAudio = _listCamera.GetComponent<AudioSource>();//加载播放音乐组件
                if (curAudio == null)
                {
                    curAudio = _listCamera.gameObject.AddComponent<AudioSource>();
                }
                curAudio.clip = audioMainMenuBG;
                curAudio.loop = true;
                curAudio.Play();
                // The volume comes from the value InitAudioData read or the last one set through
                // BgMusicVolume.
                curAudio.volume = _bgMusicVolume;
            }
            else
            {
                Debug.LogError("AudioManager------PlayBGMusic------BGMusic is null!");
            }
        }
    }
    public void SetBgVolume(float volume)
    {
        // A positive volume keeps the music going or starts it; zero or a negative value pauses
        // it. Either way the value goes to the source and is then saved through BgMusicVolume.
        // Example: 0 pauses and stores 0; a later 0.4 finds the source not playing (a paused
        // source reports isPlaying false) and, with the switch on, starts it at 0.4.
        if (volume > 0)
        {
            //获取当前摄像机
            Camera _camera = Camera.main;
            if (_camera == null)
            {
                _camera = FindObjectOfType<Camera>();
            }
            //播放背景音乐
            AudioListener _listCamera = _camera.GetComponent<AudioListener>();
            if (_listCamera == null)
            {
                _listCamera = _camera.gameObject.AddComponent<AudioListener>();
            }
            AudioSource curAudio = _listCamera.GetComponent<AudioSource>();//加载播放音乐组件
            if (curAudio == null)
            {
                curAudio = _listCamera.gameObject.AddComponent<AudioSource>();
            }
            curAudio.clip = audioMainMenuBG;
            curAudio.loop = true;
            // Keeps a track that is already playing from restarting when the volume slider moves,
            // and starts none while the music switch is off.
            if (!curAudio.isPlaying && BgMusicIsOn)
            {
                curAudio.Play();
            }
            curAudio.volume = volume;
        }
        else
        {
            //获取当前摄像机
            Camera _camera = Camera.main;
            if (_camera == null)
            {
                _camera = FindObjectOfType<Camera>();
            }
            //暂停背景音乐
            AudioListener _listCamera = _camera.GetComponent<AudioListener>();
            if (_listCamera == null)
            {
                _listCamera = _camera.gameObject.AddComponent<AudioListener>();
            }
            AudioSource curAudio = _listCamera.GetComponent<AudioSource>();//加载播放音乐组件
            if (curAudio == null)
            {
                curAudio = _listCamera.gameObject.AddComponent<AudioSource>();
            }
            curAudio.clip = audioMainMenuBG;
            curAudio.loop = true;
            curAudio.Pause();
            curAudio.volume = volume;
        }
        BgMusicVolume = volume;
    }
    /// <summary>
    /// Finds or creates the same camera-hosted music source that PlayBgMusic and SetBgVolume use,
    /// assigns the menu clip with looping on, and returns it without playing.
    /// </summary>
    private AudioSource GetBgAudioCom()
    {
        //获取当前摄像机
        Camera _camera = Camera.main;
        if (_camera == null)
        {
            _camera = FindObjectOfType<Camera>();
        }
        //播放背景音乐
        AudioListener _listCamera = _camera.GetComponent<AudioListener>();
        if (_listCamera == null)
        {
            _listCamera = _camera.gameObject.AddComponent<AudioListener>();
        }
        AudioSource curAudio = _listCamera.GetComponent<AudioSource>();//加载播放音乐组件
        if (curAudio == null)
        {
            curAudio = _listCamera.gameObject.AddComponent<AudioSource>();
        }
        curAudio.clip = audioMainMenuBG;
        curAudio.loop = true;
        return curAudio;
    }
    #endregion

    #region 播放音频

    /// <summary>
    /// 播放按钮音效
    /// </summary>
    public void ButtonClick(E_AudioClip_Button tag = E_AudioClip_Button.NoremalButton)
    {
        // With effects off the call does nothing. The button source is looked up by name once and
        // then reused from the field.
        if (this.EffectMusicIsOn)
        {
            if (audioSourceButton == null)
            {
                audioSourceButton = FindAudioSource("AudioSourceButton");
                if (audioSourceButton == null)
                {
                    Debug.LogError("ButtonClick---can't fin audioSourceButton");
                }
            }
            // Values other than the two listed produce no sound.
            switch (tag)
            {
                case E_AudioClip_Button.NoremalButton:
                    audioSourceButton.PlayOneShot(audioNormalButton);
                    break;
                case E_AudioClip_Button.SelectButton:
                    audioSourceButton.PlayOneShot(audioSelectButton);
                    break;
            }
        }
    }
    /// <summary>
    /// Plays on a source the caller passes in, gated only by the effect switch; nothing is cached.
    /// </summary>
    public void PlayOneShotAudio(AudioSource source,AudioClip clip,float volumeScale = 1)
    {
        if (this.EffectMusicIsOn)
        {
            source.PlayOneShot(clip, volumeScale);
        }
    }
    /// <summary>
    /// 播放裁判音频
    /// </summary>
    public void PlayRefereeAudio(E_AudioClip_Referee r1, float volumeScale = 1)
    {
        // The shorter overloads pad the missing slots with None. SelectAudioClip turns None into
        // null, which ends the chain after the clips that were given.
        PlayRefereeAudio(r1, E_AudioClip_Referee.None, E_AudioClip_Referee.None, volumeScale);
    }
    /// <summary>
    /// 播放裁判音频
    /// </summary>
	public void PlayRefereeAudio(E_AudioClip_Referee r1, E_AudioClip_Referee r2, float volumeScale = 1)
    {
        PlayRefereeAudio(r1, r2, E_AudioClip_Referee.None, volumeScale);
    }
    /// <summary>
    /// 播放裁判音频
    /// </summary>
    public void PlayRefereeAudio(E_AudioClip_Referee r1, E_AudioClip_Referee r2, E_AudioClip_Referee r3, float volumeScale = 1)
    {
        // This check comes before the effect switch, so PeriodIsTB silences the referee even while
        // effects are on.
        if (this.periodIsTB)
        {
            return;
        }
        if (this.EffectMusicIsOn)
        {
            if (audioSourceReferee == null)
            {
                audioSourceReferee = FindAudioSource("AudioSourceReferee");
                if (audioSourceReferee == null)
                {
                    Debug.LogError("PlayRefereeAudio------can't find audioSourceReferee");
                }
            }
            // If the referee source is busy, playback waits for a one-second DOTween fade of the
            // source volume to 1 and then runs. Otherwise it plays at once. Both branches play the
            // same sequence, and the clips are picked only when playback actually begins.
            if (audioSourceReferee.isPlaying)
            {
                audioSourceReferee.DOFade(1, 1).OnComplete(() =>
                {
                    refereeClip1 = SelectAudioClip(r1);
                    audioSourceReferee.PlayOneShot(refereeClip1, volumeScale);
                    refereeClip2 = SelectAudioClip(r2);
                    if (refereeClip2 != null)
                    {
                        StartCoroutine(PlayAudioWithDelay(audioSourceReferee, refereeClip2, refereeClip1.length, volumeScale));
                        refereeClip3 = SelectAudioClip(r3);
                        if (refereeClip3 != null)
                        {
                            StartCoroutine(PlayAudioWithDelay(audioSourceReferee, refereeClip3, refereeClip1.length + refereeClip2.length, volumeScale));
                        }
                    }
                });
            }
            else
            {
                refereeClip1 = SelectAudioClip(r1);
                audioSourceReferee.PlayOneShot(refereeClip1, volumeScale);
                // Later clips are queued by delay rather than by watching the source: clip two
                // waits for clip one's length, and clip three for the sum of both. Example:
                // lengths of 0.8 s and 0.6 s start clip two at 0.8 s and clip three at 1.4 s. r3
                // is considered only when r2 gave a clip.
                refereeClip2 = SelectAudioClip(r2);
                if (refereeClip2 != null)
                {
                    StartCoroutine(PlayAudioWithDelay(audioSourceReferee, refereeClip2, refereeClip1.length, volumeScale));
                    refereeClip3 = SelectAudioClip(r3);
                    if (refereeClip3 != null)
                    {
                        StartCoroutine(PlayAudioWithDelay(audioSourceReferee, refereeClip3, refereeClip1.length + refereeClip2.length, volumeScale));
                    }
                }
            }
        }

    }
    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay stretches with Time.timeScale and does not
    /// elapse while the scale is 0.
    /// </summary>
    IEnumerator PlayAudioWithDelay(AudioSource source, AudioClip clip, float delayTime, float volumeScale = 1)
    {
        yield return new WaitForSeconds(delayTime);
        source.PlayOneShot(clip, volumeScale);
    }

    /// <summary>
    /// 根据裁判分数的枚举状态选择裁判语音
    /// </summary>
    /// <param name="r">枚举状态</param>
    /// <returns>要播放的对应语音</returns>
    private AudioClip SelectAudioClip(E_AudioClip_Referee r)
    {
        // Maps each referee value to its loaded clip. None yields null to mark an unused slot; any
        // value not listed logs an error and also yields null.
        switch (r)
        {
            case E_AudioClip_Referee.Advantage:
                return audioAdvantage;
            case E_AudioClip_Referee.All:
                return audioAll;
            case E_AudioClip_Referee.Deuce:
                return audioDeuce;
            case E_AudioClip_Referee.DoubleFault:
                return audioDoubleFault;
            case E_AudioClip_Referee.Fault:
                return audioFault;
            case E_AudioClip_Referee.Fifteen:
                return audioFifteen;
            case E_AudioClip_Referee.Forty:
                return audioForty;
            case E_AudioClip_Referee.Love:
                return audioLove;
            case E_AudioClip_Referee.None:
                return null;
            case E_AudioClip_Referee.Out:
                return audioOut;
            case E_AudioClip_Referee.Out2:
                return audioOut2;
            case E_AudioClip_Referee.Receiver:
                return audioReceiver;
            case E_AudioClip_Referee.Server:
                return audioServer;
            case E_AudioClip_Referee.Thirty:
                return audioThirty;
            default:
                Debug.LogError("SelectAudioClip is null: "+r);
                return null;
        }
    }

    /// <summary>
    /// 播放看台音频
    /// </summary>
    public void PlayAudienceAudio(E_AudioClip_Audience a, float volumeScale = 1)
    {
        if (this.EffectMusicIsOn)
        {
            // The chosen clip is stored in the shared audienceClip field before the source is
            // looked up by name, which happens only on first use.
            switch (a)
            {
                case E_AudioClip_Audience.Surprise:
                    audienceClip = audioSurprise;
                    break;
                case E_AudioClip_Audience.WinGland:
                    audienceClip = audioWinGland;
                    break;
                case E_AudioClip_Audience.WinOneGame:
                    audienceClip = audioWinOneGame;
                    break;
                case E_AudioClip_Audience.TennisCrapNet:
                    audienceClip = audioTennisCrapNet;
                    break;
                case E_AudioClip_Audience.Lause:
                    audienceClip = audioLause;
                    break;
                default:
                    Debug.LogError("PlayAudienceAudio-----------E_AudioClip_Audience is none");
                    break;
            }
            if (audioSourceAudience == null)
            {
                audioSourceAudience = FindAudioSource("AudioSourceAudience");
                if (audioSourceAudience == null)
                {
                    Debug.LogError("PlayAudienceAudio-------------can't find AudioSourceAudience");
                }
            }
            audioSourceAudience.PlayOneShot(audienceClip,volumeScale);
        }
    }

    /// <summary>
    /// 查找对应的AudioSource
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private AudioSource FindAudioSource(string name)
    {
        // Searches all active objects tagged Audio on every call and returns the AudioSource of
        // the first whose name matches exactly. It returns null when nothing matches or the match
        // has no AudioSource. The array stays in audioObj until the next search or ClearAllData.
        audioObj = null;
        audioObj = GameObject.FindGameObjectsWithTag("Audio");
        foreach (var item in audioObj)
        {

            if (item.name.Equals(name))
            {
                return item.GetComponent<AudioSource>();
            }
        }
        return null;
    }

    #endregion


}
