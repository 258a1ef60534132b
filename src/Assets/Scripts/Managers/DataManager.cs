using UnityEngine;

public static class DataManager
{
    public static void SaveData(string key, object obj)
    {
        PlayerPrefsSerializer.Save(key, obj);
    }

    public static T LoadData<T>(string key)
    {
        return PlayerPrefsSerializer.Load<T>(key);
    }

    public static void SaveAll()
    {
        PlayerPrefs.Save();
    }
}
