/*
 * General layer queries: layer type and table flag, visibility, and scale and distance range tests
 * against a map view, plus a state-dependent small icon, full name, CIM definition, a long
 * capabilities value and a hash per viewing mode.
 */
using ArcGIS.Core.CIM;
using System;
using System.Threading.Tasks;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalLayer
	{
		#region General

		String LayerType { get; }

		bool HasTable { get; set; }

		#endregion

		#region Scale and Visibility

		bool IsVisibleInView(MapViewInternal mapView);
		bool IsInScaleRange(MapViewInternal mapView, bool checkParent = false);
		bool IsInDistanceRange(MapViewInternal mapView, bool checkParent = false);

		/// <summary>
		/// A call with no arguments passes true for all four states.
		/// </summary>
		ImageSource GetSmallImageSource(bool isValid = true, bool isVisible = true, bool isVisibleAtScale = true, bool isParentVisible = true);

		#endregion

		#region Misc

		string GetFullName();

		Task<CIMBaseLayer> QueryCIMDefinitionAsync();

		long Capabilities { get; }

		Task<string> GenerateHashAsync(MapViewingMode mode);

		bool SupportsDynamicLegends { get; }
		#endregion
	}
}
