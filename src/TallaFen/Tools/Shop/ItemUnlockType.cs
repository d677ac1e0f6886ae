using System;

namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// How an item is unlocked; flags, so Shop.GetItem can ask for several at once.
    /// </summary>
    [Flags]
    public enum ItemUnlockType
    {
        Money = 1,
        VirtualMoney = 2,
        Lottery = 4,
        Other = 8,
        Facebook = 16,
        Twitter = 32,
        RandomItem = 64,
    }
}
