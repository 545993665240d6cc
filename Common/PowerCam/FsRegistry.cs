using System;
using Microsoft.Win32;

namespace PowerCam
{
    /// <summary>
    /// The programs' settings under HKEY_CURRENT_USER\Software\PowerCam\&lt;section&gt; (Mono keeps
    /// that registry in the user's home folder).
    /// </summary>
    public class FsRegistry
    {
        private const string ROOT_KEY = @"Software\PowerCam";

        /// <summary>
        /// The value of strKey in strSection as a string, or strDefault when there is none.
        /// </summary>
        public static string GetSetting(string strSection, string strKey, string strDefault)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ROOT_KEY + @"\" + strSection))
            {
                object value = (key == null) ? null : key.GetValue(strKey);
                return (value == null) ? strDefault : value.ToString();
            }
        }

        public static void SaveSetting(string strSection, string strKey, string strValue)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ROOT_KEY + @"\" + strSection))
            {
                key.SetValue(strKey, strValue ?? "");
            }
        }
    }
}
