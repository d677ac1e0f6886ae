namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// The button a Shop.buttonClicked event reports.
    /// </summary>
    public enum ShopButtonType
    {
        Purchase_Confirm,
        Purchase_Cancel,
        Lottery_Confirm,
        Lottery_Cancel,
        Lottery_Share,
    }
}
