// The game's test scenes, picked by the start's argument.
using System.Collections.Generic;
using System.IO;
using Spine.Unity;
using UnityEngine;

public static class TestScenes
{
    // What `show` prints for the scene: positions and values its script changes.
    static System.Func<string> m_ShowLine;

    // Builds the named test scene; false when there is none of that name.
    public static bool Build(string name)
    {
        // Every object made through NewObject lands here and is activated by the loop at the end,
        // after all fields are set.
        List<GameObject> objs = new List<GameObject>();
        switch (name)
        {
            case "ColliderTest":
                {
                    GameObject pic1 = Pic(objs, "pic1", -2);
                    GameObject pic2 = Pic(objs, "pic2", 2);
                    // pic1 at x -2 and pic2 at x 2 each get a 1 by 1 box; only pic1 gets a
                    // Rigidbody2D, with gravity off so it keeps its height.
                    pic1.AddComponent<Rigidbody2D>().gravityScale = 0;
                    ColliderTest ct = NewObject(objs, "ColliderTest", Vector3.zero).AddComponent<ColliderTest>();
                    ct.pic1 = pic1;
                    ct.pic2 = pic2;
                    // The lambda captures the objects and reads their positions when show runs,
                    // not when the scene is built.
                    m_ShowLine = () => "pic1 " + Fmt(pic1.transform.position) + " pic2 " + Fmt(pic2.transform.position);
                    break;
                }
            case "threeDTest":
                {
                    GameObject cube = NewObject(objs, "Cube", Vector3.zero);
                    GameObject cam = NewObject(objs, "Main Camera", new Vector3(0, 0, -10));
                    cam.tag = "MainCamera";
                    cam.AddComponent<Camera>();
                    threeDTest t = NewObject(objs, "threeDTest", Vector3.zero).AddComponent<threeDTest>();
                    t.cube = cube;
                    t.camera = cam;
                    // dis is 10, the same as the camera's start distance from the cube.
                    t.dis = 10;
                    m_ShowLine = () => "cube " + Fmt(cube.transform.position) + " yaw " + MainScene.Number(cube.transform.eulerAngles.y)
                        + " camera " + Fmt(cam.transform.position);
                    break;
                }
            case "SoundTest":
                {
                    GameObject go = NewObject(objs, "SoundTest", Vector3.zero);
                    SoundTest st = go.AddComponent<SoundTest>();
                    st.AudioInput = go.AddComponent<AudioSource>();
                    st.ml = go.AddComponent<MicrophoneListener>();
                    break;
                }
            case "Test":
                {
                    GameObject hero = NewObject(objs, "hero", Vector3.zero);
                    SkeletonAnimation sk = hero.AddComponent<SkeletonAnimation>();
                    sk.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/Hero/1/Character1_SkeletonData");
                    NewObject(objs, "Test", Vector3.zero).AddComponent<Test>().obj = hero;
                    // sk.state is only read when show runs; with no animation on track 0 the
                    // concatenation prints animation followed by nothing.
                    m_ShowLine = () => "animation " + sk.state.GetCurrent(0);
                    break;
                }
            case "UGUI_Test":
                {
                    NewObject(objs, "UGUI_Test", Vector3.zero).AddComponent<UGUI_Test>().IsDeleteData = true;
                    // Reports whether PlayerPrefs holds the playerData key after UGUI_Test has run
                    // with IsDeleteData set.
                    m_ShowLine = () => "saved data " + PlayerPrefs.HasKey("playerData");
                    break;
                }
            case "SelfAdapting":
                {
                    GameObject cam = NewObject(objs, "Main Camera", new Vector3(0, 0, -10));
                    cam.tag = "MainCamera";
                    Camera c = cam.AddComponent<Camera>();
                    c.orthographic = true;
                    c.orthographicSize = 5;
                    SelfAdapting sa = NewObject(objs, "SelfAdapting", Vector3.zero).AddComponent<SelfAdapting>();
                    sa.StandWidthPixel = 640;
                    sa.StandHeightPixel = 960;
                    sa.RenderCamera = c;
                    // The camera starts at size 5 against a 640 by 960 standard; the line shows
                    // the size after the script has run.
                    m_ShowLine = () => "camera size " + MainScene.Number(c.orthographicSize);
                    break;
                }
            default:
                return false;
        }
        for (int i = 0; i < objs.Count; i++)
        {
            // Objects are activated in creation order, and each test script's object is created
            // after the objects its fields point to.
            objs[i].SetActive(true);
        }
        return true;
    }

    public static void Show(TextWriter output)
    {
        if (m_ShowLine != null)
            output.WriteLine(m_ShowLine());
    }

    // Objects start inactive so their fields are set before Awake.
    static GameObject NewObject(List<GameObject> objs, string name, Vector3 pos)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = pos;
        objs.Add(go);
        return go;
    }

    static GameObject Pic(List<GameObject> objs, string name, float x)
    {
        GameObject go = NewObject(objs, name, new Vector3(x, 0, 0));
        // Both boxes are 1 by 1, so at x -2 and 2 their facing edges are 3 units apart.
        go.AddComponent<BoxCollider2D>().size = Vector2.one;
        go.AddComponent<TestColliderA>();
        return go;
    }

    static string Fmt(Vector3 v)
    {
        // Two decimals per axis, so (-2, 0, 0) prints -2.00,0.00,0.00.
        return MainScene.Number(v.x) + "," + MainScene.Number(v.y) + "," + MainScene.Number(v.z);
    }
}
