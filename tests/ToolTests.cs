/*
 * Exercises helper classes directly rather than through scenes: timer-task and button-flash
 * managers stepped with explicit Update deltas, the texture cache, interpolating timers for
 * values, curves, gravity and digits, grid and scroll helpers on hand-built UI objects, a follow
 * camera, screenshots, DES and language codes. The Engine collection keeps these tests from
 * running in parallel with others in it, since some set Engine.DataPath or advance Engine.Frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game's tools that no screen calls, through their own code.
[Collection("Engine")]
public class ToolTests
{
    [Fact]
    public void TimeTaskManager_CoolTaskCallsBackEachCooldownAndPauseAndStopHoldTasks()
    {
        TimeTaskManager m = new TimeTaskManager();
        m.Init();
        List<bool> calls = new List<bool>();
        // Five 0.25 s steps cover 1.25 s; in that span the cool task calls back twice, first with
        // false and then with true.
        m.AddCoolTimeTask(1f, 0.4f, calls.Add);
        for (int i = 0; i < 5; i++) m.Update(0.25f);
        Assert.Equal(new[] { false, true }, calls);

        int fired = 0;
        m.AddAimTimeTask(0.5f, () => fired++);
        Timer.TimeTask stopped = m.AddAimTimeTask(0.1f, () => fired += 10);
        // A task stopped before any update never runs, so its +10 never lands.
        m.Stop(stopped);
        // While paused a full second passes without firing; after resuming, the 0.5 s task still
        // has not fired after one 0.5 s step and fires within the next two 0.25 s steps, so the
        // paused second did not bring it due.
        m.NormalPlay(false);
        m.Update(1f);
        Assert.Equal(0, fired);
        m.NormalPlay(true);
        m.Update(0.5f);
        Assert.Equal(0, fired);
        m.Update(0.25f);
        m.Update(0.25f);
        Assert.Equal(1, fired);

        // A callback that stops an earlier task loses no other task; one that clears the list ends the pass.
        Timer.TimeTask early = m.AddAimTimeTask(5f, () => fired += 100);
        m.AddAimTimeTask(0.1f, () => m.Stop(early));
        m.AddAimTimeTask(0.3f, () => fired++);
        m.Update(0.2f);
        m.Update(0.2f);
        // In 0.4 s the 0.1 s task stops the 5 s one, whose +100 never lands, and the 0.3 s task
        // takes fired from 1 to 2.
        Assert.Equal(2, fired);
        m.AddAimTimeTask(0.1f, m.Clear);
        m.AddAimTimeTask(0.1f, () => fired++);
        m.Update(0.2f);
        Assert.Equal(2, fired);
    }

    [Fact]
    public void ButtonManager_FlashesGreyAndBackThenDropsTheButton()
    {
        ButtonManager bm = new ButtonManager();
        bm.Init();
        Image img = new GameObject("btn").AddComponent<Image>();
        RawImage raw = new GameObject("raw").AddComponent<RawImage>();
        bm.AddButtonClickEffect(img);
        bm.AddButtonClickEffect(raw);
        // Each 0.06 s step writes the same red value to Image and RawImage: down to 0.8 and back
        // to white after four steps, 0.24 s in all.
        float[] expected = { 0.88f, 0.8f, 0.92f, 1f };
        foreach (float r in expected)
        {
            bm.Update(0.06f);
            Assert.Equal(r, img.color.r, 3);
            Assert.Equal(r, raw.color.r, 3);
        }
        // Once the flash ends the manager no longer writes the color, so a red set afterwards
        // keeps its zero green.
        img.color = new Color(1, 0, 0, 1);
        bm.Update(0.06f);
        Assert.Equal(0f, img.color.g);
    }

    [Fact]
    public void ButtonManager_PressAgainRestartsAndAHiddenButtonIsReleased()
    {
        ButtonManager bm = new ButtonManager();
        bm.Init();
        Image img = new GameObject("btn").AddComponent<Image>();
        bm.AddButtonClickEffect(img);
        bm.Update(0.06f);
        // A second press of a tracked button puts it back to white at once, and the next step
        // starts the flash again at 0.88.
        bm.AddButtonClickEffect(img);
        Assert.Equal(Color.white, img.color);
        bm.Update(0.06f);
        Assert.Equal(0.88f, img.color.r, 3);
        // A deactivated button is reset to white and dropped, so reactivating it brings no further
        // dimming.
        img.gameObject.SetActive(false);
        bm.Update(0.06f);
        Assert.Equal(Color.white, img.color);
        img.gameObject.SetActive(true);
        bm.Update(0.06f);
        Assert.Equal(Color.white, img.color);
    }

    [Fact]
    public void TextureManager_PreloadsTheMainUITexturesAndCachesLoadedOnes()
    {
        TextureManager tm = new TextureManager();
        tm.Init();
        // Init preloads UI textures by name; a name outside that set, such as gamerun, gives null.
        Assert.Equal("CHALLENGES-lock", tm.GetUITexture("CHALLENGES-lock").name);
        Assert.Null(tm.GetUITexture("gamerun"));
        // Get loads by name on demand and caches only what it found; a missing name returns null
        // and leaves no entry.
        Assert.Equal("mazeShareEN", tm.Get("mazeShareEN").name);
        Assert.True(tm.mTextures.ContainsKey("mazeShareEN"));
        Assert.Null(tm.Get("none"));
        Assert.False(tm.mTextures.ContainsKey("none"));
        tm.Remove("mazeShareEN");
        // Removing the one texture Get loaded empties mTextures, so the preloaded UI textures are
        // not held there.
        Assert.Empty(tm.mTextures);
        tm.Clear();
        Assert.Null(tm.GetUITexture("CHALLENGES"));
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // The message carries the actual vector so a failed comparison shows what came out.
        Assert.True(expected == actual, actual.ToString());
    }

    [Fact]
    public void TimerBetweenValue_LoopGoesBackAndForthAndVectorsStopAtTheEnd()
    {
        clTimerBetweenValue loop = new clTimerBetweenValue(1f, 0, 10, true);
        // With looping on, time past the 1 s end runs back down: 1.25 s gives 10 - 2.5 = 7.5 and
        // 1.5 s gives 5.
        Assert.Equal(2.5f, loop.fRun(0.25f));
        Assert.Equal(7.5f, loop.fRun(1f));
        Assert.Equal(5f, loop.fRun(0.25f));
        Assert.False(loop.isFinished());

        clTimerBetweenValue v = new clTimerBetweenValue(2f, Vector3.zero, new Vector3(4, 2, 0));
        // Without looping, 0.5 of 2 s is a quarter of the way, and overshooting to 5.5 s stops at
        // the end with rate 1.
        Near(new Vector3(1, 0.5f, 0), v.vRun(0.5f));
        Near(new Vector3(4, 2, 0), v.vRun(5f));
        Assert.Equal(1f, v.getRate());
        v.reset();
        // After reset, reverse runs from the end: 0.5 s takes a quarter off to (3, 1.5, 0), and a
        // further 2 s stops at the start.
        Near(new Vector3(3, 1.5f, 0), v.vRunReverse(0.5f));
        Near(Vector3.zero, v.vRunReverse(2f));
    }

    [Fact]
    public void TimerBezierCurve_FollowsTheCurveBothWays()
    {
        clTimerBezierCurve c = new clTimerBezierCurve(1f, Vector3.zero, new Vector3(0, 4, 0), new Vector3(4, 4, 0), new Vector3(4, 0, 0));
        // The four points act as cubic Bézier controls: at t = 0.25 the weights are 0.421875,
        // 0.421875, 0.140625, 0.015625, giving x = 4 * (0.140625 + 0.015625) = 0.625 and y = 4 *
        // (0.421875 + 0.140625) = 2.25; t = 0.5 gives (2, 3).
        Near(new Vector3(0.625f, 2.25f, 0), c.run(0.25f));
        Near(new Vector3(2, 3, 0), c.run(0.25f));
        Near(new Vector3(4, 0, 0), c.run(1f));
        Assert.True(c.isFinished());
        c.reset();
        // Reverse after reset starts at the end, so 0.25 s lands on t = 0.75, the mirror point
        // (3.375, 2.25).
        Near(new Vector3(3.375f, 2.25f, 0), c.runReverse(0.25f));
        Near(Vector3.zero, c.runReverse(1f));
    }

    [Theory]
    [InlineData(clTimerGravity.TE_TYPE.eNoneBounce, 0, 0, 0, true)]
    [InlineData(clTimerGravity.TE_TYPE.eBounceWithoutWaste, 0, 0, 5, false)]
    [InlineData(clTimerGravity.TE_TYPE.eBounceWithFixedWaste, 5, 1, 2.5, false)]
    [InlineData(clTimerGravity.TE_TYPE.eBounceWithFixedWaste, 5, 11, 0, true)]
    [InlineData(clTimerGravity.TE_TYPE.eBounceWithRateWaste, 0.2, 1, 3.5, false)]
    [InlineData(clTimerGravity.TE_TYPE.eBounceWithRateWaste, 0.2, 13, 0, true)]
    public void TimerGravity_FallsFromTenAndBouncesAsItsTypeSays(clTimerGravity.TE_TYPE type, float waste, float min, float afterBounce, bool finished)
    {
        // The heights match steps that add -10 * 0.5 to the speed before moving: -5 gives 7.5, -10
        // gives 2.5, and -15 would go below ground, so it stops at 0. A rebound of 15 then gives 5
        // without waste, 10 after fixed waste 5 (2.5) or 12 after rate 0.2 (3.5); a min of 11 or
        // 13 above that rebound leaves it at 0 and finished, as eNoneBounce is at once.
        clTimerGravity g = new clTimerGravity(10, 0, 0, -10, waste, min, type);
        Assert.Equal(7.5f, g.run(0.5f));
        Assert.Equal(2.5f, g.run(0.5f));
        Assert.Equal(0f, g.run(0.5f));
        Assert.Equal(afterBounce, g.run(0.5f), 3);
        Assert.Equal(finished, g.isHaveFinished());
    }

    [Fact]
    public void TimerRandomNum_CountsUpThroughTheDigitsToTheResult()
    {
        clTimerRandomNum r = new clTimerRandomNum(1f, 3, 5);
        // Digits wrap from 9 through 0 on the way to the result 3, and after reset the value at
        // time zero is 8.
        Assert.Equal(new[] { 9, 0, 1, 3 }, new[] { r.run(0.25f), r.run(0.25f), r.run(0.25f), r.run(0.25f) });
        Assert.True(r.mbIsFinished);
        r.reset();
        Assert.Equal(8, r.run(0));
    }

    static GridLayoutGroup Grid(float parentHeight, int children)
    {
        // Builds a 100-wide ScrollRect parent of the given height, scrolled to the top, holding a
        // grid with the given number of empty item children.
        GameObject parent = new GameObject("Scroll");
        parent.AddComponent<RectTransform>().sizeDelta = new Vector2(100, parentHeight);
        parent.AddComponent<ScrollRect>().verticalNormalizedPosition = 1;
        GameObject go = new GameObject("Grid");
        go.AddComponent<RectTransform>().SetParent(parent.transform, false);
        GridLayoutGroup grid = go.AddComponent<GridLayoutGroup>();
        for (int i = 0; i < children; i++) new GameObject("item" + i).transform.SetParent(go.transform, false);
        return grid;
    }

    [Theory]
    [InlineData(300, -160)]
    [InlineData(500, -50)]
    public void UGUICtrl_FixedGridRangeStretchesTheGridBelowAShorterParent(float parentHeight, float offsetMinY)
    {
        GridLayoutGroup grid = Grid(parentHeight, 0);
        grid.spacing = new Vector2(20, 20);
        grid.FixedGridRange(3, 10);
        Assert.Equal(offsetMinY, grid.GetComponent<RectTransform>().offsetMin.y, 3);
    }

    [Theory]
    [InlineData(7, 0.75f)]
    [InlineData(1, 1f)]
    public void UGUICtrl_GetScrollViewRateShowsTheItemsRow(int seeIndex, float rate)
    {
        GridLayoutGroup grid = Grid(300, 0);
        grid.spacing = new Vector2(20, 20);
        // Item 1 sits in the first row, which shows at the top with rate 1.
        Assert.Equal(rate, grid.GetScrollViewRate(3, 10, seeIndex, 300), 3);
    }

    [Fact]
    public void UGUICtrl_GridVertical_ShowsOnlyTheRowsNearTheView()
    {
        GridLayoutGroup grid = Grid(300, 11);
        UGUICtrl_GridVertical gv = new UGUICtrl_GridVertical(grid, 10, 1, 300, 1);
        // Rows reads items 1 to 10 as a string of active flags; item0 is left out.
        string Rows() => string.Concat(Enumerable.Range(1, 10).Select(i => grid.transform.GetChild(i).gameObject.activeSelf ? "1" : "0"));
        // Starting with the view at the top shows the first five rows and hides the rest.
        gv.StartMaskNoViewSubItem();
        Assert.Equal("1111100000", Rows());
        grid.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0.5f;
        // After the scroll moves, the first two updates leave the rows unchanged and the third
        // applies the new position, with the grid layout kept disabled while masking.
        gv.MaskNoBiewSubItemUpdate();
        gv.MaskNoBiewSubItemUpdate();
        Assert.Equal("1111100000", Rows());
        gv.MaskNoBiewSubItemUpdate();
        Assert.Equal("1011111100", Rows());
        Assert.False(grid.enabled);
        gv.EndMaskNoViewSubItem();
        Assert.True(grid.enabled);
        // Once ended, updates leave the rows to the layout.
        grid.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0f;
        gv.MaskNoBiewSubItemUpdate();
        Assert.Equal("1011111100", Rows());
    }

    [Theory]
    [InlineData(-3, 0)]
    [InlineData(2, 3.5)]
    [InlineData(10, 5)]
    public void FollowCamera2D_FollowsAtTheOffsetWithinTheViewBoard(float heroX, float cameraX)
    {
        GameObject cam = new GameObject("cam"), hero = new GameObject("hero");
        hero.transform.position = new Vector3(heroX, 7, 0);
        // The camera takes the hero's x plus the 1.5 offset, held inside the 0 to 5 view board: -3
        // gives -1.5, held to 0; 2 gives 3.5; 10 gives 11.5, held to 5. Its y is 1 for a hero at
        // 7.
        FollowCamera2D follow = new FollowCamera2D(cam, hero, new Vector3(1.5f, 0, -10), -100, 100, 1);
        follow.SetViewBoard(0, 5);
        follow.Update();
        Near(new Vector3(cameraX, 1, -10), cam.transform.position);
    }

    [Fact]
    public void ScreenShotManager_SavesTheShotAfterTheFrameAndThePoster()
    {
        Engine.DataPath = GameRun.NewDataDir();
        ScreenShotManager sm = new ScreenShotManager();
        sm.Init();
        bool shot = false, poster = false;
        // The shot is taken only once the frame advances, and its callback runs then; the file
        // lands in DataPath.
        sm.ScreenShot(new Rect(0, 0, 4, 2), () => shot = true);
        Assert.False(shot);
        Engine.Frame();
        Assert.True(shot);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(Engine.DataPath, "mazefever_share.png")).Take(4));
        Assert.False(sm.CheckPosterHaveExist());
        // The poster callback has run by the time the call returns, and the poster file then
        // exists.
        sm.LoadTextureSaveToPersistentDataPath("Texture/mazeShareCN", () => poster = true);
        Assert.True(poster && sm.CheckPosterHaveExist());
        Assert.True(Directory.Exists(sm.CreateFolder(Engine.DataPath + "/", "shots")));
    }

    [Fact]
    public void DES_DecryptGivesBackWhatEncryptMadeAndRejectsOtherInput()
    {
        // The round trip includes non-ASCII text.
        string secret = Cryptography.DES.DESEncrypt("玩家 data 123");
        Assert.Equal("玩家 data 123", Cryptography.DES.DESDecrypt(secret));
        // Twelve Base64 characters carry seven to nine bytes, so empty plaintext still yields
        // ciphertext rather than an empty string.
        Assert.Equal(12, Cryptography.DES.DESEncrypt("").Length);
        byte[] bytes = System.Convert.FromBase64String(secret);
        // Corrupting the last byte makes decryption return null, while text that is not Base64
        // throws FormatException instead.
        bytes[bytes.Length - 1] ^= 0x55;
        Assert.Null(Cryptography.DES.DESDecrypt(System.Convert.ToBase64String(bytes)));
        Assert.Throws<System.FormatException>(() => Cryptography.DES.DESDecrypt("not base64!"));
    }

    [Theory]
    [InlineData(SystemLanguage.ChineseTraditional, "CN")]
    [InlineData(SystemLanguage.German, "GE")]
    [InlineData(SystemLanguage.Portuguese, "EN")]
    public void Localization_MapsTheSystemLanguageToItsCode(SystemLanguage language, string code)
    {
        Assert.Equal(code, Localization.LanguageEnumToString(language));
    }
}
