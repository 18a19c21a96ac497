/*
 * Stand-in for the map renderer that the tile worker drives (the GIS host is not on this
 * machine). It reads a small plain-text map document and draws it with System.Drawing.
 *
 * Map document (.map), one item a line, a line starting with '#' is a comment, coordinates in
 * map units:
 *   extent XMIN YMIN XMAX YMAX                  the map's full extent (GetBound)
 *   datasource NAME                             needs a login handed on by AppendLoginInfo
 *   polygon #RRGGBB[AA] X1 Y1 X2 Y2 X3 Y3 ...    filled polygon
 *   line #RRGGBB[AA] WIDTH X1 Y1 X2 Y2 ...       polyline, WIDTH in pixels at 96 DPI
 *   point #RRGGBB[AA] SIZE X Y                  filled circle, SIZE in pixels at 96 DPI
 * Where the map has nothing, the drawn image is transparent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

namespace TeltaFen
{
    public class TilePainter
    {
        private static readonly Dictionary<string, string> logins = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private class Shape
        {
            public string Kind;
            public Color Color;
            public float Size;
            public double[] Points;
        }

        private readonly List<Shape> shapes = new List<Shape>();
        private double bxmin, bymin, bxmax, bymax;

        public static void AppendLoginInfo(string dataSource, string userName, string password)
        {
            lock (logins) logins[dataSource] = userName;
        }

        public void Open(string mapPath)
        {
            shapes.Clear();
            foreach (string raw in File.ReadAllLines(mapPath))
            {
                string[] t = raw.Split(new char[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0 || t[0].StartsWith("#")) continue;
                switch (t[0].ToLower())
                {
                    case "extent":
                        bxmin = N(t[1]); bymin = N(t[2]); bxmax = N(t[3]); bymax = N(t[4]);
                        break;
                    case "datasource":
                        lock (logins)
                            if (!logins.ContainsKey(t[1]))
                                throw new InvalidOperationException("数据源“" + t[1] + "”没有登录信息");
                        break;
                    case "polygon":
                        shapes.Add(new Shape { Kind = "polygon", Color = C(t[1]), Points = P(t, 2) });
                        break;
                    case "line":
                    case "point":
                        shapes.Add(new Shape { Kind = t[0].ToLower(), Color = C(t[1]), Size = (float)N(t[2]), Points = P(t, 3) });
                        break;
                    default:
                        throw new FormatException("无法识别的地图内容：" + raw);
                }
            }
        }

        public void GetBound(ref double xmin, ref double ymin, ref double xmax, ref double ymax)
        {
            xmin = bxmin; ymin = bymin; xmax = bxmax; ymax = bymax;
        }

        public Bitmap DrawTileBitmap(double xmin, double ymin, double xmax, double ymax, int pcx, int pcy, int dpi,
            bool huanyuan, bool fixedAnnotationSize, bool highQuality)
        {
            Bitmap bitmap = new Bitmap(pcx, pcy, PixelFormat.Format32bppArgb);
            double sx = pcx / (xmax - xmin), sy = pcy / (ymax - ymin);
            float k = dpi / 96f;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Transparent);
                g.SmoothingMode = highQuality ? SmoothingMode.AntiAlias : SmoothingMode.None;
                foreach (Shape s in shapes)
                {
                    PointF[] pts = new PointF[s.Points.Length / 2];
                    for (int i = 0; i < pts.Length; i++)
                        pts[i] = new PointF((float)((s.Points[2 * i] - xmin) * sx), (float)((ymax - s.Points[2 * i + 1]) * sy));
                    using (Brush brush = new SolidBrush(s.Color))
                    using (Pen pen = new Pen(s.Color, Math.Max(1f, s.Size * k)))
                    {
                        if (s.Kind == "polygon") g.FillPolygon(brush, pts);
                        else if (s.Kind == "line") g.DrawLines(pen, pts);
                        else foreach (PointF p in pts)
                            g.FillEllipse(brush, p.X - s.Size * k / 2, p.Y - s.Size * k / 2, s.Size * k, s.Size * k);
                    }
                }
            }
            return bitmap;
        }

        public byte[] DrawTile(double xmin, double ymin, double xmax, double ymax, int pcx, int pcy, int dpi,
            bool huanyuan, bool fixedAnnotationSize, bool highQuality)
        {
            using (Bitmap bitmap = DrawTileBitmap(xmin, ymin, xmax, ymax, pcx, pcy, dpi, huanyuan, fixedAnnotationSize, highQuality))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public void DrawFile(string fileName, double xmin, double ymin, double xmax, double ymax, int pcx, int pcy, int dpi,
            bool huanyuan, bool fixedAnnotationSize, bool highQuality)
        {
            File.WriteAllBytes(fileName, DrawTile(xmin, ymin, xmax, ymax, pcx, pcy, dpi, huanyuan, fixedAnnotationSize, highQuality));
        }

        private static double N(string s)
        {
            return double.Parse(s, CultureInfo.InvariantCulture);
        }

        private static Color C(string s)
        {
            int argb = int.Parse(s.TrimStart('#'), NumberStyles.HexNumber);
            return s.Length > 7 ? Color.FromArgb(argb & 0xFF, (argb >> 24) & 0xFF, (argb >> 16) & 0xFF, (argb >> 8) & 0xFF)
                : Color.FromArgb(255, Color.FromArgb(argb));
        }

        private static double[] P(string[] t, int from)
        {
            double[] pts = new double[(t.Length - from) / 2 * 2];
            for (int i = 0; i < pts.Length; i++)
                pts[i] = N(t[from + i]);
            return pts;
        }
    }
}
