/*
 * Holds the player's progress, cherries, settings and hero roster in memory, saved as one JSON
 * string under the PlayerPrefs key "playerData". The constructor runs Init, which builds defaults
 * (stage 1 open, every completion rate 0, hero 1 owned and selected), lays whatever LoadData finds
 * in the saved string over them, and then fills the best mode scores from WFSDKMgr. Mutators such
 * as PayHero, AddCherryNum, CompleteStage and SubmitStageRate change memory only. Within this
 * class only SaveData writes the "playerData" key, and ChangeAudioState is the only method that
 * calls it. ChangeHero and ForceChangeHero swap the Spine skeleton data and material on both the
 * in-game hero and the main-menu hero together.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class PlayerData
{
    /// <summary>
    /// 1-based number of the highest stage the player may enter; LoadData treats every stage below
    /// it as fully cleared.
    /// </summary>
    private int mCurStageIndex;               //当前能玩的关卡
    /// <summary>
    /// Stage n lives at index n-1; Init sizes the list to Global.MaxStageCount and later code only
    /// writes by index, never adds or removes.
    /// </summary>
    private List<int> mStageCompleteRate;     //关卡完成度
    private int mCherryNum;                   //樱桃数量
    public bool mIsSavePoster;                //是否保存过海报图
    public bool mIsShowHelpAtFirst;           //是否一开始就显示操作引导
    /// <summary>
    /// Filled in Init from WFSDKMgr values keyed by each mode's enum name; SaveData and
    /// GetModeScore expect all three modes to have a key.
    /// </summary>
    public Dictionary<StageManager.ModeType, int> mScoreList;    //各个模式的最佳成绩
    public bool m_IsOpenAudio;               //声音开关


    public int mCurUseHeroID;                 //当前使用的英雄id
    /// <summary>
    /// One roster entry: a fixed id, how the hero is obtained, its cherry price and whether the
    /// player owns it; isGet starts false and changes only through SetGetState.
    /// </summary>
    public class HeroProp
    {                                         //英雄的基本属性
        private int id;                       //区分英雄
        private bool isGet;                   //判断英雄是否已获得 true为已获得
        public HeroGetType getType;           //获得方式   Free为免费  Cherry为樱桃付费
        public int price;                     //英雄价格

        public enum HeroGetType { Free, Cherry, FaceBook, LikeUs };

        /// <summary>
        /// Price defaults to 0, which the roster uses for every hero not bought with cherries, so
        /// PayHero on such a hero spends nothing.
        /// </summary>
        public HeroProp(int _id,HeroGetType _getType,int _price = 0)
        {
            id = _id;
            getType = _getType;
            price = _price;
            isGet = false;
        }
        public void SetGetState(bool _isGet)
        {
            isGet = _isGet;
        }

        public bool CheckIsGet()
        {
            return isGet;
        }

        /// <summary>
        /// 获得英雄id   1,2,3...
        /// </summary>
        /// <returns></returns>
        public int GetID()
        {
            return id;
        }
        /// <summary>
        /// 获得英雄获取方式
        /// </summary>
        /// <returns></returns>
        public HeroGetType GetPayType()
        {
            return getType;
        }
        /// <summary>
        /// 筛选获得类型
        /// </summary>
        /// <param name="_getType"></param>
        /// <returns></returns>
        public bool CheckGetType(HeroGetType _getType)
        {
            return getType == _getType;
        }
        /// <summary>
        /// 获得价格
        /// </summary>
        /// <returns></returns>
        public int GetPrice()
        {
            return price;
        }
    }
    /// <summary>
    /// Keyed by hero id; the ids run contiguously from 1, which SaveData, LoadData and
    /// CheckCouldBuyHero rely on when they loop by number.
    /// </summary>
    public Dictionary<int, HeroProp> mHeroPropList;   //英雄的属性列表

    /// <summary>
    /// Source assets from the latest hero switch; the renderers are given instantiated copies of
    /// these, not these objects themselves.
    /// </summary>
    private Material matModel = null;
    private SkeletonDataAsset assetModel = null;
    public PlayerData()
    {
        Init();
    }

    /// <summary>
    /// 初始化玩家数据
    /// </summary>
    public void Init()
    {
        mCurStageIndex = 1;   //默认维1
        mStageCompleteRate = new List<int>();
        // One zero entry per stage so LoadData and SubmitStageRate can write by index without
        // growing the list.
        for (int i = 0; i < Single<Global>.m_Instance.MaxStageCount; i++)
        {
            mStageCompleteRate.Add(0);
        }
        mCherryNum = 0;
        mIsSavePoster = false;
        mIsShowHelpAtFirst = false;
        m_IsOpenAudio = true;

        // PlayerPrefs returns an empty string for a key that was never saved, so on a first run
        // the check below skips LoadData and the defaults stay.
        string temp = PlayerPrefs.GetString("playerData");
        mScoreList = new Dictionary<StageManager.ModeType, int>();
        //英雄列表
        InitHeroPropList();
        // Hero 1 is owned and selected by default; saved heroProps and useHeroId values replace
        // these inside LoadData, which is why the roster is built before loading.
        mHeroPropList[1].SetGetState(true);
        mCurUseHeroID = 1;

        // LoadData only lays present keys over the current values, so defaults must be set first
        // and the saved data applied second.
        if (temp != null && temp != string.Empty)
        {
            LoadData(temp);
        }

        // Read with the mode's enum name as key, the same key UpdateBestModeScore passes to
        // AddPrefabValue.
        int score1 = WFSDKMgr.Instance.GetPrefabValue(StageManager.ModeType.EndlesMode.ToString());
        int score2 = WFSDKMgr.Instance.GetPrefabValue(StageManager.ModeType.HurdleMode.ToString());
        int score3 = WFSDKMgr.Instance.GetPrefabValue(StageManager.ModeType.MarathonMode.ToString());

        mScoreList.Add(StageManager.ModeType.EndlesMode, score1);
        mScoreList.Add(StageManager.ModeType.HurdleMode, score2);
        mScoreList.Add(StageManager.ModeType.MarathonMode, score3);
    }
    /// <summary>
    /// 初始化英雄属性列表
    /// </summary>
    private void InitHeroPropList()
    {
        // Among the cherry heroes the price never falls as the id rises (4 costs 50, 9 and 10 cost
        // 200), which lets CheckCouldBuyHero test only the first unowned one.
        mHeroPropList = new Dictionary<int, HeroProp>();

        InitHeroProp(1, HeroProp.HeroGetType.Free);
        InitHeroProp(2, HeroProp.HeroGetType.FaceBook);
        InitHeroProp(3, HeroProp.HeroGetType.LikeUs);
        InitHeroProp(4, HeroProp.HeroGetType.Cherry,50);
        InitHeroProp(5, HeroProp.HeroGetType.Cherry,100);
        InitHeroProp(6, HeroProp.HeroGetType.Cherry,100);
        InitHeroProp(7, HeroProp.HeroGetType.Cherry,150);
        InitHeroProp(8, HeroProp.HeroGetType.Cherry,150);
        InitHeroProp(9, HeroProp.HeroGetType.Cherry,200);
        InitHeroProp(10, HeroProp.HeroGetType.Cherry,200);
    }
    /// <summary>
    /// 初始化单个英雄的属性
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <param name="price"></param>
    private void InitHeroProp(int id, HeroProp.HeroGetType type, int price = 0)
    {
        // Dictionary.Add throws on a repeated key, so each id may appear only once in
        // InitHeroPropList.
        mHeroPropList.Add(id, new HeroProp(id, type, price));
    }


    /// <summary>
    /// 本地存储玩家信息
    /// </summary>
    public void SaveData()
    {
        // The whole save is rebuilt as one JSON object and replaces the previous string, so every
        // field is written on each call.
        Json.JsonObject jsonObject = new Json.JsonObject();
        Json.JsonProperty property;

        property = new Json.JsonProperty(mCurStageIndex);
        jsonObject["maxStage"] = property;

        property = new Json.JsonProperty(mIsSavePoster);
        jsonObject["savePoster"] = property;

        property = new Json.JsonProperty(mIsShowHelpAtFirst);
        jsonObject["isHelpShow"] = property;

        property = new Json.JsonProperty();
        // Scores are stored as an array in enum order from EndlesMode to MarathonMode; every
        // integer in that range must be a key in mScoreList or the lookup throws.
        for (int i = (int)StageManager.ModeType.EndlesMode; i <= (int)StageManager.ModeType.MarathonMode; i++)
        {
            property.Add(mScoreList[(StageManager.ModeType)i]);
        }
        jsonObject["modeScore"] = property;
        property = new Json.JsonProperty(m_IsOpenAudio);
        jsonObject["audiostate"] = property;

        property = new Json.JsonProperty(mCherryNum);
        jsonObject["cherryNum"] = property;

        property = new Json.JsonProperty();
        // Ownership becomes a bool array where position i-1 holds hero i; with ten heroes and only
        // hero 1 owned it is [true, false, …, false].
        for (int i = 1; i <= mHeroPropList.Count; i++)
        {
            property.Add(mHeroPropList[i].CheckIsGet());
        }
        jsonObject["heroProps"] = property;

        property = new Json.JsonProperty(mCurUseHeroID);
        jsonObject["useHeroId"] = property;

        property = new Json.JsonProperty();
        // Every stage is written, zeros included, in stage order, so position i is stage i+1.
        for (int i = 0; i < mStageCompleteRate.Count; i++)
        {
            property.Add(mStageCompleteRate[i]);
        }
        jsonObject["stageRate"] = property;

        string data = jsonObject.ToString();
        PlayerPrefs.SetString("playerData", data);
    }
    /// <summary>
    /// 加载玩家信息
    /// </summary>
    /// <param name="data"></param>
    public void LoadData(string data)
    {
        // Each key below is applied only when the parsed object yields a non-null property, so a
        // save that lacks a key keeps the value Init set.
        Json.JsonObject jsonObject = new Json.JsonObject(data);
        Json.JsonProperty property;

        property = jsonObject["maxStage"];
        if (property != null)
        {
            mCurStageIndex = (int)property.Number;
        }

        property = jsonObject["savePoster"];
        if (property != null)
        {
            mIsSavePoster = property.IsTrue;
        }

        property = jsonObject["isHelpShow"];
        if (property != null)
        {
            mIsShowHelpAtFirst = property.IsTrue;
        }

        property = jsonObject["modeScore"];
        if (property != null)
        {
            for (int i = (int)StageManager.ModeType.EndlesMode; i <= (int)StageManager.ModeType.MarathonMode; i++)
            {
            }
        }

        property = jsonObject["audiostate"];
        // A missing audiostate or cherryNum is set to its default here instead of keeping the
        // current value.
        if (property == null)
        { m_IsOpenAudio = true; }
        else
        { m_IsOpenAudio = property.IsTrue; }

        property = jsonObject["cherryNum"];
        if (property == null)
        { mCherryNum = 0; }
        else
        { mCherryNum = (int)property.Number; }

        property = jsonObject["heroProps"];
        if (property != null)
        {
            // Array position i maps to hero id i+1, the reverse of the layout SaveData writes.
            for (int i = 0; i < mHeroPropList.Count; i++)
            {
                mHeroPropList[i + 1].SetGetState(property[i].IsTrue);
            }
        }

        property = jsonObject["useHeroId"];
        if(property != null)
        {
            mCurUseHeroID = (int)property.Number;
        }

        property = jsonObject["stageRate"];
        if (property != null)
        {
            // Position i is stage i+1; the list already has its full length from Init before this
            // runs.
            for (int i = 0; i < property.Count; i++)
            {
                mStageCompleteRate[i] = (int)property[i].Number;
            }
        }

        //紧急修复老版玩家已过关卡问题
        for (int i = 0; i < mCurStageIndex - 1; i++)
        {
            // Every stage below the playable one is forced to 100 whatever the saved rate; with
            // mCurStageIndex 4, indices 0 to 2 (stages 1 to 3) become 100.
            mStageCompleteRate[i] = 100;
        }
    }

    /// <summary>
    /// 通过英雄id获得其属性
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public HeroProp GetHeroProp(int id)
    {
        // Throws KeyNotFoundException for an id outside the roster.
        return mHeroPropList[id];
    }

    /// <summary>
    /// 强制切换英雄
    /// </summary>
    /// <param name="id"></param>
    public void ForceChangeHero(int id)
    {
        // Asking for hero 1 returns with nothing changed; unlike ChangeHero there is no check
        // against mCurUseHeroID, so the current hero's assets are loaded again.
        if (id == 1)
        {
            return;
        }

        mCurUseHeroID = id;
        // Both the UGUI_NewMain panel and Global.mGameMain must exist, because their hero
        // skeletons are updated together below.
        UGUI_NewMain tempMain = Single<UGUIManager>.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain");
        //清除NewMainCanvas英雄Spine资源引用
        SkeletonDataAsset tempAssetModel0 = tempMain.heroSk.skeletonDataAsset;
        Material tempMatModel0 = tempMain.heroSk.material;
        //强制资源清零
        tempMain.heroSk.skeletonDataAsset = null;
        tempMain.heroSk.material = null;
        Single<Global>.m_Instance.mGameMain.mHeroSk.skeletonDataAsset = null;
        //刷新动画
        assetModel = ResourcesLoader.loadResource<SkeletonDataAsset>("Spine/Hero/" + id + "/" + "Character" + id + "_SkeletonData");
        matModel = ResourcesLoader.loadResource<Material>("Spine/Hero/" + id + "/" + "Character" + id + "_Material");
        // Instantiate makes copies, and the same pair of copies goes to the game hero and the menu
        // hero, so the two share one skeleton data and one material instance.
        tempAssetModel0 = GameObject.Instantiate<SkeletonDataAsset>(assetModel);
        tempMatModel0 = GameObject.Instantiate<Material>(matModel);
        //Global.mGameMain赋值资源引用
        Single<Global>.m_Instance.mGameMain.mHeroSk.skeletonDataAsset = tempAssetModel0;
        Single<Global>.m_Instance.mGameMain.mHeroSk.gameObject.GetComponent<MeshRenderer>().material = tempMatModel0;
        // Initialize(true) rebuilds the skeleton so the newly assigned data takes effect.
        Single<Global>.m_Instance.mGameMain.mHeroSk.Initialize(true);
        //NewMainCanvas赋值资源引用
        tempMain.heroSk.skeletonDataAsset = tempAssetModel0;
        tempMain.heroSk.material = tempMatModel0;
        tempMain.heroSk.Initialize(true);
    }
    /// <summary>
    /// 切换英雄
    /// </summary>
    /// <param name="id"></param>
    public void ChangeHero(int id)
    {
        // Choosing the hero already in use returns at once, so its assets are not reloaded.
        if (mCurUseHeroID == id)
        { return;}

        mCurUseHeroID = id;
        UGUI_NewMain tempMain = Single<UGUIManager>.m_Instance.GetUI<UGUI_NewMain>("UGUI_NewMain");

        //清除NewMainCanvas英雄Spine资源引用
        SkeletonDataAsset tempAssetModel0 = tempMain.heroSk.skeletonDataAsset;
        Material tempMatModel0 = tempMain.heroSk.material;
        //强制资源清零
        tempMain.heroSk.skeletonDataAsset = null;
        tempMain.heroSk.material = null;
        Single<Global>.m_Instance.mGameMain.mHeroSk.skeletonDataAsset = null;

        //刷新动画
        assetModel = ResourcesLoader.loadResource<SkeletonDataAsset>("Spine/Hero/" + id + "/" + "Character" + id + "_SkeletonData");
        matModel = ResourcesLoader.loadResource<Material>("Spine/Hero/" + id + "/" + "Character" + id + "_Material");

        tempAssetModel0 = GameObject.Instantiate<SkeletonDataAsset>(assetModel);
        tempMatModel0 = GameObject.Instantiate<Material>(matModel);

        //Global.mGameMain赋值资源引用
        Single<Global>.m_Instance.mGameMain.mHeroSk.skeletonDataAsset = tempAssetModel0;
        Single<Global>.m_Instance.mGameMain.mHeroSk.gameObject.GetComponent<MeshRenderer>().material = tempMatModel0;
        Single<Global>.m_Instance.mGameMain.mHeroSk.Initialize(true);

        //NewMainCanvas赋值资源引用
        tempMain.heroSk.skeletonDataAsset = tempAssetModel0;
        tempMain.heroSk.material = tempMatModel0;
        tempMain.heroSk.Initialize(true);
        // Runs after both renderers point at the new copies, so the previous hero's assets are no
        // longer referenced from this method.
        ResourcesLoader.unLoadUnuseAsset();
    }

    /// <summary>
    /// 解锁英雄
    /// </summary>
    /// <param name="id"></param>
    public void UnLockHero(int id)
    {
        // Marks ownership only; it neither charges cherries nor saves.
        mHeroPropList[id].SetGetState(true);
    }


    /// <summary>
    /// 购买英雄
    /// </summary>
    /// <param name="id"></param>
    public bool PayHero(int id)
    {
        // Checks and charges the price but does not mark the hero owned, so a purchase also needs
        // UnLockHero. With 120 cherries, hero 5 (100) succeeds and leaves 20; hero 7 (150) returns
        // false and the balance is unchanged.
        if(mCherryNum >= mHeroPropList[id].GetPrice())
        {
            mCherryNum -= mHeroPropList[id].GetPrice();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获得持有的樱桃总量
    /// </summary>
    /// <returns></returns>
    public int GetCherryNum()
    {
        return mCherryNum;
    }
    
    /// <summary>
    /// 添加指定数量的樱桃
    /// </summary>
    /// <param name="num"></param>
    public void AddCherryNum(int num)
    {
        mCherryNum += num;
    }

    /// <summary>
    /// 花费樱桃
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public bool CostCherry(int num)
    {
        // A short balance returns false with nothing spent; an exact balance succeeds and leaves
        // 0.
        if (mCherryNum >= num)
        {
            mCherryNum -= num;
            return true;
        }
        return false;
    }
    /// <summary>
    /// 改变声音开关
    /// </summary>
    public void ChangeAudioState()
    {
        // The new state is applied to AudioManager and saved at once, so it persists even if
        // nothing else calls SaveData.
        m_IsOpenAudio = !m_IsOpenAudio;
        if (m_IsOpenAudio)
        {
            Single<AudioManager>.m_Instance.OpenAudio();
        }
        else
        {
            Single<AudioManager>.m_Instance.CloseAudio();
        }
        SaveData();
    }
    /// <summary>
    /// 获得当前最大关卡面板数量
    /// </summary>
    /// <returns></returns>
    public int GetMaxStageIndex()
    {
        return mCurStageIndex;
    }
    /// <summary>
    /// 完成关卡
    /// </summary>
    /// <param name="stageIndex"></param>
    public void CompleteStage(int stageIndex)
    {
        // Only finishing the highest open stage unlocks the next: with mCurStageIndex 3,
        // completing stage 2 changes nothing and completing stage 3 raises it to 4.
        if (stageIndex == mCurStageIndex)
        {
            mCurStageIndex += 1;
        }
    }
    /// <summary>
    /// 提交关卡完成度
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <param name="rate"></param>
    public void SubmitStageRate(int stageIndex,int rate)
    {
        // stageIndex is 1-based and must lie within 1..MaxStageCount or the list index throws.
        // Only an improvement is kept: a stored 60 stays for a submitted 40 and becomes 80 for a
        // submitted 80.
        if (mStageCompleteRate[stageIndex - 1] < rate)
        {
            mStageCompleteRate[stageIndex - 1] = rate;
        }
    }
    /// <summary>
    /// 获得关卡完成度
    /// </summary>
    /// <param name="stageIndex"></param>
    /// <returns></returns>
    public int GetStageRate(int stageIndex)
    {
        // 1-based, same range as SubmitStageRate.
        return mStageCompleteRate[stageIndex - 1];
    }

    /// <summary>
    /// 获得模式最佳成绩
    /// </summary>
    /// <returns></returns>
    public int GetModeScore(StageManager.ModeType mode)
    {
        return mScoreList[mode];
    }
    /// <summary>
    /// 更新模式最佳成绩
    /// </summary>
    /// <param name="score"></param>
    public void UpdateBestModeScore(StageManager.ModeType mode,int score)
    {
        // The in-memory best keeps the maximum, but the score passed in is forwarded to WFSDKMgr
        // and the leaderboard below whether or not it beat that best.
        if (mScoreList[mode] < score)
        {
            mScoreList[mode] = score;
        }
        switch(mode)
        {
            case StageManager.ModeType.EndlesMode:
                WFSDKMgr.Instance.AddPrefabValue(StageManager.ModeType.EndlesMode.ToString(),score);
                Single<SDKManager>.m_Instance.SubmitLeadBoardEndless(score);
                break;
            case StageManager.ModeType.HurdleMode:
                WFSDKMgr.Instance.AddPrefabValue(StageManager.ModeType.HurdleMode.ToString(),score);
                Single<SDKManager>.m_Instance.SubmitLeadBoardHurdles(score);
                break;
            case StageManager.ModeType.MarathonMode:
                WFSDKMgr.Instance.AddPrefabValue(StageManager.ModeType.MarathonMode.ToString(),score);
                Single<SDKManager>.m_Instance.SubmitLeadBoardMarathon(score);
                break;
        }
    }

    public bool CheckCouldBuyHero()
    {
        bool couldBuy = false;
        //拥有的樱桃不足以购买最便宜的英雄
        for (int i = 4; i <= mHeroPropList.Count; i++)
        {
            if (!mHeroPropList[i].CheckIsGet())
            {
                if (mCherryNum >= mHeroPropList[i].GetPrice())
                {   
                    couldBuy = true;
                }
                break;
            }
        }
        return couldBuy;
    }
}
