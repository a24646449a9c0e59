/*
 * Builds suggested terrain pyramid levels for a feature dataset. The caller awaits
 * CalculatePyramidLevels, which runs the work through QueuedTask. It opens the dataset's spatial
 * reference and unions the feature class extents, taking Z from attribute statistics where a
 * separate height field is set. It converts the longest side into a scale bound, picks a start
 * point in ScaleArray, and then pairs each scale with either a Z tolerance from a table or a
 * window size that doubles per level. Missing data or a non-linear unit yields a single default
 * level.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
	internal static class TerrainPyramidCalculator
	{
		public static Envelope GetExtent(this TerrainFeatureClassVM featureClassVM)
		{
			return featureClassVM.TableFieldInfo.Extent;
		}

		#region window size / z tolerance

		/// <summary>
		/// Worked example: spacing 1 gives Floor(447.21 + 0.5) = 447.
		/// </summary>
		public static double CalculateTileSize(double averagePointSpacing)
		{
			return Math.Floor(Math.Sqrt(200000) * averagePointSpacing + 0.5);
		}

		/// <summary>
		/// Returns null when there are no feature classes or every extent is empty. The caller
		/// treats that as "use the default level".
		/// </summary>
		private static Envelope GetUnionOfExtents(IEnumerable<TerrainFeatureClassVM> featureClasses)
		{
			Envelope result = null;
			foreach (TerrainFeatureClassVM featureClass in featureClasses)
			{
				Envelope extent = featureClass.GetExtent().ForceHasZ();
				// skip (likely NaN) empty, extents - they would prevent any calculation happening
				if (extent.IsEmpty)
					continue;

				// Only the Z range is replaced, using statistics from the height field. XY and the
				// spatial reference come from the table extent. If the statistics fail, the
				// unmodified extent is used.
				if (featureClass.HasHeightSource && featureClass.HeightSourceFieldName != featureClass.TableFieldInfo.ShapeFieldName)
				{
					// TerrainTable.TableFieldInfo.Extent is not necessarily representative of the height, as it may be based on a very low-detail shape.
					// the only way to figure out a more accurate height range is to run min/max statistics on the defined height source field
					var (success, minHeight, maxHeight) = GetMinAndMaxFromAttributeField(featureClass.FeatureClassItem, featureClass.HeightSourceFieldName);

					if (success)
					{
						Coordinate3D min = new(extent.XMin, extent.YMin, minHeight);
						Coordinate3D max = new(extent.XMax, extent.YMax, maxHeight);
						extent = EnvelopeBuilderEx.CreateEnvelope(min, max, extent.SpatialReference);
					}
				}

				// The first non-empty extent seeds the union.
				result = result?.Union(extent) ?? extent;
			}
			return result;
		}

		/// <summary>
		/// Returns (false, NaN, NaN) for a blank field name, a dataset that is not a FeatureClass,
		/// a missing field, or an empty statistics result.
		/// </summary>
		private static (bool Success, double Min, double Max) GetMinAndMaxFromAttributeField(Item featureClassItem, string heightSourceName)
		{
			(bool Success, double Min, double Max) result = (false, double.NaN, double.NaN);
			if (string.IsNullOrWhiteSpace(heightSourceName))
				return result;

			using FeatureClass featureClass = ItemFactory.Instance.GetDataset(featureClassItem) as FeatureClass;
			if (featureClass is null)
				return result;

			using FeatureClassDefinition featureClassDefinition = featureClass.GetDefinition();
			Field field = featureClassDefinition.GetFields().FirstOrDefault(field => field.Name == heightSourceName);
			if (field is null)
				return result;

			// Only one description with both Min and Max is requested, so StatisticsResults[0] of
			// the first row carries both values.
			var tableStats = featureClass.CalculateStatistics(new TableStatisticsDescription([new StatisticsDescription(field, [StatisticsFunction.Min, StatisticsFunction.Max])]));
			if (tableStats.Count > 0)
				return (true, tableStats[0].StatisticsResults[0].Min, tableStats[0].StatisticsResults[0].Max);
			else
				return result;
		}

		/// <summary>
		/// Extents without Z are rebuilt with NaN Z and the same XY and spatial reference. Extents
		/// that already have Z are returned unchanged.
		/// </summary>
		private static Envelope ForceHasZ(this Envelope extent)
		{
			// note: Envelope.ZMin and .ZMax return NaN when .HasZ is false
			// CreateEnvelope API only takes Coordinate 3D objects and returns Z as NaN even when params are Coordinate2D
			Envelope tempExtent = extent.HasZ ? extent : EnvelopeBuilderEx.CreateEnvelope(new Coordinate3D(extent.XMin, extent.YMin, Double.NaN), new Coordinate3D(extent.XMax, extent.YMax, double.NaN), extent.SpatialReference);
			return tempExtent;
		}

		#endregion

		#region pyramids (window size, or z tolerance)

		public static async Task<IReadOnlyList<PyramidLevel>> CalculatePyramidLevels(Item featureDataset, IList<TerrainFeatureClassVM> featureClasses,
			double avePointSpacing, TerrainPyramidType pyramidType)
		{
			return await QueuedTask.Run(() => CalculatePyramidLevelsInternal(featureDataset, featureClasses, avePointSpacing, pyramidType), System.Threading.Tasks.TaskCreationOptions.None);
		}

		public static (int Width, int Height) GetScreenSize()
		{
			return (531, 298);
		}

		/// <summary>
		/// Must stay in ascending order, because FindScaleStartIndex and both level loops walk it
		/// upward and stop at the first scale that reaches a bound.
		/// </summary>
		private static readonly long[] ScaleArray = { 1000, 2500, 5000, 10000, 20000, 50000, 100000, 250000, 500000, 1000000 };
		private static IReadOnlyList<PyramidLevel> CalculatePyramidLevelsInternal(Item featureDataset, IList<TerrainFeatureClassVM> featureClasses,
			double spacing, TerrainPyramidType pyramidType)
		{
			// The exception surfaces through the awaited task of CalculatePyramidLevels.
			if (spacing <= 0)
				throw new ArgumentOutOfRangeException(nameof(spacing), spacing, "Value must be greater than 0.");

			// Returned for a missing dataset, a non-linear unit or a null extent. The same single
			// level is used elsewhere as the reset fallback.
			IReadOnlyList<PyramidLevel> defaultResult = [new PyramidLevel(1, 1000)];

			using FeatureDataset fd = ItemFactory.Instance.GetDataset(featureDataset) as FeatureDataset;
			if (fd is null)
				return defaultResult;

			using FeatureDatasetDefinition fdDefinition = fd.GetDefinition();
			SpatialReference sn = fdDefinition.GetSpatialReference();

			// must have linear units to calculate the pyramids.
			if (sn.Unit.UnitType != UnitType.Linear)
				return defaultResult;
			// Multiplied into both the extent length and the spacing so the scale bounds are
			// computed in one common unit.
			var unitConversionFactor = sn.Unit.ConversionFactor;

			Envelope extent = GetUnionOfExtents(featureClasses);
			if (extent is null)
				return defaultResult;

			(int screenWidth, int screenHeight) = GetScreenSize();
			var maxLength = extent.Width > extent.Height ? extent.Width * unitConversionFactor : extent.Height * unitConversionFactor;
			const double percentOfMaxScreenUtilized = 0.8;
			const int nominalWidthForScaleRef = 1000;
			// Uses the screen dimension that matches the extent's longer side.
			var numPixels = (extent.Width > extent.Height ? screenWidth : screenHeight) * percentOfMaxScreenUtilized;

			var scaledPixels = numPixels / nominalWidthForScaleRef;
			// Worked example: width 531 × 0.8 = 424.8 pixels gives scaledPixels 0.4248. A
			// 10000-unit side then gives maxScale (long)(10000 / 0.4248) = 23540. No level may
			// reach this scale.
			var maxScale = (long)((1 / (scaledPixels / maxLength)));

			// Worked example: spacing 1 with factor 1 gives 250 / 0.4248 ≈ 588, so the start index
			// is 0 (scale 1000).
			int scaleStartIdx = FindScaleStartIndex(maxScale: (long)(1 / (scaledPixels / (spacing * unitConversionFactor * 250))),
				zoomFullScale: maxScale);

			#region ZTolerance 

			if (pyramidType == TerrainPyramidType.ZTolerance)
			{
				// A null ZUnit counts as factor 1. Only a factor within 0.001 of 1 selects the
				// first tolerance table.
				bool goodConversion = Math.Abs((sn.ZUnit?.ConversionFactor ?? 1) - 1) < .001;
				var ztolerances = new[] { .25, .5, 1.0, 2.5, 5, 10, 15, 20, 30, 40 };
				var ztolerancesNonMeter = new[] { 1.0, 1.5, 3.5, 8, 15, 35, 50, 65, 100, 130 };
				var depth = extent.Depth;
				int startIndex;
				// If depth is NaN, both comparisons are false and startIndex becomes 2.
				if (depth < 100)
					startIndex = 0;
				else if (depth < 500)
					startIndex = 1;
				else
					startIndex = 2;

				var pr = new List<PyramidLevel>();
				// Scale i is paired with tolerance startIndex + i. The loop stops at whichever
				// runs out first: ScaleArray, scales below maxScale, or the tolerance table.
				for (int i = 0; ((scaleStartIdx + i) < ScaleArray.Length && (ScaleArray[scaleStartIdx + i] < maxScale) && (startIndex + i) < ztolerances.Length); i++)
				{
					var scale = ScaleArray[scaleStartIdx + i];
					var ztol = goodConversion ? ztolerances[startIndex + i] : ztolerancesNonMeter[startIndex + i];
					pr.Add(new PyramidLevel(ztol, (int)scale));
				}
				return pr;
			}
			#endregion

			#region Window Size

			// double the spacing and round to nearest .5
			// and if its 0, set it to spacing*2
			var firstLevelWindowSize = Math.Floor(spacing * 4 + 0.5) * 0.5;
			// Worked example: spacing 1.3 gives Floor(5.7) × 0.5 = 2.5.
			if (firstLevelWindowSize <= 0)
				firstLevelWindowSize = spacing * 2;

			// Tile size derived from spacing, aiming at no more than 200K points per tile.
			var tileSize = CalculateTileSize(spacing);

			// Double the window size per level until it exceeds half the tile size, and then stop after that.
			var levels = new List<PyramidLevel>();
			// Worked example: spacing 1, maxScale 23540 and start index 0 give window sizes 2, 4,
			// 8, 16 and 32 at scales 1000 to 20000. None exceeds 223.5, so the loop ends at scale
			// 50000.
			for (var i = 0; (scaleStartIdx + i < ScaleArray.Length && ScaleArray[scaleStartIdx + i] < maxScale); i++)
			{
				var scale = (int)ScaleArray[scaleStartIdx + i];
				var windowSize = firstLevelWindowSize * Math.Pow(2, i);
				levels.Add(new PyramidLevel(windowSize, scale));
				// The level that first exceeds half the tile size is still added before the loop
				// stops.
				if (windowSize > tileSize * 0.5)
					break;
			}
			return levels;

			#endregion
		}

		/// <summary>
		/// First finds the lowest scale not below maxScale, capped at the last index, and steps
		/// back if the previous scale is nearer. Worked example: 3000 first stops at 5000, then
		/// moves to 2500 because 500 &lt; 2000. Finally it steps down while the scale exceeds
		/// zoomFullScale.
		/// </summary>
		private static int FindScaleStartIndex(long maxScale, long zoomFullScale)
		{
			int length = ScaleArray.Length;
			int scaleStartIdx;
			for (scaleStartIdx = 0; scaleStartIdx < length - 1 && maxScale > ScaleArray[scaleStartIdx]; scaleStartIdx++)
			{ }
			if (scaleStartIdx > 0 && scaleStartIdx < length && Math.Abs(maxScale - ScaleArray[scaleStartIdx]) > Math.Abs(maxScale - ScaleArray[scaleStartIdx - 1]))
				scaleStartIdx--;

			while (scaleStartIdx > 0 && ScaleArray[scaleStartIdx] > zoomFullScale)
				scaleStartIdx--;

			return scaleStartIdx;
		}

		#endregion
	}
}
