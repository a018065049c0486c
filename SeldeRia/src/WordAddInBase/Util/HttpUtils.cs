/*
 * Turns an object's public properties into a URL query string of name=value pairs joined by "&".
 */
using System;
using System.Reflection;
using System.Web;


namespace WordAddInBase.Util
{
    public static class HttpUtils
    {
       
        public static string SerializeQueryString(object Parameters)
        {
            string queryString = "";
            int i = 0;
            try
            {
                PropertyInfo[] propInfo = Parameters.GetType().GetProperties();
                foreach (var prop in propInfo)
                {
                    // Values are escaped but names are not; e.g. new { q = "a b", n = 2 } gives
                    // "q=a%20b&n=2". A null object or property value raises
                    // NullReferenceException, rethrown as ArgumentNullException.
                    queryString += prop.Name + "=" + Uri.EscapeDataString(prop.GetValue(Parameters, null).ToString());
                    if (++i < propInfo.Length)
                        queryString += "&";
                }
            }
            catch (NullReferenceException e)
            {
                throw new ArgumentNullException("Paramters cannot be a null object", e);
            }
            return queryString;
        }
    }
}
