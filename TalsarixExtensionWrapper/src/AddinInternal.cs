/*
 * Contracts the add-in object and ribbon extenders implement; RibbonUILoader instantiates
 * IRibbonUIExtend classes and passes them the ribbon document to edit in place.
 */
using NetOffice.ExcelApi;
using Talsarix.WebClient;

namespace Talsarix.ExtensionWrapper
{
    public interface IExcelAddinInternal
    {
        WebConnect ExcelWebConnect { get; }

        Application ExcelApplication { get; }
    }

    public interface IRibbonUIExtend
    {
        void Extend(System.Xml.XmlDocument document);
    }

}
