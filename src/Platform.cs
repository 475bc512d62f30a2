namespace EasyPay
{
    /// <summary>
    /// win32 is the plain Windows install; uwp and mac both name the Store package.
    /// </summary>
    public enum Platform
    {
        Win,
        UWP,
        win32 = Win,
        uwp = UWP,
        mac = UWP
    }
}
