/*
 * Returns one LocalData store for the process. It is created on the first call as UWPLocalData or
 * Win32LocalData according to EnvironmentHelper, then reused.
 */
namespace EasyPay.Tool
{
    public static class LocalDataFactory
    {
        private static LocalData instance;
        public static LocalData GetLocalDataByCurrentEnv()
        {
            if (instance == null)
            {
                if (EnvironmentHelper.IsUWPEnvironment)
                {
                    instance = new UWPLocalData();
                }
                else
                {
                    instance = new Win32LocalData();
                }
            }
            return instance;
        }
    }
}
