// Stands in for the publisher's ad and online-settings SDK (WFSDKMgr, AppInit): not under store review, has more games, no ads; mode scores kept in PlayerPrefs; ad and exit-dialog calls logged.
using UnityEngine;

public class WFSDKMgr
{
    static WFSDKMgr s_Instance;
    public static WFSDKMgr Instance => s_Instance ?? (s_Instance = new WFSDKMgr());

    public int wintimes;
    public int failTime;
    public int Entermain;
    public int EntrerLevelChoose;

    public void GetOnlineValue() => Debug.Log("WFSDKMgr.GetOnlineValue");
    public void GetSDKOpenValue() => Debug.Log("WFSDKMgr.GetSDKOpenValue");
    public void GetIsHaveMoreGame() => Debug.Log("WFSDKMgr.GetIsHaveMoreGame");
    public bool isApply() => false;
    public bool GetHaveMoreGameState() => true;
    public bool GetIsHaveGG() => false;
    public void ShowNoRewardGG(int type, int place, int times) => Debug.Log("WFSDKMgr.ShowNoRewardGG(" + type + ", " + place + ", " + times + ")");
    public void ShowVideo(int type, int place, int times) => Debug.Log("WFSDKMgr.ShowVideo(" + type + ", " + place + ", " + times + ")");
    public void ShowMoreGame() => Debug.Log("WFSDKMgr.ShowMoreGame");
    public void androidinitExit() => Debug.Log("WFSDKMgr.androidinitExit");

    // The best value given for the key.
    public void AddPrefabValue(string key, int value) => PlayerPrefs.SetInt(key, Mathf.Max(value, PlayerPrefs.GetInt(key)));
    public int GetPrefabValue(string key) => PlayerPrefs.GetInt(key);
}

public class AppInit : MonoBehaviour
{
}
