/*
 * Drives the main menu screen: Init finds its widgets under `resource` and attaches every click
 * handler, OnEnter and virtualEnter refresh the per-visit state, and Run polls a keyboard
 * shortcut. Each handler first returns if CheckIsLock reports the menu locked. The game-mode
 * buttons call Lock, then start a fade. The first fade callback closes this menu, starts the
 * chosen mode on StageManager and opens UGUI_GameRun with that ModeType as its only parameter. The
 * second callback begins play. UpdateStage recolours the grid children against the player's
 * highest unlocked stage.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine;
using TallaFen.Tools.Shop;
using TallaFen.Tools.IAP;

public class UGUI_Main : UIBase
{
    public GridLayoutGroup grid;
    public ScrollRect sr;
    public int curSrIndex;
    public bool isAutoMoving;
    public clTimerBetweenValue SrBtv;
    public float aimValue;
    public float moveCostTime;

    float perRate;

    public Spine.Unity.SkeletonGraphic heroSk;

    public Text min;
    public Text max;


    public override void Init()
    {
        gameanalyticsName = "MainMenu";
        // The grid's children are read by index further down, so their order in the hierarchy
        // decides which button starts which mode.
        grid = resource.ExtFindChild("centerDown/mask/sv/grid").GetComponent<GridLayoutGroup>();

        UGUICtrl.FixedGridRange(grid, 1, 6);

        heroSk = resource.ExtFindChild("hero").GetComponent<Spine.Unity.SkeletonGraphic>();
            
            // Help is the only top-bar button that calls Lock before acting, so further taps on
            // any guarded button are ignored until something unlocks the menu. OpenUI runs before
            // PushUp, and _ShowHelp keeps the same order.
            resource.ExtFindChild("top/help").gameObject.AttachUGUIOnClick(delegate (GameObject b)
            {
                if (CheckIsLock())
                {
                    return;
                }
                Lock();
                gameAnalyticsButton("Help");
                OpenBtnSound();

                Single<UGUIManager>.m_Instance.OpenUI<UGUI_Help>("UGUI_Help");
                Single<UGUIManager>.m_Instance.PushUp("UGUI_Help");
            });

        // Rate does not call Lock, so it can be tapped repeatedly.
        resource.ExtFindChild("bottomLeft/rate").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("Rate");

            IxlatorIAPSDK.showRateApp(Shop.Inst.AppName, Shop.Inst.AppID);

           
        });

        resource.ExtFindChild("top/noads").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            gameAnalyticsButton("Noads");

            // Starts the no-ads purchase only if it is not already owned; OnEnter also hides this
            // button once it is owned.
            if (!Shop.Inst.IsNoAds)
            {
                Shop.Inst.NoAds();
            }
        });

        resource.ExtFindChild("bottomRight/share").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            gameAnalyticsButton("Share");

            // The message text id depends on the platform, 1011 on iPhone and 1014 elsewhere. The
            // endless-mode best score is formatted into it, and the share call also gets the
            // poster path from ScreenShotManager.
            IxlatorIAPSDK.shareApp(Single<LocalizationManager>.m_Instance.GetTextByFormat(Application.platform != RuntimePlatform.IPhonePlayer ? 1014 : 1011, Single<Global>.m_Instance.mPlayerData.GetModeScore(StageManager.ModeType.EndlesMode)), Single<ScreenShotManager>.m_Instance.GetPosterPath(),
                Shop.Inst.AppName, Shop.Inst.AppID);
        });

        resource.ExtFindChild("bottomRight/restore").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            gameAnalyticsButton("Restore");

            Shop.Inst.Restore();
        });
        // The object at "bottomLeft/noads" is used as the leaderboard button; its click logs
        // "LeaderBoard" rather than "Noads".
        var gamecenter = resource.ExtFindChild("bottomLeft/noads").gameObject;
        gamecenter.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }
            OpenBtnSound();
            gameAnalyticsButton("LeaderBoard");

            IxlatorIAPSDK.showGameCenter();

        }); 

        // Debug-only shortcut into stage mode at Global's TestIndex; ShowTestButton keeps it
        // hidden unless IsDebug is set.
        resource.ExtFindChild("test").gameObject.AttachUGUIOnClick(delegate (GameObject b)
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            // Lock comes before StartFade, so repeated taps during the fade are rejected by
            // CheckIsLock.
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, delegate
            {
                Close(true);
                Single<StageManager>.m_Instance.StartGame(Single<Global>.m_Instance.mGameMain.TestIndex);
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, new object[]
                {
                                StageManager.ModeType.StageMode
                });
                return;
            },
            delegate
            {
                Single<StageManager>.m_Instance.BeginGame();
            });

        });

        // Child 0 is the only mode button that does not lock or fade. It closes the menu with a
        // callback that opens UGUI_LevelChoose.
        grid.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(delegate
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            gameAnalyticsButton("Level");

            Close(false, false, delegate
            {
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_LevelChoose>("UGUI_LevelChoose", false, null, 1.5f);

            }, 2f, new object[0]);
        });

        grid.transform.GetChild(1).GetComponent<Button>().onClick.AddListener(delegate
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            gameAnalyticsButton("Endless");
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, delegate
            {
                Close(true);
                Single<StageManager>.m_Instance.StartEndlessGame();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, new object[]
                {
                                StageManager.ModeType.EndlesMode
                });
                return;
            },
            delegate
            {
                Single<StageManager>.m_Instance.BeginGame();
            });
        });

        // The hurdle button follows the same pattern as the endless one, but its second callback
        // calls HurdleBeginGame instead of BeginGame.
        grid.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(delegate
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            gameAnalyticsButton("Hurdles");
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, delegate
            {
                Close(true);
                Single<StageManager>.m_Instance.StartHurdleGame();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, new object[]
                {
                                StageManager.ModeType.HurdleMode
                });
                return;
            },
            delegate
            {
                Single<StageManager>.m_Instance.HurdleBeginGame();
            });
        });


        grid.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(delegate
        {
            if (CheckIsLock())
            {
                return;
            }

            OpenBtnSound();
            gameAnalyticsButton("Marathon");
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, delegate
            {
                Close(true);
                Single<StageManager>.m_Instance.StartMarathonGame();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, new object[]
                {
                                StageManager.ModeType.MarathonMode
                });
                return;
            },
            delegate
            {
                Single<StageManager>.m_Instance.BeginGame();
            });
        });

        // 1/3, about 0.333.
        perRate = 1f / 3f;

        isAutoMoving = false;
        moveCostTime = 0.1f;
        curSrIndex = 1;
        // The scroll rect is the "sv" parent of the grid found above; OnEnter resets it to the
        // top.
        sr = resource.ExtFindChild("centerDown/mask/sv").GetComponent<ScrollRect>();

        min = resource.ExtFindChild("min").GetComponent<Text>();
        max = resource.ExtFindChild("max").GetComponent<Text>();

        // Runs when the enter transition finishes. If help has not been shown yet, the menu is
        // locked first, and 0.2 seconds later ShowHelp opens it.
        EnterFinishCb = delegate {


            if (!Single<Global>.m_Instance.mPlayerData.mIsShowHelpAtFirst)
            {
                Lock();
            }

            Single<TimeTaskManager>.m_Instance.AddAimTimeTask(0.2f, delegate {

                ShowHelp();
            });
        };
    }


    /// <summary>
    /// Calls base.OnEnter before the refresh steps.
    /// </summary>
    public override void OnEnter(params object[] paras)
    {
        Debug.Log("entenrnerne    ohtern mian-------------- ");

        base.OnEnter(paras);
        UpdateRestoreButton();
        isAutoMoving = false;
        // In Unity a vertical normalized position of 1 is the top, so each entry starts the list
        // scrolled up.
        sr.verticalNormalizedPosition = 1f;
        UpdateTitle();
        // The no-ads button is visible only while the purchase is not owned.
        UpdateNoadsButton(!Shop.Inst.IsNoAds);

        ShowPushAd();

        ShowTestButton();

        ShowModeDes();
    }


    /// <summary>
    /// Repeats OnEnter's refresh steps without calling base.OnEnter and without updating the no-ads
    /// button.
    /// </summary>
    public override void virtualEnter(params object[] paras)
    {
        UpdateRestoreButton();
        sr.verticalNormalizedPosition = 1f;
        isAutoMoving = false;
        UpdateTitle();
        ShowPushAd();
        ShowTestButton();
        ShowModeDes();
    }

    public void ShowModeDes()
    {
        // Localized descriptions are looked up by child name (item1 to item4), not by the child
        // indices used for the click handlers.
        grid.gameObject.ExtFindChild("item1/text").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1026);
        grid.gameObject.ExtFindChild("item2/text").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1027);
        grid.gameObject.ExtFindChild("item3/text").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1028);
        grid.gameObject.ExtFindChild("item4/text").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1029);
    }

    public void ShowTestButton()
    {
        resource.ExtFindChild("test").gameObject.SetActive(Single<Global>.m_Instance.IsDebug);
    }

    /// <summary>
    /// Opens help only once per save: the flag is set and saved right after opening, so later calls
    /// do nothing.
    /// </summary>
    public void ShowHelp()
    {
        if (!Single<Global>.m_Instance.mPlayerData.mIsShowHelpAtFirst)
        {
            _ShowHelp();

            Single<Global>.m_Instance.mPlayerData.mIsShowHelpAtFirst = true;

            Single<Global>.m_Instance.mPlayerData.SaveData();

        }
    }

    void _ShowHelp()
    {
        Single<UGUIManager>.m_Instance.OpenUI<UGUI_Help>("UGUI_Help");
        Single<UGUIManager>.m_Instance.PushUp("UGUI_Help");
    }

    public void ShowPushAd()
    {
    }

    public void UpdateRestoreButton()
    {
        // Restore is shown only on iPhone.
        resource.ExtFindChild("bottomRight/restore").gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
    }

    public void UpdateTitle()
    {
        resource.ExtFindChild("centerUp/titleUp").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1012);
        resource.ExtFindChild("centerUp/titleUp (1)").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1013);
    }

    /// <summary>
    /// Pressing S starts marathon mode exactly like the fourth grid button, but without the button
    /// sound or analytics event. It is skipped while the menu is locked.
    /// </summary>
    public override void Run(float SecTime)
    {
        if (Input.GetKeyDown(KeyCode.S) && !CheckIsLock())
        {
            Lock();
            Single<FadeManager>.m_Instance.StartFade(0.5f, delegate
            {
                Close(true);
                Single<StageManager>.m_Instance.StartMarathonGame();
                Single<UGUIManager>.m_Instance.OpenUI<UGUI_GameRun>("UGUI_GameRun", false, null, 1f, new object[]
                {
                                StageManager.ModeType.MarathonMode
                });
                return;
            },
            delegate
            {
                Single<StageManager>.m_Instance.BeginGame();
            });
        }
    }

    /// <summary>
    /// Expects the grid to have at least MaxStageCount children.
    /// </summary>
    public void UpdateStage()
    {
        for (int i = 0; i < Single<Global>.m_Instance.MaxStageCount; i++)
        {
            var go = grid.transform.GetChild(i).gameObject;

            // Child i stands for stage i+1. For example, with a max stage index of 3, children 0
            // to 2 get the normal sprite and white text, and children 3 and above get the lock
            // sprite and grey text (0.62 per channel).
            if (i + 1 > Single<Global>.m_Instance.mPlayerData.GetMaxStageIndex())
            {
                go.GetComponent<Image>().sprite =  Single<SpriteManager>.m_Instance.GetSpriteByName("LOCK");
                go.ExtFindChild("text").GetComponent<Text>().color = new Color(0.62f, 0.62f, 0.62f);
            }
            else
            {
                go.GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("guan ka");
                go.ExtFindChild("text").GetComponent<Text>().color = Color.white;
            }
        }
    }

    public void UpdateNoadsButton(bool isShow)
    {
        resource.ExtFindChild("top/noads").gameObject.SetActive(isShow);
    }
}
