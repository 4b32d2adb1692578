// Stand-in for NGUI's Localization: no language text is loaded, so a key stands for its own text.
public static class Localization
{
    public static string Get(string key, bool warn = true)
    {
        return key;
    }
}
