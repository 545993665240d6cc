using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;

namespace BasicUtility
{
    /// <summary>
    /// Drawing and image helpers shared by the editors, and the DPI scaling of sizes designed for
    /// 96 DPI (PowerCam.Global's ScaleX_ByDpi/ScaleY_ByDpi call the ones here).
    /// </summary>
    public class FSUtility
    {
        private const float DESIGN_DPI = 96f;
        private const int PLACEHOLDER_SIZE = 16;

        private static float m_fDpiX = 0;
        private static float m_fDpiY = 0;

        /// <summary>
        /// The largest rectangle of the proportions nWidth x nHeight that fits in rcBound, centred
        /// in it. E.g. a 1920x1080 canvas in (0, 0, 160, 120) gives (0, 15, 160, 90). Without a
        /// size to keep (a side of 0 or less) the bound itself is returned.
        /// </summary>
        public static Rectangle ComputeFitRect(Rectangle rcBound, int nWidth, int nHeight)
        {
            if (nWidth <= 0 || nHeight <= 0)
            {
                return rcBound;
            }
            int w = rcBound.Width;
            int h = (int)((long)rcBound.Width * nHeight / nWidth);
            if (h > rcBound.Height)
            {
                h = rcBound.Height;
                w = (int)((long)rcBound.Height * nWidth / nHeight);
            }
            return new Rectangle(rcBound.X + (rcBound.Width - w) / 2, rcBound.Y + (rcBound.Height - h) / 2, w, h);
        }

        /// <summary>
        /// Draws bmp over rcDest in nine parts: the corners (nLeft/nTop/nRight/nBottom pixels of
        /// the image) unscaled, the edges stretched along their length and the middle stretched
        /// both ways. Borders wider than the target shrink to fit it.
        /// </summary>
        public static void DrawNineGrid(Graphics g, Rectangle rcDest, Bitmap bmp, int nLeft, int nTop, int nRight, int nBottom)
        {
            if (g == null || bmp == null || rcDest.Width <= 0 || rcDest.Height <= 0)
            {
                return;
            }
            nLeft = Math.Max(0, Math.Min(nLeft, Math.Min(bmp.Width, rcDest.Width) / 2));
            nRight = Math.Max(0, Math.Min(nRight, Math.Min(bmp.Width, rcDest.Width) / 2));
            nTop = Math.Max(0, Math.Min(nTop, Math.Min(bmp.Height, rcDest.Height) / 2));
            nBottom = Math.Max(0, Math.Min(nBottom, Math.Min(bmp.Height, rcDest.Height) / 2));

            int[] srcX = { 0, nLeft, bmp.Width - nRight, bmp.Width };
            int[] srcY = { 0, nTop, bmp.Height - nBottom, bmp.Height };
            int[] dstX = { rcDest.Left, rcDest.Left + nLeft, rcDest.Right - nRight, rcDest.Right };
            int[] dstY = { rcDest.Top, rcDest.Top + nTop, rcDest.Bottom - nBottom, rcDest.Bottom };

            InterpolationMode oldInterpolation = g.InterpolationMode;
            PixelOffsetMode oldPixelOffset = g.PixelOffsetMode;
            // Nearest neighbour with half-pixel offset stretches the edges without blending them
            // with the transparent outside of the image.
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 3; col++)
                {
                    Rectangle rcSrc = Rectangle.FromLTRB(srcX[col], srcY[row], srcX[col + 1], srcY[row + 1]);
                    Rectangle rcDst = Rectangle.FromLTRB(dstX[col], dstY[row], dstX[col + 1], dstY[row + 1]);
                    if (rcSrc.Width > 0 && rcSrc.Height > 0 && rcDst.Width > 0 && rcDst.Height > 0)
                    {
                        g.DrawImage(bmp, rcDst, rcSrc, GraphicsUnit.Pixel);
                    }
                }
            }
            g.InterpolationMode = oldInterpolation;
            g.PixelOffsetMode = oldPixelOffset;
        }

        /// <summary>
        /// Loads an image of the program (strName relative to the program's folder, e.g.
        /// @"Editor\zoom-in.png"; either separator) and scales it from 96 DPI to the screen's.
        /// The maker's images are not shipped: a missing or unreadable file gives a transparent
        /// 16x16 (at 96 DPI) placeholder so that the buttons still work.
        /// </summary>
        public static Bitmap LoadImageByDpi(string strName)
        {
            string strPath = strName.Replace('\\', '/');
            if (!Path.IsPathRooted(strPath))
            {
                strPath = Path.Combine(GetAppFolder(), strPath);
            }
            Bitmap bmp = (Bitmap)LoadUnlockedBitmap(strPath);
            if (bmp == null)
            {
                return new Bitmap(ScaleX_ByDpi(PLACEHOLDER_SIZE), ScaleY_ByDpi(PLACEHOLDER_SIZE));
            }
            int w = ScaleX_ByDpi(bmp.Width);
            int h = ScaleY_ByDpi(bmp.Height);
            if (w == bmp.Width && h == bmp.Height)
            {
                return bmp;
            }
            Bitmap bmpScaled = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmpScaled))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(bmp, new Rectangle(0, 0, w, h));
            }
            bmp.Dispose();
            return bmpScaled;
        }

        /// <summary>
        /// Loads an image file into memory and closes the file at once, so the project may
        /// overwrite or delete it while the image is shown. Null when the file is missing or is
        /// not an image.
        /// </summary>
        public static Image LoadUnlockedBitmap(string strPath)
        {
            if (string.IsNullOrEmpty(strPath) || !File.Exists(strPath))
            {
                return null;
            }
            try
            {
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(strPath)))
                using (Image img = Image.FromStream(stream))
                {
                    // The copy no longer needs the stream that Image.FromStream keeps using.
                    return new Bitmap(img);
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (OutOfMemoryException)
            {
                // GDI+ reports a file it cannot decode this way.
                return null;
            }
        }

        /// <summary>
        /// A horizontal size designed at 96 DPI, in pixels of the screen's DPI.
        /// </summary>
        public static int ScaleX_ByDpi(int x)
        {
            InitDpi();
            return (int)Math.Round(x * m_fDpiX / DESIGN_DPI);
        }

        /// <summary>
        /// A vertical size designed at 96 DPI, in pixels of the screen's DPI.
        /// </summary>
        public static int ScaleY_ByDpi(int y)
        {
            InitDpi();
            return (int)Math.Round(y * m_fDpiY / DESIGN_DPI);
        }

        private static void InitDpi()
        {
            if (m_fDpiX > 0)
            {
                return;
            }
            m_fDpiX = DESIGN_DPI;
            m_fDpiY = DESIGN_DPI;
            try
            {
                using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                {
                    if (g.DpiX > 0 && g.DpiY > 0)
                    {
                        m_fDpiX = g.DpiX;
                        m_fDpiY = g.DpiY;
                    }
                }
            }
            catch (Exception)
            {
                // No screen to ask (no display): sizes stay as designed.
            }
        }

        private static string GetAppFolder()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null && !string.IsNullOrEmpty(entry.Location))
            {
                return Path.GetDirectoryName(entry.Location);
            }
            return AppDomain.CurrentDomain.BaseDirectory;
        }
    }
}
