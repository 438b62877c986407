static class SocketsScene
{
    public static void Build()
    {
    }
}
