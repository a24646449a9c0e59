using System;
using System.Linq;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    class SuitabilityChartSeries
    {
        public string[] SeriesType; // matched to Series collection {"Line", "Histogram"}, same indices as the Series structure
        public SASeries[][] Series; // a generic structure for storing series data (both for lines and histogram)

        public object getSeriesData()
        {
            return new { SeriesType = this.SeriesType, Series = Series };
        }
    }

    [Serializable]
    class SASeries
    {
        public double x;
        public double y;
        public string cf;

        internal void SetValues(double[] vals)
        {
            // Null input leaves cf unchanged.
            if (vals == null)
                return;

            string cff = string.Empty;
            foreach (double curVal in vals)
            {
                // en-US formatting keeps the decimal point a dot, so commas only separate
                // components.
                cff += Convert.ToString(curVal, new System.Globalization.CultureInfo("en-US"));
                cff += ",";
            }

            // Trailing comma is trimmed first; Join over a one-element array adds nothing.
            // Example: {255, 0, 0, 0.5} gives "rgba(255,0,0,0.5)"; an empty array gives "rgba()".
            this.cf = "rgba(" + string.Join(",", new string[] { cff.TrimEnd(',') }) + ")";
        }
    }
}
