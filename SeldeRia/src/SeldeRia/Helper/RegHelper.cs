/*
 * Makes sure per-process Internet Explorer feature-control values are set in the registry for the
 * listed executables. Each entry is read through RegUtil and written only when the stored text
 * differs from the wanted value.
 */
using Newtonsoft.Json.Linq;
using SeldeRia.Util;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace SeldeRia.Helper
{
    class RegHelper
    {
        /// <summary>
        /// Under this key, a value of 11000 for an executable selects IE11 document mode for the
        /// browser controls it hosts.
        /// </summary>
        private const string WebBrowserRegPath = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
        private const string TouchModeRegPath = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_NINPUT_LEGACYMODE";
        //注册表信息
        private static List<RegUpdateObj> updateRegister = new List<RegUpdateObj>()
        {
            //不开启触摸支持
            new RegUpdateObj(TouchModeRegPath, "Excel.exe", "0"),
            new RegUpdateObj(TouchModeRegPath, "et.exe", "0"),
            new RegUpdateObj(TouchModeRegPath, "WebBrowser.exe", "0"),
            new RegUpdateObj(TouchModeRegPath, "wpsoffice.exe", "0"),
            new RegUpdateObj(TouchModeRegPath, "wps.exe", "0"),
            //使用IE11内核
            new RegUpdateObj(WebBrowserRegPath, "WebBrowser.exe", "11000"),
            new RegUpdateObj(WebBrowserRegPath, "Excel.exe", "11000"),
            new RegUpdateObj(WebBrowserRegPath, "et.exe", "11000"),
            new RegUpdateObj(WebBrowserRegPath, "wpsoffice.exe", "11000"),
            new RegUpdateObj(WebBrowserRegPath, "wps.exe", "11000"),
        };

        /// <summary>
        /// 设置IE的注册表信息
        /// </summary>
        /// <returns></returns>
        public static bool setValueRegEdit()
        {
            // Every entry is visited in list order, and the method reports true whatever each
            // write does.
            foreach (var item in updateRegister)
            {
                regEdit(item);
            }
            return true;
        }

        private static void regEdit(RegUpdateObj register)
        {
            string currentValue = RegUtil.getValueRegEdit(register.path, register.key);
            // A missing or null current value never equals the wanted text, so it is written as
            // well.
            if (!register.value.Equals(currentValue))
            {
                RegUtil.SetValueRegEdit(register.path, register.key, register.value);
            }
        }
    }


    /// <summary>
    /// Plain holder for one registry write: the subkey path, the value name and the string data to
    /// store.
    /// </summary>
    class RegUpdateObj
    {
        public RegUpdateObj(string _path, string _key, string _value)
        {
            path = _path;
            key = _key;
            value = _value;
        }

        //注册表项路径
        public string path { get; set; }

        //要修改的key
        public string key { get; set; }

        //要修改的value
        public string value { get; set; }


    }

}
