using System;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    /// <summary>
    /// A chart's data over classes (a unique-value histogram): the kind of each series ("histogram") and the series'
    /// points, serialized as the chart page reads them and kept with a model's statistics.
    /// </summary>
    class DiscreteChartSeries
    {
        public string[] SeriesType; // matched to Series by index
        public DiscreteSeries[][] Series;

        // The chart page reads the series under these names.
        public object getSeriesData()
        {
            return new { seriesType = SeriesType, series = Series };
        }
    }

    /// <summary>
    /// A chart's data over a continuous range (a histogram of the values, with lines added over it): the kind of each
    /// series and the series' points.
    /// </summary>
    class ContinuousChartSeries
    {
        public string[] SeriesType; // matched to Series by index
        public ContinuousSeries[][] Series;

        public object getSeriesData()
        {
            return new { seriesType = SeriesType, series = Series };
        }
    }

    /// <summary>A bar or point over a continuous range: the suitability charts' point (its x, its y and its color).</summary>
    [Serializable]
    class ContinuousSeries : SASeries
    {
    }

    /// <summary>A class's bar: its class as text, its count and its color ("rgba(r,g,b,a)").</summary>
    [Serializable]
    class DiscreteSeries
    {
        public string x;
        public double y;
        public string cf;

        internal void SetValues(double[] vals)
        {
            if (vals == null)
                return;
            cf = "rgba(" + string.Join(",", Array.ConvertAll(vals, v => Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))) + ")";
        }
    }
}
