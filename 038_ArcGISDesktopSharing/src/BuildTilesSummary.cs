/*
 * Holds plain data for a tile cache size estimate. EstimateCacheStaus carries the figures for one
 * level: its scale, resolution and tile count, the computed mean, deviation, plus-minus range and
 * tile estimate, and a result code. EstimateSummary carries the overall total with its minimum,
 * maximum and unit code.
 */
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Sharing
{
	internal class EstimateCacheStaus
	{
        public int LevelID { get; set; }

		public int LoopID { get; set; }

		public double Scale { get; set; }
		public long NumberOfTiles { get; set; }

		public bool IsStatisticalEstimate { get; set; }
		public double Resoluion { get; set; }
		public long InitialEstimateInMB { get; set; }
		public double EstimateInMBComputed { get; set; }
		public double MeanComputed { get; set; }

		public int MeanUnit { get; set; }

		public double StandardDeviationComputed { get; set; }
		public double PlusMinusComputed { get; set; }

		public int PlusMinusUnit { get; set; }

		public long EstimatedNumberOfTilesComputed { get; set; }
		public int HRESULT { get; set; }
	}

	internal class EstimateSummary
	{
		public double TotalCacheEstimate { get; set; }

		public double TotalCacheEstimateMin { get; set; }

		public double TotalCacheEstimateMax { get; set; }

		public int TotalCacheEstimateUnit { get; set; }
	}
}
