/*
 * Runs the built game as its own process with scripts of clicks and waits, and checks the printed
 * shows of the hero shop: refusals without enough cherries, purchases, free social heroes, picking
 * owned heroes, and the red dot. Click paths name a prefab root without (Clone), while show output
 * includes it. Reusing a data directory in a second run checks what stays saved.
 */
using Xunit;
using static GameRun;

// The hero shop UGUI_Shop, from the menu and from level choice, through the start.
public class HeroShopTests
{
    const string Grid = "UGUI_Shop(Clone)/board/grid/";

    [Fact]
    public void CherryHeroRefusedThenBoughtUsedAndKeptAfterRestart()
    {
        string dir = NewDataDir();
        string[] s = Shows(CloseHelp + "click UGUI_NewMain/shop\nwait 0.3\nclick UGUI_Shop/board/grid/hero4\nshow\n"
            + "click UGUI_Shop/board/close\nwait 0.3\nclick UGUI_NewMain/addCherry\nclick UGUI_NewMain/shop\nwait 0.3\n"
            + "click UGUI_Shop/board/grid/hero4\nshow\nclick UGUI_Shop/board/close\nwait 0.3\nshow", dir);
        // With 0 cherries, tapping hero4 (price 50) is refused with the invalid sound.
        Assert.Contains("sound: invalid", s[0]);
        Assert.Contains("UGUI_Shop(Clone)/board/cherry/des: \"0\"", s[0]);
        Assert.Contains(Grid + "hero1/use [image use]", s[0]);
        Assert.Contains(Grid + "hero2/facebook [image facebook]", s[0]);
        Assert.Contains(Grid + "hero3/likeus [image likeus]", s[0]);
        Assert.Contains(Grid + "hero4/price/des: \"50\"", s[0]);
        // Before any pick the menu hero's skeleton name has no (Clone) suffix; after a pick it
        // does.
        Assert.Contains("UGUI_NewMain(Clone)/hero [skeleton Character1_SkeletonData ", s[0]);

        Assert.DoesNotContain("sound: invalid", s[1]);
        // addCherry gave 1000 cherries, and 1000 - 50 = 950 after hero4.
        Assert.Contains("UGUI_Shop(Clone)/board/cherry/des: \"950\"", s[1]);
        Assert.Contains(Grid + "hero4/use [image use]", s[1]);
        Assert.DoesNotContain(Grid + "hero4/price", s[1]);
        Assert.DoesNotContain(Grid + "hero1/use", s[1]);
        Assert.Contains("UGUI_NewMain(Clone)/hero [skeleton Character4_SkeletonData(Clone) ", s[1]);
        Assert.Contains("skeleton=Character4_SkeletonData(Clone)", s[1]);

        // closed: the menu is unlocked and its red dot says hero 5 (100) is affordable now
        Assert.DoesNotContain("UGUI_Shop", s[2]);
        Assert.Contains("UGUI_NewMain(Clone)/shop/redPoint", s[2]);

        // A second run on the same directory skips CloseHelp: help is not shown again, and hero4
        // and the 950 cherries are kept.
        s = Shows("wait 0.5\nclick UGUI_NewMain/shop\nwait 0.3\nshow", dir);
        Assert.DoesNotContain("UGUI_Help", s[0]);
        Assert.Contains("UGUI_NewMain(Clone)/hero [skeleton Character4_SkeletonData(Clone) ", s[0]);
        Assert.Contains(Grid + "hero4/use [image use]", s[0]);
        Assert.DoesNotContain(Grid + "hero4/price", s[0]);
        Assert.Contains("cherries: 950", s[0]);
    }

    [Theory]
    [InlineData("hero2", "facebook")]
    [InlineData("hero3", "likeus")]
    public void SocialHeroUnlocksWithoutCherriesAndOwnedHeroIsPickedAgain(string hero, string mark)
    {
        string[] s = Shows(CloseHelp + $"click UGUI_NewMain/shop\nwait 0.3\nclick UGUI_Shop/board/grid/{hero}\nshow\n"
            + "click UGUI_Shop/board/grid/hero1\nshow");
        Assert.Contains(Grid + hero + "/use", s[0]);
        Assert.DoesNotContain(Grid + hero + "/" + mark, s[0]);
        // Substring(4) keeps what follows hero, so hero2 expects Character2_SkeletonData(Clone).
        Assert.Contains("UGUI_NewMain(Clone)/hero [skeleton Character" + hero.Substring(4) + "_SkeletonData(Clone) ", s[0]);

        Assert.Contains(Grid + "hero1/use", s[1]);
        // Tapping owned hero1 picks it again; the social hero then shows neither use nor its mark.
        Assert.DoesNotContain(Grid + hero + "/", s[1]);
        Assert.Contains("UGUI_NewMain(Clone)/hero [skeleton Character1_SkeletonData(Clone) ", s[1]);
    }

    [Fact]
    public void FromLevelChoiceClosesBackUnlockedWithRedDotUpdated()
    {
        // Range(4, 7) yields heroes 4 to 10, all bought in one pass from the level choice shop.
        string buyAll = string.Concat(Enumerable.Range(4, 7).Select(i => "click UGUI_Shop/board/grid/hero" + i + "\n"));
        string[] s = Shows(CloseHelp + "click UGUI_NewMain/addCherry\nclick UGUI_NewMain/btnBoard/stage\nwait 0.5\nshow\n"
            + "click UGUI_LevelChoose/shop\nwait 0.3\n" + buyAll + "show\nclick UGUI_Shop/board/close\nwait 0.3\nshow\n"
            + "click UGUI_LevelChoose/back\nwait 1\nshow");
        Assert.Contains("UGUI_LevelChoose(Clone)/shop/redPoint", s[0]);
        // 1000 - 50 - 100 - 100 - 150 - 150 - 200 - 200
        Assert.Contains("UGUI_Shop(Clone)/board/cherry/des: \"50\"", s[1]);
        Assert.Contains(Grid + "hero10/use", s[1]);
        Assert.DoesNotContain("UGUI_Shop", s[2]);
        Assert.Contains("UGUI_LevelChoose(Clone)/title", s[2]);
        // With heroes 4 to 10 owned, the level choice red dot is gone once the shop closes.
        Assert.DoesNotContain("UGUI_LevelChoose(Clone)/shop/redPoint", s[2]);
        Assert.Contains("UGUI_NewMain(Clone)/hero [skeleton Character10_SkeletonData(Clone) ", s[3]);
    }
}
