namespace BrileRa.Properties.Languages
{
    /// <summary>
    /// Looks the texts of LangKeys up in the Language resources, in the current culture.
    /// </summary>
    public static class LangConfigKit
    {
        public static string GetValue(string key) => Language.ResourceManager.GetString(key, Language.Culture);
    }
}
