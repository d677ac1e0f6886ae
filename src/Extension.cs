/*
 * Extension methods the UI code uses: child lookup by path, click callbacks, attached data,
 * re-parenting that keeps local values, and the portrait scale rate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Extension
{
    /// <summary>
    /// 按路径查找子物体(同Transform.Find)
    /// </summary>
    public static Transform ExtFindChild(this GameObject go, string path)
    {
        return go.transform.Find(path);
    }

    public static Transform ExtFindChild(this Transform tran, string path)
    {
        return tran.Find(path);
    }

    /// <summary>
    /// 点击回调，参数为被点击的物体；没有Button时自动添加
    /// </summary>
    public static void AttachUGUIOnClick(this GameObject go, Action<GameObject> callback)
    {
        Button btn = go.GetComponent<Button>();
        if (btn == null)
        {
            btn = go.AddComponent<Button>();
        }
        btn.onClick.AddListener(() => callback(go));
    }

    public static void AttachData(this GameObject go, object data)
    {
        AttachData ad = go.GetComponent<AttachData>();
        if (ad == null)
        {
            ad = go.AddComponent<AttachData>();
        }
        ad.m_Data = data;
    }

    /// <summary>
    /// 返回第一个分隔符之后的部分，如 "UGUI_NewMain" -> "NewMain"
    /// </summary>
    public static string getSubStringBeginWithChar(this string str, char c)
    {
        return str.Substring(str.IndexOf(c) + 1);
    }

    /// <summary>
    /// 设置父物体，保持本地坐标、旋转、缩放
    /// </summary>
    public static void SetParent(this GameObject go, GameObject parent)
    {
        go.transform.SetParent(parent.transform, false);
    }

    /// <summary>
    /// 竖屏适配：屏幕比设计分辨率窄时返回缩小比例，否则为1
    /// </summary>
    public static float VerticalScreenGetScaleRate(float width, float height)
    {
        float designRate = width / height;
        float screenRate = (float)Screen.width / Screen.height;
        return screenRate < designRate ? screenRate / designRate : 1f;
    }
}
