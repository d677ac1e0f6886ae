/*
 * Keeps the list of shop items and handles selection, unlocking, localized text, item shaders,
 * audio and store purchases through IxlatorIAPSDK. Init fills the item list from m_ItemModels and
 * applies saved activation states. It then wires the purchase and lottery panels, localizes the
 * items and requests prices. Store results come back as strings in getProductPriceCallBack and
 * purchaseCallBack, which update item prices, activation and the no-ads flag, save the config and
 * raise events. The static Inst points at the instance set in Awake, so the callbacks work on that
 * instance. Item shaders are stored when an item is added, so they can be restored after the item
 * is greyed out while locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TallaFen.Tools.Shop.View;
using TallaFen.Tools.IAP;
using System.Runtime.InteropServices;
namespace TallaFen.Tools.Shop
{
    public class Shop : MonoBehaviour
    {
        #region const variables
        /// <summary>
        /// Shader name looked up by SetItemShaders and applied to every item that is not activated
        /// yet.
        /// </summary>
        private const string SHADER_UNACTIVATED = "Custom/Grey";
        /// <summary>
        /// Suffixes added to an item's GameObject name to form its localization keys, so an object
        /// named "Sword" reads "Sword_Name" and "Sword_Desc".
        /// </summary>
        private const string ITEM_KEY_NAME = "_Name";
        private const string ITEM_KEY_DESC = "_Desc";
        private const float LIKE_WAIT_TIME = 2f;
        #endregion

        #region const variables
        /// <summary>
        /// Keys of the dictionary built by RaiseButtonEvent: the ShopButtonType that was pressed
        /// and the item it applied to.
        /// </summary>
        public const string KEY_PARAMS_BUTTON_CLICKED_BUTTON = "ButtonType";
        public const string KEY_PARAMS_BUTTON_CLICKED_ITEM = "Item";
        #endregion

        #region delegates
        /// <summary>
        /// Arguments, in the order purchaseCallBack passes them: product ID, whether the store
        /// reported state 1, currency text, receipt and signature.
        /// </summary>
        public delegate void PuchaseDelegate(string pItemID, bool pSucceded, string pCurrencyName, string pRecipt, string pSignature);
        #endregion

        #region events
        public event Action<IShopItem> itemSelected;
        public event Action closed;
        public event Action<bool> noAdsReturned;
        public event PuchaseDelegate purchaseReturned;
        public event Action<Dictionary<string, object>> buttonClicked;
        public event Action<IShopItem> itemActivated;
        #endregion

        #region properties
        public IShopItem SelectedItem { get; set; }
        /// <summary>
        /// Returns the first item in list order that is a DefaultTridShopItem, or null when there
        /// is none.
        /// </summary>
        public IShopItem DefaultItem
        {
            get
            {
                foreach (var item in this.mItems)
                {
                    if (item is DefaultTridShopItem)
                    {
                        return item;
                    }
                }

                return null;
            }
        }
        /// <summary>
        /// Returns SelectedItem, but when that item's UnlockType is RandomItem it returns a fresh
        /// pick from GetRandomItem instead, which throws when no item is activated.
        /// </summary>
        public IShopItem GetCurrentItem
        {
            get
            {
                var current = this.SelectedItem;
                var result = current;
                if (current != null)
                {
                    if (current.UnlockType == ItemUnlockType.RandomItem)
                    {
                        result = this.GetRandomItem();
                    }
                }

                return result;
            }
        }

        public static Shop Inst
        {
            get
            {
                return mInstance;
            }
        }

        /// <summary>
        /// Counts activated items, excluding RandomTridShopItem instances by their runtime type,
        /// which is not the same test ItemCountWithoutRandom uses.
        /// </summary>
        public int ActivedItemCount
        {
            get
            {
                var itemsCanActived = from item in this.mItems
                                      where item.IsActivated && !(item is RandomTridShopItem)
                                      select item;

                var count = itemsCanActived.Count();

                return count;
            }
        }
        public int ItemCount { get { return mItems.Count; } }
        /// <summary>
        /// Subtracts items whose UnlockType is RandomItem, whatever their runtime type; with 6
        /// items of which 1 is RandomItem it returns 5.
        /// </summary>
        public int ItemCountWithoutRandom
        {
            get
            {
                var count = this.ItemCount;

                foreach (var item in mItems)
                {
                    if (item.UnlockType == ItemUnlockType.RandomItem)
                    { count--; }
                }

                return count;
            }
        }
        public bool IsNoAds
        {
            get
            { return mIsNoAds; }
            set
            { mIsNoAds = value; }
        }
        /// <summary>
        /// Switching the language first sets it in Localization, then reloads the display name and
        /// description of each item already in the list. Items added later keep whatever text they
        /// had.
        /// </summary>
        public SystemLanguage Language
        {
            get
            { return mLanguage; }
            set
            {
                mLanguage = value;
                Localization.SetLanguage(mLanguage);

                foreach (var item in mItems)
                {
                    item.DisplayName = Localization.GetText(item.Trans.gameObject.name + ITEM_KEY_NAME);
                    item.Description = Localization.GetText(item.Trans.gameObject.name + ITEM_KEY_DESC);
                }
            }
        }
        public bool IsSoundOn { get; set; }
        /// <summary>
        /// Returns the Android no-ads ID on every platform; the private NoAdsID below returns the
        /// same field.
        /// </summary>
        public string NoadsID
        {
            get
            { return this.m_NoadsID_Android; }
        }
        public string Price { get; set; }
        #endregion

        #region properties
        public string NoadsPriceUnit { get; set; }
        public float NoadsPriceAmount { get; set; }
        #endregion

        #region singleton

        private static Shop mInstance;

        #endregion

        #region variables
        /// <summary>
        /// Registered items in the order they were added; GetItem, GetRandomItem and the item
        /// counts all search this list.
        /// </summary>
        private List<IShopItem> mItems = new List<IShopItem>();
        /// <summary>
        /// Original shaders keyed by material name, stored when items are added. Materials with the
        /// same name share one entry, and the first shader stored for a name is the one kept.
        /// </summary>
        private Dictionary<string, Shader> mOriginalShaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Panel most recently opened through ShowPurchaseUI or ShowLotteryUI; Hide acts on it, so
        /// Hide needs one of those calls to have run first.
        /// </summary>
        private ShopPanel mCurrentUI;
        private bool mIsSDKInited;
        /// <summary>
        /// Set by the first successful price callback; ShowPurchaseUI fetches prices again while it
        /// stays false.
        /// </summary>
        private bool mItemPricesFetched;
        /// <summary>
        /// Guard that lets only one purchase or restore run at a time; Purchase and Restore set it
        /// and purchaseCallBack clears it.
        /// </summary>
        public bool mPurchaseProcessing;
        private bool mIsNoAds;

        /// <summary>
        /// Item waiting for a Facebook or Twitter action from UnlockItem; OnApplicationFocus
        /// activates it when the app regains focus.
        /// </summary>
        private IShopItem mItemToUnlock;
        private AudioSource mAudioSource;

        public ShopItems m_ItemModels;
        public Camera m_Camera;
        public PurchasePanel m_PurchaseUI;
        public LotteryPanel m_LotteryUI;
        public string m_NoadsID_Android;
        public string m_NoadsID_IOS;
        public string m_AppName_Android;
        public string m_AppName_IOS;
        public string m_AppID_Android;
        public string m_AppID_IOS;
        public AudioClip m_ButtonAudioClip;

        private SystemLanguage mLanguage = SystemLanguage.English;
        #endregion

        #region private properties
        private Camera GetCamera() { return this.m_Camera; }
        /// <summary>
        /// Items whose UnlockType is exactly Lottery, or null when there are none, so callers must
        /// handle a null array.
        /// </summary>
        private IShopItem[] LotteryItems
        {
            get
            {
                var lotteryItems = from item in this.mItems
                                   where item.UnlockType == ItemUnlockType.Lottery
                                   select item;

                if (lotteryItems.Count() > 0)
                {
                    return lotteryItems.ToArray();
                }

                return null;
            }
        }
        private string NoAdsID
        {
            get { return this.m_NoadsID_Android; }
        }
        public string AppName
        {
            get { return m_AppName_Android; }
        }
        public string AppID
        {
            get { return m_AppID_Android; }
        }

        #endregion

        #region public methods
        /// <summary>
        /// Items must be added before LoadItemStatus applies saved states to them and before the
        /// Language assignment localizes them. The panel events are subscribed here, so calling
        /// Init twice would subscribe each handler twice.
        /// </summary>
        public void Init()
        {
            if (this.m_ItemModels != null)
            {
                AddItems(this.m_ItemModels.GetItems());
            }

            LoadItemStatus();

            m_PurchaseUI.closed += UI_Closed;
            m_PurchaseUI.cancled += UI_Closed;
            m_PurchaseUI.itemSelected += UI_ItemSelected;

            m_LotteryUI.closed += UI_Closed;
            m_LotteryUI.cancled += UI_Closed;
            m_LotteryUI.itemSelected += UI_ItemSelected;

            Language = Application.systemLanguage;

            this.FetchItemPrices();
        }
        public void ShowPurchaseUI()
        {
            var current = this.SelectedItem;
            // Falls back to DefaultItem when nothing is selected, which can still pass null to the
            // panel.
            if (current == null) { current = this.DefaultItem; }
            
            ShowPurchaseUI(current);
        }
        public void ShowPurchaseUI(IShopItem pCurrentItem)
        {
            m_PurchaseUI.SetCurrentItem(pCurrentItem);

            mCurrentUI = m_PurchaseUI;

            m_PurchaseUI.Show();

            // Covers the case where the earlier price request has not yet returned a successful
            // result.
            if (!mItemPricesFetched)
            {
                FetchItemPrices();
            }

        }
        public void ShowLotteryUI()
        {
            mCurrentUI = m_LotteryUI;

            m_LotteryUI.Show();
        }
        public void Hide()
        {
            // Turns off the shop camera, then hides whichever panel was shown last.
            this.DisableCamera();
            mCurrentUI.Hide();
        }
        /// <summary>
        /// Matches on Name and returns the first item in list order, or null when no item matches.
        /// </summary>
        public IShopItem GetItem(string pItemName)
        {
            IShopItem item = null;
            var itemToGet = from i in this.mItems
                            where i.Name == pItemName
                            select i;

            if (itemToGet != null)
            {
                if (itemToGet.Count() > 0)
                {
                    item = itemToGet.First();
                }
            }

            return item;
        }
        /// <summary>
        /// Matches on the store ID that the IAP callbacks send back, returning the first match or
        /// null.
        /// </summary>
        public IShopItem GetItemByID(string pItemID)
        {
            IShopItem item = null;
            var itemToGet = from i in mItems
                            where i.ID == pItemID
                            select i;

            if (itemToGet != null)
            {
                if (itemToGet.Count() >= 1)
                {
                    item = itemToGet.First();
                }
            }

            return item;
        }
        /// <summary>
        /// Picks uniformly among activated items that are not RandomTridShopItem. Random.Range with
        /// ints excludes the upper bound, so with 3 candidates the index is 0, 1 or 2. It throws
        /// rather than returning null when nothing is activated.
        /// </summary>
        public IShopItem GetRandomItem()
        {
            var activatedItems = from activatedItem in this.mItems
                                 where activatedItem.IsActivated && !(activatedItem is RandomTridShopItem)
                                 select activatedItem;

            if (activatedItems.Count() == 0)
            {
                throw new Exception("No item is activated!");
            }

            var index = 0;

            index = UnityEngine.Random.Range(0, activatedItems.Count());
            
            return activatedItems.ElementAt(index);
        }
        /// <summary>
        /// Like GetRandomItem, but among locked items of one exact unlock type, and it returns null
        /// instead of throwing when there are none.
        /// </summary>
        public IShopItem GetRandomInactivatedItem(ItemUnlockType pUnlockType)
        {
            var inactivatedItems = from inactivatedItem in this.mItems
                                   where !inactivatedItem.IsActivated && !(inactivatedItem is RandomTridShopItem)
                                   && (inactivatedItem.UnlockType == pUnlockType)
                                   select inactivatedItem;

            if (inactivatedItems.Count() == 0)
            {
                return null;
            }

            int index = 0;
            index = UnityEngine.Random.Range(0, inactivatedItems.Count());
            return inactivatedItems.ElementAt(index);
        }
        /// <summary>
        /// Keeps items whose unlock flags are all contained in pType, so passing Money | Lottery
        /// returns both Money and Lottery items. Returns null, never an empty array, when the list
        /// or the result is empty.
        /// </summary>
        public IShopItem[] GetItem(ItemUnlockType pType)
        {
            if (mItems.Count == 0)
            { return null; }

            List<IShopItem> _items = new List<IShopItem>();
            foreach (IShopItem _item in mItems)
            {
                ItemUnlockType _type = _item.UnlockType;
                if ((_type & pType) == _type)
                {
                    _items.Add(_item);
                }
            }

            return _items.Count <= 0 ? null : _items.ToArray();

        }
        /// <summary>
        /// Same flag test as the overload above, after first skipping items whose activation state
        /// differs from pIsActivated.
        /// </summary>
        public IShopItem[] GetItem(ItemUnlockType pType, bool pIsActivated)
        {
            if (mItems.Count == 0)
            { return null; }

            List<IShopItem> _items = new List<IShopItem>();
            foreach (IShopItem _item in mItems)
            {
                if (_item.IsActivated != pIsActivated)
                    continue;

                ItemUnlockType _type = _item.UnlockType;
                if ((_type & pType) == _type)
                {
                    _items.Add(_item);
                }
            }

            return _items.Count <= 0 ? null : _items.ToArray();

        }
        /// <summary>
        /// Does nothing once no-ads is owned; otherwise starts a purchase of the no-ads ID with
        /// item type 0, while BuyItem uses 1.
        /// </summary>
        public void NoAds()
        {
            if (!mIsNoAds)
            { this.Purchase(this.NoadsID, 0); }
        }
        public void Restore()
        {
            // Uses the same busy flag as Purchase, so a restore blocks new purchases until
            // purchaseCallBack clears the flag.
            if (!mPurchaseProcessing)
            {
                this.mPurchaseProcessing = true;
                IxlatorIAPSDK.restorePurchase();
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Draws one Lottery item at random, activates it and saves. pIsNewUnlocked is true only
        /// when the drawn item was locked before, so drawing an owned item reports false.
        /// </summary>
        internal IShopItem Lottery(out bool pIsNewUnlocked)
        {
            var items = LotteryItems;
            var count = items.Length;

            var index = UnityEngine.Random.Range(0, count);
            var geted = items[index];
            pIsNewUnlocked = false;
            if (geted != null)
            {
                pIsNewUnlocked = !geted.IsActivated;
                geted.IsActivated = true;
            }

            SaveConfig();

            return geted;
        }
        /// <summary>
        /// Items without a store price are ignored, so nothing can be bought before
        /// getProductPriceCallBack has filled in the price.
        /// </summary>
        internal void BuyItem(IShopItem pItem)
        {
            if (string.IsNullOrEmpty(pItem.Price))
            {
                return;
            }

            Purchase(pItem.ID, 1);
        }
        /// <summary>
        /// Remembers the item, then opens the social action through the SDK. The item is activated
        /// later in OnApplicationFocus, not here. Other unlock types are ignored.
        /// </summary>
        internal void UnlockItem(IShopItem pItem, ItemUnlockType pUnlockType)
        {
            if (pUnlockType == ItemUnlockType.Facebook)
            {
                mItemToUnlock = pItem;
                IxlatorIAPSDK.dianZan();
            }
            else if (pUnlockType == ItemUnlockType.Twitter)
            {
                mItemToUnlock = pItem;
                IxlatorIAPSDK.twitterFollow();
            }
        }
        internal void SaveConfig()
        {
            ShopConfigHelper.SaveConfig(this.mItems);
        }
        /// <summary>
        /// Deactivating and then reactivating the camera object makes Unity run its disable and
        /// enable callbacks again, even when it was already active.
        /// </summary>
        internal void EnableCamera()
        {
            var camera = GetCamera();
            if (camera != null)
            {
                camera.gameObject.SetActive(false);
                camera.gameObject.SetActive(true);
            }
        }
        internal void DisableCamera()
        {
            var camera = GetCamera();
            if (camera != null)
            {
                camera.gameObject.SetActive(false);
            }
        }
        internal void PlayAudio(AudioClip pAudio)
        {
            // Stops the current clip before switching, so a button sound cuts off whatever was
            // playing; with sound off or a null clip nothing changes.
            if (IsSoundOn && pAudio != null)
            {
                mAudioSource.Stop();
                mAudioSource.clip = pAudio;
                mAudioSource.Play();
            }
        }
        internal void PlayButtonSound()
        {
            PlayAudio(m_ButtonAudioClip);
        }
        internal void StopAudio()
        {
            mAudioSource.Stop();
        }
        /// <summary>
        /// Builds one ANSI string per Money item ID, with the no-ads ID in the extra last slot.
        /// With 2 Money items the array has 3 entries: the items at 0 and 1 and no-ads at 2. Each
        /// pointer from StringToCoTaskMemAnsi is released with FreeCoTaskMem.
        /// </summary>
        internal void FetchItemPrices()
        {
            var items = from item in mItems
                        where item.UnlockType == ItemUnlockType.Money
                        select item;

            int count = ((items != null) ? items.Count() : 0);
            int arrayLen = count + 1;

            IntPtr[] ids = new IntPtr[arrayLen];
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    ids[i] = Marshal.StringToCoTaskMemAnsi(items.ElementAt(i).ID);
                }
            }

            ids[arrayLen - 1] = Marshal.StringToCoTaskMemAnsi(NoAdsID);
            foreach (IntPtr id in ids)
                Marshal.FreeCoTaskMem(id);
        }
        /// <summary>
        /// Packs the button and item under the public key constants so buttonClicked listeners can
        /// read them by name.
        /// </summary>
        internal void RaiseButtonEvent(ShopButtonType pButton, IShopItem pItem)
        {
            var _params = new Dictionary<string, object>();

            _params.Add(KEY_PARAMS_BUTTON_CLICKED_BUTTON, pButton);
            _params.Add(KEY_PARAMS_BUTTON_CLICKED_ITEM, pItem);

            this.OnButtonClicked(_params);
        }

        #endregion

        #region unity callback methods

        
        void Awake()
        {
            // The singleton is whichever Shop ran Awake last; the IAP callbacks below reach state
            // through Inst.
            mInstance = this;
            IsSoundOn = true;
            NoadsPriceAmount = 0;
            NoadsPriceUnit = string.Empty;
            // Expects an AudioSource on the same GameObject, which PlayAudio and StopAudio use
            // without a null check.
            mAudioSource = GetComponent<AudioSource>();
        }
        void OnApplicationFocus(bool pFocused)
        {
            // Runs when the player comes back from the Facebook or Twitter action started in
            // UnlockItem. The pending item is activated and saved, then cleared so a later focus
            // change does not repeat the unlock.
            if (pFocused && this.mItemToUnlock != null)
            {
                this.mItemToUnlock.IsActivated = true;
                this.SaveConfig();

                this.mItemToUnlock = null;
            }
        }
        #endregion

        #region protected methods
        protected virtual void OnItemSelected(IShopItem pItem)
        {
            // The selection is saved as soon as it changes, before listeners are told.
            this.SelectedItem = pItem;
            ShopConfigHelper.SaveConfig(this.mItems);

            if (this.itemSelected != null)
            {
                this.itemSelected(pItem);
            }
        }
        protected virtual void OnClosed()
        {
            if (this.closed != null)
            {
                this.closed();
            }
        }
        protected virtual void OnNoAdsFinished(bool pSucceced)
        {
            if (this.noAdsReturned != null)
            {
                this.noAdsReturned(pSucceced);
            }
        }
        protected virtual void OnPurchaseReturned(string pItemID, bool pResult, string pCurrencyName, string pRecipt, string pSignature)
        {
            if (this.purchaseReturned != null)
            {
                this.purchaseReturned(pItemID, pResult, pCurrencyName, pRecipt, pSignature);
            }
        }
        protected virtual void OnButtonClicked(Dictionary<string, object> pParams)
        {
            if (this.buttonClicked != null)
            {
                this.buttonClicked(pParams);
            }
        }
        protected virtual void OnItemActivated(IShopItem pItem)
        {
            if (this.itemActivated != null)
            {
                this.itemActivated(pItem);
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Null items are skipped. Each added item gets the activation handler and has its shaders
        /// stored, so ReloadShader can later undo the grey shader.
        /// </summary>
        private void AddItem(IShopItem pItem)
        {
            if (pItem == null)
            {
                return;
            }

            mItems.Add(pItem);

            pItem.ItemActivated += Item_ItemActivated;
            StoreOriginalShader(pItem);
        }
        private void AddItems(IEnumerable<IShopItem> pItems)
        {
            foreach (var item in pItems)
            {
                AddItem(item);
            }
        }
        /// <summary>
        /// The handler is removed even when the item was not in the list; removing a handler that
        /// was never added does nothing.
        /// </summary>
        private void RemoveItem(IShopItem pItem)
        {
            if (pItem == null)
            {
                return;
            }

            if (mItems.Contains(pItem))
            {
                mItems.Remove(pItem);
            }

            pItem.ItemActivated -= Item_ItemActivated;
        }
        private void RemoveItems(IEnumerable<IShopItem> pItems)
        {
            foreach (var item in pItems)
            {
                RemoveItem(item);
            }
        }
        private void ClearItems()
        {
            if (mItems.Count == 0)
            { return; }

            // Removes from a copy, because removing from mItems while iterating it would make List
            // enumeration throw.
            var allItems = mItems.ToArray();
            RemoveItems(allItems);
        }
        /// <summary>
        /// Items missing from the saved config are set to not activated, so any item new to the
        /// list starts locked.
        /// </summary>
        private void LoadItemStatus()
        {
            var config = ShopConfigHelper.LoadConfig();
            var activited = false;
            foreach (var item in mItems)
            {
                activited = false;
                if (config.ContainsKey(item.Name))
                {
                    config.TryGetValue(item.Name, out activited);
                }
                item.IsActivated = activited;
            }
        }
        private void InitSDK()
        {
            if (!mIsSDKInited)
            {
                // Registers callbacks by GameObject name and method name. These strings must match
                // the names of getProductPriceCallBack and purchaseCallBack below.
                IxlatorIAPSDK.subscribeUnityCallBackFunctions(1,
                                                        this.gameObject.name,
                                                        "getProductPriceCallBack");

                IxlatorIAPSDK.subscribeUnityCallBackFunctions(2,
                                                        this.gameObject.name,
                                                        "purchaseCallBack");
                int arrayLen = 1;
                var items = GetItem(ItemUnlockType.Money);
                if (items != null)
                { arrayLen += items.Length; }
                // Only the Android no-ads ID is declared non-consumable.
                string[] _nonconsumableItems = new string[1];
                _nonconsumableItems[0] = m_NoadsID_Android;

                IxlatorIAPSDK.declareNoneConsumableProducts(_nonconsumableItems);
                mIsSDKInited = true;
            }
        }

        /// <summary>
        /// Returns false without contacting the store while another purchase or restore is pending;
        /// otherwise it sets the busy flag and returns the SDK's result.
        /// </summary>
        public bool Purchase(string pItemID, int pItemType)
        {

            if (!mPurchaseProcessing)
            {
                this.mPurchaseProcessing = true;
                return IxlatorIAPSDK.purchase(pItemID, pItemType);
                
            }

            return false;
        }
        #endregion

        #region UI Event Handlers
        internal void UI_Closed() { OnClosed(); }
        internal void UI_Canceled() { OnClosed(); }
        internal void UI_ItemSelected(IShopItem pItem) { OnItemSelected(pItem); }
        #endregion

        #region IShopItem Event Handlers
        /// <summary>
        /// An item that becomes activated gets its stored shaders back. The purchase panel is
        /// rebuilt only while it is visible, and then itemActivated is raised.
        /// </summary>
        internal void Item_ItemActivated(IShopItem pItem)
        {
            ReloadShader(pItem);//reload original shader of pItem
            if (this.m_PurchaseUI.Visible)
            {
                this.m_PurchaseUI.ReloadItems();
            }
            OnItemActivated(pItem);
        }
        #endregion

        #region IAP SDK
        /// <summary>
        /// Expects "productID:currencyName:priceText:result" with exactly four colon-separated
        /// fields, so a price text containing ':' makes the message be ignored. Only a result of 1
        /// updates anything.
        /// </summary>
        private void getProductPriceCallBack(string retstr)
        {
            if (string.IsNullOrEmpty(retstr))
            {
                Debug.LogError("Invalid parameters on [getProductPriceCallBack]");
                return;
            }

            string[] _params = retstr.Split(':');

            if (_params == null)
                return;

            if (_params.Length != 4)
                return;

            int i = 0;
            string productID = _params[i];
            string _CurrencyName = _params[i + 1];
            string currencyCode = _params[i + 2];
            string result = _params[i + 3];

            int _sucess = -1;
            try
            {
                _sucess = Convert.ToInt32(result);
            }
            catch
            {
                Debug.LogError("Invalid parameters on [getProductPriceCallBack]");
                return;
            }

            // The non-short-circuit | is enough here because every operand is safe to evaluate.
            // The currency name may be empty, but the ID and price text may not.
            if (string.IsNullOrEmpty(productID) | _CurrencyName == null | string.IsNullOrEmpty(currencyCode))
            {
                Debug.LogError("Invalid parameters on [getProductPriceCallBack]");
                return;
            }

            if (_sucess != 1)
            { return; }

            // For no-ads the raw price text goes to Price. For "$0.99" the unit becomes "$" and
            // the amount 0.99.
            if (productID == Shop.Inst.NoAdsID)
            {
                Shop.Inst.Price = currencyCode;
                Shop.Inst.NoadsPriceUnit = _CurrencyName;

                Shop.Inst.NoadsPriceUnit = GetCurrencyNameFromString(currencyCode);
                Shop.Inst.NoadsPriceAmount = GetSingleFromString(currencyCode);
            }
            else
            {
                var item = Shop.Inst.GetItemByID(productID);
                if (item == null)
                {
                    Debug.LogError("Invalid item id on [getProductPriceCallBack]:" + productID);
                    return;
                }
                item.Price = currencyCode;
                item.PriceUnit = _CurrencyName;

                // Item prices get a space before the first digit, so "$0.99" is shown as "$ 0.99",
                // while the unit and amount are read from the raw text.
                item.Price = FormatePriceString(currencyCode);
                item.PriceUnit = GetCurrencyNameFromString(currencyCode);
                item.PriceAmount = GetSingleFromString(currencyCode);
            }

            // Set after any one successful price, not after all requested prices have arrived.
            Shop.Inst.mItemPricesFetched = true;
        }
        private void purchaseCallBack(string retstr)
        {
            Debug.Log ("------------" + retstr);
            // The busy flag is cleared before any validation, so even a malformed reply lets a new
            // purchase start.
            Shop.Inst.mPurchaseProcessing = false;
            var _id_currency_state_cadeType_rdata_sign = System.StringSplitOptions.RemoveEmptyEntries;
            // Fields are separated by ":::::" and read in this order: item ID, state, currency,
            // receipt, signature. Because empty entries are removed, an empty field leaves four
            // parts and the reply is dropped.
            string[] _params = retstr.Split(new string[] { ":::::" }, _id_currency_state_cadeType_rdata_sign);
            if (_params == null)
                return;
            if (_params.Length != 5)
                return;

            int i = 0;
            int j = i + 1; int k = i + 2; int m = i + 3; int n = i + 4;
            string _item_id = _params[i];
            string _state = _params[j];
            string _currency = _params[k];
            string _recipt = _params[m];
            string _signature = _params[n];

            int _state_int = 0;
            try
            {
                _state_int = int.Parse(_state);
            }
            catch
            {
                Debug.LogError("Invalid params on [purchaseCallBack]:" + retstr);
                return;
            }

            if (string.IsNullOrEmpty(_item_id))
            {
                return;
            }
            var succeeded = _state_int == 1;
            // Listeners are told first, then local state changes. A state of 1 counts as success;
            // any other integer is a failure.
            Inst.OnPurchaseReturned(_item_id, succeeded, _currency, _recipt, _signature);

            if (_item_id == Shop.Inst.NoAdsID)
            {
                // A failed no-ads purchase sets IsNoAds to false, and the flag is saved either
                // way.
                Shop.Inst.IsNoAds = succeeded;
                Shop.Inst.SaveConfig();

                Shop.Inst.OnNoAdsFinished(succeeded);
            }
            else if (succeeded)
            {
                // Only successful purchases activate an item; unknown IDs still save the config.
                var item = Shop.Inst.GetItemByID(_item_id);
                if (item != null)
                {
                    item.IsActivated = true;
                }
                Shop.Inst.SaveConfig();
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Sets the shader on the root renderer's materials and then on every renderer below it,
        /// inactive ones included; GetComponentsInChildren also returns the root's own renderer.
        /// </summary>
        private void SetItemShader(IShopItem pItem, Shader pShader)
        {
            var shader = pShader;
            var ren = pItem.Trans.GetComponent<Renderer>();
            if (ren != null)
            {
                var mats = ren.materials;
                foreach (var mat in mats)
                {
                    mat.shader = shader;
                }
            }
            {
                var rens = pItem.Trans.GetComponentsInChildren<Renderer>(true);
                if (rens != null && rens.Length > 0)
                {
                    foreach (var r in rens)
                    {
                        foreach (var mat in r.materials)
                        {
                            mat.shader = shader;
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Looks each material up by name in mOriginalShaders. On a miss TryGetValue leaves the
        /// shader null, so that material keeps its current shader.
        /// </summary>
        private void ReloadShader(IShopItem pItem)
        {
            Shader shader;
            var ren = pItem.Trans.GetComponent<Renderer>();
            if (ren != null)
            {
                var mats = ren.materials;
                foreach (var mat in mats)
                {
                    mOriginalShaders.TryGetValue(mat.name, out shader);
                    if (shader != null)
                    {
                        mat.shader = shader;
                    }
                }
            }
            {
                var rens = pItem.Trans.GetComponentsInChildren<Renderer>(true);
                if (rens != null && rens.Length > 0)
                {
                    foreach (var r in rens)
                    {
                        foreach (var mat in r.materials)
                        {
                            mOriginalShaders.TryGetValue(mat.name, out shader);
                            if (shader != null)
                            {
                                mat.shader = shader;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds a material's shader only the first time its name is seen, so the shader stored for
        /// a name is the one from the earliest item that used it.
        /// </summary>
        private void StoreOriginalShader(IShopItem pItem)
        {
            var ren = pItem.Trans.GetComponent<Renderer>();
            if (ren != null)
            {
                var mats = ren.materials;
                foreach (var mat in mats)
                {
                    if (!mOriginalShaders.ContainsKey(mat.name))
                    {
                        mOriginalShaders.Add(mat.name, mat.shader);
                    }
                }
            }

            {
                var rens = pItem.Trans.GetComponentsInChildren<Renderer>(true);
                if (rens != null && rens.Length > 0)
                {
                    foreach (var r in rens)
                    {
                        foreach (var mat in r.materials)
                        {
                            if (!mOriginalShaders.ContainsKey(mat.name))
                            {
                                mOriginalShaders.Add(mat.name, mat.shader);
                            }
                        }
                    }
                }
            }
        }
        internal void ResetItemShaders()
        {
            foreach (var item in mItems)
            {
                ReloadShader(item);
            }
        }
        /// <summary>
        /// Greys out every locked item; ResetItemShaders restores the stored shaders of all items.
        /// </summary>
        internal void SetItemShaders()
        {
            var shader = Shader.Find(SHADER_UNACTIVATED);
            foreach (var item in mItems)
            {
                if (!item.IsActivated)
                {
                    SetItemShader(item, shader);
                }
            }
        }
        /// <summary>
        /// Takes the text from the first digit to the last digit and converts it. For "€4.99 EUR"
        /// that is "4.99", giving 4.99. No digits or a failed conversion return errorValue.
        /// </summary>
        private static float GetSingleFromString(string pContent, float errorValue = 0)
        {
            if (string.IsNullOrEmpty(pContent))
            { return errorValue; }

            char ch;
            int indexStart = -1;
            int indexEnd = -1;
            for (int i = 0; i < pContent.Length; i++)
            {
                ch = pContent[i];
                if (char.IsNumber(ch))
                {
                    if (indexStart == -1)
                    { indexStart = i; }

                    indexEnd = i;
                }
            }

            String result;
            float value;
            if (indexStart != -1 && indexEnd != -1)
            {
                result = pContent.Substring(indexStart, indexEnd - indexStart + 1);
                try { value = Convert.ToSingle(result); }
                catch { value = errorValue; }
            }
            else
            {   return errorValue; }

            return value;
        }
        /// <summary>
        /// Returns the text before the first digit, so "€4.99" gives "€". If the text starts with a
        /// digit or has no digits, indexEnd stays -1 and errorValue "$" is returned.
        /// </summary>
        private static string GetCurrencyNameFromString(string pContent, string errorValue = "$")
        {
            if (string.IsNullOrEmpty(pContent))
            { return errorValue; }

            char ch;
            int indexStart = 0;
            int indexEnd = -1;
            for (int i = 0; i < pContent.Length; i++)
            {
                ch = pContent[i];
                if (char.IsNumber(ch))
                {
                    indexEnd = i - 1;
                    break;
                }
            }

            if (indexEnd != -1)
            {
                String result = pContent.Substring(indexStart, indexEnd - indexStart + 1);
                return result;
            }

            return errorValue;
        }
        /// <summary>
        /// Inserts a space before the first digit, so "€4.99" becomes "€ 4.99". Text that starts
        /// with a digit or has no digits is returned unchanged.
        /// </summary>
        private static string FormatePriceString(string pContent, string errorValue = "")
        {
            if (string.IsNullOrEmpty(pContent))
            { return errorValue; }

            char ch;
            int indexNumStart = -1;
            for (int i = 0; i < pContent.Length; i++)
            {
                ch = pContent[i];
                if (char.IsNumber(ch))
                {
                    indexNumStart = i;
                    break;
                }
            }
            if (indexNumStart <= 0) { return pContent; }

            String result;
            result = pContent.Insert(indexNumStart, " ");

            return result;
        }
        #endregion
    }
}
