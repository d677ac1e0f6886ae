/*
 * Base for shop panels. Show, Hide and Cancel call the virtual hooks, so subclasses can add setup
 * and cleanup around them. Both Hide and Cancel turn off the shop camera, deactivate the panel and
 * raise their own event (closed or cancled). Subclasses raise itemSelected through OnItemSelected.
 */
using UnityEngine;
using System;

namespace TallaFen.Tools.Shop.View
{
	public class ShopPanel : MonoBehaviour
	{

		public event Action closed;
		public event Action cancled;
		public event Action<IShopItem> itemSelected;

		protected virtual void OnClosed()
		{
			Shop.Inst.DisableCamera();
			gameObject.SetActive(false);
			if (closed != null)
			{
				closed();
			}
		}

		protected virtual void OnCancled()
		{

			Shop.Inst.DisableCamera();
			gameObject.SetActive(false);
			if (cancled != null)
			{
				cancled();
			}
		}

		protected virtual void OnShow()
		{
			Shop.Inst.EnableCamera();
			gameObject.SetActive(true);
		}

		protected virtual void OnItemSelected(IShopItem pItem)
		{
			if (itemSelected != null)
			{
				itemSelected(pItem);
			}
		}

		public bool Visible
		{
			get
			{
				// Uses activeInHierarchy, so the panel also counts as hidden when a parent object
				// is inactive.
				return gameObject.activeInHierarchy;
			}
		}

		public void Show()
		{
			OnShow();
		}

		public void Hide()
		{
			OnClosed();
		}

		public void Cancel()
		{
			OnCancled();
		}

	}
}
