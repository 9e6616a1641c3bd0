// Stand-in for Plugin.Settings (Xam.Plugins.Settings): CrossSettings.Current keeps its values in a JSON file
// in the app's data folder (MyDocuments, as FileHelper uses; $HOME/Documents under .NET 8+ on Linux), read back
// on each access, so they survive a restart like Android's shared preferences.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        void AddOrUpdateValue(string key, string value);
        void AddOrUpdateValue(string key, int value);
        void AddOrUpdateValue(string key, bool value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsImplementation();
    }

    class SettingsImplementation : ISettings
    {
        static readonly object gate = new object();

        // Resolved on each access: every launch may run in another data folder. A phone's data folder always exists.
        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), "settings.json");

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue);
        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);
        public void AddOrUpdateValue(string key, string value) => Set(key, value);
        public void AddOrUpdateValue(string key, int value) => Set(key, value);
        public void AddOrUpdateValue(string key, bool value) => Set(key, value);

        static T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                var token = Load()[key];
                return token == null ? defaultValue : token.ToObject<T>();
            }
        }

        static void Set(string key, JToken value)
        {
            lock (gate)
            {
                var values = Load();
                values[key] = value;
                File.WriteAllText(FilePath, values.ToString());
            }
        }

        static JObject Load() => File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
    }
}
