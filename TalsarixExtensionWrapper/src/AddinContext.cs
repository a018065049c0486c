/*
 * Process-wide static holder for the add-in's shared state: the login flag, the Excel application,
 * the web connection and the add-in object. Each is a plain settable property with no locking.
 */
using Talsarix.WebClient;

using NetOffice.ExcelApi;


namespace Talsarix.ExtensionWrapper
{
    public static class AddinContext
    {
        private static bool isLogin;

        public static bool IsLogin
        {
            get { return isLogin; }
            set { isLogin = value; }
        }

        private static Application excelApplication;

        public static Application Application
        {
            get { return excelApplication; }
            set { excelApplication = value; }
        }

        private static WebConnect webConnect;

        public static WebConnect WebConnect
        {
            get { return webConnect; }
            set { webConnect = value; }
        }

        private static object excelAddin;

        public static object ExcelAddin
        {
            get { return excelAddin; }
            set { excelAddin = value; }
        }

        /// <summary>
        /// 当前的插件实例
        /// </summary>
        public static IExcelAddinInternal ExcelAddinInternal
        {
                // Casts ExcelAddin with as, so this returns null when nothing has been set or when
                // the object does not implement IExcelAddinInternal.
                get
                {
                    return ExcelAddin as IExcelAddinInternal;
                }
        }
    }
}
