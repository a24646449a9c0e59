using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Provides point symbol options for representing a vertex.
	/// </summary>
	/// <remarks>
	/// To use this object, get the default for a VertexSymbolType from the static EditingOptions.VertexSymbol class.
	/// </remarks>
	public class VertexSymbolOptions
	{
		/// <summary>
		/// The symbol type picks which kind of vertex the symbol is built for and cannot be changed
		/// from outside the assembly.
		/// </summary>
		public VertexSymbolOptions(VertexSymbolType vertexSymbolType)
		{
			VertexSymbolType = vertexSymbolType;
		}

		internal VertexSymbolType VertexSymbolType { get; set; }

		/// <summary>
		/// Gets or sets a marker type for displaying a vertex. 
		/// </summary>
		public VertexMarkerType MarkerType { get; set; } = VertexMarkerType.Square;

		/// <summary>
		/// Gets or sets a CIM color for a point symbol color. 
		/// </summary>
		public CIMColor Color { get; set; } = SettingsHelper.EditingSettings.DefaultVertexRegularColor;

		/// <summary>
		/// Gets or sets a CIM color for a point symbol outline color. 
		/// </summary>
		public CIMColor OutlineColor { get; set; } = SettingsHelper.EditingSettings.DefaultVertexRegularOutlineColor;

		/// <summary>
		/// Gets or sets a value (in points) of an outline symbol width along the outside of a point symbol marker.
		/// </summary>
		public double OutlineWidth { get; set; } = SettingsHelper.EditingSettings.DefaultVertexOutlineWidth;

		/// <summary>
		/// Gets or sets a value (in points) of a point symbol size.
		/// </summary>
		public double Size { get; set; } = SettingsHelper.EditingSettings.DefaultVertexSize;

		/// <summary>
		/// Gets or sets a value (in degrees) of a point symbol overall angle rotation.
		/// </summary>
		public double AngleRotation { get; set; } = SettingsHelper.EditingSettings.DefaultVertexAngleRotation;

		/// <summary>
		/// Gets a new CIMPointSymbol to represent this vertex symbol based on these settings.
		/// </summary>
		public CIMPointSymbol GetPointSymbol()
		{
			// Throws when called off the expected thread. Both colors are turned into XML because
			// the symbol builder takes them as strings along with the numeric settings; a new
			// symbol is built on each call.
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			string colorXML = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(Color);
			string outlineColorXML = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(OutlineColor);

			return Util.GetPointSymbol(SettingsHelper.EditingSettings.GetVertexSymbolXml(VertexSymbolType, MarkerType, colorXML, outlineColorXML, OutlineWidth, Size, AngleRotation));
		}
	}

}
