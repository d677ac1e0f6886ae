/*
 * The "random" entry of the shop: always selectable; Shop.GetCurrentItem turns it into a random
 * activated item.
 */
using TallaFen.Tools.Shop;

public class RandomTridShopItem : TridShopItem
{
    public RandomTridShopItem()
    {
        m_UnlockType = ItemUnlockType.RandomItem;
    }

    protected override bool OnGetIsActivated()
    {
        return true;
    }
}
