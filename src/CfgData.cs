/// <summary>
/// Config lookups: language texts and loading tips.
/// </summary>
public static class CfgData
{
    public static string GetLanString(string key)
    {
        SingleData sd = DataManager.GetData("LanguageData").GetLineFromKey(key);
        return sd == null ? key : sd.GetString("text");
    }

    public static DataTable TipsData()
    {
        return DataManager.GetData("TipsData");
    }
}
