/*
 * Keeps the game's settings, money, chosen player and tournament progress in one MonoBehaviour
 * reachable through Instance, with most values mirrored to PlayerPrefs. On startup FirstLoadGame
 * writes default values once, and InitGameData then reads them into the fields. After that,
 * property setters write each change straight through. Tournament data is stored under keys that
 * start with the selected field's name, so SelectedField must be set before that data is saved,
 * loaded or reset. Player looks come from XML text assets in Resources and are recorded as
 * equipped prop strings.
 */
using UnityEngine;
using System;
using System.Xml;
public class GameManager : MonoBehaviour
{
    #region 不可更改的key
    /// <summary>
    /// These strings are PlayerPrefs key names, so renaming one leaves values saved under the old
    /// name unreadable.
    /// </summary>
    private const string keySFX = "SFX";    //声音 音乐
    private const string keyTieBreak = "TieBreak";
    private const string keyDifficultyLevel = "difficultyLevel";     //电脑难度级别
    private const string keyPlayerID = "playerID";    //玩家标识
    private const string keyMoney = "Money";          //玩家美元
    private const string keyGames = "gamesNumber";              //当前比赛局数
    private const string keySets = "setsNumber";                //当前比赛盘数
    private const string keyPlayerHat = "playerHat";            //玩家帽子
    private const string keyPlayerHeadBand = "playerHeadBand";  //玩家头带
    private const string keyPlayerShirt = "playerShirt";        //玩家衣服
    private const string keyPlayerRacket = "playerRacket";      //玩家球拍

    /// <summary>
    /// The keys from here to keyServerIsRight are only used after the selected field's name, e.g.
    /// "Clay" + "PW1" gives "ClayPW1", so each field keeps its own saved match.
    /// </summary>
    private const string keyPlayerSaveGames = "playerSaveGames";  //保存的比赛总局数
    private const string keyPlayerSaveSets = "playerSaveSets";  //保存的比赛总盘数
    private const string keyPlayerSaveScore = "playerSaveScore";  //玩家保存的当前分数
    private const string keyPW1 = "PW1";                              //玩家当前盘ACE发球赢球
    private const string keyPW2 = "PW2";                              //玩家当前盘网前获胜
    private const string keyPW3 = "PW3";                              //玩家当前盘发球直接得分
    private const string keyPW4 = "PW4";                              //玩家当前盘后场回球造成对手失误
    private const string keyPW5 = "PW5";                              //玩家当前盘后场回球造成致胜分

    private const string keyComputerSaveGames = "computerSaveGames";//保存的比赛总局数
    private const string keyComputerSaveSets = "computerSaveSets";    //保存的比赛总盘数
    private const string keyComputerSaveScore = "computerSaveScore";  //电脑保存的当前分数
    private const string keyCW1 = "CW1";                              //电脑当前盘ACE发球赢球
    private const string keyCW2 = "CW2";                              //电脑当前盘网前获胜
    private const string keyCW3 = "CW3";                              //电脑当前盘发球直接得分
    private const string keyCW4 = "CW4";                              //电脑当前盘后场回球造成失误
    private const string keyCW5 = "CW5";                              //电脑当前盘后场回球造成致胜分

    private const string keyPlayerSaveServer = "playerSaveServer";    //前方有没有人发球
    private const string keyPlayerSaveFirstFouledCount = "PlayerSaveFouled";

    private const string keyServerIsRight = "ServerIsRight"; //玩家 对手谁在发球

    private const string keyPromotionLevel = "proLevel";        //晋级赛段位
    /// <summary>
    /// A winner slot's full key is field + position + this key + index; for Hard, position "L" and
    /// index 6 it is "HardLproWin6", the same form ResetPromotion writes directly.
    /// </summary>
    private const string keyPromotionWinner = "proWin";   //晋级赛获胜者

    /// <summary>
    /// Holds one sum shared by all fields rather than a value per field; ResetPromotionField takes
    /// 3 off for Hard, 4 for Clay and 5 for Grass.
    /// </summary>
    private const string keyPromotionField = "proField";

    #endregion
    #region  变量和属性


    public Sprite[] manHeadSprites;
    public Sprite[] womanHeadSprites;
    public Sprite[] manHeadSpritesSmall;
    public Sprite[] womanHeadSpritesSmall;
    public bool ShouldShowPlayerID_Quick;
    public bool ShouldShowPlayerID_Promotion;

    public bool ShouldResetEquipment;
    public delegate void voidDelegate();
    public delegate void voidDelegateWithPB(Vector3 position, bool showBallArm);
    public delegate void voidDelegateWithObject(GameObject go);
    public delegate void voidDelegateWithPAndF(Vector3 position, Vector3 faceAt);
    private SystemLanguage _currentLanguage;

    private MainMenuUI mainUIState;
    private int roundCount = 1;

    private bool FXIsOn = true;
    private bool tieBreakIsOn = true;
    private FieldMode selectedField;
    /// <summary>
    /// Kept in 0..2 by the DifficultyLevel setter; InitGameData reads it back without that check.
    /// </summary>
    private int difficultyLevel = 1;

    private bool currentPlayerIsMan;
    /// <summary>
    /// Index within the chosen gender; under keyPlayerID it is stored together with the gender as
    /// 100 + index for a man or 200 + index for a woman.
    /// </summary>
    public int currentPlayerID;
    public int currentComputerID;
    private string currentComputerName;

    /// <summary>
    /// Only a cache: the PromotionLevel getter reloads it from PlayerPrefs on each read.
    /// </summary>
    private int promotionLevel = 0;

    private int gamesNumber = 0; //玩家比赛局数
    private int setsNumber = 0;   //玩家比赛盘数

    private int money = 0;
    private PlayerMode currentPlayerMode;
    /// <summary>
    /// No setter writes this to PlayerPrefs; GetPromotionData sets it from the saved match.
    /// </summary>
    private bool currentIsPlayerOneServer;

    /// <summary>
    /// Set in Awake; Instance returns null until a GameManager has woken, and the most recent Awake
    /// replaces any earlier one.
    /// </summary>
    private static GameManager _instance;

    private bool languageIsChinese = false;

    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        // Unity runs Awake on the objects of a loaded scene before any Start, so
        // LoadingScene.Start can read Instance when both are in that scene.
        _instance = this;
        this.gameObject.name = "GameManager";
        Application.targetFrameRate = 300;
        Debug.Log(this.gameObject);
    }
    //游戏第一次运行时，初始化一些参数值
    public void FirstLoadGame()
    {
        // Writes defaults to PlayerPrefs without touching the fields, so InitGameData has to run
        // afterwards to load them; LoadingScene calls the two in that order. The -1 promotion
        // level matches the default the PromotionLevel getter uses for an unset level.
        PlayerPrefs.SetInt(keySFX, 1);
        PlayerPrefs.SetInt(keyDifficultyLevel, 1);
        PlayerPrefs.SetInt(keyTieBreak, 1);
        PlayerPrefs.SetInt(keyPromotionLevel, -1);
        PlayerPrefs.SetInt(keyMoney, 250000);
        PlayerPrefs.SetInt(keyPromotionField, 0);
        PlayerPrefs.SetInt(keyGames, 4);
        PlayerPrefs.SetInt(keySets, 3);
    }
    //游戏启动后，初始化数据
    public void InitGameData()
    {
        // Any of the three Chinese variants sets languageIsChinese, which LoadingScene uses to
        // pick the Chinese scene and loading sprite.
        _currentLanguage = Application.systemLanguage;
        if (_currentLanguage == SystemLanguage.Chinese || _currentLanguage == SystemLanguage.ChineseSimplified || _currentLanguage == SystemLanguage.ChineseTraditional)
        {
            languageIsChinese = true;
        }
        else
        {
            languageIsChinese = false;
        }
        // A missing key reads as 0, so without FirstLoadGame sound and tie-break come out off and
        // money comes out 0.
        FXIsOn = PlayerPrefs.GetInt(keySFX) == 1 ? true : false;
        tieBreakIsOn = PlayerPrefs.GetInt(keyTieBreak) == 1 ? true : false;
        money = PlayerPrefs.GetInt(keyMoney);
        // Decodes the stored ID: 203 gives a woman with index 3, and 107 gives a man with index 7.
        // Values under 100, including the 0 that ResetPlayer stores, leave currentPlayerID and
        // currentPlayerIsMan as they were and only print.
        var playerID = PlayerPrefs.GetInt(keyPlayerID, 0);
        if (playerID >= 200)
        {
            currentPlayerIsMan = false;
            currentPlayerID = playerID - 200;
        }
        else if (playerID >= 100)
        {
            currentPlayerID = playerID - 100;
            currentPlayerIsMan = true;

        }
        else
        {
            print("当前没有确定玩家！");
        }
        // A missing difficulty reads as 0, while games and sets fall back to 4 and 3, the values
        // FirstLoadGame writes.
        difficultyLevel = PlayerPrefs.GetInt(keyDifficultyLevel);
        gamesNumber = PlayerPrefs.GetInt(keyGames, 4);
        setsNumber = PlayerPrefs.GetInt(keySets, 3);

        ShaderVariantCollection shaders = Resources.Load<ShaderVariantCollection>("GameShaderVariants"); //Wrap this in an if statement to make sure it exists!
        if (shaders) {
            shaders.WarmUp(); //Starts the shader loading process
        }
        else
        {
            Debug.LogWarning("ShaderVariantCollection is null!");
        }
    }
    //游戏每局开始，重设某些参数值
    public void ResetGameInfo()
    {

    }
    #endregion
    #region 属性

    public MainMenuUI MainUIState
    {
        set { mainUIState = value; }
        get { return mainUIState; }
    }
    public FieldMode SelectedField
    {
        set { selectedField = value; }
        get { return selectedField; }
    }
    public int Money
    {
        set
        {
            // Writes through on each assignment, so the stored balance and the field stay equal.
            money = value;
            PlayerPrefs.SetInt(keyMoney, value);
        }
        get
        {
            return money;
        }
    }
    public void RewardMoney(int val)
    {
        // Adds to the current balance and stores the sum; a negative val lowers it, with no floor
        // at zero.
        money += val;
        PlayerPrefs.SetInt(keyMoney, money);
    }
    public bool CurrentPlayerIsMan
    {
        set { currentPlayerIsMan = value; }
        get { return currentPlayerIsMan; }
    }
    public int GamesNumber
    {
        set
        {
            // Stored under unprefixed keys, so games and sets are shared by all fields.
            gamesNumber = value;
            PlayerPrefs.SetInt(keyGames, gamesNumber);
        }
        get { return gamesNumber; }
    }
    public int SetsNumber
    {
        set
        {
            setsNumber = value;
            PlayerPrefs.SetInt(keySets, setsNumber);
        }
        get { return setsNumber; }
    }
    public string CurrentComputerName
    {
        set { currentComputerName = value; }
        get { return currentComputerName; }
    }
    public PlayerMode CurrentPlayerMode
    {
        set { currentPlayerMode = value; }
        get { return currentPlayerMode; }
    }
    public void ClearPromotionLevel()
    {
        // Resets the selected field only: its level becomes -1, and the keys field + "PID" + 0
        // through 31 are deleted (i*2 and i*2+1 for i from 0 to 15), e.g. "HardPID0" to
        // "HardPID31". Save then writes PlayerPrefs out at once.
        promotionLevel = -1;
        PlayerPrefs.SetInt(selectedField.ToString() + keyPromotionLevel, -1);
        for (int i = 0; i < 16; i++)
        {
            PlayerPrefs.DeleteKey(selectedField.ToString() + "PID" + (i * 2).ToString());
            PlayerPrefs.DeleteKey(selectedField.ToString() + "PID" + (i * 2 + 1).ToString());
        }
        PlayerPrefs.Save();
    }
    public int PromotionLevel
    {
        set
        {
            promotionLevel = value;
            PlayerPrefs.SetInt(selectedField.ToString() + keyPromotionLevel, value);
        }
        get
        {
            // Reads the level of whichever field is selected now, or -1 if none is stored, so
            // changing SelectedField changes what this returns.
            promotionLevel = PlayerPrefs.GetInt(selectedField.ToString() + keyPromotionLevel, -1);
            return promotionLevel;
        }
    }

    public int GetPromotionWinner(string position, int index)
    {
        // Returns -1 when the slot was never set or has been reset by ResetPromotion.
        return PlayerPrefs.GetInt(selectedField.ToString() + position + keyPromotionWinner + index, -1);
    }
    public void SetPromotionWinner(string position, int index, int playerID)
    {
        PlayerPrefs.SetInt(selectedField.ToString() + position + keyPromotionWinner + index, playerID);
    }

    /// <summary>
    /// Takes this field's weight out of the progress sum and marks the listed L and R winner slots
    /// and this field's level as -1, and drops its saved match. The literal keys must match the ones
    /// SetPromotionWinner builds.
    /// </summary>
    public void ResetPromotion(FieldMode field)
    {
        // ResetPromotionField only subtracts when the shared sum still holds this field's weight,
        // so resetting the same field twice subtracts once.
        ResetPromotionField(field);
        PlayerPrefs.SetInt(field.ToString() + "LproWin6", -1);
        PlayerPrefs.SetInt(field.ToString() + "LproWin20", -1);
        PlayerPrefs.SetInt(field.ToString() + "LproWin42", -1);
        PlayerPrefs.SetInt(field.ToString() + "LproWin72", -1);
        PlayerPrefs.SetInt(field.ToString() + "LproWin120", -1);
        PlayerPrefs.SetInt(field.ToString() + "LproWin3024", -1);
        PlayerPrefs.SetInt(field.ToString() + "LproWin362880", -1);
        PlayerPrefs.SetInt(field.ToString() + "RproWin6", -1);
        PlayerPrefs.SetInt(field.ToString() + "RproWin20", -1);
        PlayerPrefs.SetInt(field.ToString() + "RproWin42", -1);
        PlayerPrefs.SetInt(field.ToString() + "RproWin72", -1);
        PlayerPrefs.SetInt(field.ToString() + "RproWin120", -1);
        PlayerPrefs.SetInt(field.ToString() + "RproWin3024", -1);
        PlayerPrefs.SetInt(field.ToString() + "RproWin362880", -1);
        PlayerPrefs.SetInt(field.ToString() + keyPromotionLevel, -1);
        // With alreadySave at 0, PromotionIsAlreadyPlay reports no saved match for this field; the
        // saved score keys themselves stay in place.
        PlayerPrefs.SetInt(field.ToString() + "alreadySave", 0);
    }
    public void ResetAllPromotion()
    {
        // Starting from a sum of 12, the three calls go 12 to 9 (Hard), 9 to 4 (Grass), then 4 to
        // 0 (Clay).
        ResetPromotion(FieldMode.Hard);
        ResetPromotion(FieldMode.Grass);
        ResetPromotion(FieldMode.Clay);
    }
    public bool SFXIsOn
    {
        get { return FXIsOn; }
        set
        {
            FXIsOn = value;
            // Stored as 1 or 0, the values InitGameData compares against 1.
            if (FXIsOn)
            {
                PlayerPrefs.SetInt(keySFX, 1);
            }
            else
            {
                PlayerPrefs.SetInt(keySFX, 0);
            }
        }
    }
    public bool CurrentIsPlayerOneServer
    {
        set
        {
            currentIsPlayerOneServer = value;
        }
        get
        {
            return currentIsPlayerOneServer;
        }
    }
    public bool TieBreakIsOn
    {
        set
        {
            tieBreakIsOn = value;
            if (tieBreakIsOn)
            {
                PlayerPrefs.SetInt(keyTieBreak, 1);
            }
            else
            {
                PlayerPrefs.SetInt(keyTieBreak, 0);
            }
        }
        get
        {
            return tieBreakIsOn;
        }
    }
    public int DifficultyLevel
    {
        set
        {
            difficultyLevel = value;
            // Out-of-range values wrap instead of clamping: anything below 0 becomes 2 and
            // anything above 2 becomes 0, so stepping by one in either direction cycles through 0,
            // 1 and 2.
            if (difficultyLevel < 0)
            {
                difficultyLevel = 2;
            }
            else if (difficultyLevel > 2)
            {
                difficultyLevel = 0;
            }
            PlayerPrefs.SetInt(keyDifficultyLevel, difficultyLevel);
        }
        get { return difficultyLevel; }
    }
    public int RoundCount
    {
        get
        {
            return roundCount;
        }

        set
        {
            roundCount = value;
        }
    }
    #endregion
    #region 晋级赛保存
    /// <summary>
    /// Stores a match in progress for the selected field and sets its alreadySave flag to 1.
    /// GetPromotionData reads the same keys back, with its arguments in the same order.
    /// playerOneServer is kept as the raw int and firstFouledCount as a float.
    /// </summary>
    public void SavePromotionData(int playerGames, int playerSets, int playerScore, 
                                int pw_1, int pw_2, int pw_3, int pw_4, int pw_5,
                                int computerGames, int computerSets, int computerScore,
                                int cw_1, int cw_2, int cw_3, int cw_4, int cw_5, int playerOneServer, int isRight, float firstFouledCount,bool isTB)
    {
        PlayerPrefs.SetInt(selectedField.ToString() + keyPlayerSaveGames, playerGames);
        PlayerPrefs.SetInt(selectedField.ToString() + keyPlayerSaveSets, playerSets);
        PlayerPrefs.SetInt(selectedField.ToString() + keyPlayerSaveScore, playerScore);
        PlayerPrefs.SetInt(selectedField.ToString() + keyPW1, pw_1);
        PlayerPrefs.SetInt(selectedField.ToString() + keyPW2, pw_2);
        PlayerPrefs.SetInt(selectedField.ToString() + keyPW3, pw_3);
        PlayerPrefs.SetInt(selectedField.ToString() + keyPW4, pw_4);
        PlayerPrefs.SetInt(selectedField.ToString() + keyPW5, pw_5);

        PlayerPrefs.SetInt(selectedField.ToString() + keyComputerSaveGames, computerGames);
        PlayerPrefs.SetInt(selectedField.ToString() + keyComputerSaveSets, computerSets);
        PlayerPrefs.SetInt(selectedField.ToString() + keyComputerSaveScore, computerScore);
        PlayerPrefs.SetInt(selectedField.ToString() + keyCW1, cw_1);
        PlayerPrefs.SetInt(selectedField.ToString() + keyCW2, cw_2);
        PlayerPrefs.SetInt(selectedField.ToString() + keyCW3, cw_3);
        PlayerPrefs.SetInt(selectedField.ToString() + keyCW4, cw_4);
        PlayerPrefs.SetInt(selectedField.ToString() + keyCW5, cw_5);

        PlayerPrefs.SetInt( SelectedField.ToString() + keyPlayerSaveServer, playerOneServer);
        PlayerPrefs.SetFloat( SelectedField.ToString() + keyPlayerSaveFirstFouledCount, firstFouledCount);

        PlayerPrefs.SetInt(selectedField.ToString() + keyServerIsRight, isRight);

        PlayerPrefs.SetInt(selectedField.ToString() + "alreadySave", 1);
        PlayerPrefs.SetInt(selectedField.ToString() + "ISTB", isTB ? 1 : 0);
    }
    /// <summary>
    /// Loads the selected field's saved match into the ref arguments, with 0 for any missing key.
    /// It then clears alreadySave, so PromotionIsAlreadyPlay returns false until SavePromotionData
    /// runs again.
    /// </summary>
    public void GetPromotionData(ref int playerGames, ref int playerSets, ref int playerScore,
                                ref int pw_1, ref int pw_2, ref int pw_3, ref int pw_4, ref int pw_5,
                                ref int computerGames, ref int computerSets, ref int computerScore,
                                ref int cw_1, ref int cw_2, ref int cw_3, ref int cw_4, ref int cw_5,ref int serverIsRight, ref float firstFouledCount)
    {
        playerGames = PlayerPrefs.GetInt(selectedField.ToString() + keyPlayerSaveGames, 0);
        playerSets = PlayerPrefs.GetInt(selectedField.ToString() + keyPlayerSaveSets, 0);
        playerScore = PlayerPrefs.GetInt(selectedField.ToString() + keyPlayerSaveScore, 0);
        pw_1 = PlayerPrefs.GetInt(selectedField.ToString() + keyPW1, 0);
        pw_2 = PlayerPrefs.GetInt(selectedField.ToString() + keyPW2, 0);
        pw_3 = PlayerPrefs.GetInt(selectedField.ToString() + keyPW3, 0);
        pw_4 = PlayerPrefs.GetInt(selectedField.ToString() + keyPW4, 0);
        pw_5 = PlayerPrefs.GetInt(selectedField.ToString() + keyPW5, 0);

        computerGames = PlayerPrefs.GetInt(selectedField.ToString() + keyComputerSaveGames, 0);
        computerSets = PlayerPrefs.GetInt(selectedField.ToString() + keyComputerSaveSets, 0);
        computerScore = PlayerPrefs.GetInt(selectedField.ToString() + keyComputerSaveScore, 0);
        cw_1 = PlayerPrefs.GetInt(selectedField.ToString() + keyCW1, 0);
        cw_2 = PlayerPrefs.GetInt(selectedField.ToString() + keyCW2, 0);
        cw_3 = PlayerPrefs.GetInt(selectedField.ToString() + keyCW3, 0);
        cw_4 = PlayerPrefs.GetInt(selectedField.ToString() + keyCW4, 0);
        cw_5 = PlayerPrefs.GetInt(selectedField.ToString() + keyCW5, 0);

        // A stored value of 0 makes currentIsPlayerOneServer true and any other value makes it
        // false, so saving 0 restores player one as server.
        currentIsPlayerOneServer = PlayerPrefs.GetInt(SelectedField.ToString() +keyPlayerSaveServer, 0) == 0;
        firstFouledCount = PlayerPrefs.GetFloat(SelectedField.ToString() +keyPlayerSaveFirstFouledCount, 0);

        serverIsRight = PlayerPrefs.GetInt(selectedField.ToString() + keyServerIsRight, 0);

        PlayerPrefs.SetInt(selectedField.ToString() + "alreadySave", 0);
    }



    public bool PromotionIsAlreadyPlay()
    {
        // True only between a SavePromotionData call and the next GetPromotionData or
        // ResetPromotion for this field.
        return PlayerPrefs.GetInt(selectedField.ToString() + "alreadySave", 0) == 1;
    }

    public void SavePromotionMap(string position, int positionIndex, int playerId)
    {
    }
    public int ReadPromotionMap(int positionIndex)
    {
        return -1;
    }
    #endregion
    #region 玩家的存档和读档
    public bool IsChosenPlayer()
    {
        // Any stored ID of 1 or more counts as chosen; ResetPlayer's 0 and a missing key both give
        // false.
        return PlayerPrefs.GetInt(keyPlayerID, 0) >= 1 ? true : false;
    }
    public void ResetPlayer()
    {
        PlayerPrefs.SetInt(keyPlayerID, 0);

    }
    /// <summary>
    /// Example: a man with index 5 is stored as 105. The name then picks the matching element in
    /// the "Man" or "Woman" resource to equip that player's default props.
    /// </summary>
    public void SavePlayerID(string name, bool isMan, int index)
    {
        currentPlayerIsMan = isMan;
        currentPlayerID = index;
        if (isMan)
        {
            PlayerPrefs.SetInt(keyPlayerID, 100 + index);
            SavePlayerEquipment("Man", name);
        }
        else
        {
            PlayerPrefs.SetInt(keyPlayerID, 200 + index);
            SavePlayerEquipment("Woman", name);
        }
    }
    public void SavePlayerEquipment(string fileName, string name)
    {
        // These starting values stay if no XML element matches the name, so props are then stored
        // with index -1, e.g. "Hat-1", which GetEquipPropIndex parses back to -1 like an unset
        // prop. The shirt value is stored under the prop name "N".
        int _skinIndex = -1;
        int _hatIndex = -1;
        int _tBandIndex = -1;
        int _NIndex = 0;
        int _racketIndex = -1;
        ReadPlayerData(fileName, name, ref _skinIndex, ref _hatIndex, ref _tBandIndex, ref _NIndex, ref _racketIndex);
        EquipProp("skin", _skinIndex);
        EquipProp("Hat", _hatIndex);
        EquipProp("toudai", _tBandIndex);
        EquipProp("N", _NIndex);
        EquipProp("Racket", _racketIndex);
        PlayerPrefs.Save();
    }
    #endregion

    #region 衣服装备存档
    public void EquipProp(string name, int index)
    {
        // Stores the prop as name + index under "key" + name, e.g. EquipProp("Hat", 3) writes
        // "Hat3" to "keyHat".
        PlayerPrefs.SetString("key" + name, (name + index.ToString()));
    }

    public int GetEquipPropIndex(string name)
    {
        string propName = PlayerPrefs.GetString("key" + name, "None");
        if (propName.Equals("None"))
        {
            return -1;
        }
        // Drops the name prefix and parses the rest: "Hat3" gives 3 and "Hat-1" gives -1. A stored
        // value whose tail is not an integer makes int.Parse throw.
        return int.Parse(propName.Substring(name.Length));
    }
    #endregion

    #region 占有度
    /// <summary>
    /// 获取三个关卡的进度
    /// </summary>
    public int GetPromotionField()
    {
        // Returns the shared weight sum, or 0 if no field has been added.
        return PlayerPrefs.GetInt(keyPromotionField, 0);
    }
    /// <summary>
    /// Adds one field's weight to the progress sum.
    /// </summary>
    public void SetPromotionField(int field)
    {
        // There is no duplicate check: adding 3 twice gives 6, a sum that none of
        // ResetPromotionField's cases accept, so later resets would only log.
        int progress = PlayerPrefs.GetInt(keyPromotionField, 0);
        PlayerPrefs.SetInt(keyPromotionField, progress + field);
        print("加入晋级赛： " + progress + field);
    }

    /// <summary>
    /// 重置各个赛场消除系数
    /// </summary>
    /// <param name="mode"></param>
    private void ResetPromotionField(FieldMode mode)
    {
        // Each weight combination gives a distinct total; all three fields give 12. Resetting Clay
        // from 12 leaves 8. A total that does not hold the field is left unchanged and only logged.
        int progress = PlayerPrefs.GetInt(keyPromotionField, 0);

        switch (mode)
        {
            case FieldMode.Hard:
                {
                    // 3, 7 (3+4), 8 (3+5) and 12 are exactly the sums that include Hard's 3.
                    if (progress == 3 || progress == 7 || progress == 8 || progress == 12)
                    {
                        progress -= 3;
                        PlayerPrefs.SetInt(keyPromotionField, progress);
                    }
                    else
                    {
                        Debug.Log("消除晋级赛进度错误： " + mode);
                    }
                }
                break;
            case FieldMode.Clay:
                {
                    // 4, 7 (4+3), 9 (4+5) and 12 are exactly the sums that include Clay's 4.
                    if (progress == 4 || progress == 7 || progress == 9 || progress == 12)
                    {
                        progress -= 4;
                        PlayerPrefs.SetInt(keyPromotionField, progress);
                    }
                    else
                    {
                        Debug.Log("消除晋级赛进度错误： " + mode);
                    }
                }
                break;
            case FieldMode.Grass:
                {
                    // 5, 8 (5+3), 9 (5+4) and 12 are exactly the sums that include Grass's 5.
                    if (progress == 5 || progress == 8 || progress == 9 || progress == 12)
                    {
                        progress -= 5;
                        PlayerPrefs.SetInt(keyPromotionField, progress);
                    }
                    else
                    {
                        Debug.Log("消除晋级赛进度错误： " + mode);
                    }
                }
                break;
            default:
                {
                    // Any FieldMode other than Hard, Clay and Grass leaves the sum unchanged.
                    Debug.LogError("消除晋级赛进度错误，不存在： " + mode);
                }
                break;
        }

    }

    public bool JudgeEquipProp(string name)
    {
        // Expects a prop name with a one-character index, e.g. "Hat3": dropping the last character
        // gives "Hat", and the check is true when "keyHat" holds index 3. A missing key returns
        // false.
        string searchName = name.Remove(name.Length - 1);

        string propName = PlayerPrefs.GetString("key" + searchName, "None");
        if (propName.Equals("None"))
        {
            return false;
        }
        return int.Parse(propName.Substring(searchName.Length)) == int.Parse(name.Substring(searchName.Length));
    }
    public bool EquipAlreadyBuy(string equipName)
    {
        // The bought flag is keyed by the raw equipName and reads 1 once BuyEquip has run; nothing
        // here sets it back.
        return PlayerPrefs.GetInt(equipName, 0) == 1;
    }
    public void BuyEquip(string equipName)
    {
        PlayerPrefs.SetInt(equipName, 1);
    }
    #endregion
    /// <summary>
    /// Only set by InitGameData; before that it reads false.
    /// </summary>
    public bool LanguageIsChinese
    {
        get { return languageIsChinese; }
        
    }

    #region 读写配置文件

    public void ReadPlayerData(string fileName, string playerName, ref int skin, ref int hat, ref int headBand, ref int shirt, ref int tennisRacket)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external DTDs and entities referenced by the XML are not fetched.
        xmlDoc.XmlResolver = null;
        // Throws if the resource is missing or is not a TextAsset, since the cast then yields
        // null.
        xmlDoc.LoadXml((Resources.Load(fileName) as TextAsset).text);
        XmlNode xmlNode = xmlDoc.DocumentElement;
        XmlNodeList xmlList = xmlNode.ChildNodes;
        // Every child of the root is cast to XmlElement, so a comment or text node there would
        // throw. If several elements share the name the last one wins, and with no match the ref
        // values are left as passed in. A missing attribute gives an empty string, which int.Parse
        // rejects.
        foreach (XmlElement xe in xmlList)
        {
            if (xe.Name.CompareTo(playerName) == 0)
            {
                skin = int.Parse(xe.GetAttribute("skin"));
                hat = int.Parse(xe.GetAttribute("hat"));
                headBand = int.Parse(xe.GetAttribute("headBand"));
                shirt = int.Parse(xe.GetAttribute("shirt"));
                tennisRacket = int.Parse(xe.GetAttribute("tennisRacket"));
            }
        }
    }
    public string GetChineseName(string fileName, string playerName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml((Resources.Load(fileName) as TextAsset).text);
        XmlNode xmlNode = xmlDoc.DocumentElement;
        XmlNodeList xmlList = xmlNode.ChildNodes;
        foreach (XmlElement xe in xmlList)
        {
            if (xe.Name.CompareTo(playerName) == 0)
            {
                // Returns the first matching element's NameC attribute, an empty string if it has
                // none, and the default player name when no element matches.
                return xe.GetAttribute("NameC");
            }
        }
        return "玩家";
    }
    #endregion
}
