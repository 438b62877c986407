static class FurnitureScene
{
    public static void Build()
    {
    }
}
