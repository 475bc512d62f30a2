/*
 * Implements LocalData on the application's user-scoped Settings and saves after every write.
 */
using EasyPay.Properties;

namespace EasyPay.Tool
{
    public class Win32LocalData : LocalData
    {
        public string GetValue(string key)
        {
            var value = Settings.Default[key];
            return value?.ToString();
        }

        public void RemoveValue(string key)
        {
            // Removal writes an empty string, so GetValue later returns "" rather than the null
            // UWPLocalData would give.
            Settings.Default[key] = string.Empty;
            Settings.Default.Save();
        }

        public void SetValue(string key, string value)
        {
            Settings.Default[key] = value;
            Settings.Default.Save();
        }
    }
}
