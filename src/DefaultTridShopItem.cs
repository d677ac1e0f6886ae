/*
 * The shop's default item (Shop.DefaultItem): owned from the start.
 */
public class DefaultTridShopItem : TridShopItem
{
    protected override bool OnGetIsActivated()
    {
        return true;
    }
}
