using System.Windows.Forms;

namespace Talsarix.WebClient.Util
{
    /// <summary>
    /// Common base of the add-in's dialogs. The dialogs use only what Form itself offers.
    /// </summary>
    public class FormBase : Form
    {
    }
}
