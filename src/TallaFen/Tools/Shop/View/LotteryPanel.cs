/*
 * Shows the result of one lottery draw. Showing the panel asks the shop for a drawn item and
 * whether it is newly unlocked, runs an animation hook, and after m_AnimationDuration seconds
 * displays that single item in the carousel. The item spins with decaying speed until the panel
 * closes. Closing or cancelling stops the spin, restores the item's rotation, empties the carousel
 * and shows the ad banner again if ads are enabled. The buttons report the choice to the shop;
 * Share also takes a screenshot and passes it to the platform share call.
 */
using System.Collections;
using TallaFen.Tools.ADS;
using TallaFen.Tools.IAP;
using UnityEngine;
using UnityEngine.UI;

namespace TallaFen.Tools.Shop.View
{
	public class LotteryPanel : ShopPanel
	{
		private const string CaptureFile = "lottery.png";
		private const string LOCALIZATION_KEY_SHARE = "ShopShareContent";

		private const float MAX_SPEED = 1000f;
		private const float MIN_SPEED = 40f;
		private const float ACCLERATION = 5f;

		public Transform m_ItemPanel;
		public ListControl m_ItemContainer;
		public Text m_ItemName;
		public Text m_NewItemLabel;

		public float m_AnimationDuration = 2f;

		protected IShopItem mNewItem;
		protected bool mIsNewUnlocked;

		private Vector3 mAngles;

		protected override void OnShow()
		{
			base.OnShow();
			BeginLottery();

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

		protected virtual void BeginLottery()
		{
			// The draw happens immediately, while the item appears only after the delay;
			// ShowAnimation is a hook for subclasses to fill that gap.
			mNewItem = Shop.Inst.Lottery(out mIsNewUnlocked);
			Invoke("ShowItem", m_AnimationDuration);
			ShowAnimation();
		}

		protected virtual void ShowAnimation()
		{

		}

		protected virtual void ShowItem()
		{
			m_ItemContainer.ClearItems();
			m_ItemContainer.AddItem(mNewItem);
			m_ItemContainer.Init();
			// Show calls Init again, which repositions the single item and resets the scroll.
			m_ItemContainer.Show();

			m_ItemContainer.ScrollToItem(mNewItem);

			m_ItemPanel.gameObject.SetActive(true);
			m_ItemName.gameObject.SetActive(true);

			// The coroutine is started by name so that ResetRotation can stop it with the same
			// string.
			StartCoroutine("RotateItem");

			m_ItemName.text = mNewItem.DisplayName;
			m_NewItemLabel.gameObject.SetActive(mIsNewUnlocked);
		}

		protected virtual void ClearUI()
		{
			// Must run before ClearItems, because ResetRotation reads CurrentItem, which is null
			// once the list is empty.
			ResetRotation();

			m_ItemContainer.ClearItems();
			m_ItemPanel.gameObject.SetActive(false);
			m_ItemName.text = string.Empty;

			m_NewItemLabel.gameObject.SetActive(false);

			if (!Shop.Inst.IsNoAds)
				IxlatorIAPSDK.showBanner();
		}

		private void ResetRotation()
		{
			StopCoroutine("RotateItem");
			m_ItemContainer.CurrentItem.Trans.rotation = Quaternion.Euler(mAngles);
		}

		/// <summary>
		/// Records the starting angles for ResetRotation. The spin then starts at 1000 degrees per
		/// second and loses 5 each frame down to a floor of 40, reached after 192 frames.
		/// </summary>
		private IEnumerator RotateItem()
		{
			mAngles = m_ItemContainer.CurrentItem.Trans.rotation.eulerAngles;
			float speed = MAX_SPEED;
			while (true)
			{
				var itemTrans = m_ItemContainer.CurrentItem.Trans;
				var itemAngles = itemTrans.rotation.eulerAngles;
				itemAngles.y += Time.deltaTime * speed;
				itemTrans.rotation = Quaternion.Euler(itemAngles);

				speed -= ACCLERATION;
				speed = (speed < MIN_SPEED) ? MIN_SPEED : speed;

				yield return new WaitForEndOfFrame();
			}
		}

		public void ConfirmBtn_OnClick()
		{
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Lottery_Confirm, m_ItemContainer.CurrentItem);
			Shop.Inst.PlayButtonSound();
			// Reports mNewItem as the selection; Hide then closes the panel through OnClosed,
			// which clears the UI.
			OnItemSelected(mNewItem);
			Hide();
		}

		public void CancelBtn_OnClick()
		{
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Lottery_Cancel, m_ItemContainer.CurrentItem);
			Shop.Inst.PlayButtonSound();
			Cancel();
		}

		public void ShareBtn_OnClick()
		{
			var item = m_ItemContainer.CurrentItem;
			Shop.Inst.RaiseButtonEvent(ShopButtonType.Lottery_Share, item);
			Shop.Inst.PlayButtonSound();

			ShopScreenShotUtil.Shot();

			// The share text is the localized prefix followed by the item name. The image path
			// comes from ShopScreenShotUtil after the shot is taken.
			var text = Localization.GetText(LOCALIZATION_KEY_SHARE) + item.DisplayName;
			var imageFileName = @"ShopLotteryShare.png";
			imageFileName = ShopScreenShotUtil.GetPicturePath();
			IxlatorIAPSDK.shareApp(text, imageFileName, Shop.Inst.AppName, Shop.Inst.AppID);
		}
	}
}
