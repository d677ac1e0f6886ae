/*
 * Wraps the IxlatorIAPSDK bridge as a BaseManager singleton, which gameplay and UI code call to
 * report analytics, achievements and scores. Init must run first: it finds the SDKCallBack scene
 * object, keeps it across scene loads, registers that object's audio and app-wall exit handlers
 * with the SDK on non-iOS platforms, fills the achievement identifier table and resets the shop
 * price timer. Each gameAnalytics method builds one event string and passes it to
 * gameAnalyticsEvent. An outside caller drives UnScaleUpdate with elapsed time, and it retries the
 * shop price fetch once a minute until a no-ads price unit is present.
 */
using UnityEngine;
using TallaFen.Tools.Shop;
using Cryptography;


public class SDKManager : BaseManager<SDKManager>
{
    /// <summary>
    /// Set in Init from the scene object named SDKCallBack. Its name and methods are handed to the
    /// SDK as callback targets, so Init must run before any Set...CallBack method.
    /// </summary>
    public SDKCallBack sdkCallBack;  
    public int[] androidIndex = { 1014, 1032, 1033 };
    public int[] iosIndex = { 1011, 1030, 1031 };
    /// <summary>
    /// Filled in Init with 25 achievement identifiers in the same order as AchievementId.
    /// reportAchievement indexes this array by the enum value, so the two lists must keep the same
    /// length and order.
    /// </summary>
    private string[] androidKey;
    private string[] iosKey;
    private bool LeaderBoardIsInit;

    /// <summary>
    /// Unscaled seconds gathered since the last price check. m_AllTime is the interval between
    /// checks and is set to 60 in Init.
    /// </summary>
    public float m_CurTime;
    public float m_AllTime;


    /// <summary>
    /// Once this is true, UnScaleUpdate stops counting for good. It is set only after Shop reports
    /// a non-empty NoadsPriceUnit.
    /// </summary>
    public bool IsGetShopPrice = false;

    /// <summary>
    /// Init overwrites this for iPhone and Android, and SubmitScore reads it. On any other
    /// platform, such as the editor, it keeps this initializer value.
    /// </summary>
    string LeaderBoardID = "LEADERBOARD_ID";

    public int awardVideoID = 0;

    public static string LeadBoard_IOS_Endless = "com.telbetor.screamhero.leaderboard";
    public static string LeadBoard_IOS_Hurdles = "com.wf.quaver.hurdles";
    public static string LeadBoard_IOS_Marathon = "com.wf.quaver.marathon";

    /// <summary>
    /// ShowLeaderBoard and the SubmitLeadBoard methods pass these Android constants to the SDK.
    /// </summary>
    public static string LeadBoard_Android_Endless = "ENDLESS_LEADERBOARD_ID";
    public static string LeadBoard_Android_Hurdles = "com.wf.quaver.hurdles";
    public static string LeadBoard_Android_Marathon = "com.wf.quaver.marathon";

    /// <summary>
    /// Sets the leaderboard ID for the current platform, locates the callback object, fills the
    /// achievement keys and resets the price timer. It returns true on every path that does not
    /// throw.
    /// </summary>
    public override bool Init(params object[] pParas)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LeaderBoardID = "LEADERBOARD_ID";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            LeaderBoardID = "com.ixlator.mazefever.score";
        }

        // Requires an active scene object named SDKCallBack that carries an SDKCallBack component.
        // DontDestroyOnLoad keeps it alive after scene changes, so the handlers registered under
        // its name still exist.
        sdkCallBack = GameObject.Find("SDKCallBack").GetComponent<SDKCallBack>();      
        DontDestroyOnLoad(sdkCallBack.gameObject);

        // No callbacks are registered on iOS. SetAppwallCallBack has an empty body, so only the
        // exit and audio handlers reach the SDK.
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            SetAppwallCallBack();
            SetAppWallExitCallBack();
            SetAudioCallBack();
        }
        LeaderBoardIsInit = false;

        androidKey = new string[]
        {
            "ACHIEVEMENT_ID_01",
            "ACHIEVEMENT_ID_02",
            "ACHIEVEMENT_ID_03",
            "ACHIEVEMENT_ID_04",
            "ACHIEVEMENT_ID_05",
            "ACHIEVEMENT_ID_06",
            "ACHIEVEMENT_ID_07",
            "ACHIEVEMENT_ID_08",
            "ACHIEVEMENT_ID_09",
            "ACHIEVEMENT_ID_10",
            "ACHIEVEMENT_ID_11",
            "ACHIEVEMENT_ID_12",
            "ACHIEVEMENT_ID_13",
            "ACHIEVEMENT_ID_14",
            "ACHIEVEMENT_ID_15",
            "ACHIEVEMENT_ID_16",
            "ACHIEVEMENT_ID_17",
            "ACHIEVEMENT_ID_18",
            "ACHIEVEMENT_ID_19",
            "ACHIEVEMENT_ID_20",
            "ACHIEVEMENT_ID_21",
            "ACHIEVEMENT_ID_22",
            "ACHIEVEMENT_ID_23",
            "ACHIEVEMENT_ID_24",
            "ACHIEVEMENT_ID_25"
        };

        // Appends the 1-based index to a fixed prefix, so i = 0 gives the suffix a1 and i = 24
        // gives a25.
        iosKey = new string[25];
        for (int i = 0; i < iosKey.Length; ++i)
        {
            string indexstring = "com.ixlator.mazefever.a" + (i + 1);
            iosKey[i] = indexstring;           
        }


        // The first price retry happens after 60 seconds of unscaled time have been added up.
        m_CurTime = 0;
        m_AllTime = 60;

        return true;
    }

    /// <summary>
    /// Called with elapsed seconds. When the total reaches m_AllTime, one interval is subtracted
    /// instead of resetting to zero, so overshoot carries over: with m_AllTime 60, a total of 60.5
    /// leaves 0.5.
    /// </summary>
    public void UnScaleUpdate(float SecTime)
    {
        if(!IsGetShopPrice)
        {
            m_CurTime += SecTime;
            if (m_CurTime >= m_AllTime)
            {
                m_CurTime = m_CurTime - m_AllTime;
                // Tests the price unit before fetching, so a fetch's result is only seen at a
                // later interval. A missing unit starts another FetchItemPrices request, and a
                // present one sets IsGetShopPrice and ends all further checks.
                if(string.IsNullOrEmpty(Shop.Inst.NoadsPriceUnit))
                {
                    Shop.Inst.FetchItemPrices();
                }
                else
                {
                    IsGetShopPrice = true;
                }
            }
        }
    }

    public void SetAwardVideoCallBack()
    {
    }

    public void SetAppwallCallBack()
    {
    }

    /// <summary>
    /// Registers sdkCallBack's AudioBeginCallBack and AudioEndCallBack with the SDK under sdkCallBack's name. sdkCallBack
    /// must already be set by Init.
    /// </summary>
    public void SetAudioCallBack()
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.setAudioCallBack(sdkCallBack.name, new delstartAudioCallBack(sdkCallBack.AudioBeginCallBack), new delfinishAudioCallBack(sdkCallBack.AudioEndCallBack));
    }

    public void SetNoAdsCallBack()
    {
    }

    /// <summary>
    /// Registers sdkCallBack's AppWallExitCallBack under sdkCallBack's name, so it shares the same Init
    /// precondition.
    /// </summary>
    public void SetAppWallExitCallBack()
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.setAppWallExitApplicaitonCallBack(sdkCallBack.name, new delAppWallExitApplicationCallBack(sdkCallBack.AppWallExitCallBack));     
    }

    public void SetPushADCallBack()
    {
    }

    public void SetBigADCallBack()
    {
    }

    /// <summary>
    /// Joins the UI and button names, for example UIName Main and ButtonName Play give
    /// Button:Main_Play.
    /// </summary>
    public void gameAnalyticsButton(string UIName , string ButtonName)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Button:" + UIName + "_" + ButtonName);
    }

    /// <summary>
    /// For example, stageIndex 3 sends Play:Level_3:Complete, and the Fail variant below sends
    /// Play:Level_3:Fail.
    /// </summary>
    public void gameAnalyticsStageLevelComplete(int stageIndex)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Play:Level_"+stageIndex+":Complete");
    }

    public void gameAnalyticsStageLevelFail(int stageIndex)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Play:Level_" + stageIndex + ":Fail");
    }
    
    /// <summary>
    /// Clamps the input to 0..1, then sends one of five bucket events. Each upper bound is
    /// inclusive, so 0.2 falls in Min_0_2 and 0.21 in Medium_2_4. Everything above 0.8, including
    /// inputs over 1, lands in Max_8_10. NaN passes both clamps and fails every range test, so it
    /// also reports Max_8_10.
    /// </summary>
    public void gameAnalyticsSensitivity(float sensitivityRange)
    {
        if(sensitivityRange < 0)
            sensitivityRange = 0;
        if(sensitivityRange > 1)
            sensitivityRange = 1;


        if(sensitivityRange >= 0f && sensitivityRange <= 0.2f)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Min_0_2");
  
        }
        else if(sensitivityRange > 0.2f && sensitivityRange <= 0.4f)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Medium_2_4");
            
        }
        else if(sensitivityRange > 0.4f && sensitivityRange <= 0.6f)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Medium_4_6");
  
        }
        else if (sensitivityRange > 0.6f && sensitivityRange <= 0.8f)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Medium_6_8");
  
        }
        else
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Sensitivity:Max_8_10");
     
        }
  
    }

    public void gameAnalyticsEndlessFail()
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Play:Endless:Fail");
    }
    public void gameAnalyticsHurdlesFail()
    {
          TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Play:Hurdles:Fail");
    }
    public void gameAnalyticsMarathonFail()
    {
         TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Play:Marathon:Fail");
    }

    public void gameAnalyticsPayMoneyNoAds()
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Purchase:NoAds");
    }


    /// <summary>
    /// string.Format wraps the ID in angle brackets, for example coins100 gives
    /// Purchase:&lt;coins100&gt;.
    /// </summary>
    public void gameAnalyticsPayMoneyCoins(string shopItemID)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent(string.Format("Purchase:<{0}>",shopItemID));
    }

    
    public void gameAnalyticsUnlockSuccess(string diff)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("UnlockSuccess:"+diff);
    }

    /// <summary>
    /// Uses the same UseItem:prop:second format as gameAnalyticsChallengeModeItem. Here the last
    /// segment is the package name.
    /// </summary>
    public void gameAnalyticsStageModeItem(string propName ,string packageName)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("UseItem:" + propName + ":" + packageName);
    }

    public void gameAnalyticsChallengeModeItem(string propName, string diffName)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("UseItem:" + propName + ":" + diffName);
    }

    public void gameAnalyticsStageModeBegin(string packageName)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("PlayGame:" + packageName);
    }

    public void gameAnalyticsStageModeSuccess(string packageName)
    {
        // For example, package Forest gives IfCompleteLevel:LevelMode_Forest:Complete. The
        // challenge variants below leave out the LevelMode_ prefix.
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("IfCompleteLevel:LevelMode_"+ packageName +":Complete");
    }

    public void gameAnalyticsStageModeFailCauesTimeOut(string packageName)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("IfCompleteLevel:LevelMode_" + packageName + ":Fail");
    }

    /// <summary>
    /// Pads the level with zeros to five digits, for example 42 gives Level00042. A negative value
    /// keeps its minus sign, so -7 gives Level-00007.
    /// </summary>
    public void gameAnalyticsStageModeFailCauesBack(int level)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("Level" + string.Format("{0:D5}",level));
    }

    /// <summary>
    /// Uses the same PlayGame: prefix as gameAnalyticsStageModeBegin, with the difficulty name in
    /// place of the package name.
    /// </summary>
    public void gameAnalyticsChallengeModeBegin(string diffName)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("PlayGame:" + diffName);
    }

    public void gameAnalyticsChallengeModeSuccess(string diffName)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("IfCompleteLevel:" + diffName + ":Complete");
    }

    public void gameAnalyticsChallengeModeFailCauesTimeOut(string diffName)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsEvent("IfCompleteLevel:" + diffName + ":Fail");
    }

    /// <summary>
    /// Calls the SDK's gameAnalyticsMissionFailed with fixed mission and reason strings instead of
    /// building an event string.
    /// </summary>
    public void gameAnalyticsChallengeModeFailCauesBack()
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.gameAnalyticsMissionFailed("Challenge", "Back");
    }

    public void gameAnalyticsTutor(int stepIndex)
    {

    }

   

    /// <summary>
    /// Each member's integer value indexes androidKey and iosKey, so inserting or reordering
    /// members changes which identifier is reported. Rate (24) is the last valid index of the 25 entries.
    /// </summary>
    public enum AchievementId
    {
        CompletedTutorial, //0
        Completed10Stages, //1
        Completed50Stages,  //2
        Completed100Stages,  //3
        CompletedChallengeMode1Time, // 4
        CompletedChallengeMode10Times,  //5
        CompletedChallengeMode100Times, //6
        UsePrompt1Time,  // 7
        UsePrompt10Time, //8
        UsePrompt100Time ,//9
        Get10COINS,      //10
        Get100COINS,  //11
        Get1000COINS, //12
        Get10000COINS, //13
        UnlockANewPackage, //14
        UnlockChallengeMode,  //15
        CompleteTheChallengeModeIn5Mins, //16
        CompleteTheChallengeModeIn4Mins,  //17
        CompleteTheChallengeModeIn3Mins,  //18
        CompleteTheChallengeModeIn2Mins,  //19
        CompleteTheChallengeModeIn1Mins,  //20
        CompleteTheChallengeModeIn30s,  //21
        Completed300Stages,  //22
        Completed500Stages, //23
        Rate,  //24
    }

    /// <summary>
    /// Looks up the identifier by the enum's integer value, so UsePrompt10Time (8) sends the ninth
    /// entry of iosKey on iPhone and of androidKey elsewhere. The defaults report full completion
    /// with the banner flag set to 1. A value cast from outside 0..24 throws
    /// IndexOutOfRangeException, and a call before Init throws because the keys are still null.
    /// </summary>
    public void reportAchievement(AchievementId identifier, int percentComplete = 100,int showCompletionBanner = 1)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.reportAchievement((Application.platform == RuntimePlatform.IPhonePlayer ? iosKey : androidKey)[(int)identifier], percentComplete, showCompletionBanner);
    }

    public void ShowBanner()
    {
    }

    public void HideBanner()
    {
    }

    public void ShowBigAd()
    {
    }

    public void AddBigAd()
    {
    }

    public void ShowAwardVideo()
    {
    }    

    public void ShowLeaderBoard()
    {
        Debug.Log("-------------------LeaderBoard-------------------");
        // Always opens the Endless leaderboard.
        TallaFen.Tools.IAP.IxlatorIAPSDK.showLeaderboard(LeadBoard_Android_Endless);
    }

    public void SubmitScore(int score)
    {
        // Submits to the platform-dependent LeaderBoardID chosen in Init.
        TallaFen.Tools.IAP.IxlatorIAPSDK.submitScoreToCatagory(score, LeaderBoardID);
    }

    
    public void Purchase(string itemID)
    {
    }

    public void ShowNativeBanner()
    {
    }

    public void HideNativeBanner()
    {
    }

  


    /// <summary>
    /// Each mode submits to its own fixed leaderboard constant.
    /// </summary>
    public void SubmitLeadBoardEndless(int score)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.submitScoreToCatagory(score, LeadBoard_Android_Endless);
    }

    public void SubmitLeadBoardHurdles(int score)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.submitScoreToCatagory(score, LeadBoard_Android_Hurdles);
    }

    public void SubmitLeadBoardMarathon(int score)
    {
        TallaFen.Tools.IAP.IxlatorIAPSDK.submitScoreToCatagory(score, LeadBoard_Android_Marathon);
    }


    public void ShowShare()
    {
    }


    public void RequestMicphone()
    {
        // Asks for microphone access only when isHaveMicrophone returns something other than 1, so
        // 1 counts as access already held.
        if (TallaFen.Tools.IAP.IxlatorIAPSDK.isHaveMicrophone() != 1)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.requestMicrophone();
        }
    }
}
