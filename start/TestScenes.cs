// The first commit's test scenes, picked by the start's argument.
public static class TestScenes
{
    // Builds the named test scene; false when there is none of that name.
    public static bool Build(string name)
    {
        return false;
    }
}
