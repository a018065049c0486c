using System.Drawing;
using System.Windows.Forms;

namespace SeldeRia.Helper
{
    /// <summary>
    /// One image list shared by the resource trees, keyed by node type.
    /// </summary>
    public static class ImageHelper
    {
        public static readonly ImageList Images = new ImageList();

        /// <summary>
        /// Sets the list up once: 32-bit 16x16 icons, with the self-query types' icons.
        /// </summary>
        public static void InitImageList()
        {
            if (Images.Images.Count > 0)
                return;
            Images.ColorDepth = ColorDepth.Depth32Bit;
            Images.ImageSize = new Size(16, 16);
            foreach (var pair in SelfQueryHelper.SelfQueryTypeImage)
                addCatalogImage(pair.Value, pair.Key);
        }

        /// <summary>
        /// Adds image under key unless the key is there already.
        /// </summary>
        public static void addCatalogImage(Image image, string key)
        {
            if (image != null && !Images.Images.ContainsKey(key))
                Images.Images.Add(key, image);
        }

        /// <summary>
        /// -1 when there is no image for key.
        /// </summary>
        public static int getImageIndex(string key)
        {
            return Images.Images.IndexOfKey(key);
        }
    }
}
