/*
 * Raster layer state and rendering controls: contrast, brightness and gamma, the colorizer and
 * custom symbology, capability flags for renderer kinds and stretches, source traits such as
 * multidimensional, thematic or tile cache, focus, and pixel tables. Properties answer directly.
 * Changes to the colorizer, rendering rule, stretch, resampling, band combination and
 * multidimensional extent or display go through Task-returning methods.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalBasicRasterLayer
	{
		int Contrast { get; set; }

		int Brightness { get; set; }

		double Gamma { get; set; }

		CIMRasterColorizer Colorizer { get; set; }

		RasterColorizerType ColorizerType { get; }

		string CustomSymbologyName { get; set; }

		string[] AvailableCustomSymbologyList { get; set; }

		RasterProperties SourceRasterProperties { get; }

		bool CanRenderRGB { get; }

		bool CanRenderDiscrete { get; }
		bool CanRenderColormap { get; }
		bool CanRenderClassify { get; }
		bool CanRenderUniqueValue { get; }
		bool CanRenderVectorField { get; }
		bool CanRenderShadedRelief { get; }

		bool SupportsEsriStretch { get; }

		bool SourceIsRadarData { get; }

		bool IsSARBurst { get; }

		bool CouldBeSurface { get; }
		bool SourceIsTileCache { get; }

		bool IsMultidimensional { get; }

		bool IsThematic { get; }

		bool IsSegmented { get; }

		double SensorAzimuthAngle { get; }

		bool HasStatsHistogram { get; }

		string CustomDataTag { get; }

		string MultidimensionalInfo { get; }

		bool CanFocus { get; }

		bool IsFocused { get; set; }

		bool HasPixelTable { get; }

		RasterPixelType PixelType { get; }

		bool SupportsHistogramSpecificationStretch { get; }

		bool CanGeoreference { get; }

		bool ShowLegendClassVisibility { get; }

		string SARPolarization { get; }

		/// <summary>
		/// refresh defaults to false; default values are compiled into callers, so changing the
		/// default requires callers to be rebuilt.
		/// </summary>
		Task<CIMRasterColorizer> GetColorizerAsync(bool refresh = false);

		/// <summary>
		/// Takes no argument, unlike SetRenderingRuleAsync, so the colorizer it applies is not
		/// passed in by the caller.
		/// </summary>
		Task SetColorizerAsync();

		Task<CIMRenderingRule> GetRenderingRuleAsync();

		Task SetRenderingRuleAsync(CIMRenderingRule renderingRule);

		Task SetStretchTypeAsync(RasterStretchType type);

		Task SetResamplingAsync(RasterResamplingType type);

		/// <summary>
		/// Four band indexes, one each for the red, green, blue and alpha channels, in that order.
		/// </summary>
		Task SetBandCombinationAsync(int redBandIndex, int greenBandIndex, int blueBandIndex, int alphaBandIndex);

		Task<ArcGIS.Core.Data.Table> GetPixelTableAsync();

		Task<FieldDescription[]> GetPixelTableFieldInfosAsync();

		Task SetCustomSymbologyNameAsync(string name);

		bool CanAllowFocus();

		Task<bool> SetAsFocusImageAsync(bool yes);

		Task<FieldDescription[]> GetMultidimensionalRasterFieldInfosAsync();

		Task<CIMRasterMultidimensionalExtentDefinition> GetMultidimensionalExtentAsync();

		Task<CIMRasterMultidimensionalDisplayDefinition> GetActiveSliceAsync();

		string GetRangeDimensionName();

		/// <summary>
		/// Returns an untyped object array for the named dimension, whereas
		/// GetMultidimensionalRasterDimensionValues yields strings.
		/// </summary>
		object[] GetMultidimensionalRasterDimensionValuesRange(string dimensionName);

		IEnumerable<string> GetMultidimensionalRasterDimensionValues(string dimensionName);

		Task UpdateMultidimensionalExtentAsync(CIMRasterMultidimensionalExtentDefinition mdimExtentDef);

		/// <summary>
		/// Of the three flags, only recreateColorizer has a default, which is true.
		/// </summary>
		Task UpdateMultidimensionalDisplayAsync(CIMRasterMultidimensionalDisplayDefinition mdimDisplayDef, bool activeVariableChanged, bool redrawLayer, bool recreateColorizer = true);

		/// <summary>
		/// Updates extent and display in one call that takes only the active-variable flag; redraw
		/// and colorizer recreation are not parameters here.
		/// </summary>
		Task UpdateMultidimensionalExtentAndDisplayAsync(CIMRasterMultidimensionalExtentDefinition mdimExtentDef, CIMRasterMultidimensionalDisplayDefinition mdimDisplayDef, bool activeVariableChanged);
	}
}
