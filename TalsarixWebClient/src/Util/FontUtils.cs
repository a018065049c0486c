using System.Drawing;
using System.Drawing.Text;
using System.Linq;

namespace Talsarix.WebClient.Util
{
    /// <summary>
    /// The fonts installed on this machine.
    /// </summary>
    public class FontUtils
    {
        public string[] GetAllFontNames()
        {
            using (InstalledFontCollection fonts = new InstalledFontCollection())
                return fonts.Families.Select(f => f.Name).ToArray();
        }
    }
}
