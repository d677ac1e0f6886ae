// The game's scene, as Unity would load it: the objects and field values it held.
public static class MainScene
{
    public static void Build()
    {
    }

    // Game lines of `show`: hero, mode score or progress, cherries.
    public static void Show(System.IO.TextWriter output)
    {
    }
}
