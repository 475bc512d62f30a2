/*
 * Contract for string settings stored by key: read, write and remove.
 */
namespace EasyPay.Tool
{
    public interface LocalData
    {
        string GetValue(string key);
        void SetValue(string key, string value);
        void RemoveValue(string key);
    }
}
