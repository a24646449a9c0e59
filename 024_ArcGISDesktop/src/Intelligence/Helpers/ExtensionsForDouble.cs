namespace ArcGIS.Desktop.Intelligence.Helpers
{
    /// <summary>
    /// Extension methods for <see cref="double"/>.
    /// </summary>
    internal static class ExtensionsForDouble
    {
        /// <summary>
        /// Returns the value, or the fallback if the value is infinity or not a number.
        /// </summary>
        public static double GetRealNumber(this double value, double fallback = 0)
        {
            return double.IsInfinity(value) || double.IsNaN(value) ? fallback : value;
        }
    }
}
