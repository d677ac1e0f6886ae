/*
 * Runs a horizontal, swipeable carousel of shop items. The items sit in a row under this object,
 * and the row shifts sideways by moving this object. Update reads the mouse: a press drags the
 * row, and a release starts a decelerating glide (ContinueDrag) that ends by snapping the nearest
 * item to the centre (RejustItemToCenter). Every movement goes through Drag. Drag keeps the row
 * inside the scroll bounds, updates the index of the centred item and enlarges the items near the
 * screen centre. Items must be added before Init or Show, because positions and scroll bounds are
 * computed there from the current item count.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace TallaFen.Tools.Shop.View
{
	public class ListControl : MonoBehaviour
	{
		private const float ACCELERATION_SCROLL = 0.2f;
		private const float SPEED_CONTINUE_SCROLL_MIN = 1f;
		private const float SPEED_REJUST = 16f;

		/// <summary>
		/// Set in Start as 1 / Screen.width; it converts pixel deltas into fractions of the screen
		/// width.
		/// </summary>
		private float SCREEN_WIDTH_INVERSE;
		private float ITEM_WIDTH_INVERSE;

		public event Action<IShopItem> CurrentItemChanged;

		private float mScreenWidthInWorld;
		private int mLeftScrolledCount = 0;

		private Vector3 mMouseDownPosition;
		private Vector3 mMouseUpPosition;
		private Vector3 mMousePos;

		private float mPointerDownTime;
		private float mPointerUpTime;

		/// <summary>
		/// Sum of every offset passed to Drag since the last reset, so RejustItemToCenter can tell
		/// how far the row sits from an item boundary.
		/// </summary>
		private float mTotalLeftOffset = 0f;
		private float mDragSpeed;

		/// <summary>
		/// Captured in Awake and used as the origin for the scroll-count and bound checks.
		/// ResetControl later moves the transform to (0, 1, 0) but does not update this value.
		/// </summary>
		private Vector3 mBasePos;

		private IEnumerator mContinueDragCoroutine;
		private IEnumerator mRejustCoroutine;
		private IEnumerator mDoDragCoroutine;

		private IShopItem mItemOnShow;
		private bool mScrolling;

		private float mItemWidthInWorld = 1f;

		private float mMinScrollDistance;
		private float mMaxScrollDistance;

		public Camera m_Camera;
		public float m_ItemZBeforeCamera = 10f;
		public float m_ScaleIncrement = 0.6f;
		public float m_ItemWidth = 0.5f;
		public bool m_EnableDrag = true;
		public AudioClip m_Audio;

		public bool EnableDrag {
			get {
				return m_EnableDrag;
			}
			set {
				m_EnableDrag = value;
			}
		}

		/// <summary>
		/// The setter plays the scroll sound and raises CurrentItemChanged only when the index
		/// actually changes. ResetControl writes the field directly, so a reset raises no event.
		/// </summary>
		private int LeftScrolledCount {
			get {
				return mLeftScrolledCount;
			}
			set {
				if (mLeftScrolledCount != value) {
					mLeftScrolledCount = value;
					PlayAudio();
					OnCurrentItemChanged(CurrentItem);
				}
			}
		}

		/// <summary>
		/// Setting a different item plays that item's own audio, but only if the item is activated.
		/// </summary>
		private IShopItem ItemOnShow {
			get {
				return mItemOnShow;
			}
			set {
				if (mItemOnShow != value) {
					mItemOnShow = value;
					if (mItemOnShow != null && mItemOnShow.IsActivated) {
						mItemOnShow.PlayAudio();
					}
				}
			}
		}

		/// <summary>
		/// Returns null for an empty list or an out-of-range index, so callers must handle null.
		/// </summary>
		public IShopItem CurrentItem {
			get {
				if (mItems.Count == 0)
					return null;
				if (mLeftScrolledCount < 0 || mLeftScrolledCount >= mItems.Count) {
					return null;
				} else {
					return mItems[mLeftScrolledCount];
				}
			}
		}

		/// <summary>
		/// Static, so all ListControl instances share it. It records each item's local scale the
		/// first time the item is added, and later additions do not overwrite it. CaculateScale,
		/// ResetItemScale and ClearItems multiply from or restore this base value.
		/// </summary>
		private static Hashtable mItemBaseScala = new Hashtable();
		private List<IShopItem> mItems = new List<IShopItem>();

		public void AddItem(IShopItem pItem)
		{
			mItems.Add(pItem);
			if (!mItemBaseScala.ContainsKey(pItem))
				mItemBaseScala.Add(pItem, pItem.Trans.localScale);
		}

		public void AddItems(IEnumerable<IShopItem> pItems)
		{
			foreach (var item in pItems)
				AddItem(item);
		}

		public void RemoveItem(IShopItem pItem)
		{
			if (mItems.Contains(pItem))
			{
				mItems.Remove(pItem);
			}
		}

		public void RemoveItems(IEnumerable<IShopItem> pItems)
		{
			foreach (var item in pItems)
				RemoveItem(item);
		}

		/// <summary>
		/// Returns every item to the shop's model container, hidden and at its recorded base scale,
		/// before emptying the list. Hide relies on this.
		/// </summary>
		public void ClearItems()
		{
			Transform modelTrans = Shop.Inst.m_ItemModels.transform;
			foreach (var item in mItems)
			{
				item.Trans.gameObject.SetActive(false);
				item.Trans.SetParent(modelTrans);
                if (mItemBaseScala.ContainsKey(item))
                    item.Trans.localScale = (Vector3)mItemBaseScala[item];
			}

			mItems.Clear();
		}

		public void Show()
		{
			// Show calls Init before activating, so the layout is rebuilt on every show.
			Init();
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			ClearItems();
			ResetControl();
			gameObject.SetActive(false);
		}

		public void Init()
		{
			// ResetControl must run first: it computes mItemWidthInWorld and resets the transform,
			// and PositionItems and the bounds below both depend on these. For example, with 3
			// items of width 2, the bounds are -1.9 and 5.9.
			ResetControl();
			PositionItems();

			mMinScrollDistance = -mItemWidthInWorld + 0.1f;
			mMaxScrollDistance = mItems.Count * mItemWidthInWorld - 0.1f;

			gameObject.SetActive(true);
		}

		/// <summary>
		/// Converts a length in pixels into a width in viewport units by projecting two points on
		/// the screen's middle row and taking the difference of their viewport x values.
		/// </summary>
		public static float ScreenToView(Camera pCamera, float pZBeforeCamera, float pLength)
		{
			var pixelY = Screen.height * 0.5f;
			var pixelZ = pCamera.nearClipPlane + pZBeforeCamera;
			var pos = new Vector3(0f, pixelY, pixelZ);
			var pos2 = new Vector3(0f + pLength, pixelY, pixelZ);

			var viewportPoint = pCamera.ScreenToViewportPoint(pos);
			var viewportPoint2 = pCamera.ScreenToViewportPoint(pos2);

			return viewportPoint2.x - viewportPoint.x;
		}

		internal void ResetItemScale(IShopItem pItem)
		{
			if (!mItemBaseScala.ContainsKey(pItem))
				return;

			pItem.Trans.localScale = (Vector3)mItemBaseScala[pItem];
		}

		/// <summary>
		/// A null argument means the first item. If there is no valid current item, the index is
		/// moved by the target's index, or by -1 when the target is item 0. Otherwise it moves by
		/// the difference between the two indices. Drag then moves the row by that many item widths
		/// in one step, and the accumulated offset is cleared so no snap-back follows.
		/// </summary>
		internal void ScrollToItem(IShopItem pItem)
		{
			IShopItem itemToScroll = pItem;
			IShopItem currentItem = CurrentItem;
			if (itemToScroll == null)
				itemToScroll = mItems[0];

			int diff = 0;

			if (itemToScroll == currentItem)
			{
				diff = 0;
			}
			else
			{
				int indexToScroll = mItems.IndexOf(itemToScroll);
				if (currentItem == null)
					diff = (indexToScroll != 0) ? indexToScroll : -1;
				else
				{
					int indexCurrent = mItems.IndexOf(currentItem);
					diff = indexToScroll - indexCurrent;
				}
			}
			if (diff == 0)
				CaculateScale(currentItem);
			else
			{
				mLeftScrolledCount += diff;
				Drag(diff * mItemWidthInWorld);
				mTotalLeftOffset = 0f;
			}

			OnCurrentItemChanged(itemToScroll);
		}

		protected virtual void OnCurrentItemChanged(IShopItem pItem)
		{
			if (CurrentItemChanged != null)
			{
				CurrentItemChanged(pItem);
			}
		}

		private void ResetControl()
		{
			if (mDoDragCoroutine != null)
				StopCoroutine(mDoDragCoroutine);

			if (mContinueDragCoroutine != null)
				StopCoroutine(mContinueDragCoroutine);

			if (mRejustCoroutine != null)
				StopCoroutine(mRejustCoroutine);

			// Projects the screen centre and a point m_ItemWidth screen widths to its right at the
			// item depth, so the difference is one item's width in world units. With m_ItemWidth
			// 0.5, that point is the right edge of the screen, and mScreenWidthInWorld is twice
			// the item width.
			float x = 0f;
			float y = Screen.height * 0.5f;
			float z = m_Camera.nearClipPlane + m_ItemZBeforeCamera;

			x = Screen.width * 0.5f;
			var clickStart = new Vector3(x, y, z);
			var worldStart = m_Camera.ScreenToWorldPoint(clickStart);

			x = (m_ItemWidth + 0.5f) * Screen.width;
			var clickEnd = new Vector3(x, y, z);
			var worldEnd = m_Camera.ScreenToWorldPoint(clickEnd);

			mItemWidthInWorld = worldEnd.x - worldStart.x;
			ITEM_WIDTH_INVERSE = 1f / (mItemWidthInWorld);
			mScreenWidthInWorld = mItemWidthInWorld / m_ItemWidth;
			mLeftScrolledCount = 0;

			var left = 0f;
			var top = 1f;
			var front = 0f;
			transform.position = new Vector3(left, top, front);

			mTotalLeftOffset = 0f;

			ItemOnShow = null;
			mScrolling = false;
		}

		/// <summary>
		/// Item i is placed at screen x = width/2 + i*width*m_ItemWidth. Item 0 is therefore
		/// centred, and each later item sits one item width to the right, all at the same depth.
		/// </summary>
		private void PositionItems()
		{
			float x = Screen.width * 0.5f;
			float PixelX = 0;
			float PixelY = Screen.height * 0.5f;
			float PixelZ = m_Camera.nearClipPlane + m_ItemZBeforeCamera;
			for (int i = 0; i < mItems.Count; i++)
			{
				var item = mItems[i];
				PixelX = i * Screen.width * m_ItemWidth + x;
				var pos = new Vector3(PixelX, PixelY, PixelZ);
				var worldPoint = m_Camera.ScreenToWorldPoint(pos);
				item.Trans.position = worldPoint;
				item.Trans.SetParent(transform);
				item.Trans.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// A positive offset moves the row left. A move that would leave the scroll bounds is
		/// dropped entirely, not clamped.
		/// </summary>
		internal void Drag(float pForwardLeftOffset)
		{
			if (!CheckDragEnabled(pForwardLeftOffset))
				return;

			mTotalLeftOffset += pForwardLeftOffset;

			var currentPos = transform.position;
			currentPos.x -= pForwardLeftOffset;
			transform.position = currentPos;

			UpdateScrollCountOnDrag();

			IShopItem centerItem = CurrentItem;
			IShopItem rightItem = null;
			IShopItem leftItem = null;

			int rightIndex;
			int leftIndex;

			// Picks the centred item and its two neighbours; only these three are rescaled on each
			// move.
			if (pForwardLeftOffset > 0f)
			{
				rightIndex = mLeftScrolledCount + 1;
				leftIndex = mLeftScrolledCount - 1;
			}
			else
			{
				rightIndex = mLeftScrolledCount - 1;
				leftIndex = mLeftScrolledCount + 1;
			}

			if (rightIndex >= 0 && rightIndex < mItems.Count)
			{
				rightItem = mItems[rightIndex];
			}

			if (leftIndex >= 0 && leftIndex < mItems.Count)
			{
				leftItem = mItems[leftIndex];
			}

			CaculateScale(leftItem);
			CaculateScale(centerItem);
			CaculateScale(rightItem);

		}

		/// <summary>
		/// Scale grows linearly toward the screen centre: at distance 0 the factor is 1 +
		/// m_ScaleIncrement (1.6 by default), at half an item width it is 1.3, and at one item
		/// width or more it is 1.
		/// </summary>
		private void CaculateScale(IShopItem pItem)
		{
			if (pItem == null)
				return;

			Vector3 mid = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
			mid = m_Camera.ScreenToWorldPoint(mid);

			float distance = Mathf.Abs(pItem.Trans.position.x - mid.x);
			float scale = 1f + (1f - distance * ITEM_WIDTH_INVERSE) * m_ScaleIncrement;
			if (distance >= mItemWidthInWorld)
				scale = 1f;

			Vector3 baseScale = (Vector3)mItemBaseScala[pItem];
			baseScale *= scale;
			pItem.Trans.localScale = baseScale;
		}

		/// <summary>
		/// Rounds the row's displacement from mBasePos to the nearest whole number of items, then
		/// negates and clamps it into [0, Count-1]. For example, with width 2 and a displacement of
		/// -3.2, the cast gives -1. The remainder -1.2 is below -1, so n becomes -2, and the index
		/// is 2.
		/// </summary>
		private void UpdateScrollCountOnDrag()
		{
			var x = transform.position.x - mBasePos.x;
			int n = (int)(x / mItemWidthInWorld);
			float remist = x - n * mItemWidthInWorld;
			if (remist > mItemWidthInWorld * 0.5f)
				n++;
			if (remist < -mItemWidthInWorld * 0.5f)
				n--;
			n = -n;
			n = n >= 0 ? n : 0;
			n = n <= mItems.Count - 1 ? n : mItems.Count - 1;
			LeftScrolledCount = n;
		}

		/// <summary>
		/// Checks where the row would be after this offset: it must lie between mBasePos.x -
		/// mMaxScrollDistance and mBasePos.x - mMinScrollDistance.
		/// </summary>
		private bool CheckDragEnabled(float pForwardLeftOffset)
		{
			float exceedRight = mBasePos.x - mMaxScrollDistance;
			float exceedLeft = mBasePos.x - mMinScrollDistance;
			float posx = transform.position.x - pForwardLeftOffset;
			bool result = posx >= exceedRight && posx <= exceedLeft;
			return result;
		}

		private void AfterDrag()
		{

			if (CheckDragEnabled(0f)) {
				StartCoroutine (mContinueDragCoroutine = ContinueDrag ());
			}

		}

		/// <summary>
		/// Takes the accumulated offset modulo one item width. If the result exceeds half a width,
		/// the row advances to the next item, unless that would break the bounds; otherwise it
		/// moves back. For example, with width 2: a total of 3.5 leaves 1.5 and moves forward 0.5,
		/// while a total of 4.6 leaves 0.6 and moves back 0.6.
		/// </summary>
		private IEnumerator RejustItemToCenter()
		{
			float dragOffset = 0;

			float absOffset = Mathf.Abs(mTotalLeftOffset);
			while (absOffset > mItemWidthInWorld)
			{
				absOffset -= mItemWidthInWorld;
			}

			float offset = (mTotalLeftOffset > 0) ? absOffset : -absOffset;

			if (absOffset > (mItemWidthInWorld * 0.5f))
			{
				if (offset > 0)
					dragOffset = mItemWidthInWorld - offset;
				else
					dragOffset = -mItemWidthInWorld - offset;

				if (!CheckDragEnabled(dragOffset))
					dragOffset = -offset;
			}
			else
			{
				dragOffset = -offset;
			}

			float maxSpeed = Mathf.Abs(dragOffset) * ITEM_WIDTH_INVERSE * SPEED_REJUST;

			float speed = 0f;
			float stepOffset = 0f;
			float restOffset = 0f;
			float totalOffset = dragOffset;

			while (dragOffset != 0f)
			{
				// The speed is proportional to the distance still left, so the motion slows as it
				// nears the target. An overshooting step is clamped to the exact remainder.
				speed = Mathf.Lerp(0f, maxSpeed, Mathf.Abs(dragOffset) / Mathf.Abs(totalOffset));
				speed = (dragOffset > 0f) ? speed : -speed;
				stepOffset = speed * Time.deltaTime;

				restOffset = dragOffset - stepOffset;
				if ((dragOffset > 0 && restOffset < 0) || (dragOffset < 0 && restOffset > 0))
				{
					stepOffset = dragOffset;
				}

				Drag(stepOffset);
				dragOffset -= stepOffset;

				yield return new WaitForEndOfFrame();
			}

			mTotalLeftOffset = 0f;
		}

		/// <summary>
		/// Moves a fixed distance at the given signed speed, one step per frame. The last step is
		/// trimmed to land exactly on the target. While it runs, mScrolling makes Update ignore
		/// input.
		/// </summary>
		private IEnumerator DoDrag(float pLeftScrollDistance, float pSpeed)
		{
			mScrolling = true;

			float speed = pSpeed;

			float stepOffset = 0f;
			float restOffset = 0f;
			float dragOffset = pLeftScrollDistance;

			while (dragOffset != 0f)
			{
				stepOffset = speed * Time.deltaTime;

				restOffset = dragOffset - stepOffset;

				if ((dragOffset > 0 && restOffset < 0) || (dragOffset < 0 && restOffset > 0))
				{
					stepOffset = dragOffset;
					dragOffset = 0;
				}
				else
				{
					dragOffset -= stepOffset;
				}

				Drag(stepOffset);

				yield return new WaitForEndOfFrame();
			}

			mScrolling = false;
		}

		/// <summary>
		/// The release speed falls by 0.2 each frame until it is no more than 1. For example, a
		/// speed of 5 glides for about 20 frames. Hitting a bound stops the glide early. A snap to
		/// the centre follows whenever the row is off an item boundary.
		/// </summary>
		private IEnumerator ContinueDrag()
		{
			float absSpeed = Mathf.Abs(mDragSpeed);

			float dragOffset = 0f;

			while (absSpeed > SPEED_CONTINUE_SCROLL_MIN)
			{		
				dragOffset = mDragSpeed * Time.deltaTime;
				if (CheckDragEnabled(dragOffset))
				{
					Drag(dragOffset);
					mDragSpeed = (mDragSpeed > 0f) ? mDragSpeed - ACCELERATION_SCROLL : mDragSpeed + ACCELERATION_SCROLL;
					absSpeed = Mathf.Abs(mDragSpeed);
					yield return new WaitForEndOfFrame();
				}
				else
				{
					break;
				}

			}

			ItemOnShow = CurrentItem;

			if (mTotalLeftOffset != 0f)
				yield return StartCoroutine(mRejustCoroutine = RejustItemToCenter());
		}

		private void ProcessPointerDown()
		{
			if (mContinueDragCoroutine != null)
				StopCoroutine(mContinueDragCoroutine);

			if (mRejustCoroutine != null)
				StopCoroutine(mRejustCoroutine);

			mMouseDownPosition = Input.mousePosition;
			mMousePos = mMouseDownPosition;
			mPointerDownTime = Time.time;
			mDragSpeed = 0f;
		}

		private void ProcessPointerPress()
		{
			Vector3 currentMousePosition = Input.mousePosition;
			float forwardLeftOffset = 0f;
			if (currentMousePosition.x != mMousePos.x)
			{
				// Converts the pixel movement into world units through the screen-width ratio.
				// Moving the pointer left gives a positive offset, which moves the row left with
				// the finger.
				forwardLeftOffset = (mMousePos.x - currentMousePosition.x) * SCREEN_WIDTH_INVERSE * mScreenWidthInWorld;

				Drag(forwardLeftOffset);
			}
			mMousePos = currentMousePosition;
		}

		private void ProcessPointerUp()
		{
			mMouseUpPosition = Input.mousePosition;
			mPointerUpTime = Time.time;
			// The release speed is the net displacement from press to release divided by the time
			// held, not the speed of the last frame.
			float forwardLeftOffset = (mMouseDownPosition.x - mMouseUpPosition.x) * SCREEN_WIDTH_INVERSE * mScreenWidthInWorld;
			float duration = mPointerUpTime - mPointerDownTime;
			mDragSpeed = forwardLeftOffset / duration;

			AfterDrag();
		}

		private void Awake()
		{
			mBasePos = transform.position;
		}
		// Use this for initialization
		void Start()
		{
			SCREEN_WIDTH_INVERSE = 1f / Screen.width;
		}

		// Update is called once per frame
		void Update()
		{
			// Input is ignored while DoDrag is running a scripted scroll.
			if (m_EnableDrag && !mScrolling)
			{
				if (Input.GetMouseButtonDown(0))
				{
					ProcessPointerDown();
				}

				if (Input.GetMouseButton(0))
				{
					ProcessPointerPress();
				}

				if (Input.GetMouseButtonUp(0))
				{
					ProcessPointerUp();
				}
			}
		}

		#region Audio
		void PlayAudio()
		{
			Shop.Inst.PlayAudio(m_Audio);
		}
		#endregion
	}
}
