using System.Windows.Forms;

namespace Talsarix.WebClient.Util
{
    /// <summary>
    /// Common base of the add-in's panels and setting controls. They use only what UserControl
    /// itself offers.
    /// </summary>
    public class UserControlBase : UserControl
    {
    }
}
