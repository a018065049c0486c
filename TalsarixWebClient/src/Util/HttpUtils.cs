/*
 * Turns an object's public properties into a query string of name=value pairs, joined by '&' in
 * the order reflection returns them and escaped with Uri.EscapeDataString; for example new { a =
 * 1, b = "x y" } can give "a=1&b=x%20y".
 */
using System;
using System.Reflection;

namespace Talsarix.WebClient.Util
{
    public static class HttpUtils
    {
        public static string SerializeQueryString(object Parameters)
        {
            string result = "";
            int idx = 0;
            try
            {
                PropertyInfo[] propertyInfos = Parameters.GetType().GetProperties();

                foreach (var propertyInfo in propertyInfos)
                {
                    result += propertyInfo.Name + "=" + Uri.EscapeDataString(propertyInfo.GetValue(Parameters, null).ToString());
                    if (++idx < propertyInfos.Length)
                    { 
                        result += "&";
                    }
                }
            }
            catch (NullReferenceException ex)
            {
                // A null object or a null property value reaches this catch and is rethrown as
                // ArgumentNullException.
                throw new ArgumentNullException("Paramters cannot be a null object", ex);
            }

            return result;
        }
    }
}
