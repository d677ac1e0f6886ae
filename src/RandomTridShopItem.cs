/*
 * The "random" entry of the shop: always selectable; Shop.GetCurrentItem turns it into a random
 * activated item.
 */
public class RandomTridShopItem : TridShopItem
{
    protected override bool OnGetIsActivated()
    {
        return true;
    }
}
