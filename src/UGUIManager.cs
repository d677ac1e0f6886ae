/*
 * Manages UI panels as prefabs loaded from Resources under "UGUI/" and instantiated under
 * "Canvas/UI", keeping one UIBase instance per prefab name. OpenUI and CloseUI only set a panel's
 * state and flags and call its enter or exit hooks; Update later finishes exits by destroying or
 * hiding panels whose state has become Destroy or DontDestroy, then runs Update on every active
 * panel. Panels opened through virtualOpenUI are shown locked in state None and are left out of
 * per-frame updates and pause and focus forwarding until a real OpenUI or virtualCloseUI.
 * ChineseMainUI overwrites labels on specific newly opened panels with fixed Chinese text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UGUIManager:BaseManager<UGUIManager>
{
    /// <summary>
    /// Caches each loaded prefab by panel name so a later open does not load it from Resources
    /// again.
    /// </summary>
    private Dictionary<string, GameObject> ResourceList;
    /// <summary>
    /// Live panel instances keyed by the same name used to open them; an entry exists from creation
    /// until Update destroys it.
    /// </summary>
    public Dictionary<string, UIBase> InstanceList;
    public Stack<string> UIStack;
    /// <summary>
    /// Names of panels currently shown through virtualOpenUI; membership excludes a panel from
    /// Update and from pause and focus callbacks.
    /// </summary>
    private List<string> VirtualUI;
    /// <summary>
    /// Collections are created before base.Init and before the pause panel is preloaded, since
    /// PreLoad writes into them.
    /// </summary>
    public override bool Init(params object[] pParas)
    {
        ResourceList = new Dictionary<string, GameObject>();
        InstanceList = new Dictionary<string, UIBase>();
        VirtualUI = new List<string>();
        UIStack = new Stack<string>();
        int paramsNum = pParas.Length;
        base.Init(pParas);

        PreLoad<UGUI_Pause>("UGUI_Pause");
        return true;
    }
    //预加载UI
    public void PreLoad<T>(string name) where T : UIBase, new()
    {
        if (!ResourceList.ContainsKey(name))
        {
            GameObject go = Resources.Load("UGUI/" + name) as GameObject;
            ResourceList.Add(name, go);

            T ui = new T();
            ui.resource = MonoBehaviour.Instantiate(go);
            ui.resource.SetActive(true);
            ui.resource.SetParent(GameObject.Find("Canvas/UI"));
            // Zero offsets on both corners stretch the panel to fill its parent's rect.
            ui.resource.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            ui.resource.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            ui.name = name.getSubStringBeginWithChar('_');
            ui.animator = ui.resource.GetComponent<Animator>();
            ui.Init();
            if (name.Equals("UGUI_Loading"))
            {
                // The loading panel is moved to the last sibling so it draws above the other
                // panels under the same parent.
                ui.resource.transform.SetAsLastSibling();
            }

            // Deactivated only after Init, so Init runs on an active object.
            ui.resource.SetActive(false);
            InstanceList.Add(name, ui);
        }
    }
    public override void Update(float SecTime)
    {
        // Keys are copied because entries are removed from InstanceList inside the loop, which
        // would break enumeration of the live key collection.
        List<string> KeyCopy = new List<string>(InstanceList.Keys);
        bool hasDestroy = false;
        for (int i = 0; i < KeyCopy.Count; i++)
        {
            if (InstanceList[KeyCopy[i]].resource.activeSelf)
            {
                // A Destroy state ends the exit: the exit-finish callback runs before the stored
                // callback, then the panel is destroyed and dropped from both dictionaries, so the
                // next OpenUI reloads it from Resources.
                if (InstanceList[KeyCopy[i]].state == UIBase.UIState.Destroy)
                {
                    if (InstanceList[KeyCopy[i]].ExitFinishCb != null)
                    {
                        InstanceList[KeyCopy[i]].ExitFinishCb();
                    }
                    if (InstanceList[KeyCopy[i]].callBack != null)
                    {
                        InstanceList[KeyCopy[i]].callBack();
                    }
                    InstanceList[KeyCopy[i]].Destroy();
                    InstanceList.Remove(KeyCopy[i]);
                    ResourceList[KeyCopy[i]] = null;
                    ResourceList.Remove(KeyCopy[i]);
                    hasDestroy = true;
                }
                else if (InstanceList[KeyCopy[i]].state == UIBase.UIState.DontDestroy)
                {
                    if (InstanceList[KeyCopy[i]].ExitFinishCb != null)
                    {
                        InstanceList[KeyCopy[i]].ExitFinishCb();
                    }
                    if (InstanceList[KeyCopy[i]].callBack != null)
                    {
                        InstanceList[KeyCopy[i]].callBack();
                    }

                    // Resets the exit-animation flag so a later close starts from a clean state.
                    InstanceList[KeyCopy[i]].isExitAniFinish = false;
                    InstanceList[KeyCopy[i]].resource.SetActive(false);
                }
            }

        }

        // Unused assets are unloaded at most once per call, after every finished panel has been
        // removed.
        if (hasDestroy)
        {
            Resources.UnloadUnusedAssets();
        }
        // A fresh key copy is taken so panels removed above are not looked up again.
        List<string> KeyCopy1 = new List<string>(InstanceList.Keys);
        for (int i = 0; i < KeyCopy1.Count; i++)
        {
            //如果存在，正在显示，不是None状态，UI不是虚拟的，进行update
            if (InstanceList[KeyCopy1[i]].resource.activeSelf && InstanceList[KeyCopy1[i]].state != UIBase.UIState.None && !VirtualUI.Contains(KeyCopy1[i]))
            {
                InstanceList[KeyCopy1[i]].Update(SecTime);
            }
        }
    }

    /// <summary>
    /// 打开虚拟UI，未打开状态的UI，直接执行虚拟的enter，直接显示到ui中，加入到虚拟ui链表进行管理
    /// 打开实际UI，其他的实际ui显示到最前，然后打开自己
    /// 关闭虚拟UI，虚拟的ui列表中删除ID，直接让ui不显示，不执行enter操作
    /// </summary>
    /// <param name="name"></param>
    /// <param name="paras"></param>
    public void virtualOpenUI(string name,params object[] paras)
    {
        // Unknown names are ignored; a virtual open never creates a panel.
        if (InstanceList.ContainsKey(name))
        {
            InstanceList[name].resource.SetActive(true);
            // Setting state None keeps the panel out of the per-frame Update loop while it is
            // shown.
            InstanceList[name].state = UIBase.UIState.None;
            InstanceList[name].virtualEnter(paras);
            InstanceList[name].Lock();
            Animator ator = InstanceList[name].resource.GetComponent<Animator>();
            if (ator != null)
            {
                // Playing "Enter" at normalized time 1 jumps the animation to its last frame so
                // the panel appears without its enter transition.
                ator.Play("Enter", 0, 1);
            }
            VirtualUI.Add(name);
        }
    }

    public void virtualCloseUI(string name)
    {
        if (InstanceList.ContainsKey(name))
        {
            // Hides and unlocks the panel without calling OnExit or changing its state.
            InstanceList[name].resource.SetActive(false);
            InstanceList[name].UnLock();
            if (VirtualUI.Contains(name))
            {
                VirtualUI.Remove(name);
            }
        }
    }
    //打开一个UI面板
    public T OpenUI<T>(string name, bool isJumpEnter = false, Action cb = null, float animationSpeed = 1, params object[] paras) where T : UIBase, new()
    {
        // Three paths: a new instance is built; an active non-virtual instance is returned
        // unchanged; an inactive or virtual one is reactivated and entered again.
        if (!InstanceList.ContainsKey(name))
        {
            GameObject go;
            if (!ResourceList.ContainsKey(name))
            {
                go = Resources.Load("UGUI/" + name) as GameObject;
                ResourceList.Add(name, go);
            }
            else
            {
                go = ResourceList[name];
            }
            T ui = new T();
            ui.resource = MonoBehaviour.Instantiate(go);
            ui.resource.SetActive(true);
            ui.resource.SetParent(GameObject.Find("Canvas/UI"));
            ChineseMainUI(ui.resource.transform);
            ui.resource.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);
            ui.resource.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
            ui.name = name.getSubStringBeginWithChar('_');
            ui.animator = ui.resource.GetComponent<Animator>();
            ui.animationSpeed = animationSpeed;
            if (name.Equals("UGUI_Loading"))
            {
                ui.resource.transform.SetAsLastSibling();
            }

            // The instance is registered before Init runs, unlike PreLoad, which registers after
            // Init.
            InstanceList.Add(name, ui);
            ui.Init();
            ui.isNeedJumpEnterAniamtion = isJumpEnter;
            // With the normal path the enter hook runs and the panel waits in state Enter, and cb
            // is only stored in callBack rather than called here.
            if (!isJumpEnter)
            {
                ui.OnEnter(paras);
                ui.state = UIBase.UIState.Enter;
                ui.callBack = cb;
            }
            else
            {
                // The jump path skips the enter animation: the panel goes straight to Run, is
                // unlocked, and both the panel's enter-finish callback and cb run at once.
                ui.virtualEnter(paras);
                ui.state = UIBase.UIState.Run;
                ui.UnLock();
                if (ui.EnterFinishCb != null)
                {
                    ui.EnterFinishCb();
                }
                if (cb != null)
                {
                    cb();
                }
                Animator amt = InstanceList[name].resource.GetComponent<Animator>();
                if (amt != null)
                {
                    amt.Play("Enter", 0, 1);
                }
                // One frame later the animator is rebound and "Update" is played from its start,
                // moving the panel off the frozen end of "Enter".
                CoroutineHelper.Instance.DelayRunByFrame(1, () =>
                {
                    Animator ator = InstanceList[name].resource.GetComponent<Animator>();
                    if (ator != null)
                    {
                        amt.Rebind();
                        ator.Play("Update", 0, 0);
                    }
                });
            }
            // Opening through OpenUI turns a virtual panel into a normal one, so it is updated
            // every frame again.
            if (VirtualUI.Contains(name))
            {
                VirtualUI.Remove(name);
            }
            return ui;
        }
        else
        {
            // An already visible, non-virtual panel is returned without re-entering, so paras, cb
            // and animationSpeed are ignored in this case.
            if (InstanceList[name].resource.activeSelf && !VirtualUI.Contains(name))
            {
                return InstanceList[name] as T;
            }
            else
            {
                InstanceList[name].resource.SetActive(true);
                InstanceList[name].animationSpeed = animationSpeed;
                InstanceList[name].isNeedJumpEnterAniamtion = isJumpEnter;
                if (!isJumpEnter)
                {
                    InstanceList[name].OnEnter(paras);
                    InstanceList[name].state = UIBase.UIState.Enter;
                    InstanceList[name].callBack = cb;
                }
                else
                {
                    InstanceList[name].virtualEnter(paras);
                    InstanceList[name].state = UIBase.UIState.Run;
                    InstanceList[name].UnLock();
                    if (InstanceList[name].EnterFinishCb != null)
                    {
                        InstanceList[name].EnterFinishCb();
                    }
                    if (cb != null)
                    {
                        cb();
                    }
                    Animator amt = InstanceList[name].resource.GetComponent<Animator>();
                    if (amt != null)
                    {
                        amt.Play("Enter", 0, 1);
                    }
                    CoroutineHelper.Instance.DelayRunByFrame(1, () =>
                    {
                        Animator ator = InstanceList[name].resource.GetComponent<Animator>();
                        if (ator != null)
                        {
                            ator.Rebind();
                            ator.Play("Update", 0, 0);
                        }
                    });
                }
                if (name.Equals("UGUI_Loading"))
                {
                    InstanceList[name].resource.transform.SetAsLastSibling();
                }
                if (VirtualUI.Contains(name))
                {
                    VirtualUI.Remove(name);
                }
                return InstanceList[name] as T;
            }
        }
    }

    //关闭一个UI面板
    public void CloseUI(string name,bool isJumpAnimation = false, bool isDestroy = false, Action callback = null,float animationSpeed = 1,params object[] paras)
    {
        // Missing panels and panels already in Exit are ignored, so a second close cannot
        // overwrite the first close's callback or flags.
        if (InstanceList.ContainsKey(name) && InstanceList[name].state != UIBase.UIState.Exit)
        {
            // Only flags and state are set here; the panel is hidden or destroyed later by Update
            // once its state becomes DontDestroy or Destroy, and isDestroy is stored for that
            // decision.
            InstanceList[name].isExitAniFinish = false;
            InstanceList[name].callBack = callback;
            InstanceList[name].isNeedDestroy = isDestroy;
            InstanceList[name].isNeedJumpExitAnimation = isJumpAnimation;
            InstanceList[name].state = UIBase.UIState.Exit;
            InstanceList[name].animationSpeed = animationSpeed;
            InstanceList[name].OnExit(paras);
            // Locking after OnExit keeps the panel's scripts disabled while it exits.
            InstanceList[name].Lock();
        }

    }
    /// <summary>
    /// Sibling order sets draw order: first sibling draws beneath the others, last sibling on top.
    /// The dictionary indexer throws if the name is not loaded.
    /// </summary>
    public void PushDown(string name)
    {
        InstanceList[name].resource.transform.SetAsFirstSibling();
    }
    public void PushUp(string name)
    {
        InstanceList[name].resource.transform.SetAsLastSibling();
    }
    public void OpenWait()
    {
    }
    public void CloseWait()
    {
    }
    public void Clear()
    {

    }
    //获取一个UI实例
    public T GetUI<T>(string name) where T : UIBase
    {
        // Returns null both when the name is unknown and when the instance is not of type T.
        if (InstanceList.ContainsKey(name))
        {
            return InstanceList[name] as T;
        }
        else
        {
            return null;
        }
    }
    //禁用UI上的所有脚本
    public void LockUI(string name)
    {
        // Unknown names are ignored.
        if (InstanceList.ContainsKey(name))
        {
            InstanceList[name].Lock();
        }
    }
    //打开UI上所有的脚本
    public void UnLockUI(string name)
    {
        if (InstanceList.ContainsKey(name))
        {
            InstanceList[name].UnLock();
        }
    }
    public void OnApplicationPause(bool isPause)
    {
        // Only visible, non-virtual panels receive pause and focus notifications.
        foreach (KeyValuePair<string, UIBase> kvp in InstanceList)
        {
            if (kvp.Value.resource.activeSelf && !VirtualUI.Contains(kvp.Key))
            {
                kvp.Value.OnApplicationPause(isPause);
            }
        }
    }
    public void OnApplicationFocus(bool isFocus)
    {
        foreach (KeyValuePair<string, UIBase> kvp in InstanceList)
        {
            if (kvp.Value.resource.activeSelf && !VirtualUI.Contains(kvp.Key))
            {
                kvp.Value.OnApplicationFocus(isFocus);
            }
        }
    }
    public void ChineseMainUI(Transform tran)
    {
        // When the SDK's isApply returns true, all label changes are skipped.
        if (WFSDKMgr.Instance.isApply())
        {
            return;
        }
        Debug.Log("open ------------------" + tran.gameObject.name);
        // Panels are matched by instance name; Instantiate appends "(Clone)" to the prefab name,
        // so these comparisons only match panels created from the prefabs with exactly these
        // names.
        if (tran.gameObject.name.Equals("UGUI_NewMain" + "(Clone)"))
        {
            Transform title1 = tran.Find("titleUp");
            if (title1)
            {
                title1.gameObject.GetComponent<Text>().text = "声控忍者";
            }
            Transform title2 = tran.Find("titleDown");
            if (title2)
            {
                title2.gameObject.GetComponent<Text>().text = "";
            }
            Transform tra11 = tran.Find("start");
            if(tra11)
            {
                tra11.gameObject.GetComponent<Text>().text = "点击开始";
            }

            Transform tra12 = tran.Find("btnBoard/endless/des");
            if (tra12)
            {
                tra12.gameObject.GetComponent<Text>().text = "无尽模式";
            }

            Transform tra13 = tran.Find("btnBoard/stage/des");
            if (tra13)
            {
                tra13.gameObject.GetComponent<Text>().text = "关卡模式";
            }

            Transform tra14 = tran.Find("rate");
            if (tra14)
            {
                // The "rate" element's visibility follows the SDK's GetHaveMoreGameState result.
                if (WFSDKMgr.Instance.GetHaveMoreGameState())
                {
                    tra14.gameObject.SetActive(true);
                }
                else
                {
                    tra14.gameObject.SetActive(false);
                }
            }
            Transform tra15 = tran.Find("share");
            if (tra15)
            {
                tra15.gameObject.SetActive(false);
            }
            Transform tra16 = tran.Find("dianzan");
            if (tra16)
            {
                tra16.gameObject.SetActive(false);
            }
            Transform tra17 = tran.Find("leaderboard");
            if (tra17)
            {
                // Besides being deactivated, the element is moved far off screen, so it stays out
                // of view even if something later reactivates it.
                tra17.transform.localPosition = Vector3.one * 1000;
                tra17.gameObject.SetActive(false);
            }
        }
        else if (tran.gameObject.name.Equals("UGUI_GameRun" + "(Clone)"))
        {
            Transform tra1 = tran.Find("Slider/des");
            if (tra1)
            {
                tra1.gameObject.GetComponent<Text>().text = "调节灵敏度";
            }

            Transform tra2 = tran.Find("marathon/des1");
            if (tra2)
            {
                tra2.gameObject.GetComponent<Text>().text = "不要停止的声音";
            }

            Transform tra3 = tran.Find("marathon/des2");
            if (tra3)
            {
                tra3.gameObject.GetComponent<Text>().text = "速度";
            }

            Transform tra4 = tran.Find("tips");
            if (tra4)
            {
                tra4.gameObject.GetComponent<Text>().text = "用柔和的声音走路，尖叫跳跃!";
            }
            Transform tra = tran.Find("curStage");
            if (tra)
            {
                tra.gameObject.GetComponent<Text>().text = "关卡 1";
            }
        }
        else if (tran.gameObject.name.Equals("UGUI_LevelChoose" + "(Clone)"))
        {
            Transform tra = tran.Find("title");
            if (tra)
            {
                tra.gameObject.GetComponent<Text>().text = "关卡模式";
            }
            Transform tra1 = tran.Find("centerDown/mask/sv/grid");
            if (tra1)
            {
                // Labels follow the children named item1 to itemN, N being the grid's child count;
                // a missing item is skipped.
                for (int i = 0, n = tra1.childCount; i < n; i++)
                {
                    Transform itemText = tra1.Find("item" + (i + 1) + "/text");
                    if (itemText)
                    {
                        itemText.gameObject.GetComponent<Text>().text = "关卡 " + (i + 1);
                    }
                }
            }

            Transform tra11 = tran.Find("dianzan");
            if (tra11)
            {
                tra11.transform.localPosition = Vector3.one * 1000;
                tra11.gameObject.SetActive(false);
            }
            Transform tra12 = tran.Find("rate");
            if (tra12)
            {
                if (WFSDKMgr.Instance.GetHaveMoreGameState())
                {
                    tra12.gameObject.SetActive(true);
                }
                else
                {
                    tra12.gameObject.SetActive(false);
                }
            }
            Transform tra13 = tran.Find("share");
            if (tra13)
            {
                tra13.transform.localPosition = Vector3.one * 1000;
                tra13.gameObject.SetActive(false);
            }
        }
        else if (tran.gameObject.name.Equals("UGUI_Clear" + "(Clone)"))
        {
            Transform tra11 = tran.Find("share");
            if (tra11)
            {
                tra11.transform.localPosition = Vector3.one * 1000;
                tra11.gameObject.SetActive(false);
            }
            Transform tra12 = tran.Find("rate");
            if (tra12)
            {
                tra12.transform.localPosition = Vector3.one * 1000;
                tra12.gameObject.SetActive(false);
            }
            Transform tra13 = tran.Find("awardVideo");
            if (tra13)
            {
                tra13.transform.localPosition = Vector3.one * 1000;
                tra13.gameObject.SetActive(false);
            }
            Transform tra = tran.Find("continue/des");
            if (tra)
            {
                tra.gameObject.GetComponent<Text>().text = "继续";
            }
            Transform tra1 = tran.Find("Title");
            if (tra1)
            {
                tra1.gameObject.GetComponent<Text>().text = "失败";
            }
            Transform tra2 = tran.Find("rateBoard/curRate");
            if (tra2)
            {
                tra2.gameObject.GetComponent<Text>().text = "得分";
            }
            Transform tra3 = tran.Find("rateBoard/bestRate");
            if (tra3)
            {
                tra3.gameObject.GetComponent<Text>().text = "最好";
            }
            Transform tra4 = tran.Find("home/des");
            if (tra4)
            {
                tra4.gameObject.GetComponent<Text>().text = "返回";
            }
        }
        else if(tran.gameObject.name.Equals("UGUI_Set" + "(Clone)"))
        {
            Transform tra = tran.Find("board/title");
            if (tra)
            {
                tra.gameObject.GetComponent<Text>().text = "设置";
            }
        }
        else if(tran.gameObject.name.Contains("Shop"))
        {
        }
        else 
        {
            // Any other panel, including the loading and pause panels, gets the instructions text
            // wherever it has the matching "board/..." children; panels without them are
            // unaffected.
            Transform tra = tran.Find("board/title");
            if(tra)
            {
                tra.gameObject.GetComponent<Text>().text = "玩法介绍";
            }
            Transform tra1 = tran.Find("board/text1");
            if(tra1)
            {
                tra1.gameObject.GetComponent<Text>().text = "";
            }
            Transform tra11 = tran.Find("board/video");
            if(tra11)
            {
                tra11.gameObject.SetActive(false);
            }

            Transform tra2 = tran.Find("board/text2");
            if(tra2)
            {
                // The tags are Unity UI rich text, colouring and enlarging the keyword, so the
                // Text component must have rich text enabled for them to render.
                tra2.gameObject.GetComponent<Text>().text = "使用 <color=#ff0000><size=60>轻声</size></color> 控制行走";
            }

            

            Transform tra3 = tran.Find("board/text3");
            if(tra3)
            {
                tra3.gameObject.GetComponent<Text>().text = "使用 <color=#ff0000><size=60>大声</size></color> 控制跳跃";
            }

            Transform tra4 = tran.Find("board/text4");
            if(tra4)
            {
                tra4.gameObject.GetComponent<Text>().text = "说 <color=#ff0000><size=60>大点声</size></color>, 跳 <color=#ff0000><size=60>更大声</size></color>";
            }

            Transform tra5 = tran.Find("board/text5");
            if(tra5)
            {
                tra5.gameObject.GetComponent<Text>().text = "<color=#ff0000><size=60>滑动</size></color> 滚动条来调整";
            }

            Transform tra6 = tran.Find("board/text6");
            if(tra6)
            {
                tra6.gameObject.GetComponent<Text>().text = "<color=#ff0000><size=60>灵敏度</size></color> 声音";
            }

            Transform tra7 = tran.Find("board/text7");
            if(tra7)
            {
                tra7.gameObject.GetComponent<Text>().text = "不敏感";
            }

            Transform tra8 = tran.Find("board/text8");
            if(tra8)
            {
                tra8.gameObject.GetComponent<Text>().text = "敏感";
            }

            Transform tra9 = tran.Find("board/back/des");
            if(tra9)
            {
                tra9.gameObject.GetComponent<Text>().text = "开始";
            }
        }

    }
}
