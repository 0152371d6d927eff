// Stand-in for the Xam.Plugins.Settings package (not served here): the app's key/value settings, kept in
// a JSON file (Newtonsoft.Json) so they survive a restart. The file is MELBETOR_SETTINGS if set, else
// <LocalApplicationData>/MelbeTor/settings.json; CrossSettings.FilePath overrides both.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);
        string GetValueOrDefault(string key, string defaultValue);
        /// <summary>Stores the value; returns true when it differs from what was stored.</summary>
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        static readonly ISettings current = new FileSettings();

        public static ISettings Current => current;

        /// <summary>The settings file; null means MELBETOR_SETTINGS or the default path. Tests set it to isolate.</summary>
        public static string FilePath { get; set; }

        internal static string ResolvedPath
        {
            get
            {
                if (!string.IsNullOrEmpty(FilePath)) return FilePath;
                var env = Environment.GetEnvironmentVariable("MELBETOR_SETTINGS");
                if (!string.IsNullOrEmpty(env)) return env;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "MelbeTor", "settings.json");
            }
        }
    }

    /// <summary>Reads the file on every access and rewrites it on every change, under one lock.</summary>
    sealed class FileSettings : ISettings
    {
        static readonly object sync = new object();

        // Keeps text that looks like a date as text.
        static readonly JsonSerializerSettings json = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            var value = Get(key);
            return value is bool b ? b : value is string s && bool.TryParse(s, out b) ? b : defaultValue;
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            var value = Get(key);
            return value == null ? defaultValue : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool AddOrUpdateValue(string key, bool value) => Set(key, value);

        public bool AddOrUpdateValue(string key, string value) => Set(key, value);

        object Get(string key)
        {
            lock (sync)
                return Load(CrossSettings.ResolvedPath).TryGetValue(key, out var value) ? value : null;
        }

        bool Set(string key, object value)
        {
            lock (sync)
            {
                var path = CrossSettings.ResolvedPath;
                var values = Load(path);
                if (values.TryGetValue(key, out var old) && Equals(old, value)) return false;
                values[key] = value;
                var dir = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                var temp = path + ".tmp";
                File.WriteAllText(temp, JsonConvert.SerializeObject(values, Formatting.Indented));
                if (File.Exists(path)) File.Replace(temp, path, null);
                else File.Move(temp, path);
                return true;
            }
        }

        static Dictionary<string, object> Load(string path)
        {
            if (!File.Exists(path)) return new Dictionary<string, object>();
            try
            {
                return JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path), json)
                       ?? new Dictionary<string, object>();
            }
            catch (JsonException)
            {
                // An unreadable file counts as empty; the next change rewrites it.
                return new Dictionary<string, object>();
            }
        }
    }
}
