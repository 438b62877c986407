static class BricksScene
{
    public static void Build()
    {
    }
}
