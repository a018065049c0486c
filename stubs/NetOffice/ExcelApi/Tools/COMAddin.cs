// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// NetOffice.ExcelApi.Tools.COMAddin, the base class of an Excel COM add-in.
//
// Host API (what Excel does, for a host program that has no Excel):
//   var app = new NetOffice.ExcelApi.Application();
//   var addin = new SeldeRia.ExcelAddin();
//   addin.Connect(app);      // Excel's order: OnConnection(ext_cm_AfterStartup), GetCustomUI("Microsoft.Excel.Workbook")
//                            // and the ribbon's onLoad callback with a new IRibbonUI, CTPFactoryAvailable, OnStartupComplete
//   addin.RibbonXml          // the ribbon XML GetCustomUI returned (null if it failed)
//   addin.Ribbon             // the IRibbonUI given to onLoad: read InvalidateCount/ActiveTab, or handle Changed
//   addin.InvokeCallback("OnAction", new IRibbonControl(id, tag))   // a ribbon click: calls the callback named in onAction
//   addin.TaskPaneFactory.Panes      // the custom task panes: show the Visible ones (ContentControl, DockPosition, Width, Title);
//                                    // TaskPaneFactory.PanesChanged tells when one is created, shown, hidden or deleted
//   app.CommandBars["Cell"].Controls // the context-menu entries the add-in added; CommandBarButton.Click() runs one
//   addin.Disconnect();      // OnDisconnection(ext_dm_HostShutdown)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using NetOffice.OfficeApi;
using NetOffice.OfficeApi.Tools;
using NetOffice.Tools;

namespace NetOffice.ExcelApi.Tools
{
    public class COMAddin : COMObject
    {
        public Application Application { get; private set; }

        /// <summary>Panes declared by the add-in, created once the factory is there.</summary>
        public CustomTaskPaneCollection TaskPanes { get; } = new CustomTaskPaneCollection();

        /// <summary>The created panes' controls that implement ITaskPane.</summary>
        public List<ITaskPane> TaskPaneInstances { get; } = new List<ITaskPane>();

        public ICTPFactory TaskPaneFactory { get; set; }

        public string RibbonXml { get; private set; }

        public IRibbonUI Ribbon { get; private set; }

        public event OnStartupCompleteEventHandler OnStartupComplete;
        public event OnConnectionEventHandler OnConnection;
        public event OnDisconnectionEventHandler OnDisconnection;

        /// <summary>The ribbon XML of the add-in; none by default.</summary>
        public virtual string GetCustomUI(string RibbonID)
        {
            return null;
        }

        /// <summary>Office hands over its pane factory: the declared panes are created.</summary>
        public virtual void CTPFactoryAvailable(object CTPFactoryInst)
        {
            try
            {
                TaskPaneFactory = new ICTPFactory(Application, CTPFactoryInst);
                foreach (TaskPaneInfo info in TaskPanes)
                {
                    info.Pane = TaskPaneFactory.CreateCTP(info.Type.FullName, info.Title);
                    info.IsLoaded = true;
                    var taskPane = info.Pane.ContentControl as ITaskPane;
                    if (taskPane != null)
                    {
                        TaskPaneInstances.Add(taskPane);
                        taskPane.OnConnection(Application, new object[0]);
                    }
                    foreach (var p in info.ChangedProperties)
                        info.Pane.GetType().GetProperty(p.Key).SetValue(info.Pane, p.Value, null);
                }
            }
            catch (Exception exception)
            {
                RaiseErrorHandlerMethod(ErrorMethodKind.CTPFactoryAvailable, exception);
            }
        }

        /// <summary>Hands an error to the add-in's [ErrorHandler] method, if it has one.</summary>
        protected void RaiseErrorHandlerMethod(ErrorMethodKind methodKind, Exception exception)
        {
            var method = AttributeHelper.GetRegisterErrorMethod(GetType());
            if (method != null)
                method.Invoke(method.IsStatic ? null : this, new object[] { methodKind, exception });
        }

        /// <summary>Text of an embedded resource (full manifest name, or its ending) of the add-in's assembly, or null.</summary>
        public static string ReadRessourceFile(string fileName)
        {
            var assemblies = new[] { Assembly.GetCallingAssembly() }.Concat(AppDomain.CurrentDomain.GetAssemblies());
            foreach (var assembly in assemblies)
            {
                if (assembly.IsDynamic)
                    continue;
                var name = assembly.GetManifestResourceNames()
                    .FirstOrDefault(n => n == fileName || n.EndsWith("." + fileName, StringComparison.Ordinal));
                if (name == null)
                    continue;
                using (var reader = new StreamReader(assembly.GetManifestResourceStream(name), Encoding.UTF8))
                    return reader.ReadToEnd();
            }
            return null;
        }

        /// <summary>Host: connects the add-in to the application the way Excel does at start-up.</summary>
        public void Connect(Application application)
        {
            Application = application;
            Array custom = new object[0];
            OnConnection?.Invoke(application, ext_ConnectMode.ext_cm_AfterStartup, this, ref custom);
            LoadRibbon();
            CTPFactoryAvailable(application);
            OnStartupComplete?.Invoke(ref custom);
        }

        /// <summary>Host: Excel unloads the add-in.</summary>
        public void Disconnect()
        {
            Array custom = new object[0];
            OnDisconnection?.Invoke(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }

        /// <summary>Host: calls the add-in's public ribbon callback of that name (as named in the ribbon XML).</summary>
        public object InvokeCallback(string name, params object[] args)
        {
            var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            if (method == null)
                throw new MissingMethodException(GetType().FullName, name);
            return method.Invoke(this, args);
        }

        private void LoadRibbon()
        {
            RibbonXml = GetCustomUI("Microsoft.Excel.Workbook");
            if (string.IsNullOrEmpty(RibbonXml))
                return;
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(RibbonXml);
            Ribbon = new IRibbonUI();
            var onLoad = doc.DocumentElement.GetAttribute("onLoad");
            if (onLoad.Length > 0)
                InvokeCallback(onLoad, Ribbon);
        }
    }
}
