/*
 * Sine easing curves that map a progress value p to eased progress; SineIn, SineOut and SineInOut
 * each return 0 at p = 0 and 1 at p = 1.
 */
using System;

namespace QuaneniaSoftware.Windows.Themes.Generation
{
    /// <summary>
    /// Collection of popular easings
    /// </summary>
    internal static class Easings
    {
        public static double SineIn(double p) => Math.Sin((p - 1) * Math.PI / 2) + 1;

        public static double SineInOut(double p) => 0.5 * (1 - Math.Cos(p * Math.PI));

        public static double SineOut(double p) => Math.Sin((p) * Math.PI / 2);
    }

}
