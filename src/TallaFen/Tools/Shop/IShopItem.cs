using System;
using UnityEngine;

namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// An item of the shop, as the Shop, its panels and ListControl see it (TridShopItem).
    /// </summary>
    public interface IShopItem
    {
        event Action<IShopItem> ItemActivated;
        bool IsActivated { get; set; }
        string ID { get; }
        string Name { get; }
        string DisplayName { get; set; }
        string Description { get; set; }
        string Price { get; set; }
        string PriceUnit { get; set; }
        float PriceAmount { get; set; }
        ItemUnlockType UnlockType { get; }
        Transform Trans { get; }
        void PlayAudio();
    }
}
