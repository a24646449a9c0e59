using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Marker placement on vertices of lines or boundaries of polygons.
	/// </summary>
	/// <remarks>
	///  Markers are placed on vertices of the outline of lines or polygons. Marker placement options control where markers are placed at line endpoints and line junctions. These markers have a class ID of 'CIMMarkerPlacementOnVertices' and a serialization name of 'CIMMarkerPlacementOnVertices'.
	/// </remarks>
	public class CIMMarkerPlacementOnVertices : CIMMarkerStrokePlacement
	{
		/// <summary>
		/// The CLSID is written ahead of the binary payload so a reader can pick this type. It
		/// hides the base CLSID, so changing it makes binary data already written with this type
		/// unreadable as this type.
		/// </summary>
		internal static readonly new Guid CLSID = new Guid("D59CCB35-9787-466E-980F-1BD2872EACA3");

		#region XmlProperties
		const string _xml_element_PlaceOnControlPoints = "PlaceOnControlPoints";
		const string _xml_element_PlaceOnEndPoints = "PlaceOnEndPoints";
		const string _xml_element_PlaceOnRegularVertices = "PlaceOnRegularVertices";
		#endregion

		#region JsonProperties
		const string _json_property_placeOnControlPoints = "placeOnControlPoints";
		const string _json_property_placeOnEndPoints = "placeOnEndPoints";
		const string _json_property_placeOnRegularVertices = "placeOnRegularVertices";
		#endregion

		/// <summary>
		/// True to place markers at control points.
		/// </summary>
		/// <remarks>
		///  True to place markers at control points; otherwise false. This is an optional member of the CIMMarkerPlacementOnVertices element. The default value is true.
		/// </remarks>
		public bool PlaceOnControlPoints
		{
			get { return _placeOnControlPoints; }
			set
			{
				_placeOnControlPoints = value;
				RaisePropertyChanged(_xml_element_PlaceOnControlPoints);
			}
		}

		/// <summary>
		/// True to place multiple markers at the endpoints of lines.
		/// </summary>
		/// <remarks>
		///  True to place multiple markers at the endpoints of lines or false to place a single marker at the endpoints of lines. This is an optional member of the CIMMarkerPLacementOnVertices element. The default value is true.
		/// </remarks>
		public bool PlaceOnEndPoints
		{
			get { return _placeOnEndPoints; }
			set
			{
				_placeOnEndPoints = value;
				RaisePropertyChanged(_xml_element_PlaceOnEndPoints);
			}
		}

		/// <summary>
		/// True to place markers at regular vertices.
		/// </summary>
		/// <remarks>
		///  True to place markers at regular vertices; otherwise false. This is an optional member of the CIMMarkerPlacementOnVertices element. The default value is true.
		/// </remarks>
		public bool PlaceOnRegularVertices
		{
			get { return _placeOnRegularVertices; }
			set
			{
				_placeOnRegularVertices = value;
				RaisePropertyChanged(_xml_element_PlaceOnRegularVertices);
			}
		}

		#region Xml Serialization

		/// <param name="reader">The XML reader.</param>
		/// <returns>True if the XML element was handled.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so an element name it handles
			// is never assigned to the fields below.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_PlaceOnControlPoints) { _placeOnControlPoints = reader.ReadBasicElement<bool>(); return true; }
			if (reader.Name == _xml_element_PlaceOnEndPoints) { _placeOnEndPoints = reader.ReadBasicElement<bool>(); return true; }
			if (reader.Name == _xml_element_PlaceOnRegularVertices) { _placeOnRegularVertices = reader.ReadBasicElement<bool>(); return true; }
			// Returning false leaves unknown elements to the caller. Elements that are absent
			// leave their fields at the initializer value true.
			return false;
		}

		/// <param name="writer">The XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Every flag is written out, including when it matches the default of true, so the XML
			// always states all three values.
			writer.WriteElement<bool>(_xml_element_PlaceOnControlPoints, _placeOnControlPoints, false);
			writer.WriteElement<bool>(_xml_element_PlaceOnEndPoints, _placeOnEndPoints, false);
			writer.WriteElement<bool>(_xml_element_PlaceOnRegularVertices, _placeOnRegularVertices, false);
		}
		#endregion

		#region Json Serialization

		///  <param name="jObject">The JSON object.</param>
		///  <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Here true is the default passed for each flag, matching the field initializers. How
			// a value equal to the default is treated depends on the settings.
			jObject.AddValueProperty(_json_property_placeOnControlPoints, _placeOnControlPoints, true, settings);
			jObject.AddValueProperty(_json_property_placeOnEndPoints, _placeOnEndPoints, true, settings);
			jObject.AddValueProperty(_json_property_placeOnRegularVertices, _placeOnRegularVertices, true, settings);
		}

		///  <param name="jObject">The JSON object.</param>
		///  <param name="settings">The deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A missing or unreadable property keeps the current value, so a sparse JSON object
			// leaves the untouched flags at true.
			jObject.TrySetSimpleMember<bool>(_json_property_placeOnControlPoints, ref _placeOnControlPoints);
			jObject.TrySetSimpleMember<bool>(_json_property_placeOnEndPoints, ref _placeOnEndPoints);
			jObject.TrySetSimpleMember<bool>(_json_property_placeOnRegularVertices, ref _placeOnRegularVertices);
		}

		/// <summary>
		/// Creates a CIMMarkerPlacementOnVertices object from its JSON representation.
		/// </summary>
		/// <param name="json">JSON containing the properties for the CIMMarkerPlacementOnVertices object.</param>
		/// <param name="settings">The serialization settings.</param>
		/// <returns>The new CIMMarkerPlacementOnVertices object.</returns>
		public static CIMMarkerPlacementOnVertices FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementOnVertices>(json, settings);
		}

		/// <summary>
		/// Returns a JSON representation of this CIMMarkerPlacementOnVertices object.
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
		public CIMMarkerPlacementOnVertices Clone() => ProJsonUtils.Clone(this);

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

			// The read order must match the write order in Serialize exactly, because the binary
			// form carries no names. The true argument mirrors the field defaults.
			_placeOnControlPoints = BinaryUtil.ReadVariantBool(reader, true);
			_placeOnEndPoints = BinaryUtil.ReadVariantBool(reader, true);
			_placeOnRegularVertices = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Serializes data using the BinaryWriter
		/// </summary>
		/// <param name="writer">A binary writer.</param>
		/// <param name="writeCLSID">Flag indicating whether to write the CLSID to the serialized output</param>
		/// <remarks>The System.IO.BinaryWriter class is used to write binary data from a stream.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written only for the outermost call. The base is then called with false
			// so that only one GUID leads the record and the base fields follow directly.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			// These three flags follow the base fields in this fixed order. Reordering, adding or
			// removing one breaks the matching Deserialize and any stored data.
			BinaryUtil.WriteVariantBool(_placeOnControlPoints, writer);
			BinaryUtil.WriteVariantBool(_placeOnEndPoints, writer);
			BinaryUtil.WriteVariantBool(_placeOnRegularVertices, writer);
		}

		#endregion
		/// <summary>
		/// All three flags start true, which is the default used by JSON, binary reading and the
		/// XML fallback when a value is absent.
		/// </summary>
		private bool _placeOnControlPoints = true;
		private bool _placeOnEndPoints = true;
		private bool _placeOnRegularVertices = true;
	}
}
