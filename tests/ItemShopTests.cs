/*
 * Drives the item shop in a separate game process: messages sent to the Shop object stand for the
 * SDK's price and purchase answers, mouse drags turn the carousel, and focus changes mimic leaving
 * the game. Each show is searched for the panel's title, description, confirm button image and
 * ItemCount, which reads owned items out of 5. Tests reusing a data directory run the game again
 * to check that unlocks are kept.
 */
using System.Text.RegularExpressions;
using Xunit;

// The item shop library (TallaFen.Tools.Shop) in the scene, driven as the game and the SDK drive it.
public class ItemShopTests
{
    const string P = "ShopCanvas/PurchasePanel/";
    const string L = "ShopCanvas/LotteryPanel/";
    const string Open = "wait 0.3\nsend Shop ShowPurchaseUI\n";
    // A slow swipe of a third of the screen to the left (next item) or to the right (previous item).
    const string Next = "mouse down 700 960\nwait 0.3\nmouse drag 350 960\nwait 0.3\nmouse up 350 960\nwait 1\n";
    const string Prev = "mouse down 350 960\nwait 0.3\nmouse drag 700 960\nwait 0.3\nmouse up 700 960\nwait 1\n";
    // A quick fling carries the carousel on to its last item.
    const string Fling = "mouse down 1000 960\nmouse drag 100 960\nmouse up 100 960\nwait 3\n";
    /// <summary>
    /// Item id, currency, displayed price and a last field, split by colons; the button then shows
    /// $ 0.99.
    /// </summary>
    const string Price = "send Shop getProductPriceCallBack item.crown:USD:$0.99:1\n";

    // The item texts are checked in English.
    static string[] Shows(string script, string dir = null) => GameRun.Shows(script, dir, new() { ["LC_ALL"] = "en_US.UTF-8" });

    [Fact]
    public void SwipeMovesCarouselToNextItemWithItsTextsAndBackCloses()
    {
        // The first drag of 100 px leaves the carousel on Classic; the 350 px Next moves it on to
        // Star.
        string[] s = Shows(Open + "show\nmouse down 700 960\nwait 0.3\nmouse drag 600 960\nwait 0.3\nmouse up 600 960\nwait 1\nshow\n"
            + Next + "show\nclick PurchasePanel/BackBtn\nshow");
        Assert.Contains(P + "Title: \"Classic\"", s[0]);
        Assert.Contains(P + "ItemCount: \"1 / 5\"", s[0]);
        Assert.Contains(P + "ConfirmBtn [image btn_enabled]", s[0]);
        // Owned items such as Classic show no description.
        Assert.DoesNotContain("Description", s[0]);
        Assert.Contains(P + "Title: \"Classic\"", s[1]);
        Assert.Contains(P + "Title: \"Star\"", s[2]);
        Assert.Contains(P + "Description: \"Win it in the lottery.\"", s[2]);
        Assert.Contains(P + "ConfirmBtn [image btn_not_enabled]", s[2]);
        Assert.Contains(P + "ItemCount: \"1 / 5\"", s[2]);
        Assert.DoesNotContain("PurchasePanel", s[3]);
        Assert.Contains("sound: ShopButton", s[3]);
    }

    [Fact]
    public void ConfirmOnOwnedItemSelectsItAndCloses()
    {
        // Confirming the owned last item closes the panel, and reopening starts the carousel on
        // it.
        string[] s = Shows(Open + Fling + "show\nclick PurchasePanel/ConfirmBtn\nshow\nsend Shop ShowPurchaseUI\nshow");
        Assert.Contains(P + "Title: \"Random\"", s[0]);
        Assert.DoesNotContain("PurchasePanel", s[1]);
        Assert.Contains(P + "Title: \"Random\"", s[2]);
    }

    [Theory]
    [InlineData("item.crown:USD:$0.99:1", "$ 0.99")]
    [InlineData("item.crown:HKD:HK$8.00:1", "HK$ 8.00")]
    public void MoneyItemShowsNoPriceUntilTheCallbacksRefusesPurchaseAndStaysLocked(string answer, string price)
    {
        string dir = GameRun.NewDataDir();
        // Before the price comes the confirm button shows no price; the next visit shows the callback's.
        string[] s = Shows(Open + Fling + Prev + "show\nsend Shop getProductPriceCallBack " + answer + "\n" + Next + Prev
            + "show\nclick PurchasePanel/ConfirmBtn\nwait 1\nshow", dir);
        Assert.Contains(P + "Title: \"Crown\"", s[0]);
        Assert.Contains(P + "ConfirmBtn [image btn_buy_money]", s[0]);
        Assert.DoesNotContain("ConfirmBtn/Text", s[0]);
        // s[1] is the revisit after the price and s[2] comes after Confirm and a wait: in both
        // Crown is still locked at 1 / 5.
        foreach (string shown in s.Skip(1).Take(2))
        {
            Assert.Contains(P + "Title: \"Crown\"", shown);
            Assert.Contains(P + "Description: \"Buy it to unlock.\"", shown);
            Assert.Contains(P + "ConfirmBtn [image btn_buy_money]", shown);
            Assert.Contains(P + "ConfirmBtn/Text: \"" + price + "\"", shown);
            Assert.Contains(P + "ItemCount: \"1 / 5\"", shown);
        }
        Assert.Contains(P + "ItemCount: \"1 / 5\"", Shows(Open + "show", dir)[0]);
    }

    [Theory]
    [InlineData("item.crown:::::0:::::USD:::::receipt:::::sign", "")]
    [InlineData("item.crown:::::yes:::::USD:::::receipt:::::sign", "Invalid params on [purchaseCallBack]")]
    [InlineData("item.crown:::::1:::::USD", "")]
    public void FailedPurchaseAnswerUnlocksNothingSucceededOneActivatesAndIsKept(string failed, string log)
    {
        string dir = GameRun.NewDataDir();
        // The price comes first, so the button shows $ 0.99 throughout. Answers are split by :::::
        // with the result second: 0 fails, a non-number is logged as invalid, and 1 without
        // receipt and sign unlocks nothing.
        string[] s = Shows(Price + Open + Fling + Prev + "send Shop purchaseCallBack " + failed + "\nshow\n"
            + "send Shop purchaseCallBack item.crown:::::1:::::USD:::::receipt:::::sign\nshow", dir);
        Assert.Contains(P + "ItemCount: \"1 / 5\"", s[0]);
        Assert.Contains(P + "ConfirmBtn/Text: \"$ 0.99\"", s[0]);
        // Where log is empty, this check matches any output.
        Assert.Contains(log, s[0]);
        // The full answer with 1, receipt and sign unlocks Crown: 2 / 5, enabled button, no
        // description.
        Assert.Contains(P + "ItemCount: \"2 / 5\"", s[1]);
        Assert.Contains(P + "ConfirmBtn [image btn_enabled]", s[1]);
        Assert.DoesNotContain("Description", s[1]);
        Assert.Contains(P + "ItemCount: \"2 / 5\"", Shows(Open + "show", dir)[0]);
    }

    [Fact]
    public void LikeItemUnlocksWhenTheGameRegainsFocus()
    {
        // Fling and two Prevs reach Thumb; tapping its facebook button unlocks nothing until focus
        // is lost and regained.
        string[] s = Shows(Open + Fling + Prev + Prev + "click PurchasePanel/ConfirmBtn\nshow\nfocus false\nfocus true\nshow");
        Assert.Contains(P + "Title: \"Thumb\"", s[0]);
        Assert.Contains(P + "ConfirmBtn [image btn_facebook]", s[0]);
        Assert.Contains(P + "ItemCount: \"1 / 5\"", s[0]);
        Assert.Contains(P + "ConfirmBtn [image btn_enabled]", s[1]);
        Assert.Contains(P + "ItemCount: \"2 / 5\"", s[1]);
    }

    [Fact]
    public void LotteryDrawsNewItemSharesItAndConfirmSelectsIt()
    {
        string dir = GameRun.NewDataDir();
        string[] s = Shows("wait 0.3\nsend Shop ShowLotteryUI\nwait 1\nshow\nwait 1.2\nshow\n"
            + "click LotteryPanel/ItemPanel/ShareBtn\nshow\nclick LotteryPanel/ItemPanel/ConfirmBtn\nshow\nsend Shop ShowPurchaseUI\nshow", dir);
        // One second in no item is named yet; by 2.2 s the draw names Star or Moon, marked NEW.
        Assert.DoesNotContain(L + "ItemName", s[0]);
        string won = Regex.Match(s[1], L + "ItemName: \"(Star|Moon)\"").Groups[1].Value;
        Assert.NotEmpty(won);
        Assert.Contains(L + "NewLabel: \"NEW\"", s[1]);
        // Sharing writes the picture into the directory passed with --data.
        string picture = Path.Combine(dir, "ShopLotteryShare.png");
        Assert.True(File.Exists(picture));
        Assert.DoesNotContain("LotteryPanel", s[3]);
        // Confirm closes the lottery and selects the won item, so the purchase panel opens on it
        // with 2 / 5 owned.
        Assert.Contains(P + "Title: \"" + won + "\"", s[4]);
        Assert.Contains(P + "ItemCount: \"2 / 5\"", s[4]);
    }
}
