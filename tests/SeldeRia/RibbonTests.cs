/*
 * Starts the add-in once inside a shared Excel application and checks the ribbon XML it gives
 * Office. Every action id in a set list must appear as exactly one button wired to the OnAction
 * and OnGetLabel callbacks, and the label must come from that callback rather than from literal
 * text. The ConnectedAddin fixture points the settings and log folder at a new temporary directory
 * and sets a Chinese UI culture before it creates and connects the add-in. Every class marked with
 * the "ConnectedAddin" collection, AddressTests included, shares that one fixture and its Excel
 * application.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using NetOffice.ExcelApi;
using NetOffice.OfficeApi;
using SeldeRia;
using Xunit;

namespace Tests.SeldeRiaAddin
{
    /// <summary>The add-in started by the host once: settings and logs in a temporary folder, Chinese UI.</summary>
    public class ConnectedAddin : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without dashes, so each run gets its own folder and
        /// starts with no saved settings or logs.
        /// </summary>
        public readonly string DataDir = Path.Combine(Path.GetTempPath(), "selderia-" + Guid.NewGuid().ToString("N"));
        public readonly Application App = new Application();
        public readonly ExcelAddin Addin;

        /// <summary>
        /// Both the environment variable and the culture are set before the add-in is created and
        /// connected, because those steps read them.
        /// </summary>
        public ConnectedAddin()
        {
            // Mono's ApplicationData folder, where AddinSettings and the log live.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", DataDir);
            // The add-in takes the thread's UI culture when its Language setting is "default".
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
            Addin = new ExcelAddin();
            Addin.Connect(App);
        }

        public void Dispose()
        {
            // The add-in disconnects at once, but the data folder is only queued for deletion at
            // process exit, and an IOException from that delete is ignored.
            Addin.Disconnect();
            // AddinSettings keeps its folder for the whole process: the folder goes when the run ends.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(DataDir, true); } catch (IOException) { } };
        }
    }

    /// <summary>
    /// xUnit creates one ConnectedAddin for all classes in this named collection, runs their tests
    /// one after another rather than in parallel, and disposes the fixture after the last one.
    /// </summary>
    [CollectionDefinition("ConnectedAddin")]
    public class ConnectedAddinCollection : ICollectionFixture<ConnectedAddin> { }

    [Collection("ConnectedAddin")]
    public class RibbonTests
    {
        /// <summary>
        /// XPath 1.0 matches an unprefixed name only to elements that have no namespace, so the
        /// customUI elements are reached through a prefix bound to this URI.
        /// </summary>
        private const string Ns = "http://schemas.microsoft.com/office/2009/07/customui";

        /// <summary>Every id ExcelAddin.OnAction handles (prefix PelraVio2007.).</summary>
        private static readonly string[] ActionIds = (
            "loginlogoutBtn loginBtn logoutBtn configBtn exportXml helpBtn checkUpdate aboutBtn feedback " +
            "new open save saveas saveasM saveasTemplate viewXml refParam paramLayout pageConfig regionSetting regionHideSetting clearLocalCache " +
            "preview execExcel execExcelWithParams PrevPage NextPage upload " +
            "reset reset2 resetExcel resetExcel2 resetAndApplyChart resetAndApplyChart2 " +
            "refreshTable refreshDataSet refreshAllTable clearTable clearAllTable insertLeftColumn insertRightColumn sheetSetting webSheetDisplay webSheetHiddenEdit " +
            "fieldLocation fieldLocation1 fieldLocation2 fieldLocation3 fieldLocation4 filter moreConfig clearCell clearCellFormat cellFormat.clear " +
            "editCellMacroGuide editShapeMacroGuide1 editShapeMacroGuide2 editShapeMacroGuide2_1 editShapeMacroGuide3 editShapeMacroGuide4 editShapeMacroGuide4_1 editShapeMacroGuide5 editShapeMacroGuide6 editShapeMacroGuide7 editShapeMacroGuide8 editShapeMacroGuide9 editMacro " +
            "fillRule cellWriteBack cellWriteBackList cellPaging " +
            "datasetMgr customiz.param customiz.convertRule customiz.dataFormat customiz.macro mgr mgr.sys mgr.user mgr.mobile mgr.meta mgr.session mgr.task mgr.dirPublish mgr.dataImport tool importFile " +
            "paramValueSetting paramValueSetting2 paramValueBroadcast " +
            "InsertChart InsertChartRows InsertChartColumns InsertChart2 InsertChartRows2 InsertChartColumns2 ChangeChart ChangeChart2 ChangeChart3 saveChartTemplate saveChartTemplate2 saveChartTemplate3 " +
            "settingExChartParentCell unSettingExChartParentCell settingExChartParentCell2 unSettingExChartParentCell2 " +
            "settingEChartsParentCell unSettingEChartsParentCell settingEChartsParentCell2 unSettingEChartsParentCell2 " +
            "control.button control.radio control.checkbox control.combobox control.textbox control.scrollbar control.date control.numericalbox control.slider control.iframe control.tab control.swiper control.marquee " +
            "pictureExtraSettings pictureExtraSettings1 pictureExtraMoveTo pictureExtraMoveTo1 pictureAjaxRefresh pictureAjaxRefresh1 pictureAjaxRefreshCancel pictureAjaxRefreshCancel1 " +
            "SelectTabs SelectTabs2 ViewTabs ViewTabs2 adjustSize adjustSize2 TabAlignLeft TabAlignLeft2 TabAlignTop TabAlignTop2 TabAlignRight TabAlignRight2 TabAlignBottom TabAlignBottom2 TabAlignAll TabAlignAll2 SwiperAlignAll SwiperAlignAll2 " +
            "cellSendData cellSendData1 editCells dataTransferValue dataTransferValue1 " +
            "restrictedRuleList restrictedRuleListRow restrictedRuleListColumn restrictedRuleListCell restrictedRuleListRange restrictedRuleListPicture restrictedRuleListShape restrictedRuleListChartArea " +
            "convertAugmentedToSelfQuery").Split(' ');

        private readonly ConnectedAddin host;

        public RibbonTests(ConnectedAddin host)
        {
            this.host = host;
        }

        [Fact]
        public void GetCustomUI_GivesEveryActionIdAButtonReachingOnAction_WithItsLabelFromOnGetLabel()
        {
            // This pins the list at 163 distinct ids. A dropped id, or two names run together
            // because a space is missing, changes the count.
            Assert.Equal(163, ActionIds.Distinct().Count());
            Assert.False(string.IsNullOrEmpty(host.Addin.RibbonXml));
            var doc = new XmlDocument();
            // LoadXml throws if the add-in's ribbon text is not well-formed XML, which fails the
            // test before any lookup.
            doc.LoadXml(host.Addin.RibbonXml);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("c", Ns);
            // The tab id keeps the SeldeRia2007 spelling while the button ids use the
            // PelraVio2007. prefix.
            Assert.NotNull(doc.SelectSingleNode("//c:tab[@id='SeldeRia2007']", ns));
            // onLoad reached the add-in, so Invalidate/ActivateTab have a ribbon to work on.
            Assert.NotNull(host.Addin.Ribbon);

            foreach (string name in ActionIds)
            {
                string id = "PelraVio2007." + name;
                // The search covers the whole document, so a button defined twice in different
                // groups also shows up, and the message reports the count it found.
                var buttons = doc.SelectNodes("//c:button[@id='" + id + "']", ns).Cast<XmlElement>().ToList();
                Assert.True(buttons.Count == 1, id + ": " + buttons.Count + " buttons");
                XmlElement button = buttons[0];
                Assert.Equal("OnAction", button.GetAttribute("onAction"));
                Assert.Equal("OnGetLabel", button.GetAttribute("getLabel"));
                Assert.False(button.HasAttribute("label"), id + " keeps a literal label");
                // Calls the add-in's getLabel callback by name with a control carrying this id, as
                // Office would, so each id needs a label entry in the current language.
                var label = (string)host.Addin.InvokeCallback("OnGetLabel", new IRibbonControl(id));
                Assert.False(string.IsNullOrEmpty(label), id + " has no label");
            }
            // No element anywhere keeps a literal text beside its get* callback.
            Assert.Empty(doc.SelectNodes("//*[@id][@label or @screentip or @supertip or @title or @description]"));
        }
    }
}
