/*
 * Looks up a localized string in the last merged resource dictionary; if anything fails, such as a
 * missing key or no dictionaries, the key itself is returned.
 */
using System;
using System.Windows;

namespace EasyPay.Tool
{
    public static class LanguageHelper
    {
        public static string GetValue(string key)
        {
            try
            {
                return Application.Current.Resources.MergedDictionaries[Application.Current.Resources.MergedDictionaries.Count - 1][key].ToString();
            }
            catch (Exception ex)
            {
                return key;
            }
        }
    }
}
