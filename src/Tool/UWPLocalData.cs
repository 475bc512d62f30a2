/*
 * Stores string values in the packaged app's local settings container, with the same LocalData
 * contract as Win32LocalData.
 */
using System.Collections.Generic;
using Windows.Storage;

namespace EasyPay.Tool
{
    public class UWPLocalData : LocalData
    {
        public string GetValue(string key)
        {
            if (ApplicationData.Current.LocalSettings.Values.ContainsKey(key))
            {
                return ApplicationData.Current.LocalSettings.Values[key].ToString();
            }
            // A missing key returns null.
            return null;
        }

        public void SetValue(string key, string value)
        {
            // Updates an existing key or adds a new one, so callers need not check first.
            if (ApplicationData.Current.LocalSettings.Values.ContainsKey(key))
            {
                ApplicationData.Current.LocalSettings.Values[key] = value;
            }
            else
            {
                ApplicationData.Current.LocalSettings.Values.Add(key, value);
            }
        }

        public void RemoveValue(string key)
        {
            // Removing a key that is not there does nothing.
            if (ApplicationData.Current.LocalSettings.Values.ContainsKey(key))
            {
                ApplicationData.Current.LocalSettings.Values.Remove(key);
            }
        }
    }
}
