// The item shop's objects in the game's scene (TallaFen.Tools.Shop), as the scene held them.
public static class ShopScene
{
    public static void Build()
    {
    }
}
