/*
 * Drives named scenes through GameRun.Run with a script of key holds, releases, waits, voice
 * levels and show commands, then searches the returned text for the positions, logs and settings
 * each scene prints. Each test reads only the output string, so ordering checks split it at the
 * index of a known line.
 */
using Xunit;

// The game's test scenes, run through the start.
public class TestSceneTests
{
    [Fact]
    public void ColliderTest_DAndJSlideThePicturesTogetherAndEachLogsTheOther()
    {
        string output = GameRun.Run("hold D\nhold J\nwait 1\nshow\nwait 0.6\nshow", scene: "ColliderTest");
        // The split point is the show at which the two pictures stand at these positions; any log
        // before it fails the test, and both logs must follow it in this order.
        int met = output.IndexOf("pic1 -0.97,0.00,0.00 pic2 0.98,0.00,0.00");
        Assert.DoesNotContain("log:", output.Substring(0, met));
        Assert.Contains("log: pic2\nlog: pic1", output.Substring(met));
    }

    [Fact]
    public void ThreeDTest_KeysMoveAndTurnTheCubeAndTheCameraOrbitsItAtDis()
    {
        string output = GameRun.Run("show\nhold W\nwait 1\nrelease W\nshow\nhold D\nwait 1.5\nrelease D\nshow\n"
            + "hold UpArrow\nwait 1\nrelease UpArrow\nshow\nhold S\nwait 0.5\nshow", scene: "threeDTest");
        // The camera stays ten units from the cube: behind it on z at first (4.07 - 10 = -5.93),
        // beside it after the 91-degree turn, and raised by UpArrow to (-9.11, 4.13), whose
        // distance is sqrt(83 + 17), about 10. Holding S then moves cube and camera together by
        // about -2.07 on x.
        Assert.Contains("cube 0.00,0.00,0.00 yaw 0.00 camera -0.00,0.00,-10.00", output);
        Assert.Contains("cube 0.00,0.00,4.07 yaw 0.00 camera -0.00,0.00,-5.93", output);
        Assert.Contains("cube 0.00,0.00,4.07 yaw 91.00 camera -10.00,0.00,4.24", output);
        Assert.Contains("cube 0.00,0.00,4.07 yaw 91.00 camera -9.11,4.13,4.23", output);
        Assert.Contains("cube -2.07,0.00,4.10 yaw 91.00 camera -11.17,4.13,4.26", output);
    }

    [Fact]
    public void SoundTest_LogsTheMicrophonesDecibelsForTheLevelGiven()
    {
        string output = GameRun.Run("show\nvoice 0.5\nshow", scene: "SoundTest");
        // -160 appears only before the 0.5 level is given, and 13.979401 only after it.
        int loud = output.IndexOf("log: 13.979401\n");
        Assert.Contains("log: -160\n", output.Substring(0, loud));
        Assert.DoesNotContain("log: -160", output.Substring(loud));
    }

    [Fact]
    public void Test_ItsSkeletonPlaysDeath()
    {
        Assert.Contains("animation death", GameRun.Run("show", scene: "Test"));
    }

    [Fact]
    public void SelfAdapting_SizesTheCameraForTheScreensAspect()
    {
        // A 640 x 960 design on the 1080 x 1920 screen: 5 * (640 / 960) / (1080 / 1920).
        Assert.Contains("camera size 5.93", GameRun.Run("show", scene: "SelfAdapting"));
    }

    [Fact]
    public void UGUI_Test_ClearsTheSavedDataAtStart()
    {
        // Seeding a saved playerData entry shows that the scene's start, not an empty directory,
        // is what leaves no saved data.
        string dir = GameRun.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"playerData\":\"{}\"}");
        Assert.Contains("saved data False", GameRun.Run("show", dir, "UGUI_Test"));
    }
}
