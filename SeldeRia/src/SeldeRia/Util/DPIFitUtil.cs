using System;
using System.Drawing;
using System.Windows.Forms;

namespace SeldeRia.Util
{
    public static class DPIFitUtil
    {
        static float defaultDpiX;
        static float defaultDpiY;
        static float dpiX;
        static float dpiY;

        /// <summary>
        /// Starts at 96 on both axes, then reads the actual screen DPI once per process from the
        /// desktop graphics (IntPtr.Zero).
        /// </summary>
        static DPIFitUtil()
        {
            defaultDpiX = 96;
            defaultDpiY = 96;
            dpiX = 96;
            dpiY = 96;

            using (Graphics gh = Graphics.FromHwnd(IntPtr.Zero))
            {

                dpiX = gh.DpiX;
                dpiY = gh.DpiY;

            }
        }

        /// <summary>
        ///  dip -> default 96dpi
        /// </summary>
        /// <param name="width"> size of dip </param>
        public static int FitWidth(int width)
        {
            // At 144 DPI, 100 becomes 150; the cast truncates, so 101 gives 151, not 152.
            return  (int)(width * dpiX / defaultDpiX);


        }
        /// <summary>
        ///  dip -> default 96dpi
        /// </summary>
        /// <param name="height"> size of dip </param>
        public static int FitHeight(int height)
        {
            return (int)(height * dpiY / defaultDpiY);

        }
        /// <summary>
        ///  dip -> default 96dpi
        /// </summary>
        /// <param name="point"> point of dip </param>
        public static Point FitPoint(Point point)
        {
            // Point is a struct, so only the returned copy is scaled and the caller's value stays
            // unchanged.
            point.X = FitWidth(point.X);
            point.Y = FitHeight(point.Y);
            return point;

        }
    }
}
