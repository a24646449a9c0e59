/*
 * Holds one segment's ID, title, index and composition, and assigns it one of four quadrant types
 * by comparing index and composition with two thresholds.
 */
using System;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
	internal class Segment
	{
		public string ID { get; set; }

		public string Title { get; set; }

		public double Index { get; set; }

		public double Composition { get; set; }

		public FourQuadrantType Type { get; set; }

		/// <summary>
		/// Defines segment type according to thresholds.
		/// </summary>
		/// <param name="thresholdIndex">Index threshold.</param>
		/// <param name="thresholdComposition">Composition threshold.</param>
		public void DefineType(double thresholdIndex, double thresholdComposition)
		{
			// A value equal to a threshold counts as above it: with thresholds 110 and 4, index
			// 110 and composition 3.9 give Niche.
			if (Index < thresholdIndex)
			{
				if (Composition < thresholdComposition)
				{
					Type = FourQuadrantType.Monitor;
				}
				else
				{
					Type = FourQuadrantType.Developmental;
				}
			}
			else
			{
				if (Composition < thresholdComposition)
				{
					Type = FourQuadrantType.Niche;
				}
				else
				{
					Type = FourQuadrantType.Core;
				}
			}
		}
	}
}
