using ArcGIS.Desktop.Framework.Contracts;
using CIM = ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
	public class StatisticsItem : ViewModelBase
	{
		private string _heading = "";
		private double? _min = 0;
		private double? _max = 0;
		private double? _mean = 0;
		private double? _stdDev = 0;

		public StatisticsItem()
		{
		}

		public StatisticsItem(string heading, CIM.StatsHistogram statsHistogram )
		{
			Heading = heading;
			// Only maxSpecified is checked before reading all four values. With no histogram, or
			// no max, the figures keep their zero defaults.
			if ( statsHistogram != null && statsHistogram.maxSpecified)
			{
				Min = statsHistogram.min.Value;
				Max = statsHistogram.max.Value;
				Mean = statsHistogram.mean.Value;
				StdDev = statsHistogram.stddev.Value;
			}
		}
		public string Heading
		{
			get { return _heading; }
			set
			{
				SetProperty(ref _heading, value, () => Heading);
			}
		}
		public double? Min
		{
			get { return _min; }
			set
			{
				SetProperty(ref _min, value, () => Min);
			}
		}
		public double? Max
		{
			get { return _max; }
			set
			{
				SetProperty(ref _max, value, () => Max);
			}
		}
		public double? Mean
		{
			get { return _mean; }
			set
			{
				SetProperty(ref _mean, value, () => Mean);
			}
		}
		public double? StdDev
		{
			get { return _stdDev; }
			set
			{
				SetProperty(ref _stdDev, value, () => StdDev);
			}
		}

		public CIM.StatsHistogram GetStatsHistogram()
		{
			// Every Specified flag is set true, so all four figures are written as they stand in
			// the panel.
			return new CIM.StatsHistogram() { stddevSpecified = true, stddev = StdDev, minSpecified = true, mean = Mean, meanSpecified = true, min = Min, maxSpecified = true, max = Max };
		}
	}
}
