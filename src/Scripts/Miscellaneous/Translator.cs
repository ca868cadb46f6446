/// <summary>
/// Returns the key's text from SetupManager.languageData, or the key itself when that table is null
/// or lacks it.
/// </summary>
public static class Translator
{
    public static string TranslateText(string key)
    {
        string text;
        if (SetupManager.languageData != null && SetupManager.languageData.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }
}
