using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using System.Collections.Generic;
using System.Linq;


namespace ArcGIS.Desktop.Internal.Core
{
	/// <summary>
	/// Utility class for assisting with the creation of CIMSymbol objects.
	/// </summary>
	internal static class OptionUtils
	{
		/// <summary>
		/// Turns a null sequence into an empty one, so chained LINQ calls on missing lists never
		/// throw.
		/// </summary>
		internal static IEnumerable<T?> Safe<T>(this IEnumerable<T?>? list)
		{
			return list ?? Enumerable.Empty<T>();
		}
	}

	/// <summary>
	/// Utility class for assisting with the creation of CIMSymbol objects.
	/// </summary>
	public static class SymbolOptionsUtils
	{
		/// <summary>
		/// Create the vertex symbol type options from the point symbol
		/// </summary>
		public static VertexSymbolOptions? DecodePointSymbol(CIMPointSymbol symbol, VertexSymbolType symbolType)
		{
			// Only the first symbol layer is read. If it is not a vector marker, the result is
			// null.
			var vm = symbol?.SymbolLayers?.FirstOrDefault() as CIMVectorMarker;
			if (vm is null)
				return null;
			var vertexSym = new VertexSymbolOptions(symbolType);
			vertexSym.Size = vm.Size;
			vertexSym.AngleRotation = vm.Rotation;
			vertexSym.MarkerType = SettingsHelper.EditingSettings.GetMarkerType(vm);
			var mg = vm.MarkerGraphics.Safe().FirstOrDefault();
			// Only the first marker graphic counts, and only if it is a polygon symbol. Otherwise
			// the colors and outline keep their defaults.
			if (mg?.Symbol is CIMPolygonSymbol ps && ps.SymbolLayers is not null)
			{
				var stroke = ps.SymbolLayers.Safe().OfType<CIMSolidStroke>().FirstOrDefault();
				vertexSym.OutlineColor = stroke?.Color;
				// A missing stroke gives an outline width of 0.
				vertexSym.OutlineWidth = stroke?.Width ?? 0.0;
				var fill = ps.SymbolLayers.Safe().OfType<CIMSolidFill>().FirstOrDefault();
				vertexSym.Color = fill?.Color;
			}
			return vertexSym;
		}

		/// <summary>
		/// Check if the vertex symbol options are valid
		/// </summary>
		public static bool CanSetVertexSymbolOptions(VertexSymbolType type, VertexSymbolOptions vertexSymbol)
		{
			if (vertexSymbol is null)
				return false;
			var val = vertexSymbol.OutlineWidth;
			// NaN needs its own check because NaN < 0.0 is false and would slip past the range
			// test.
			if (double.IsNaN(val))
				return false;
			if (val < 0.0)
				return false;
			val = vertexSymbol.Size;
			if (double.IsNaN(val))
				return false;
			if (val < 0.0)
				return false;
			val = vertexSymbol.AngleRotation;
			if (double.IsNaN(val))
				return false;
			// The bounds are inclusive, so 360 passes and 360.5 fails. A size or width of zero is
			// allowed.
			if (val < -360.0 || val > 360.0)
				return false;
			return true;
		}

		/// <summary>
		/// Check if the segment symbol options are valid
		/// </summary>
		public static bool CanSetSegmentSymbolOptions(SegmentSymbolOptions segmentSymbol)
		{
			if (segmentSymbol is null)
				return false;
			// Same NaN-first order as the vertex check, for the same reason.
			if (double.IsNaN(segmentSymbol.Width))
				return false;
			if (segmentSymbol.Width < 0.0)
				return false;
			return true;
		}
	}
}
