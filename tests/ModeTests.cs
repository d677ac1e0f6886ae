using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;
using static GameRun;

// The four modes, pause, sensitivity, the old menu and the SDK's messages, through the start.
public class ModeTests
{
    const string Stage1 = CloseHelp + "click UGUI_NewMain/btnBoard/stage\nwait 1\nclick UGUI_LevelChoose/centerDown/mask/sv/grid/item1\nwait 1\n";
    const string Endless = CloseHelp + "click UGUI_NewMain/btnBoard/endless\nwait 1\n";
    const string Marathon = CloseHelp + "click UGUI_NewMain/btnBoard/stage\nwait 1\nkey S\nwait 1\n";
    // The old menu is reached from the marathon's result screen.
    const string OldMenu = Marathon + "voice 0.1\nwait 0.5\nvoice 0\nwait 1\nclick UGUI_ClearEndless/home\nwait 1\n";

    static float X(string show) => float.Parse(Regex.Match(show, @"hero: \w+ x=(-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
    static float Y(string show) => float.Parse(Regex.Match(show, @"hero: \w+ x=\S+ y=(-?[\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);

    [Fact]
    public void StageQuietStandsSoftRunsLoudJumpsTheGapAndWinsOpeningTheNextStage()
    {
        string dir = NewDataDir();
        // Under a German locale the numbers still print with a point.
        string[] s = Shows(Stage1 + "voice 0\nwait 1\nshow\nvoice 0.05\nwait 1.5\nshow\nvoice 1\nwait 6\nshow\nclick UGUI_Clear/continue\nwait 1\nshow", dir, new() { ["LC_ALL"] = "de_DE.UTF-8" });
        Assert.Contains("x=0.00 y=0.80 state=Idle", s[0]);
        Assert.Contains("state=Move animation=Run", s[1]);
        Assert.Contains("camera: x=" + (X(s[1]) + 1.5f).ToString("0.00", CultureInfo.InvariantCulture), s[1]);
        Assert.Equal("21%", Text(s[1], "UGUI_GameRun(Clone)/rate"));
        Assert.Equal("胜利", Text(s[2], "UGUI_Clear(Clone)/Title"));
        Assert.Equal("100%", Text(s[2], "curRate/rate"));
        Assert.Contains("sound: win", s[2]);
        Assert.DoesNotContain("item2/lock", s[3]);
        Assert.Contains("item3/lock", s[3]);
        string again = Run(CloseHelp + "click UGUI_NewMain/btnBoard/stage\nwait 1\nshow", dir);
        Assert.DoesNotContain("item2/lock", again);
        Assert.Equal("100%", Text(again, "item1/rate/des"));
    }

    [Fact]
    public void StageFallOffersReliveOnceThenLosesWithRateAndRetries()
    {
        string[] s = Shows(Stage1 + "voice 0.05\nwait 4.5\nshow\nclick UGUI_Relive/board/yes\nwait 0.2\nshow\nwait 1\nshow\nkey D\nwait 0.5\nshow\nwait 5\nshow\nclick UGUI_Clear/continue\nwait 1\nshow");
        Assert.Contains("UGUI_Relive(Clone)/board/title", s[0]);
        Assert.DoesNotContain("board/no", s[0]);
        Assert.DoesNotContain("UGUI_Clear", s[0]);
        Assert.Contains("hero: hidden", s[0]);
        Assert.Contains("No video available", s[1]);
        Assert.Contains("board/no: ", s[2]);
        Assert.Contains("hero: shown", s[3]);
        Assert.InRange(X(s[3]), 3f, 9f);
        Assert.DoesNotContain("UGUI_Relive", s[4]);
        Assert.Equal("失败", Text(s[4], "UGUI_Clear(Clone)/Title"));
        Assert.Equal("50%", Text(s[4], "curRate/rate"));
        Assert.Equal("50%", Text(s[4], "bestRate/rate"));
        Assert.Equal("再玩一次", Text(s[4], "continue/des"));
        Assert.InRange(X(s[5]), 0.5f, 3f);
        Assert.Contains("stage 1: ", s[5]);
    }

    // Wins stages 1 to n-1 with the debug key R and starts stage n.
    static string StageN(int n)
    {
        string script = Stage1;
        for (int i = 2; i <= n; i++)
            script += "key R\nwait 1\nclick UGUI_Clear/continue\nwait 1.5\nclick UGUI_LevelChoose/centerDown/mask/sv/grid/item" + i + "\nwait 1\n";
        return script;
    }

    [Fact]
    public void FanOnStageFourKillsAndReliveRunsOutIntoALoss()
    {
        string[] s = Shows(StageN(4) + "voice 0.05\nwait 2.5\nshow\nwait 3.5\nshow");
        Assert.Contains("stage 4: ", s[0]);
        Assert.Contains("state=Dead", s[0]);
        Assert.Contains("UGUI_Relive(Clone)/board/title", s[0]);
        Assert.Equal("失败", Text(s[1], "UGUI_Clear(Clone)/Title"));
    }

    [Fact]
    public void MovingGroundOnStageSixCarriesTheStandingHeroUntilItJumpsOff()
    {
        string[] s = Shows(StageN(6) + "voice 0.05\nwait 1.2\nvoice 0.12\nwait 0.1\nvoice 0.05\nwait 1.5\nvoice 0\nwait 0.6\nshow\nwait 0.5\nshow\n"
            + "voice 0.12\nwait 0.1\nvoice 0.05\nwait 2\nshow");
        Assert.Contains("stage 6: ", s[0]);
        Assert.Contains("y=0.80 state=Idle", s[0]);
        Assert.Contains("state=Idle", s[1]);
        Assert.InRange(X(s[1]) - X(s[0]), 0.8f, 1.2f);
        Assert.True(X(s[2]) > 17f);
        Assert.DoesNotContain("UGUI_Relive", s[2]);
    }

    [Fact]
    public void EndlessRunsOnNewGroundCountsCherriesMarksTheRecordAndKeepsTheBest()
    {
        string dir = NewDataDir();
        string[] s = Shows(Endless + "voice 0.05\nwait 3.5\nshow\nwait 4\nshow\nkey D\nwait 6.5\nshow", dir);
        Assert.Contains("state=Move", s[0]);
        Assert.True(X(s[0]) > 10f);
        Assert.Equal("12", Text(s[0], "UGUI_GameRun(Clone)/Score"));
        Assert.Contains("cherries: 2", s[0]);
        Assert.Contains("UGUI_Relive(Clone)/board/title", s[1]);
        int best = int.Parse(Text(s[2], "count/curScore"));
        Assert.True(best > 12);
        Assert.Equal("0", Text(s[2], "count/bestScore"));
        Assert.Contains("UGUI_NewClear(Clone)/count/new", s[2]);

        string[] again = Shows(Endless + "voice 0.05\nwait 12\nshow", dir);
        int score = int.Parse(Text(again[0], "count/curScore"));
        Assert.Equal(best.ToString(), Text(again[0], "count/bestScore"));
        Assert.Equal(score > best, again[0].Contains("count/new"));
    }

    [Fact]
    public void HurdleFromTheOldMenuRunsByItselfEndsOnAHurdleAndJumpsOnVoiceBackToRunning()
    {
        string[] s = Shows(OldMenu + "click UGUI_Main/centerDown/mask/sv/grid/item3\nwait 1\nshow\nwait 1.5\nshow\nclick UGUI_ClearEndless/continue\nvoice 1\nwait 2\nshow\nvoice 0\nwait 1.2\nshow");
        Assert.Contains("state=HurdleMove", s[0]);
        Assert.True(X(s[0]) > 1f);
        Assert.Contains("state=Fail", s[1]);
        Assert.Equal("5", Text(s[1], "count/curScore"));
        Assert.Contains("state=HurdleAir", s[2]);
        Assert.True(X(s[2]) > 7f);
        Assert.Contains("state=HurdleMove", s[3]);
        Assert.DoesNotContain("UGUI_ClearEndless", s[3]);
    }

    [Fact]
    public void MarathonStartsOnSoundGoesFasterWhenLouderAndEndsInSilence()
    {
        string[] s = Shows(Marathon + "voice 0\nwait 1\nshow\nvoice 0.1\nwait 1\nshow\nvoice 1\nwait 1\nshow\nvoice 0\nwait 1\nshow");
        Assert.Contains("x=0.00 y=0.80 state=Idle", s[0]);
        Assert.Contains("marathon/speedSlider = 0.00", s[0]);
        Assert.Contains("state=MaraRun", s[1]);
        Assert.Contains("marathon/speedSlider = 0.50", s[1]);
        Assert.Contains("marathon/speedSlider = 1.00", s[2]);
        Assert.True(X(s[2]) - X(s[1]) > X(s[1]));
        Assert.Contains("state=Fail", s[3]);
        Assert.Equal(((int)X(s[3])).ToString(), Text(s[3], "count/curScore"));
        Assert.Contains("UGUI_ClearEndless(Clone)/count/new", s[3]);
    }

    [Fact]
    public void PauseByButtonOrFocusFreezesThenContinuesRetriesAndGoesHome()
    {
        string[] s = Shows(Stage1 + "voice 0.05\nwait 1\nclick UGUI_GameRun/Pause/click\nshow\nwait 1\nshow\nclick UGUI_Pause/continue\nwait 0.5\nshow\n"
            + "focus false\nwait 0.5\nshow\nclick UGUI_Pause/retry\nwait 1\nshow\nclick UGUI_GameRun/Pause/click\nwait 0.5\nclick UGUI_Pause/home\nwait 1\nshow");
        Assert.Contains("UGUI_Pause(Clone)/continue", s[1]);
        Assert.Equal(X(s[0]), X(s[1]));
        Assert.DoesNotContain("UGUI_Pause", s[2]);
        Assert.True(X(s[2]) > X(s[1]) + 1f);
        Assert.Contains("UGUI_Pause(Clone)/retry", s[3]);
        Assert.InRange(X(s[4]), 0.5f, 3f);
        Assert.Contains("UGUI_NewMain(Clone)/btnBoard/stage", s[5]);
        Assert.Contains("hero: hidden", s[5]);
    }

    [Fact]
    public void PauseInTheAirKeepsTheJumpOnContinue()
    {
        string[] s = Shows(Stage1 + "voice 1\nwait 0.05\nvoice 0\nclick UGUI_GameRun/Pause/click\nwait 0.5\nshow\nclick UGUI_Pause/continue\nwait 0.3\nshow");
        Assert.True(Y(s[1]) > Y(s[0]) + 1f);
    }

    [Fact]
    public void SensitivitySliderMakesTheSameVoiceRunStandOrJump()
    {
        string[] s = Shows(Stage1 + "voice 0.05\nwait 0.5\nshow\nslide UGUI_GameRun/Slider 0\nwait 0.5\nshow\nslide UGUI_GameRun/Slider 1\nwait 0.2\nshow");
        Assert.Contains("state=Move", s[0]);
        Assert.Contains("state=Idle", s[1]);
        Assert.Contains("state=Air", s[2]);
    }

    [Fact]
    public void OldMenuRefusesNoAdsUnpaidOpensGameCenterAndHelpGivesItBack()
    {
        string[] s = Shows(OldMenu + "show\nclick UGUI_Main/top/noads\nclick UGUI_Main/bottomRight/share\nclick UGUI_Main/bottomLeft/noads\nwait 0.5\nshow\n"
            + "click UGUI_Main/top/help\nwait 0.5\nclick UGUI_Help/board/back\nwait 0.5\nclick UGUI_Main/centerDown/mask/sv/grid/item4\nwait 1\nshow");
        Assert.Contains("UGUI_Main(Clone)/centerDown/mask/sv/grid/item4", s[0]);
        Assert.DoesNotContain("UGUI_Main(Clone)/test", s[0]);
        Assert.Contains("UGUI_Main(Clone)/top/noads", s[1]);
        Assert.Contains("UnityPlayerActivity.showGameCenter()", s[1]);
        Assert.Contains("marathon/speedSlider", s[2]);
    }

    [Theory]
    [InlineData("item1", "UGUI_LevelChoose(Clone)/centerDown")]
    [InlineData("item2", "UGUI_GameRun(Clone)/Score")]
    public void OldMenuTilesOpenLevelChoiceAndEndless(string tile, string shown)
    {
        Assert.Contains(shown, Shows(OldMenu + "click UGUI_Main/centerDown/mask/sv/grid/" + tile + "\nwait 2\nshow")[0]);
    }

    [Fact]
    public void SdkMessagesDoWhatTheirHandlersSay()
    {
        string[] s = Shows(Stage1 + "voice 0.05\nwait 4.5\nsend SDKCallBack AwardVideoSuccessCallBack reward\nwait 0.2\nshow\n"
            + "send SDKCallBack IosPushAdCloseCallBack\nsend SDKCallBack IosPushAdCloseCallBack telbeTor\nsend SDKCallBack StartReloadBanner banner\nwait 3.5\nshow\nsend SDKCallBack BigADHideCallBack\nclick UGUI_Clear/continue\nwait 1\nshow");
        Assert.Contains("UGUI_Relive(Clone)/board/title", s[0]);
        Assert.Contains("hero: hidden", s[0]);
        Assert.Contains("log: -------------callback-------------", s[1]);
        Assert.Contains("log: telbeTor_Close", s[1]);
        Assert.Equal("失败", Text(s[1], "UGUI_Clear(Clone)/Title"));
        Assert.Contains("hero: shown", s[2]);
        Assert.Contains("stage 1: ", s[2]);
    }
}
