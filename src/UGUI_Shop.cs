/*
 * Runs the hero shop screen. Init wires the close button and one button per hero, and OnEnter
 * records which screen opened the shop before redrawing it. ChooseHero unlocks a hero by its pay
 * type when needed, makes it the current hero, saves and redraws through UpdateShop. Every button
 * handler returns at once while CheckIsLock() is true, and closing unlocks and refreshes whichever
 * screen mOpenFrom names.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUI_Shop : UIBase
{
    /// <summary>
    /// Only 1 selects the main screen on close; any other value is handled as the level choose
    /// screen.
    /// </summary>
    public int mOpenFrom;       //打开来源 1为主界面 2为选关界面

    public override void Init()
    {
        gameanalyticsName = "Shop";
        resource.ExtFindChild("board/close").gameObject.AttachUGUIOnClick(delegate (GameObject b) {//关闭
            if (CheckIsLock())
                return;
            OpenBtnSound();
            gameAnalyticsButton("Close");
            Close(false, false, delegate () {
                //解锁打开商店的界面 并更新其商店红点
                if (mOpenFrom == 1)
                {
                    Single<UGUIManager>.m_Instance.UnLockUI("UGUI_NewMain");
                    Single<UGUIManager>.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain").UpdateShopRedPoint();
                }
                else
                {
                    Single<UGUIManager>.m_Instance.UnLockUI("UGUI_LevelChoose");
                    Single<UGUIManager>.m_Instance.GetUI<UGUI_LevelChoose>("UGUI_LevelChoose").UpdateShopRedPoint();
                }
            });
        });
        // Hero buttons are found by name, hero1 up to heroN where N is the hero list's count, and
        // each stores its 1-based index; the shared handler reads it back as the hero id, so with
        // three heroes the hero3 button chooses id 3.
        for (int i = 1; i <= Single<Global>.m_Instance.mPlayerData.mHeroPropList.Count; i++)
        {
            GameObject item = resource.ExtFindChild("board/grid/hero" + i).gameObject;
            item.AttachData(i);
            item.AttachUGUIOnClick(delegate (GameObject b) {//选择英雄
                if (CheckIsLock())
                    return;
                ChooseHero(b.GetComponent<AttachData>().GetData<int>());
            });
        }
    }
    public override void OnEnter(params object[] paras)//每次进入调用
    {
        base.OnEnter(paras);
        // paras[0] must be a boxed int: an empty array or a value of another type throws when
        // unboxed here.
        mOpenFrom = (int)paras[0];
        UpdateShop();
    }
    /// <summary>
    /// 选择英雄：已获得则使用，未获得则按获取方式解锁后使用
    /// </summary>
    /// <param name="id"></param>
    public void ChooseHero(int id)
    {
        PlayerData data = Single<Global>.m_Instance.mPlayerData;
        PlayerData.HeroProp prop = data.GetHeroProp(id);
        if (!prop.CheckIsGet())
        {
            switch (prop.GetPayType())
            {
                case PlayerData.HeroProp.HeroGetType.Cherry:
                    // When PayHero fails the method returns here, before the unlock and the save,
                    // so the hero stays locked.
                    if (!data.PayHero(id))
                    {
                        //樱桃不足
                        OpenInvalidSound();
                        return;
                    }
                    break;
                case PlayerData.HeroProp.HeroGetType.FaceBook:
                    // The Facebook and like-us cases unlock the hero as soon as the call returns;
                    // a pay type with no case here is unlocked with no payment.
                    TallaFen.Tools.IAP.IxlatorIAPSDK.faceBook("YOUR_FACEBOOK_PAGE", "YOUR_FACEBOOK_PAGE_ID");
                    break;
                case PlayerData.HeroProp.HeroGetType.LikeUs:
                    TallaFen.Tools.IAP.IxlatorIAPSDK.dianZan();
                    break;
            }
            data.UnLockHero(id);
        }
        OpenBtnSound();
        data.ChangeHero(id);
        data.SaveData();
        UpdateShop();
    }
    /// <summary>
    /// 更新樱桃数量和每个英雄的状态
    /// </summary>
    public void UpdateShop()
    {
        PlayerData data = Single<Global>.m_Instance.mPlayerData;
        resource.ExtFindChild("board/cherry/des").GetComponent<Text>().text = data.GetCherryNum().ToString();
        for (int i = 1; i <= data.mHeroPropList.Count; i++)
        {
            PlayerData.HeroProp prop = data.GetHeroProp(i);
            Transform item = resource.ExtFindChild("board/grid/hero" + i);
            bool isGet = prop.CheckIsGet();
            // The use mark follows the current hero id, while price, facebook and likeus show only
            // for a hero not yet got and only for its own get type; the price text is filled even
            // while hidden.
            item.ExtFindChild("use").gameObject.SetActive(data.mCurUseHeroID == i);
            item.ExtFindChild("price").gameObject.SetActive(!isGet && prop.CheckGetType(PlayerData.HeroProp.HeroGetType.Cherry));
            item.ExtFindChild("price/des").GetComponent<Text>().text = prop.GetPrice().ToString();
            item.ExtFindChild("facebook").gameObject.SetActive(!isGet && prop.CheckGetType(PlayerData.HeroProp.HeroGetType.FaceBook));
            item.ExtFindChild("likeus").gameObject.SetActive(!isGet && prop.CheckGetType(PlayerData.HeroProp.HeroGetType.LikeUs));
        }
    }
}
