// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// NetOffice.Tools - the add-in attributes, the connection event delegates and modes, and the lookup
// of an add-in's error handler method.
using System;
using System.Linq;
using System.Reflection;

namespace NetOffice.Tools
{
    public enum ext_ConnectMode { ext_cm_AfterStartup = 0, ext_cm_Startup = 1, ext_cm_External = 2, ext_cm_CommandLine = 3 }

    public enum ext_DisconnectMode { ext_dm_HostShutdown = 0, ext_dm_UserClosed = 1 }

    public enum RegistrySaveLocation { LocalMachine = 0, CurrentUser = 1 }

    public enum ErrorMethodKind { OnConnection, OnDisconnection, OnStartupComplete, GetCustomUI, CTPFactoryAvailable }

    public delegate void OnStartupCompleteEventHandler(ref Array custom);

    public delegate void OnConnectionEventHandler(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);

    public delegate void OnDisconnectionEventHandler(ext_DisconnectMode RemoveMode, ref Array custom);

    /// <summary>Name, description and load behaviour under which the add-in registers (Excel's registration, not run here).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class COMAddinAttribute : Attribute
    {
        public COMAddinAttribute(string name, string description, int loadBehavior)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegistryLocationAttribute : Attribute
    {
        public RegistryLocationAttribute(RegistrySaveLocation value) { }
    }

    /// <summary>Marks the add-in method (ErrorMethodKind, Exception) that receives its errors.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ErrorHandlerAttribute : Attribute
    {
    }

    public static class AttributeHelper
    {
        /// <summary>The add-in's method marked [ErrorHandler], or null when it has none.</summary>
        public static MethodInfo GetRegisterErrorMethod(Type type)
        {
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.GetCustomAttributes(typeof(ErrorHandlerAttribute), true).Length > 0);
        }
    }
}
