// Stands in for Excel's object model (NetOffice wrapper), written from the project's callers:
// the interface a task pane's UserControl implements to receive the application when it is created.
namespace NetOffice.ExcelApi.Tools
{
    public interface ITaskPane
    {
        void OnConnection(Application application, object[] customArguments);
    }
}
