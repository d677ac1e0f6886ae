/*
 * Builds the game's main scene and prints its state. Build creates each root object inactive,
 * fills in its components and fields, builds the shop through ShopScene.Build, and only then
 * activates the roots, so each object's fields are in place before it becomes active. GameMain
 * gets references to the hero, its root, both Spine skeletons and its own AudioSource. Show reads
 * the same objects back through the Global and StageManager singletons and the UI manager.
 */
using UnityEngine;
using Spine.Unity;

// The game's scene, as Unity would load it: the objects and field values it held.
public static class MainScene
{
    public static void Build()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.SetActive(false);
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(1.5f, 1f, -10f);
        cam.AddComponent<Camera>().orthographic = true;

        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        GameObject ui = new GameObject("UI");
        ui.AddComponent<RectTransform>();
        // SetParent with false keeps the UI root's local values rather than recomputing them to
        // hold a world position.
        ui.transform.SetParent(canvas.transform, false);

        GameObject sdk = new GameObject("SDKCallBack");
        sdk.SetActive(false);
        sdk.AddComponent<SDKCallBack>();

        GameObject bg = new GameObject("bg");
        bg.SetActive(false);
        bg.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Spine/Bg/Bg_Material");
        SkeletonAnimation bgSk = bg.AddComponent<SkeletonAnimation>();
        bgSk.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Bg/Bg_SkeletonData");

        // 英雄：HeroRoot/hero
        GameObject heroRoot = new GameObject("HeroRoot");
        heroRoot.SetActive(false);
        GameObject hero = new GameObject("hero");
        hero.transform.SetParent(heroRoot.transform, false);
        // Set after parenting; HeroRoot stays at the origin, so the hero's local and world
        // positions are both (0, 1, 0).
        hero.transform.position = new Vector3(0f, 1f, 0f);
        hero.AddComponent<MeshRenderer>().material = Resources.Load<Material>("Spine/Hero/1/Character1_Material");
        SkeletonAnimation heroSk = hero.AddComponent<SkeletonAnimation>();
        heroSk.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Hero/1/Character1_SkeletonData");
        // Rotation is frozen so physics can move the hero but never tip it over.
        hero.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        hero.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1.6f);

        GameObject gm = new GameObject("GameMain");
        gm.SetActive(false);
        GameMain gameMain = gm.AddComponent<GameMain>();
        gameMain.HeroObj = hero;
        gameMain.HeroRoot = heroRoot;
        gameMain.mHeroSk = heroSk;
        gameMain.mBgSk = bgSk;
        gameMain.AudioInput = gm.AddComponent<AudioSource>();
        // Vector3 is a struct, so originalPos holds a copy of (0, 1, 0) that does not follow the
        // hero later.
        gameMain.originalPos = hero.transform.position;
        gameMain.JumpMinHeight = 300;
        gameMain.JumpMaxHeight = 600;
        gameMain.TestIndex = 1;
        gameMain.isCameraFollow = true;

        // ShopScene.Build activates its own shop objects before returning, so they become active
        // ahead of every root below.
        ShopScene.Build();

        cam.SetActive(true);
        canvas.SetActive(true);
        sdk.SetActive(true);
        bg.SetActive(true);
        heroRoot.SetActive(true);
        // GameMain comes last, after every object it references is active.
        gm.SetActive(true);
    }

    // Numbers as the screen prints them: two decimals with a point, whatever the machine's locale.
    public static string Number(float v) => v.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);

    // Game lines of `show`: hero, main camera, mode score or progress, cherries.
    public static void Show(System.IO.TextWriter output)
    {
        Global global = Single<Global>.m_Instance;
        GameMain gameMain = global.mGameMain;
        // Prints nothing at all when there is no GameMain or its Hero is not yet set.
        if (gameMain == null || gameMain.Hero == null)
            return;
        Vector3 pos = gameMain.HeroObj.transform.position;
        // Track 0 with no animation set gives null, printed as none.
        Spine.TrackEntry track = gameMain.mHeroSk.state.GetCurrent(0);
        output.WriteLine("hero: " + (gameMain.HeroObj.activeInHierarchy ? "shown" : "hidden") + " x=" + Number(pos.x) + " y=" + Number(pos.y)
            + " state=" + gameMain.Hero.GetStateName() + " animation=" + (track != null ? track.Animation.Name : "none")
            + " skeleton=" + (gameMain.mHeroSk.skeletonDataAsset != null ? gameMain.mHeroSk.skeletonDataAsset.name : "none"));
        Vector3 camera = Camera.main.transform.position;
        output.WriteLine("camera: x=" + Number(camera.x) + " y=" + Number(camera.y));
        StageManager stage = Single<StageManager>.m_Instance;
        // The mode line is skipped in the Main state; a StageMode prints the stage number and
        // progress percent, any other mode its score.
        if (gameMain.gameState != GameMain.GameState.Main && stage.mCurMode != null)
        {
            if (stage.mCurMode is StageMode)
                output.WriteLine("stage " + stage.CurStageIndex + ": " + stage.stageRate + "%");
            else
                output.WriteLine("score: " + stage.GetScore());
        }
        UGUI_LevelChoose choose = Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose");
        // The scroll line appears only while the level choose view exists and its resource object
        // is active in the hierarchy.
        if (choose != null && choose.resource.activeInHierarchy)
            output.WriteLine("stage list scroll: " + Number(choose.sr.verticalNormalizedPosition));
        output.WriteLine("cherries: " + global.mPlayerData.GetCherryNum());
    }
}
