using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Marker placement in the center of a polygon.
	/// </summary>
	/// <remarks>
	///  Placing a marker in the centroid center of a polygon, a point interior to the area of the polygon or the center of the polygon's envelope bounding box. These markers have a class ID of 'CIMMarkerPlacementPolygonCenter' and a serialization name of 'CIMMarkerPlacementPolygonCenter'.
	/// </remarks>
	public class CIMMarkerPlacementPolygonCenter : CIMMarkerFillPlacement
	{
		/// <summary>
		/// This GUID leads the binary record when writeCLSID is true. It hides the base CLSID, so
		/// changing it orphans existing binary data for this type.
		/// </summary>
		internal static readonly new Guid CLSID = new Guid("E85B2A1C-DC58-4A9C-9CD6-03A6969C5024");

		#region XmlProperties
		const string _xml_element_Method = "Method";
		const string _xml_element_OffsetX = "OffsetX";
		const string _xml_element_OffsetY = "OffsetY";
		const string _xml_element_ClipAtBoundary = "ClipAtBoundary";
		#endregion

		#region JsonProperties
		const string _json_property_method = "method";
		const string _json_property_offsetX = "offsetX";
		const string _json_property_offsetY = "offsetY";
		const string _json_property_clipAtBoundary = "clipAtBoundary";
		#endregion

		/// <summary>
		/// No initializers are given here, so the defaults are the enum's zero value, 0.0 for both
		/// offsets and false for clipping. These match the JSON defaults passed in Serialize.
		/// </summary>
		private PlacementPolygonCenterMethod _method;
		private double _offsetX;
		private double _offsetY;
		private bool _clipAtBoundary;

		/// <summary>
		/// Placement method.
		/// </summary>
		/// <remarks>
		///  Markers are placed in the Centroid, interior, or at the 'Envelope' within the polygon. Styles created before the CIM had envelope properties do not have this enumeration in their serialization. The deserialization processor defaults to 'default' which is treated as centroid.
		/// </remarks>
		public PlacementPolygonCenterMethod Method
		{
			get { return _method; }
			set
			{
				_method = value;
				RaisePropertyChanged(_xml_element_Method);
			}
		}

		/// <summary>
		/// Horizontal pixel offset.
		/// </summary>
		/// <remarks>
		///  It is in pixels. The offset will be scaled based on the marker size if "Scale marker offsets with size" is set. This is an optional member of the CIMMarkerPlacementPolygonCenter element. The default value is 0.
		/// </remarks>
		public double OffsetX
		{
			get { return _offsetX; }
			set
			{
				_offsetX = value;
				RaisePropertyChanged(_xml_element_OffsetX);
			}
		}

		/// <summary>
		/// Vertical pixel offset.
		/// </summary>
		/// <remarks>
		///  It is in pixels. The offset will be scaled based on the marker size if "Scale marker offsets with size" is set. This is an optional member of the CIMMarkerPlacementPolygonCenter element. The default value is 0.
		/// </remarks>
		public double OffsetY
		{
			get { return _offsetY; }
			set
			{
				_offsetY = value;
				RaisePropertyChanged(_xml_element_OffsetY);
			}
		}

		/// <summary>
		/// Flag indicating whether a marker should be clipped by its owning polygon's extent.
		/// </summary>
		/// <remarks>
		///  Flag inidcating whether a marker placed at the envelope of a a polygon should be clipped by the polygon to appear within its own extent. True means the marker will not extend into the area outside the polygon.
		/// </remarks>
		public bool ClipAtBoundary
		{
			get { return _clipAtBoundary; }
			set
			{
				_clipAtBoundary = value;
				RaisePropertyChanged(_xml_element_ClipAtBoundary);
			}
		}

		#region Xml Serialization

		/// <param name="reader">The XML reader.</param>
		/// <returns>True if the XML element was handled.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			// The base class handles its own elements first. Any of these four elements that is
			// missing from the XML leaves its field at the current value.
			if (reader.Name == _xml_element_Method) { _method = reader.ReadBasicElement<PlacementPolygonCenterMethod>(); return true; }
			if (reader.Name == _xml_element_OffsetX) { _offsetX = reader.ReadBasicElement<double>(); return true; }
			if (reader.Name == _xml_element_OffsetY) { _offsetY = reader.ReadBasicElement<double>(); return true; }
			if (reader.Name == _xml_element_ClipAtBoundary) { _clipAtBoundary = reader.ReadBasicElement<bool>(); return true; }
			return false;
		}

		/// <param name="writer">The XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Each value is written even when it is zero or false, so the XML always carries all
			// four members.
			writer.WriteElement<PlacementPolygonCenterMethod>(_xml_element_Method, _method, false);
			writer.WriteElement<double>(_xml_element_OffsetX, _offsetX, false);
			writer.WriteElement<double>(_xml_element_OffsetY, _offsetY, false);
			writer.WriteElement<bool>(_xml_element_ClipAtBoundary, _clipAtBoundary, false);
		}
		#endregion

		#region Json Serialization

		///  <param name="jObject">The JSON object.</param>
		///  <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Method is stored unconditionally as the enum name, not through AddValueProperty with
			// a default. It therefore always appears in the JSON, even when it holds the zero
			// value.
			jObject[_json_property_method] = _method.ToString();
			// A default of 0 for the offsets and false for clipping matches the field defaults.
			// How a value equal to the default is treated depends on the settings.
			jObject.AddValueProperty(_json_property_offsetX, _offsetX, 0, settings);
			jObject.AddValueProperty(_json_property_offsetY, _offsetY, 0, settings);
			jObject.AddValueProperty(_json_property_clipAtBoundary, _clipAtBoundary, false, settings);
		}

		///  <param name="jObject">The JSON object.</param>
		///  <param name="settings">The deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// If method is missing or cannot be matched to the enum, _method keeps its current
			// value, which is the zero value on a fresh instance.
			jObject.TrySetEnumMember<PlacementPolygonCenterMethod>(_json_property_method, ref _method);
			jObject.TrySetSimpleMember<double>(_json_property_offsetX, ref _offsetX);
			jObject.TrySetSimpleMember<double>(_json_property_offsetY, ref _offsetY);
			jObject.TrySetSimpleMember<bool>(_json_property_clipAtBoundary, ref _clipAtBoundary);
		}

		/// <summary>
		/// Creates a CIMMarkerPlacementPolygonCenter object from its JSON representation.
		/// </summary>
		/// <param name="json">JSON containing the properties for the CIMMarkerPlacementPolygonCenter object.</param>
		/// <param name="settings">The serialization settings.</param>
		/// <returns>The new CIMMarkerPlacementPolygonCenter object.</returns>
		public static CIMMarkerPlacementPolygonCenter FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementPolygonCenter>(json, settings);
		}

		/// <summary>
		/// Returns a JSON representation of this CIMMarkerPlacementPolygonCenter object.
		/// </summary>
		/// <param name="settings">The serialization settings.</param>
		/// <returns>JSON representation of this object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone
		
		/// <summary>
		/// Creates a new instance of this class with values copied from this instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public CIMMarkerPlacementPolygonCenter Clone() => ProJsonUtils.Clone(this);

		#endregion

		#region Binary Serialization
			
		/// <summary>
		/// Deserialize data from the BinaryReader.
		/// </summary>
		/// <param name="reader">A binary reader.</param>
		/// <remarks>The System.IO.BinaryReader class is used to read binary data from a stream.</remarks>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			// The enum is read as a raw Int32 and cast without range checking, so an integer that
			// is not defined in the enum is kept as it is.
			_method = (PlacementPolygonCenterMethod)reader.ReadInt32();
			// Each offset is a raw 8-byte IEEE double. Together they must be read in the same
			// order they are written, with X first and then Y.
			_offsetX = reader.ReadDouble();
			_offsetY = reader.ReadDouble();
			// The clip flag is read with a default of true, while the field and JSON default is
			// false, so the binary default differs from the others.
			_clipAtBoundary = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Serializes data using the BinaryWriter
		/// </summary>
		/// <param name="writer">A binary writer.</param>
		/// <param name="writeCLSID">Flag indicating whether to write the CLSID to the serialized output</param>
		/// <remarks>The System.IO.BinaryWriter class is used to write binary data from a stream.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is emitted only by the outermost call. The base is called with false, so
			// the stream holds a single GUID followed by the base fields and then these four
			// fields.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			// The binary layout is Int32 method, double X, double Y, then a variant bool. For
			// example, this takes 4 + 8 + 8 bytes before the bool. The order must match
			// Deserialize.
			writer.Write(Convert.ToInt32(_method));
			writer.Write(_offsetX);
			writer.Write(_offsetY);
			BinaryUtil.WriteVariantBool(_clipAtBoundary, writer);
		}

		#endregion
	}
}
