/*
 * Runs the settings popup opened from the main menu. chineseSet hides the two social buttons and
 * writes fixed label and title text; it runs in Init and again on every sound refresh. The sound
 * button toggles the saved audio flag, and UpdateSoundBtn then sets the label and swaps the icon
 * sprite by name. Closing unlocks UGUI_NewMain, which locked itself before opening this popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Random = UnityEngine.Random;

public class UGUI_Set : UIBase
{
    public UGUI_Set()
    {
    }
    public override void Init()
    {

        // Runs before the click handlers are wired, so the facebook button is already hidden when
        // it gets its handler.
        chineseSet(resource.transform);
        resource.ExtFindChild("board/close").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//取消  关闭
            if (CheckIsLock())
                return;
            OpenBtnSound();
            Close(false, false, delegate (){
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");
            });
        });
        resource.ExtFindChild("board/facebook").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//facebook
            if (CheckIsLock())
                return;
            OpenBtnSound();
            TallaFen.Tools.IAP.IxlatorIAPSDK.faceBook("YOUR_FACEBOOK_PAGE", "YOUR_FACEBOOK_PAGE_ID");
        });
        resource.ExtFindChild("board/sound").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//声音开关
            if (CheckIsLock())
                return;
            OpenBtnSound();
            // The icon refresh must follow the toggle so it reads the new m_IsOpenAudio value.
            Single<Global>.m_Instance.mPlayerData.ChangeAudioState();
            UpdateSoundBtn();
        });
    }
    public override void OnEnter(params object[] paras)//每次进入游戏调用
    {
        //先调用基类
        base.OnEnter(paras);
        //更新声音按钮
        UpdateSoundBtn();
    }
    //更新声音按钮
    public void UpdateSoundBtn()
    {
        // Re-run here so the sound label follows the current audio flag, not only the value seen
        // at Init.
        chineseSet(resource.transform);
        if (Single<Global>.m_Instance.mPlayerData.m_IsOpenAudio)
        {
            resource.ExtFindChild("board/sound/icon").GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("SOUND_ON");
        }else
        {
            resource.ExtFindChild("board/sound/icon").GetComponent<Image>().sprite = Single<SpriteManager>.m_Instance.GetSpriteByName("SOUND_OFF");
        }
    }

    public void chineseSet(Transform tran)
    {
        Transform fb = tran.Find("board/facebook");
        // Each Find result is tested before use, so a missing child is simply skipped.
        if (fb)
        {
            fb.gameObject.SetActive(false);
            // Besides being deactivated, the button is moved 1000 units away on every axis.
            fb.localPosition = Vector3.one * 1000;
        }
        Transform ts = tran.Find("board/twitter");
        if (ts)
        {
            ts.gameObject.SetActive(false);
            ts.localPosition = Vector3.one * 1000;
        }
        Transform des = tran.Find("board/sound/des");
        if (des)
        {
            // The label text is picked from m_IsOpenAudio, matching the icon chosen in
            // UpdateSoundBtn.
            if (Single<Global>.m_Instance.mPlayerData.m_IsOpenAudio)
                des.gameObject.GetComponent<Text>().text = "声音  关";
            else
                des.gameObject.GetComponent<Text>().text = "声音  开";
        }
        Transform title = tran.Find("board/title");
        if (title)
            title.gameObject.GetComponent<Text>().text = "设置";
    }
}
