/*
 * Converts between twips and points or pixels: 20 twips per point, 1440 per inch and 15 per pixel,
 * which matches 96 pixels per inch.
 */
using System;
using System.Globalization;

namespace dalraRa.ReportingCoreBase
{
    public static class Twips
    {
        public const int PerInch = 1440;

        public const double PerMillimeter = 56.69291338582678d;

        public const double PerPt = 20d;

        const double twipsPerPx = 15.0;

        public static double ToPt(int twips)
        {
            return twips / PerPt;
        }

        public static double ToPx(int twips)
        {
            return twips / twipsPerPx;
        }

        public static int FromPx(double px)
        {
            // The cast truncates: 10.5 px gives 157.5 and becomes 157 twips.
            return (int)(px * twipsPerPx);
        }

        public static string ToPtString(int twips)
        {
            // Keeps at most two decimals: 25 twips gives "1.25" and 30 gives "1.5".
            float number = (float)(twips / PerPt);

            return number.ToString("0.##", NumberFormatInfo.InvariantInfo);
        }

        public static bool FromPtString(string s, out int twips)
        {
            float pt;

            if (Utilities.TryParse(s, out pt))
            {
                // Rounds to the nearest twip: "1.26" pt gives 25.2, stored as 25. On failure twips
                // is 0.
                twips = (int)Math.Round(pt * PerPt);
                return true;
            }
            else
            {
                twips = 0;
                return false;
            }
        }
    }
}
