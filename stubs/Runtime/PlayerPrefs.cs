// Stand-in for the engine's PlayerPrefs: strings and ints kept in one plain file in persistentDataPath (the engine cannot be had here).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    sealed class Store
    {
        public Dictionary<string, string> Strings { get; set; } = new();
        public Dictionary<string, int> Ints { get; set; } = new();
    }

    static Store store;
    static string loadedFrom;

    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

    static Store S
    {
        get
        {
            if (loadedFrom != FilePath)
            {
                loadedFrom = FilePath;
                store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
            }
            return store;
        }
    }

    public static bool HasKey(string key) => S.Strings.ContainsKey(key) || S.Ints.ContainsKey(key);
    public static string GetString(string key, string defaultValue = "") => S.Strings.GetValueOrDefault(key, defaultValue);
    public static int GetInt(string key, int defaultValue = 0) => S.Ints.GetValueOrDefault(key, defaultValue);

    public static void SetString(string key, string value)
    {
        S.Ints.Remove(key);
        S.Strings[key] = value;
        // Every set writes the whole store to disk at once, unlike Unity, which keeps changes in
        // memory until PlayerPrefs.Save or quitting.
        Save();
    }

    public static void SetInt(string key, int value)
    {
        S.Strings.Remove(key);
        S.Ints[key] = value;
        Save();
    }

    static void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(S, new JsonSerializerOptions { WriteIndented = true }));
    }
}
