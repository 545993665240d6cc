using System;
using System.Globalization;

namespace PowerCam
{
    /// <summary>
    /// Time texts of the editors. All times are ms unless a name says otherwise.
    /// </summary>
    public class FsTime
    {
        /// <summary>
        /// n100Ms in tenths of a second as "mm:ss.f" ("h:mm:ss.f" from one hour on): 123 gives
        /// "00:12.3".
        /// </summary>
        public static string FormatTimeMs(int n100Ms)
        {
            int nMs = n100Ms * 100;
            string strSign = nMs < 0 ? "-" : "";
            nMs = Math.Abs(nMs);
            int nHour = nMs / 3600000;
            int nMin = nMs / 60000 % 60;
            int nSec = nMs / 1000 % 60;
            int nTenth = nMs / 100 % 10;
            if (nHour > 0)
            {
                return string.Format("{0}{1}:{2:00}:{3:00}.{4}", strSign, nHour, nMin, nSec, nTenth);
            }
            return string.Format("{0}{1:00}:{2:00}.{3}", strSign, nMin, nSec, nTenth);
        }

        /// <summary>
        /// nMs as "hh:mm:ss" (strUnit "sec") or "hh:mm:ss.mmm" (strUnit "ms"). bOmitZeroHour
        /// leaves out the hours while they are 0; bTenths shows the fraction of "ms" in tenths
        /// ("mm:ss.f"). With false, false the text is a duration ffmpeg's -t/-ss take.
        /// </summary>
        public static string GetString(int nMs, string strUnit, bool bOmitZeroHour, bool bTenths)
        {
            string strSign = nMs < 0 ? "-" : "";
            nMs = Math.Abs(nMs);
            int nHour = nMs / 3600000;
            int nMin = nMs / 60000 % 60;
            int nSec = nMs / 1000 % 60;
            string strText;
            if (bOmitZeroHour && nHour == 0)
            {
                strText = string.Format("{0:00}:{1:00}", nMin, nSec);
            }
            else
            {
                strText = string.Format("{0:00}:{1:00}:{2:00}", nHour, nMin, nSec);
            }
            if (strUnit == "ms")
            {
                if (bTenths)
                {
                    strText += "." + (nMs / 100 % 10).ToString();
                }
                else
                {
                    strText += "." + (nMs % 1000).ToString("000");
                }
            }
            return strSign + strText;
        }

        /// <summary>
        /// nMs as "h:mm:ss.f", the form the subtitle text editor shows and GetMillisec reads.
        /// </summary>
        public static string GetTime2(int nMs)
        {
            string strSign = nMs < 0 ? "-" : "";
            nMs = Math.Abs(nMs);
            return string.Format("{0}{1}:{2:00}:{3:00}.{4}", strSign, nMs / 3600000, nMs / 60000 % 60, nMs / 1000 % 60, nMs / 100 % 10);
        }

        /// <summary>
        /// fSec (seconds) as "h:mm:ss.f".
        /// </summary>
        public static string GetTime2(float fSec)
        {
            return GetTime2((int)Math.Round(fSec * 1000.0));
        }

        /// <summary>
        /// fSec (seconds) as the SRT time "hh:mm:ss,mmm".
        /// </summary>
        public static string GetTime_SRT(float fSec)
        {
            int nMs = (int)Math.Round(fSec * 1000.0);
            if (nMs < 0)
            {
                nMs = 0;
            }
            return string.Format("{0:00}:{1:00}:{2:00},{3:000}", nMs / 3600000, nMs / 60000 % 60, nMs / 1000 % 60, nMs % 1000);
        }

        /// <summary>
        /// Reads "[h:]m:s[.fraction]" or plain seconds, as GetTime2 and GetString write them and
        /// as ffmpeg reports "time=00:01:02.34". Throws FormatException on any other text.
        /// </summary>
        public static int GetMillisec(string strTime)
        {
            if (strTime == null)
            {
                throw new FormatException("No time");
            }
            string strText = strTime.Trim();
            bool bNegative = strText.StartsWith("-");
            if (bNegative)
            {
                strText = strText.Substring(1);
            }
            string[] strParts = strText.Split(':');
            if (strParts.Length > 3)
            {
                throw new FormatException("Not a time: " + strTime);
            }
            long lMs = 0;
            for (int i = 0; i < strParts.Length; i++)
            {
                bool bLast = (i == strParts.Length - 1);
                if (strParts[i].Length == 0 || !IsDigits(strParts[i], bLast))
                {
                    throw new FormatException("Not a time: " + strTime);
                }
                if (bLast)
                {
                    decimal dSec = decimal.Parse(strParts[i], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
                    lMs = lMs * 60000 + (long)Math.Round(dSec * 1000);
                }
                else
                {
                    lMs = lMs * 60 + long.Parse(strParts[i], CultureInfo.InvariantCulture);
                }
            }
            return (int)(bNegative ? -lMs : lMs);
        }

        /// <summary>
        /// Reads the SRT time "hh:mm:ss,mmm". Throws FormatException on any other text.
        /// </summary>
        public static int GetMillisec_SRT(string strTime)
        {
            string[] strParts = (strTime ?? "").Trim().Split(':');
            if (strParts.Length != 3)
            {
                throw new FormatException("Not an SRT time: " + strTime);
            }
            string[] strSec = strParts[2].Split(',');
            if (strSec.Length != 2 || !IsDigits(strParts[0], false) || !IsDigits(strParts[1], false)
                || !IsDigits(strSec[0], false) || !IsDigits(strSec[1], false)
                || strParts[0].Length == 0 || strParts[1].Length == 0 || strSec[0].Length == 0 || strSec[1].Length == 0)
            {
                throw new FormatException("Not an SRT time: " + strTime);
            }
            int nMin = int.Parse(strParts[1], CultureInfo.InvariantCulture);
            int nSec = int.Parse(strSec[0], CultureInfo.InvariantCulture);
            if (nMin >= 60 || nSec >= 60)
            {
                throw new FormatException("Not an SRT time: " + strTime);
            }
            // The fraction is read as a fraction of a second, so ",5" is 500 ms.
            string strFraction = (strSec[1] + "00").Substring(0, 3);
            return int.Parse(strParts[0], CultureInfo.InvariantCulture) * 3600000 + nMin * 60000 + nSec * 1000
                + int.Parse(strFraction, CultureInfo.InvariantCulture);
        }

        private static bool IsDigits(string strText, bool bAllowPoint)
        {
            bool bPoint = false;
            foreach (char ch in strText)
            {
                if (ch == '.' && bAllowPoint && !bPoint)
                {
                    bPoint = true;
                }
                else if (ch < '0' || ch > '9')
                {
                    return false;
                }
            }
            return true;
        }
    }
}
