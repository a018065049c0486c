using System.Drawing;
using System.IO;
using stdole;
using Talsarix.Core;

namespace SeldeRia
{
    /// <summary>
    /// Ribbon pictures by name: the ribbon images compiled into the add-in (RibbonUI), or else a
    /// "name.png" file in the add-in's Resource folder.
    /// </summary>
    public static class ResourceUtil
    {
        /// <summary>
        /// Null when there is no picture of that name.
        /// </summary>
        public static IPictureDisp GetImageAsIPictureDisp(string name)
        {
            Image image = SeldeRia.Resource.RibbonUI.ResourceManager.GetObject(name) as Image;
            if (image == null && ResourceService.IsInit)
            {
                string file = ResourceService.GetFilePath(name + ".png");
                if (file != null && File.Exists(file))
                    image = Image.FromFile(file);
            }
            return image == null ? null : new StdPicture(image);
        }
    }

    /// <summary>
    /// Turns an OLE picture into a bitmap.
    /// </summary>
    public static class OleCreateConverter
    {
        public static Bitmap PictureDispToImage(IPictureDisp picture)
        {
            if (picture == null || picture.Image == null)
                return null;
            return new Bitmap(picture.Image);
        }
    }
}
