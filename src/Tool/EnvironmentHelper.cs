/*
 * Decides once, at type initialization, whether the process runs with a package identity, and
 * exposes the cached answer.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EasyPay.Tool
{
    /// <summary>
    /// 判断程序当前环境是UWP还是win32
    /// </summary>
    public static class EnvironmentHelper
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern Int32 GetCurrentPackageFullName(ref Int32 packageFullNameLength, StringBuilder packageFullName);

        private static readonly bool isUwpEnvironment = IsRunningAsUwp();
        public static bool IsUWPEnvironment => isUwpEnvironment;
        public static bool IsRunningAsUwp()
        {
            // Versions 6.1 and below return false without calling the package API.
            if (Environment.OSVersion.Version <= new Version(6, 1))
            {
                return false;
            }

            int length = 0;
            StringBuilder sb = new StringBuilder(0);
            // The first call with a zero-length buffer only fills length with the size needed.
            GetCurrentPackageFullName(ref length, sb);

            sb = new StringBuilder(length);
            int result = GetCurrentPackageFullName(ref length, sb);

            // Only the result code 15700 counts as not packaged; any other code, including other
            // failures, returns true.
            return result != 15700L;
        }
    }
}
