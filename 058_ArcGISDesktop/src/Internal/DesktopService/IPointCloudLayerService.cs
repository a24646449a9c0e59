/*
 * Handles point cloud layer renderers and statistics through a COM interface. Renderers travel as
 * ICIMPayload objects or XML strings. Other calls convert between min/max values and percentiles,
 * read field statistics, class codes, return numbers, flags and attribute labels, and update
 * legend labels and the layer definition. The query calls name the layer by project ID and layer
 * path alone, while the update calls and CreatePointCloudRenderer also take the map path.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;
using System.Runtime.InteropServices;

[ComImport]
[Guid("01346579-C8A7-4E45-BF26-50F537B74D32")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IPointCloudLayerService
{
	// Renderers
	void UpdatePointCloudRenderer(int projectID, string mapPath, string layerPath, ICIMPayload rendererPayload);
	/// <summary>
	/// Returns the new renderer as an ICIMPayload, the same carrier UpdatePointCloudRenderer takes,
	/// built for rendererType on the given field with a field transform.
	/// </summary>
	ICIMPayload CreatePointCloudRenderer(int projectID, string mapPath, string layerPath, PointCloudRendererType rendererType,
		string field, PointCloudFieldTransformType fieldTransormType);

	// Statistics
	void QueryPercentileFromMinMax(int projectID, string layerPath, string field, double minValue, double maxValue,
		out double minPercentile, out double maxPercentile);
	/// <summary>
	/// Works opposite to QueryPercentileFromMinMax: percentiles go in and the matching values come
	/// out.
	/// </summary>
	void QueryMinMaxFromPercentile(int projectID, string layerPath, string field, double minPercentile, double maxPercentile,
		out double minValue, out double maxValue);
	/// <summary>
	/// Hands back the field's value range and a separate histogram range through four out doubles.
	/// </summary>
	void QueryStatictics(int projectID, string layerPath, string field,
		out double minValue, out double maxValue, out double minHisto, out double maxHisto);
	/// <summary>
	/// Works on renderer and color ramp XML alone, with no project or layer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetPointCloudRendererWithUpdatedColorScheme(string inRendererXML, string colorRampXML);

	void UpdatePointCloudLayerLegendClassLabel(int projectID, string mapPath, string layerPath,
		int legendGroupIndex, int legendClassIndex, string label);

	/// <summary>
	/// Takes the renderer as XML together with the layer, a method string and three sizing values,
	/// and returns the updated renderer as XML.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetPointCloudClassBreaksRendererWithUpdatedClassBreaksProps(string inRendererXML,
		int projectID, string layerPath, string method, int suggestedBreakCount, double intervalSize,
		double definedIntervalSize, string colorRampXML);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetDefaultColorRamp(string field, string RGBColorProfile, string CMYKColorProfile);

	void QueryPointCloudRendererFields(int projectID, string layerPath, PointCloudRendererType rendererType, 
		out string[] ppFieldNames);

	/// <summary>
	/// Values and labels arrive as two out arrays for the given field and valueLabel flag.
	/// </summary>
	void QueryPointCloudAttributeLabels(int projectID, string layerPath, string field, bool valueLabel,
		out int[] ppAttrbValues, out string[] ppAttrbLabels);

	void QueryPointCloudReturnNumbers(int projectID, string layerPath,
		out int[] ppReturnNumbers);

	void QueryPointCloudClassCodes(int projectID, string layerPath,
		out int[] ppClassCodes);

	void UpdatePointCloudLayerDefinition(int projectID, string mapPath, string layerPath, string layerDefXML);

	void QueryPointCloudFlags(int projectID, string layerPath,
		out int[] ppFlags);
}
