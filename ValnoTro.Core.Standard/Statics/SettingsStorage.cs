using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using ZendaVia.Web.Api.Models.Users;

namespace ValnoTro.Core.Standard.Statics
{
    /// <summary>
    /// What the app keeps between runs (the session token, the signed-in member, the install id), in
    /// one JSON file. Static and self-contained, so it works before the container exists. The file's
    /// folder is VALNOTRO_SETTINGS_DIR where set, else the app's local data folder.
    /// </summary>
    public static class SettingsStorage
    {
        private const string BuildKey = "Build";
        private const string TokenKey = "Token";
        private const string UserKey = "User";
        private const string InstallIdKey = "InstallId";

        private static readonly object _lock = new object();
        private static string _folder = Environment.GetEnvironmentVariable("VALNOTRO_SETTINGS_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValnoTro");
        private static Dictionary<string, string> _values;

        /// <summary>The settings file's folder; the next read after a change loads from there.</summary>
        public static string Folder
        {
            get => _folder;
            set
            {
                lock (_lock)
                {
                    _folder = value;
                    _values = null;
                }
            }
        }

        /// <summary>The bearer token of the signed-in session, or null when signed out.</summary>
        public static string Token
        {
            get => Get(TokenKey);
            set => Set(TokenKey, value);
        }

        /// <summary>The signed-in member as last fetched.</summary>
        public static CurrentUserLegacy User
        {
            get => Get(UserKey) is string json ? JsonConvert.DeserializeObject<CurrentUserLegacy>(json) : null;
            set => Set(UserKey, value == null ? null : JsonConvert.SerializeObject(value));
        }

        /// <summary>Made on first use; it stays as long as the app is installed.</summary>
        public static string InstallId
        {
            get
            {
                lock (_lock)
                {
                    var id = Get(InstallIdKey);
                    if (id == null)
                    {
                        Set(InstallIdKey, id = Guid.NewGuid().ToString());
                    }

                    return id;
                }
            }
        }

        /// <summary>
        /// Clears what another build of this library stored (its shape may differ), keeping the
        /// install id. The build is told by the library's module version id.
        /// </summary>
        public static void ResetForBuild()
        {
            var build = typeof(SettingsStorage).Assembly.ManifestModule.ModuleVersionId.ToString();
            lock (_lock)
            {
                if (Get(BuildKey) == build)
                {
                    return;
                }

                var installId = Get(InstallIdKey);
                Load().Clear();
                Set(InstallIdKey, installId);
                Set(BuildKey, build);
            }
        }

        private static string Get(string key)
        {
            lock (_lock)
            {
                return Load().TryGetValue(key, out var value) ? value : null;
            }
        }

        private static void Set(string key, string value)
        {
            lock (_lock)
            {
                var values = Load();
                if (value == null)
                {
                    values.Remove(key);
                }
                else
                {
                    values[key] = value;
                }

                Directory.CreateDirectory(_folder);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
            }
        }

        private static string FilePath => Path.Combine(_folder, "settings.json");

        private static Dictionary<string, string> Load()
            => _values ??= File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
    }
}
