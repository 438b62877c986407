/*
 * Scene 9: the SecurePlayerPrefs demo on an object of its own, with the FPS overlay.
 */
static class DemoScene
{
    public static void Build()
    {
        Make.Fps();
        Make.Add<SecurePlayerPrefsDemo>("SecurePlayerPrefsDemo");
    }
}
