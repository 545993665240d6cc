using System;
using System.Drawing;

namespace NoteEditEngine
{
    /// <summary>
    /// Image work on raw bitmap rows for the note engine.
    /// </summary>
    public class NoteEditApi
    {
        /// <summary>
        /// One key colour of a chroma key. Pixels within m_nTolerance of the colour become fully
        /// transparent, those beyond m_nTolerance + m_nSoftness stay opaque, and those between
        /// fade. A value type, so copying an array element copies the key.
        /// </summary>
        public struct ChromaKeyInfo
        {
            public Color m_clrKey;
            public int m_nTolerance;
            public int m_nSoftness;
        }

        /// <summary>Distances in RGB space.</summary>
        public const int COLOR_SPACE_RGB = 0;

        /// <summary>Distances in the colour planes of YCbCr, so brightness does not count.</summary>
        public const int COLOR_SPACE_YCBCR = 1;

        /// <summary>
        /// Keys a frame: pSrc holds nHeight rows of nWidth pixels, nStride bytes apart, at
        /// nBitCount bits per pixel (24 or 32, blue first); pDst receives the same pixels as 32-bit
        /// ARGB rows of nWidth * 4 bytes, whose alpha is the smallest that any of the first
        /// nKeyCount keys gives. When pAlphaMask is not zero it receives that alpha too, one byte
        /// per pixel, nWidth bytes a row.
        /// </summary>
        public static void ChromaKey(IntPtr pSrc, int nWidth, int nHeight, int nStride, int nBitCount, IntPtr pDst,
                                     ChromaKeyInfo[] keys, int nKeyCount, int nColorSpaceType, IntPtr pAlphaMask)
        {
            int nSrcBytes = nBitCount / 8;
            nKeyCount = Math.Min(nKeyCount, keys == null ? 0 : keys.Length);
            unsafe
            {
                for (int y = 0; y < nHeight; y++)
                {
                    byte* s = (byte*)pSrc + (long)y * nStride;
                    byte* d = (byte*)pDst + (long)y * nWidth * 4;
                    byte* m = pAlphaMask == IntPtr.Zero ? null : (byte*)pAlphaMask + (long)y * nWidth;
                    for (int x = 0; x < nWidth; x++)
                    {
                        byte b = s[0], g = s[1], r = s[2];
                        int nAlpha = 255;
                        for (int k = 0; k < nKeyCount; k++)
                            nAlpha = Math.Min(nAlpha, KeyAlpha(keys[k], r, g, b, nColorSpaceType));
                        d[0] = b;
                        d[1] = g;
                        d[2] = r;
                        d[3] = (byte)nAlpha;
                        if (m != null)
                            m[x] = (byte)nAlpha;
                        s += nSrcBytes;
                        d += 4;
                    }
                }
            }
        }

        private static int KeyAlpha(ChromaKeyInfo key, int r, int g, int b, int nColorSpaceType)
        {
            double fDistance;
            if (nColorSpaceType == COLOR_SPACE_YCBCR)
            {
                double cb = -0.169 * r - 0.331 * g + 0.5 * b;
                double cr = 0.5 * r - 0.419 * g - 0.081 * b;
                double kcb = -0.169 * key.m_clrKey.R - 0.331 * key.m_clrKey.G + 0.5 * key.m_clrKey.B;
                double kcr = 0.5 * key.m_clrKey.R - 0.419 * key.m_clrKey.G - 0.081 * key.m_clrKey.B;
                fDistance = Math.Sqrt((cb - kcb) * (cb - kcb) + (cr - kcr) * (cr - kcr));
            }
            else
            {
                int dr = r - key.m_clrKey.R, dg = g - key.m_clrKey.G, db = b - key.m_clrKey.B;
                fDistance = Math.Sqrt(dr * dr + dg * dg + db * db);
            }
            if (fDistance <= key.m_nTolerance)
                return 0;
            if (fDistance >= key.m_nTolerance + key.m_nSoftness)
                return 255;
            return (int)(255 * (fDistance - key.m_nTolerance) / key.m_nSoftness);
        }
    }
}
