/*
 * Shows the localized help board scaled to a 1080x1920 reference. Its back button closes the
 * board, unlocks the main menus and triggers the microphone request flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_Help : UIBase
{
    public override void Init()
    {
        resource.transform.ExtFindChild("board/back").gameObject.AttachUGUIOnClick((b) =>
        {
            if (CheckIsLock())
                return;

            OpenBtnSound();

            // `RequestMicphone` below is called right after the close starts, not in its callback.
            // `AndroidRequestMicFlag` is only set 1.5 seconds after the close callback unlocks
            // both main menus.
            Close(false, false, () =>
            {
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");
                Single<UGUIManager>.m_Instance.UnLockUI("UGUI_Main");
                Single<TimeTaskManager>.m_Instance.AddAimTimeTask(1.5f, () => {
                    Single<Global>.m_Instance.AndroidRequestMicFlag = true;
                });
            });

            Single<SDKManager>.m_Instance.RequestMicphone();

        });

        resource.transform.ExtFindChild("board/text1").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1007);
        resource.transform.ExtFindChild("board/text2").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1004);
        resource.transform.ExtFindChild("board/text3").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1005);
        resource.transform.ExtFindChild("board/text4").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1006);

        resource.transform.ExtFindChild("board/text5").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1018);
        resource.transform.ExtFindChild("board/text6").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1019);

        resource.transform.ExtFindChild("board/text7").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1017);
        resource.transform.ExtFindChild("board/text8").GetComponent<Text>().text = Single<LocalizationManager>.m_Instance.GetText(1016);
        float vscale = Extension.VerticalScreenGetScaleRate(1080, 1920);
        // Scales the entire help panel, not only the text.
        resource.transform.localScale = new Vector3(vscale, vscale, vscale);
    }
}
