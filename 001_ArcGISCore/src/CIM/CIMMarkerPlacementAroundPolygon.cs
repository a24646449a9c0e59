using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Places markers around the outline of a polygon fill.
	/// </summary>
	public class CIMMarkerPlacementAroundPolygon : CIMMarkerFillPlacement
	{
		/// <summary>
		/// A fill placement rather than a stroke placement. Its own fields are only Position and
		/// Offset.
		/// </summary>
		private const string _xml_element_Position = "Position";
		private const string _xml_element_Offset = "Offset";
		private const string _json_property_position = "position";
		private const string _json_property_offset = "offset";
		#region Member variables
		private PlacementAroundPolygonPosition _position;
		/// <summary>
		/// Offset has no initializer, so it starts at 0.0, the same value passed as its JSON
		/// default.
		/// </summary>
		private double _offset;
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets how are the markers placed with respect to the polygon.
		/// </summary>
		public PlacementAroundPolygonPosition Position
		{
			get { return _position; }
			set
			{
				_position = value;
				RaisePropertyChanged(_xml_element_Position);
			}
		}
		/// <summary>
		/// Gets or sets the offset applied when marker is placed outside or inside the polygon.
		/// </summary>
		public double Offset
		{
			get { return _offset; }
			set
			{
				_offset = value;
				RaisePropertyChanged(_xml_element_Offset);
			}
		}
		#endregion

		#region XML
		/// <summary>
		/// Processes the element.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns>True if the element was processed; otherwise false.</returns>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Position)
			{
				// Reads assign the fields directly, so no property-change notification is raised
				// while loading.
				_position = reader.ReadBasicElement<PlacementAroundPolygonPosition>();
				return true;
			}
			if (reader.Name == _xml_element_Offset)
			{
				_offset = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}
		/// <summary>
		/// Writes the elements.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<PlacementAroundPolygonPosition>(_xml_element_Position, _position, false);
			writer.WriteElement<double>(_xml_element_Offset, _offset, false);
		}
		#endregion

		#region JSON
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// Position is always written, as its enum member name, so renaming a member changes
			// the JSON text.
			jObject[_json_property_position] = _position.ToString();
			jObject.AddValueProperty(_json_property_offset, _offset, 0.0, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetEnumMember(jObject, _json_property_position, ref _position);
			JsonUtils.TrySetSimpleMember(jObject, _json_property_offset, ref _offset);
		}

		///<summary>Converts a well-formed JSON string into an instance of CIMMarkerPlacementAroundPolygon</summary>
		///<param name="json">A well-formed JSON string</param>
		///	<param name="settings">JsonDeserializationSettings settings</param>
		///<returns>CIMMarkerPlacementAroundPolygon</returns>
		public static CIMMarkerPlacementAroundPolygon FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMarkerPlacementAroundPolygon>(json, settings);
		}

		///<summary>Converts an instance of CIMMarkerPlacementAroundPolygon into its JSON representation</summary>
		///<returns>The JSON representation as a string.</returns>
		///	<param name="settings">JsonSerializationSettings settings</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		///<summary>Creates a copy of CIMMarkerPlacementAroundPolygon</summary>
		///<returns>CIMMarkerPlacementAroundPolygon</returns>
		public CIMMarkerPlacementAroundPolygon Clone()
		{

			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region Binary IO
		/// <summary>
		/// The CLSID is written into the binary stream ahead of the fields, so stored data carries
		/// this exact value. Keep it unchanged and distinct from the other placement classes.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("885E7096-86DB-471F-96D5-5CBD176FA818");

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// Position (Int32), then Offset (double): 12 bytes after the base fields, in the order
			// Serialize writes them.
			_position = (PlacementAroundPolygonPosition)reader.ReadInt32();
			_offset = reader.ReadDouble();

		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written once, here, and the base is told not to write another.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, writeCLSID: false);
			// The cast fixes the enum at 4 bytes to match ReadInt32 in Deserialize.
			writer.Write((Int32)_position);
			writer.Write(_offset);

		}
		#endregion
	}
}
