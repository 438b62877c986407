static class BreadScene
{
    public static void Build()
    {
    }
}
