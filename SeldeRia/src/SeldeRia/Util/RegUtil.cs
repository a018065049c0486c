/*
 * Reads and writes registry data for the add-in. Helpers under HKEY_CURRENT_USER create keys,
 * write DWord values, read values as text and test case-insensitively for subkey or value names.
 * The data directory comes from an HKEY_LOCAL_MACHINE value read once at type load, and a
 * configured data path can override it. The create, write and read helpers turn any exception into
 * a failure result; the two search helpers catch nothing.
 */
using System;
using Microsoft.Win32;

namespace SeldeRia.Util
{
    /// <summary>
    /// 注册表相关
    /// </summary>
    public static  class RegUtil
    {
        /// <summary>
        /// Add-in key under HKEY_LOCAL_MACHINE whose DataPath value gives the directory.
        /// </summary>
        private static string ExcelDirRegPath = @"Software\Microsoft\Office\Excel\Addins\SeldeRia.ExcelAddin";
        /// <summary>
        /// Must stay declared after ExcelDirRegPath, because static initializers run in text order
        /// and GetExcelDirRegValue reads that path; holds "" when neither registry view has the
        /// value.
        /// </summary>
        private static string _excelDir = GetExcelDirRegValue();
        #region bool createItemRegEdit(string path)
        /// <summary>
        /// 创建注册表项
        /// </summary>
        /// <param name="path">所在相对路径</param>
        public static bool CreateItemRegEdit(string path)
        {
            // CreateSubKey also opens a key that already exists, so this returns true for existing
            // keys; any exception gives false.
            try
            {
                RegistryKey hkml = Registry.CurrentUser;
                hkml.CreateSubKey(path);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region int setValueRegEdit(string path, string name, string value)
        /// <summary>
        /// 设置注册表项的值
        /// </summary>
        /// <param name="path">所在相对路径</param>
        /// <param name="name">注册表项</param>
        /// <param name="value">注册表值</param>
        public static int SetValueRegEdit(string path, string name, string value)
        {
            try
            {
                RegistryKey hkml = Registry.CurrentUser;
                RegistryKey myKey = hkml.OpenSubKey(path, true);
                if (myKey == null)
                {
                    //如果此键不存在则创建
                    myKey = hkml.CreateSubKey(path, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                // A missing key is created first. The value is stored as DWord, so it must be text
                // convertible to a 32-bit integer, e.g. "1"; otherwise SetValue throws and 0 is
                // returned.
                myKey.SetValue(name, value, RegistryValueKind.DWord);
            }
            catch (Exception)
            {
                return 0;
            }
            return 1;
        }
        #endregion

        #region string getValueRegEdit(string path, string name) 
        /// <summary>
        /// 获取注册表项的值
        /// </summary>
        /// <param name="path">所在相对路径</param>
        /// <param name="name">注册表项</param>
        public static string getValueRegEdit(string path, string name)
        {
            try
            {
                RegistryKey hkml = Registry.CurrentUser;
                RegistryKey myKey = hkml.OpenSubKey(path, RegistryKeyPermissionCheck.ReadSubTree, System.Security.AccessControl.RegistryRights.ReadKey);
                // A missing key or value makes this line throw, and the catch returns ""; so ""
                // cannot be told apart from a stored empty string.
                return  myKey.GetValue(name).ToString();
            }
            catch (Exception)
            {
                return "";
            }            
        }
        #endregion

        #region bool searchItemRegEdit(string path, string name) 
        /// <summary>
        /// 查找相对路径是否存在注册表项
        /// </summary>
        /// <param name="path">所在相对路径</param>
        /// <param name="name">是否存在此项</param>
        public static bool SearchItemRegEdit(string path, string name)
        {
            // Names are compared by upper-casing both sides, e.g. "office" matches a subkey
            // "Office"; a missing path leaves hkIC null and GetSubKeyNames throws uncaught.
            RegistryKey hkml = Registry.CurrentUser;
            RegistryKey hkIC = hkml.OpenSubKey(path);
            string[] fathers = hkIC.GetSubKeyNames();
            //遍历所有子键    
            foreach (string father in fathers)
            {
                //如果子键名称与输入的相同则返回查找返回成功
                if (father.ToUpper() == name.ToUpper())
                {
                    hkml.Close();
                    return true;
                }
            }
            hkml.Close();
            return false;
        }
        #endregion

        #region bool searchValueRegEdit(string path, string value) 
        /// <summary>
        /// 查找相对路径下是否存在注册表值
        /// </summary>
        /// <param name="path">所在相对路径</param>
        /// <param name="value">是否存在此值</param>
        public static bool SearchValueRegEdit(string path, string value)
        {
            RegistryKey hkml = Registry.CurrentUser;
            RegistryKey hkIC = hkml.OpenSubKey(path);
            // Compares value names, not data, with the same upper-case match; a missing path
            // throws here too.
            string[] names = hkIC.GetValueNames();
            //遍历所有值    
            foreach (string name in names)
            {
                //如果值名称与输入的相同则返回查找返回成功
                if (name.ToUpper() == value.ToUpper())
                {
                    hkml.Close();
                    return true;
                }
            }
            hkml.Close();
            return false;
        }
        #endregion

        public static string GetExcelDir()
        {      
            // A non-empty configured path replaces the stored directory with that path joined to
            // the project temp path; an empty one returns the registry-derived value unchanged.
            string dir = Talsarix.WebClient.Util.GlobalConfig.Settings.DataPath;
            if (!String.IsNullOrEmpty(dir))
                _excelDir = System.IO.Path.Combine(dir, SeldeRia.Helper.WindowHelper.GetProjectTempPath());
            return _excelDir;
        }

        public static string GetExcelDirRegValue()
        {
            try
            {
                // The 32-bit view is tried first, then the 64-bit one; any failure, including a
                // missing key (OpenSubKey returns null), falls through to the next attempt.
                RegistryKey installKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                RegistryKey excelAssistant = installKey.OpenSubKey(ExcelDirRegPath);
                var dirValue = excelAssistant.GetValue("DataPath");
                if (dirValue != null)
                {
                    return dirValue.ToString();
                }
            }
            catch(Exception) { }
            try
            {
                RegistryKey installKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                RegistryKey excelAssistant = installKey.OpenSubKey(ExcelDirRegPath);
                var dirValue = excelAssistant.GetValue("DataPath");
                if (dirValue != null)
                {
                    return dirValue.ToString();
                }
            }
            catch (Exception) { }
            // Reached when neither view yields a DataPath value.
            return "";
        }
    }
}
