using System.Configuration;

namespace AppGlobals {
    /// <summary>
    /// Reads settings from the appSettings section of the running program's config file.
    /// </summary>
    public static class AppConfig {
        /// <summary>
        /// Returns the value stored under key, or defaultValue when the config file has no such key.
        /// </summary>
        public static string GetStringValueFromConfigFile(string key, string defaultValue) {
            string value = ConfigurationManager.AppSettings[key];
            return value ?? defaultValue;
        }
    }
}
