/*
 * Exercises the game's own classes directly against the stub engine: the hero's state machine, the
 * tip queue, the fade, sound gating, saving and reloading PlayerData, and localized texts. Each
 * test gets a fresh data directory and a Canvas, and calls Init on the shared manager before using
 * it. Time moves only by the seconds passed to each manager's Update, not by running frames.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's own managers, state machine, saved data and texts, called in-process. They share
// Unity's static world and the Single<T> managers, hence one collection.
[Collection("Engine")]
public class CoreTests
{
    public CoreTests()
    {
        // Application.persistentDataPath returns Engine.DataPath, and PlayerPrefs reloads whenever
        // that path changes, so each test starts with empty prefs in its own directory.
        Engine.DataPath = GameRun.NewDataDir();
        // Created only when missing, because objects outlive a test; the tips and fade tests find
        // their panels under Canvas by path.
        if (GameObject.Find("Canvas") == null)
            new GameObject("Canvas").AddComponent<RectTransform>();
    }

    [Fact]
    public void HeroJumpChangesToAirInsideOnEnterAndTheLaterStateStands()
    {
        var gmObj = new GameObject("GameMain");
        gmObj.SetActive(false);
        var gm = gmObj.AddComponent<GameMain>();
        gm.JumpMinHeight = 300;
        gm.JumpMaxHeight = 600;
        Single<Global>.m_Instance.mGameMain = gm;
        var heroObj = new GameObject("hero");
        var sk = heroObj.AddComponent<Spine.Unity.SkeletonAnimation>();
        sk.skeletonDataAsset = Resources.Load<Spine.Unity.SkeletonDataAsset>("Spine/Bg/Bg_SkeletonData");
        sk.Initialize(true);
        heroObj.AddComponent<Rigidbody2D>();
        var hero = new Hero(heroObj);
        Assert.Equal("Idle", hero.GetStateName());

        // jump changes on to air from inside its own entry, and the outer change must leave Air
        // current rather than writing jump over it.
        hero.ChangeState("jump", 0.5f);
        Assert.Equal("Air", hero.GetStateName());
        // jump sets the hold force after its nested change, and air's OnExit has not cleared it
        Assert.True(hero.isNeedFixedJump);
        Assert.Equal("Jump", sk.state.GetCurrent(0).Animation.Name);

        hero.ChangeState("move");
        // Leaving air for move clears the hold force and starts Run.
        Assert.Equal("Move", hero.GetStateName());
        Assert.False(hero.isNeedFixedJump);
        Assert.Equal("Run", sk.state.GetCurrent(0).Animation.Name);
    }

    static string TipText() => GameObject.Find("Canvas/UGUI_Tips(Clone)/text").GetComponent<Text>().text;

    [Fact]
    public void TipGoesAfterItsSecondsAndTheNextWaitsItsTurn()
    {
        var tips = Single<TipsManager>.m_Instance;
        tips.Init();
        tips.Add("first", 1f);
        tips.Add("second", 0.5f);
        // 0.9 s is short of first's 1 s; 0.9 + 0.2 = 1.1 s passes it, so second takes the panel; a
        // further 0.5 s uses up second's time and the panel is destroyed.
        tips.Update(0.9f);
        Assert.Equal("first", TipText());
        tips.Update(0.2f);
        Assert.Equal("second", TipText());
        tips.Update(0.5f);
        Assert.Null(GameObject.Find("Canvas/UGUI_Tips(Clone)"));
    }

    [Fact]
    public void ImmediateTipReplacesTheShownOneAndDropsTheWaiting()
    {
        var tips = Single<TipsManager>.m_Instance;
        tips.Init();
        tips.Add("first", 1f);
        tips.Add("second", 1f);
        // The third argument shows now at once; once its 0.3 s is up nothing is left to show, so
        // first and second were dropped.
        tips.Add("now", 0.3f, true);
        Assert.Equal("now", TipText());
        tips.Update(0.3f);
        Assert.Null(GameObject.Find("Canvas/UGUI_Tips(Clone)"));
    }

    [Fact]
    public void FadeCoversInHalfTheTimeThenClears()
    {
        var fade = Single<FadeManager>.m_Instance;
        fade.Init();
        int covered = 0, clear = 0;
        // A 1 s fade covers in 0.5 s: alpha is 0.5 at 0.25 s and 1 at 0.5 s, when the first
        // callback runs. Clearing takes the other 0.5 s, so 0.4 s is not enough and 0.1 s more
        // fires the second callback and removes the panel.
        fade.StartFade(1f, () => covered++, () => clear++);
        fade.Update(0.25f);
        Assert.Equal(0.5f, GameObject.Find("Canvas/UGUI_Fade(Clone)").GetComponent<Image>().color.a, 3);
        Assert.Equal(0, covered);
        fade.Update(0.25f);
        Assert.Equal((1, 0), (covered, clear));
        Assert.Equal(1f, GameObject.Find("Canvas/UGUI_Fade(Clone)").GetComponent<Image>().color.a, 3);
        fade.Update(0.4f);
        Assert.Equal(0, clear);
        fade.Update(0.1f);
        Assert.Equal((1, 1), (covered, clear));
        Assert.Null(GameObject.Find("Canvas/UGUI_Fade(Clone)"));
    }

    [Fact]
    public void SoundsPlayOnlyWhileAudioIsOpen()
    {
        var audio = Single<AudioManager>.m_Instance;
        audio.Init();
        audio.LoadSoundClip(new[] { "btn", "win" });
        // Empties the sound log so only the AddSound calls below count; the win played while audio
        // is closed is not recorded.
        Engine.Sounds.Clear();
        audio.AddSound("btn");
        audio.CloseAudio();
        audio.AddSound("win");
        audio.OpenAudio();
        audio.AddSound("win");
        Assert.Equal(new[] { "btn", "win" }, Engine.Sounds);
    }

    [Fact]
    public void PlayerDataSavedIsWhatANewPlayerDataLoads()
    {
        Single<Global>.m_Instance.InitGlobalStaticData();
        var data = new PlayerData();
        Assert.Equal((0, 1), (data.GetCherryNum(), data.GetMaxStageIndex()));
        data.AddCherryNum(321);
        // Completing stage 1 raises the max stage to 2 and gives stage 1 a rate of 100; stage 3,
        // never played, loads as 0.
        data.CompleteStage(1);
        data.SubmitStageRate(2, 40);
        data.UnLockHero(4);
        data.mCurUseHeroID = 4;
        data.mIsShowHelpAtFirst = true;
        data.m_IsOpenAudio = false;
        data.SaveData();

        // Reads back what SaveData wrote into this test's prefs file.
        var loaded = new PlayerData();
        Assert.Equal((321, 2, 4), (loaded.GetCherryNum(), loaded.GetMaxStageIndex(), loaded.mCurUseHeroID));
        Assert.Equal((100, 40, 0), (loaded.GetStageRate(1), loaded.GetStageRate(2), loaded.GetStageRate(3)));
        Assert.True(loaded.GetHeroProp(4).CheckIsGet());
        Assert.False(loaded.GetHeroProp(5).CheckIsGet());
        Assert.True(loaded.mIsShowHelpAtFirst);
        Assert.False(loaded.m_IsOpenAudio);
    }

    [Fact]
    public void TextsFollowTheLanguageAndFallBack()
    {
        var loc = Single<LocalizationManager>.m_Instance;
        loc.SetLanguage(LocalizationManager.Language.CN);
        Assert.True(loc.CheckIsCN());
        Assert.Equal("暂无视频", loc.GetText(1037));
        loc.SetLanguage(LocalizationManager.Language.EN);
        Assert.False(loc.CheckIsCN());
        Assert.Equal("No video available", loc.GetText(1037));
        Assert.Equal("I scored 7 in hurdle mode. Can you beat me?", loc.GetTextByFormat(1030, 7));
        // a language without its own texts falls back to English; an unknown key says it is missing
        Localization.SetLanguage(SystemLanguage.Japanese);
        Assert.Equal("No video available", Localization.GetText("1037"));
        Assert.Equal("9999 No Text defined", Localization.GetText("9999"));
        // Puts English back, because the language setting is shared with later tests.
        loc.SetLanguage(LocalizationManager.Language.EN);
    }
}
