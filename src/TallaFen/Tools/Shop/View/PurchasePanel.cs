/*
 * Lets the player browse every shop item in the carousel, see its name, description and unlock
 * state, and use or unlock it. All item transforms are cached in Awake and spun slowly each frame
 * while the panel is visible. On show, the carousel is refilled with all items and scrolled to the
 * item given by SetCurrentItem, and the panel subscribes to the carousel's item changes to refresh
 * its texts and confirm button. On close, the carousel is hidden, which returns the items to the
 * model container, and the shaders and ad banner are restored.
 */
using System.Collections.Generic;
using TallaFen.Tools.IAP;
using UnityEngine;
using UnityEngine.UI;

namespace TallaFen.Tools.Shop.View
{
	public class PurchasePanel : ShopPanel
	{
		private const float SPEED_ROTATION = 30f;
		private IShopItem mCurrentItem;

		public ListControl m_ItemContainer;
		public Text m_TitileUI;
		public Text m_DescriptionUI;
		public Text m_ItemCountUI;
		public Text m_ConfirmBtnText;
		public Button m_BackBtn;
		public Button m_ConfirmBtn;

		private List<IShopItem> mItems = new List<IShopItem>();
		private List<Transform> mItemTrans = new List<Transform>();

		/// <summary>
		/// Refreshes the title, description, counter and confirm button from the current item's
		/// state without rebuilding the carousel.
		/// </summary>
		public void ReloadItems()
		{
			SetItemText();
			SetItemCountText();
			SetConfirmBtn();
		}

		public void SetCurrentItem(IShopItem pItem)
		{
			mCurrentItem = pItem;
		}

		private void Awake()
		{
			mItems.AddRange(Shop.Inst.m_ItemModels.GetItems());

			for (int i = 0; i < mItems.Count; i++)
			{
				var trans = mItems[i].Trans;
				mItemTrans.Add(trans);
			}
		}

		private void Update()
		{
			// Every cached item spins at 30 degrees per second, not only the centred one.
			if (Visible)
				RotateItems();
		}

		protected override void OnShow()
		{
			base.OnShow();

			InitUI();
			Shop.Inst.SetItemShaders();

			if (!Shop.Inst.IsNoAds)
				IxlatorIAPSDK.hideBanner();
		}

		protected override void OnClosed()
		{
			ClearUI();
			base.OnClosed();
		}

		protected override void OnCancled()
		{
			ClearUI();
			base.OnCancled();
		}

		private void ClearUI()
		{
			m_ItemContainer.Hide();
			m_TitileUI.text = string.Empty;
			m_DescriptionUI.text = string.Empty;
			m_ItemCountUI.text = string.Empty;

			Shop.Inst.ResetItemShaders();

			if (!Shop.Inst.IsNoAds)
				IxlatorIAPSDK.showBanner();
		}

		private void InitUI()
		{
			SetItemCountText();
			ClearBtnCallbacks();
			SetBtnCallbacks();
			SetItemContainer();
		}

		private void SetItemContainer()
		{
			m_ItemContainer.ClearItems();
			m_ItemContainer.AddItems(mItems);
			// Removing the handler before adding it keeps exactly one subscription, however many
			// times the panel is shown.
			m_ItemContainer.CurrentItemChanged -= Container_CurrentItemChanged;
			m_ItemContainer.CurrentItemChanged += Container_CurrentItemChanged;
			m_ItemContainer.Show();

			// A null mCurrentItem scrolls to the first item.
			m_ItemContainer.ScrollToItem(mCurrentItem);

		}

		private void SetItemCountText()
		{
			int totalItemCount = Shop.Inst.ItemCountWithoutRandom;
			int loadedItemCount = Shop.Inst.ActivedItemCount;
			// Shown as unlocked count over total count, the total excluding the random item.
			m_ItemCountUI.text = loadedItemCount + " / " + totalItemCount;
		}

		private void SetBtnCallbacks()
		{
			m_BackBtn.onClick.AddListener(CancelBtn_Clicked);
			m_ConfirmBtn.onClick.AddListener(ConfirmBtn_Clicked);
		}

		private void ClearBtnCallbacks()
		{
			m_BackBtn.onClick.RemoveAllListeners();
			m_ConfirmBtn.onClick.RemoveAllListeners();
		}

		/// <summary>
		/// An activated item gets the enabled sprite. Otherwise the sprite depends on the unlock
		/// type, and only money purchases also show the price text. For any unlock type not listed,
		/// the button keeps its existing sprite.
		/// </summary>
		private void SetConfirmBtn()
		{
			IShopItem item = m_ItemContainer.CurrentItem;
			if (item == null)
				return;

			var sprites = m_ConfirmBtn.GetComponent<ConfirmBtnSprites>();
			Sprite sprite = m_ConfirmBtn.image.sprite;

			m_ConfirmBtnText.text = string.Empty;

			if (item.IsActivated)
			{
				sprite = sprites.m_EnabledSprite;
			}
			else
			{
				switch (item.UnlockType)
				{
					case ItemUnlockType.Money:
						sprite = sprites.m_BuyWithMoneySprite;
						m_ConfirmBtnText.text = item.Price;
						break;
					case ItemUnlockType.VirtualMoney:
						sprite = sprites.m_BuyWithVirtualMoneySprite;
						break;
					case ItemUnlockType.Lottery:
					case ItemUnlockType.Other:
						sprite = sprites.m_NotEnabledSprite;
						break;
					case ItemUnlockType.Facebook:
						sprite = sprites.m_FacebookSprite;
						break;
					case ItemUnlockType.Twitter:
						sprite = sprites.m_TwitterSprite;
						break;
				}
			}
			m_ConfirmBtn.image.sprite = sprite;
		}

		private void RotateItems()
		{
			for (int i = 0; i < mItemTrans.Count; i++)
			{
				var trans = mItemTrans[i];

				var itemAngles = trans.rotation.eulerAngles;
				itemAngles.y += Time.deltaTime * SPEED_ROTATION;
				trans.rotation = Quaternion.Euler(itemAngles);
			}
		}

		private void SetItemText()
		{
			IShopItem item = m_ItemContainer.CurrentItem;
			if (item == null)
				return;
			string titile = string.Empty;
			var defaultDesc = string.Empty;

			titile = (item != null) ? item.DisplayName : defaultDesc;
			// The description is shown only for items that are not yet activated.
			var desc = (item != null && !item.IsActivated) ? item.Description : defaultDesc;

			m_TitileUI.text = titile;
			m_DescriptionUI.text = desc;
		}

		internal void Container_CurrentItemChanged(IShopItem pItem)
		{
			SetItemText();
			SetConfirmBtn();
		}

		internal void CancelBtn_Clicked()
		{
			Shop.Inst.PlayButtonSound();
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Purchase_Cancel, m_ItemContainer.CurrentItem);
			Cancel();
		}

		/// <summary>
		/// An activated item is restored to its base scale and reported as the selection, and the
		/// panel closes. A locked item starts a purchase (Money) or a social unlock (Facebook,
		/// Twitter). Any other unlock type only raises the button event.
		/// </summary>
		internal void ConfirmBtn_Clicked()
		{
			IShopItem item = m_ItemContainer.CurrentItem;
			if (item == null)
				return;
			Shop.Inst.PlayButtonSound();
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Purchase_Confirm, item);
			if (item.IsActivated)
			{
				m_ItemContainer.ResetItemScale(item);
				OnItemSelected(item);
				Hide();
			}
			else
			{
				switch (item.UnlockType)
				{
					case ItemUnlockType.Money:
						Shop.Inst.BuyItem(item);
						break;
					case ItemUnlockType.Lottery:
					case ItemUnlockType.Other:
						break;
					case ItemUnlockType.Facebook:
					case ItemUnlockType.Twitter:
						Shop.Inst.UnlockItem(item, item.UnlockType);
						break;
				}
			}
		}
	}
}
