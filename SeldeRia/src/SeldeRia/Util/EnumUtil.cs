/*
 * Reads the Description attributes of enum members, swapping Chinese text for localized resource
 * strings, and lists every member with its name, int value and description.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Resources;


namespace SeldeRia.Util
{
    /// <summary>
    /// 枚举类工具
    /// </summary>
    public class EnumUtil
    {

        public static string GetDescription<T>(T value)
        {
            
            string description = "";
            // value.ToString() must name a declared member; an undefined number or combined flags
            // leaves GetField null, and this line throws.
            object[] objs = typeof(T).GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), true);
            if (objs.Length == 0) //对象没有DescriptionAttribute属性
                return "";
            DescriptionAttribute da = objs[0] as DescriptionAttribute;
            description = da.Description;
            //匹配中文
            if (Regex.IsMatch(description,"[\u4e00-\u9fa5]"))
            {
                // A description containing a character in U+4E00–U+9FA5 is replaced by the
                // resource "TypeName_Member", e.g. Color.Red looks up "Color_Red"; a missing
                // resource gives null.
                string resourceKey = string.Format("{0}_{1}", typeof(T).Name, value.ToString());
                description = SeldaRa.ResourceManager.GetString(resourceKey, SeldaRa.Culture);
            }
            return description;

        }

        /// <summary>
        /// 得到当前枚举类所有枚举名及描述
        /// </summary>
        public static IList<EnumElement<T>> GetElement<T>()
        {
            List<EnumElement<T>> enumList = new List<EnumElement<T>>();
            Type t = typeof(T);
         
            // The int loop variable requires an int-backed enum; other underlying types throw
            // InvalidCastException.
            foreach (int value in Enum.GetValues(t))
            {
                EnumElement<T> element = new EnumElement<T>();
                element.Name = Enum.GetName(t, value);
                element.Value = value;
                element.Element = (T)Enum.Parse(t, value.ToString());
                element.Description = GetDescription(element.Element);
                enumList.Add(element);
                
            }
            return enumList;
        }
    }
}
