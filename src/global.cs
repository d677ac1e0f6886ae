/*
 * Holds game-wide settings and counters and builds the rest of the game at startup. Init brings up
 * the shop, localisation, player data, SDK, audio, screenshots, sprites, UI, stages, fades and
 * timed tasks in order. It then finds GameMain by object name and turns AudioRate into GameMain's
 * voice thresholds. The Check methods are counters that decide when ads and the banner show.
 */
using UnityEngine;
using TallaFen.Tools.Shop;

public class Global : BaseManager<Global> 
{
    public PlayerData mPlayerData = null;
    public GameMain mGameMain = null;
	public int MaxStageCount;
    public bool isIPhone;
    public int awardVideoCount;
    public int BigAdCount;
    public int PushAdCount;
    public bool IsShowPushAd = false;
    public bool IsDebug;
    public bool IsShowKetchPushAd = false;
    public bool IsRequestMicphone;
    public bool AndroidRequestMicFlag = false;
    public int ShowBannerCount = 0;
    public bool isShowTips = false;
    public int whichShowAwardVideo;

    public bool isReloadBanner = false;

    public bool IsFirstUpdateHeroModel = true;

    public float AudioRate = 0.5f;

	/// <summary>
	/// Player data must exist before the audio switch below reads it, and GameMain must be found
	/// before SetActionValue pushes thresholds into it.
	/// </summary>
	public override bool Init(params object[] pParas)
	{
		Shop.Inst.Init();
        Single<LocalizationManager>.m_Instance.Init();
        string _currentLanguage = Localization.GetLanguage();
        // Only the exact code CN selects Chinese; every other language falls back to English.
        Single<LocalizationManager>.m_Instance.SetLanguage((_currentLanguage == "CN") ? LocalizationManager.Language.CN : LocalizationManager.Language.EN);
		InitGlobalStaticData();
		mPlayerData = new PlayerData();
        Single<SDKManager>.m_Instance.Init();
		isIPhone = TallaFen.Tools.IAP.IxlatorIAPSDK.isIphone();
		if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.authenticateLocalPlayer();
			TelbetorPromo.RequestTelbetorPromo();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
			TelbetorPromo.RequestTelbetorPromo();
        }
        Single<AudioManager>.m_Instance.Init();
        Single<AudioManager>.m_Instance.LoadSoundClip(new string[] { "btn", "win", "over", "invalid", "yintao", "score", "eating_fruit", "open"});
        if (Single<Global>.m_Instance.mPlayerData.m_IsOpenAudio)
        {
            Single<AudioManager>.m_Instance.OpenAudio();
        }
        else
        {
            Single<AudioManager>.m_Instance.CloseAudio();
        }
        Single<ScreenShotManager>.m_Instance.Init();
        // The share poster is copied to persistent storage once, chosen by language, and the
        // player-data flag blocks later copies.
        if (!mPlayerData.mIsSavePoster)
        {
            string path = string.Empty;
            if(Single<LocalizationManager>.m_Instance.CheckIsCN())
            {
                path = "Texture/mazeShareCN";
            }
            else
            {
                path = "Texture/mazeShareEN";
            }
            Single<ScreenShotManager>.m_Instance.LoadTextureSaveToPersistentDataPath(path, null);
            mPlayerData.mIsSavePoster = true;
        }
        Single<SpriteManager>.m_Instance.Init();
        Single<SpriteManager>.m_Instance.LoadSprite(new string[] { "guan ka", "LOCK" });

        if (mPlayerData.mIsShowHelpAtFirst)
        {
            Single<SDKManager>.m_Instance.RequestMicphone();
        }
        mGameMain = GameObject.Find("GameMain").GetComponent<GameMain>();
		Single<UGUIManager>.m_Instance.Init();
		Single<UGUIManager>.m_Instance.OpenUI<UGUI_NewMain>("UGUI_NewMain");
		Single<StageManager>.m_Instance.Init();
        Single<FadeManager>.m_Instance.Init();
        Single<TimeTaskManager>.m_Instance.Init();
        SetActionValue();
        // Starting at 2 lets the first CheckIsShowBigAd call reach 3 and offer an ad right away.
        BigAdCount = 2;
		return true;
	}
	
    /// <summary>
    /// Shows a big ad when the count reaches 3 and an ad has been fetched, then resets to 0, so
    /// later ads come every third call. If no ad is fetched, the count drops back to 2 and the next
    /// call tries again.
    /// </summary>
    public void CheckIsShowBigAd()
	{
        BigAdCount++;

        if (BigAdCount == 3 && TallaFen.Tools.IAP.IxlatorIAPSDK.ifSucFetchBigAd())
        {
            Single<SDKManager>.m_Instance.ShowBigAd();
            BigAdCount = 0;
        }
        else if (BigAdCount >= 3)
        {
            BigAdCount = 2;
        }
    }

    /// <summary>
    /// Runs in a cycle of three calls: the first fetches the promo square, the second does nothing,
    /// and the third shows it, resets the count and returns true.
    /// </summary>
    public bool CheckIsShowPushAd()
    {
        if (PushAdCount != 2)
        {
            PushAdCount++;
            if (PushAdCount == 1)
            {
                TelbetorPromo.FetchTelbetorSquare();
            }
            return false;
        }
        else
        {
            PushAdCount = 0;
            TelbetorPromo.ShowTelbetorSquare(0, 0);
            return true;
        }
    }

    /// <summary>
    /// Shows the banner on the first call only; after that the counter stays at 1.
    /// </summary>
    public void CheckIsShowBanner()
    {
        if (ShowBannerCount < 1)
        {
            ShowBannerCount++;
            if (ShowBannerCount == 1)
            {
                Single<SDKManager>.m_Instance.ShowBanner();
            }            
        }
    }

	public void InitGlobalStaticData()
	{
		MaxStageCount = 15;
	}

    /// <summary>
    /// Reloads the banner once each time isReloadBanner is set, then clears the flag.
    /// </summary>
    public void ReloadBanner()
    {
        if (isReloadBanner)
        {
            TallaFen.Tools.IAP.IxlatorIAPSDK.ReloadBanner();
            isReloadBanner = false;
        }
    }

    /// <summary>
    /// Turns AudioRate into dB thresholds. The lower half blends from (-5, 8, 15) toward (-20 on
    /// Android or -15 elsewhere, 0, 6), and the upper half blends from there toward (-60, -20, -5),
    /// so a higher rate lowers every threshold. For example, 0.25 on Android gives a blend of 0.5
    /// and thresholds of -12.5, 4 and 10.5. Mathf.Lerp clamps, so rates above 1 act as 1.
    /// </summary>
    public void SetActionValue()
    {
        // Setting every threshold to 100 puts them above the 20 dB peak GetAveragedVolume returns
        // for full-scale samples, so voice never moves the hero.
        if (AudioRate == 0)
        {
            mGameMain.SetActionValue(100, 100, 100);
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {                
                if (AudioRate <= 0.5f)
                {
                    float rate = AudioRate * 2;
                    mGameMain.SetActionValue(Mathf.Lerp(-5, -20, rate), Mathf.Lerp(8, 0, rate), Mathf.Lerp(15, 6, rate));
                }
                else
                {
                    float rate = (AudioRate - 0.5f) * 2;
                    mGameMain.SetActionValue(Mathf.Lerp(-20, -60, rate), Mathf.Lerp(-0f, -20, rate), Mathf.Lerp(6, -5, rate));                    
                }
            }
            else
            {
                if (AudioRate <= 0.5f)
                {
                    float rate = AudioRate * 2;
                    mGameMain.SetActionValue(Mathf.Lerp(-5, -15, rate), Mathf.Lerp(8, 0, rate), Mathf.Lerp(15, 6, rate));
                }
                else
                {
                    float rate = (AudioRate - 0.5f) * 2;
                    mGameMain.SetActionValue(Mathf.Lerp(-15, -60, rate), Mathf.Lerp(-0f, -20, rate), Mathf.Lerp(6, -5, rate));
                }
            }
        }
    }

}
