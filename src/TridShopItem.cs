using System;

using UnityEngine;

using TallaFen.Tools.Shop;

public class TridShopItem : MonoBehaviour, IShopItem
{
    public AudioClip m_Audio;

    /// <summary>
    /// Android product ID
    /// </summary>
    public string m_ItemID_Android;

    /// <summary>
    /// IOS product ID
    /// </summary>
    public string m_ItemID_IOS;

    [HideInInspector]
    public float m_Width = 20;

    public string m_Description = string.Empty;

    /// <summary>
    /// used to seperate item type, for now, there are 2 type: money and virtual
    /// </summary>
    public ItemUnlockType m_UnlockType = ItemUnlockType.Money;

    private bool mIsActivated;

    /// <summary>
    /// for idle animation
    /// </summary>
    private Quaternion mBaseRotation;

    private string mPriceUnit = string.Empty;

    private float mPriceAmount = 0;

    private string mName;

    public event Action<IShopItem> ItemActivated;

    public void PlayAudio()
    {
        Shop.Inst.PlayAudio(this.m_Audio);
    }

    /// <summary>
    /// if the item is unlocked
    /// </summary>
    public bool IsActivated
    {
        get
        {
            return this.OnGetIsActivated();
        }

        set
        {
            this.OnSetIsActivated(value);
        }
    }

    /// <summary>
    /// the width of shop item, for now, there are 20 and 16
    /// 20: the two sigle layer item table will use width = 20
    /// 16: the item table with item in two layer, will use width = 16
    /// </summary>
    public float Width
    {
        get
        {
            return this.m_Width;
        }
    }

    public string Price
    {
        get;
        set;
    }

    /// <summary>
    /// id/Android product ID
    /// used to get the product purchase info... so important attribute
    /// </summary>
    public string ID
    {
        get
        {
            return this.m_ItemID_Android;
        }
    }

    /// <summary>
    /// the gameobject name of the shop item...
    /// there can not be items in the shop has the same name
    /// </summary>
    public string Name
    {
        get
        {
            if (string.IsNullOrEmpty(this.mName))
            {
                this.mName = this.gameObject.name;
            }

            return this.mName;
        }
    }

    public string DisplayName
    {
        get;
        set;
    }

    public string Description
    {
        get
        {
            return this.m_Description;
        }
        set
        {
            this.m_Description = value;
        }
    }

    /// <summary>
    /// UnlockType of the current shopItem
    /// used to filter the item by virtual money/ money only
    /// </summary>
    public ItemUnlockType UnlockType
    {
        get
        {
            return this.m_UnlockType;
        }

        set
        {
            this.m_UnlockType = value;
        }
    }

    /// <summary>
    /// the transform property of the shop item... used to invoke some scale, move, rotate functions...
    /// </summary>
    public Transform Trans
    {
        get
        {
            return this.gameObject.transform;
        }
    }

    public string PriceUnit
    {
        get
        {
            return this.mPriceUnit;
        }

        set
        {
            this.mPriceUnit = value;
        }
    }

    /// <summary>
    /// the amount value of the products price
    /// taken as the unlock price for money unlocked items
    /// </summary>
    public float PriceAmount
    {
        get
        {
            return this.mPriceAmount;
        }

        set
        {
            this.mPriceAmount = value;
        }
    }

    public void StartIdleAnimation()
    {
        this.mBaseRotation = this.Trans.rotation;
    }

    public void StopIdleAnimation()
    {
        this.Trans.rotation = this.mBaseRotation;
    }

    /// <summary>
    /// Virtual method, a simple method to get the IsActivated property
    /// fliting the item by the isActivated attribute... e.g. a item is not acctivated, then it will not be shown in the shop item table
    /// </summary>
    protected virtual bool OnGetIsActivated()
    {
        return this.mIsActivated;
    }

    /// <summary>
    /// virtual method
    /// called when user purchased the item or virtual money enough to unlock the item
    /// </summary>
    protected virtual void OnSetIsActivated(bool pIsActivated)
    {
        if (this.mIsActivated != pIsActivated)
        {
            this.mIsActivated = pIsActivated;

            if (this.ItemActivated != null)
            {
                this.ItemActivated(this);
            }
        }
    }
}
