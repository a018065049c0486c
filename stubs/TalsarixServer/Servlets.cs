// Stands in for the report server's plain HTTP endpoints: catalog tree icons
// (/vision/img/catalogtree/<TYPE>.gif|png), chart pictures (/vision/ExportServlet,
// /vision/OlapExportServlet), the system log export (/vision/MigrateServlet?type=exportlog) and
// the add-in's update file (/vision/addin/update.xml). Pictures are drawn, not stored.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;

namespace TalsarixServer
{
    static class Images
    {
        public static string Mime(string path)
        {
            return path.EndsWith(".gif", StringComparison.OrdinalIgnoreCase) ? "image/gif" : "image/png";
        }

        static byte[] Encode(Bitmap bmp, ImageFormat format)
        {
            using (bmp)
            using (var ms = new MemoryStream())
            {
                bmp.Save(ms, format);
                return ms.ToArray();
            }
        }

        /// <summary>A 16x16 icon whose colour follows the type name, with the type's first letter.</summary>
        public static byte[] Icon(string file)
        {
            string type = Path.GetFileNameWithoutExtension(file);
            var bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 7f))
            {
                int h = type.Aggregate(17, (a, ch) => a * 31 + ch) & 0xFFFFFF;
                g.Clear(Color.FromArgb(255, 64 + (h & 0x7F), 64 + ((h >> 8) & 0x7F), 64 + ((h >> 16) & 0x7F)));
                g.DrawString(type.Length > 0 ? type.Substring(0, 1) : "?", font, Brushes.White, 2, 2);
            }
            return Encode(bmp, Mime(file) == "image/gif" ? ImageFormat.Gif : ImageFormat.Png);
        }

        public static byte[] Thumb(string text)
        {
            var bmp = new Bitmap(96, 64);
            using (Graphics g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            {
                g.Clear(Color.White);
                g.DrawRectangle(Pens.Gray, 0, 0, 95, 63);
                g.DrawString(text ?? "", font, Brushes.Black, new RectangleF(4, 4, 88, 56));
            }
            return Encode(bmp, ImageFormat.Png);
        }

        /// <summary>A column chart of the bars as JPEG.</summary>
        public static byte[] Chart(List<KeyValuePair<string, double>> bars, int width, int height)
        {
            var bmp = new Bitmap(width > 0 ? width : 400, height > 0 ? height : 300);
            using (Graphics g = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            {
                g.Clear(Color.White);
                double max = bars.Count == 0 ? 1 : Math.Max(1, bars.Max(b => b.Value));
                float w = (bmp.Width - 20f) / Math.Max(1, bars.Count), top = 10, bottom = bmp.Height - 20;
                for (int i = 0; i < bars.Count; i++)
                {
                    float bh = (float)(bars[i].Value / max * (bottom - top));
                    g.FillRectangle(Brushes.SteelBlue, 10 + i * w + 2, bottom - bh, w - 4, bh);
                    g.DrawString(bars[i].Key, font, Brushes.Black, 10 + i * w + 2, bottom + 2);
                }
            }
            return Encode(bmp, ImageFormat.Jpeg);
        }

        public static string Svg(List<KeyValuePair<string, double>> bars)
        {
            double max = bars.Count == 0 ? 1 : Math.Max(1, bars.Max(b => b.Value));
            var svg = new StringBuilder("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"400\" height=\"300\">");
            for (int i = 0; i < bars.Count; i++)
            {
                double w = 380.0 / bars.Count, h = bars[i].Value / max * 260;
                svg.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                    "<rect x=\"{0:0.#}\" y=\"{1:0.#}\" width=\"{2:0.#}\" height=\"{3:0.#}\" fill=\"steelblue\"/><text x=\"{0:0.#}\" y=\"295\">{4}</text>",
                    10 + i * w, 280 - h, w - 4, h, SecurityElement.Escape(bars[i].Key));
            }
            return svg.Append("</svg>").ToString();
        }
    }

    partial class Server
    {
        /// <summary>ExportServlet / OlapExportServlet: the chart of an open query (form clientId, width, height).</summary>
        void ChartImage(HttpListenerResponse resp, NameValueCollection form, Session session)
        {
            Query q = null;
            if (session != null) lock (Store.Sync) session.Queries.TryGetValue(form["clientId"] ?? "", out q);
            if (q == null) { resp.StatusCode = 404; return; }
            List<KeyValuePair<string, double>> bars;
            lock (Store.Sync) bars = Bars(q);
            int w, h;
            int.TryParse(form["width"], out w);
            int.TryParse(form["height"], out h);
            Send(resp, Images.Chart(bars, w, h), "image/jpeg");
        }

        /// <summary>MigrateServlet?type=exportlog: the server's call log as a zip, for users with the log export function.</summary>
        void ExportLog(HttpListenerResponse resp, Session session)
        {
            if (session == null || !session.User.Has("MANAGE_TOOLKIT_EXPORTSYSTEMLOG")) { resp.StatusCode = 403; return; }
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                using (var w = new StreamWriter(zip.CreateEntry("server.log").Open(), Encoding.UTF8))
                    lock (Log) foreach (string line in Log) w.WriteLine(line);
                Send(resp, ms.ToArray(), "application/zip");
            }
        }

        /// <summary>The add-in's update file: the newest version and where to fetch it.</summary>
        string UpdateFile(HttpListenerRequest req)
        {
            string baseUrl = "http://" + req.Url.Authority + "/vision/addin/";
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<item>\n  <version>" + Store.System["addinVersion"] + "</version>\n  <url>" + baseUrl
                + "SeldeRia-" + Store.System["addinVersion"] + ".zip</url>\n  <changelog>" + baseUrl + "changelog.html</changelog>\n  <mandatory>false</mandatory>\n</item>\n";
        }
    }
}
