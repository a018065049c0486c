/*
 * Lets script in the chart designer page call back into NewReportForm: the class is COM-visible so
 * the page's script can invoke it, and each call returns the matching form method's result
 * unchanged.
 */
using System.Runtime.InteropServices;

namespace SeldeRia
{
    public partial class NewReportForm
    {
        /// <summary>
        /// The chart designer page reaches this object as "customHost". Each method only forwards to
        /// the form.
        /// </summary>
        [ComVisible(true)]
        public class ScriptHelper
        {
            /// <summary>
            /// The form every call goes to, fixed when the helper is built.
            /// </summary>
            private readonly NewReportForm reportForm;

            public ScriptHelper(NewReportForm reportForm)
            {
                this.reportForm = reportForm;
            }

            public string getSelectTag()
            {
                return reportForm.GetSelectTag();
            }

            public string getParameters()
            {
                return reportForm.GetOutputParameters();
            }

            /// <summary>
            /// A call that leaves out address passes an empty string to the form.
            /// </summary>
            public string editField(string address = "")
            {
                return reportForm.editField(address);
            }

            public string selectRelatedCell(string address = "")
            {
                return reportForm.selectRelatedCell(address);
            }

            public void doEchartComfirmClick(string pictureData)
            {
                reportForm.doEchartComfirmClick(pictureData);
            }
        }
    }
}
