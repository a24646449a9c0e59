/*
 * A point water object: a map location plus an array of sink connections, each holding a sink name
 * and a delay, on top of the inherited flow-rate data. Every format handles the inherited data
 * first, then the location, then the connections. The binary form relies on that order to line
 * reads up with writes. Connections nest as full CIM objects inside this one.
 */
using System;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMFloodSimulationWaterSource : CIMFloodSimulationWaterObject
	{
		/// <summary>
		/// The map point is handled by geometry helpers in XML and binary, and as an external
		/// object in JSON.
		/// </summary>
		private MapPoint _location;
		/// <summary>
		/// Each connection names a sink only by string. The array may be null when nothing was set
		/// or read.
		/// </summary>
		private CIMFloodSimulationSinkConnection[] _waterSinkConnections;

		private const string _xml_element_Location = "Location";
		public MapPoint Location
		{
			get { return _location; }
			set { _location = value; RaisePropertyChanged(_xml_element_Location); }
		}

		private const string _xml_element_WaterSinkConnections = "WaterSinkConnections";
		public CIMFloodSimulationSinkConnection[] WaterSinkConnections
		{
			get { return _waterSinkConnections; }
			set { _waterSinkConnections = value; RaisePropertyChanged(_xml_element_WaterSinkConnections); }
		}

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader) == true)
				return true;

			if (reader.Name == _xml_element_Location)
			{
				_location = XmlReaderExtensions.ReadGeometryElement<MapPoint>(reader);
				return true;
			}
			// Matched by exact element name, so Location and WaterSinkConnections may appear in
			// either order in the XML.
			if (reader.Name == _xml_element_WaterSinkConnections)
			{
				_waterSinkConnections = XmlReaderExtensions.ReadCIMArrayElement<CIMFloodSimulationSinkConnection>(reader);
				return true;
			}
			return false;
		}
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteGeometryElement<MapPoint>(writer, _xml_element_Location, _location);
			XmlWriterExtensions.WriteArrayElement<CIMFloodSimulationSinkConnection>(writer, _xml_element_WaterSinkConnections, _waterSinkConnections);
		}

		private const string _json_property_location = "location";
		private const string _json_property_waterSinkConnections = "waterSinkConnections";
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddExternalObjectProperty(_json_property_location, _location, settings);
			// Connections are written as nested CIM objects using the same settings, so their own
			// Serialize applies the same options.
			jObject.AddCIMObjectArrayProperty(_json_property_waterSinkConnections, _waterSinkConnections, settings);
		}
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			ProJsonUtils.TrySetExternalObjectMember(jObject, _json_property_location, ref _location);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_waterSinkConnections, ref _waterSinkConnections, settings);
		}
		public static CIMFloodSimulationWaterSource FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMFloodSimulationWaterSource>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		public CIMFloodSimulationWaterSource Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		internal static readonly Guid CLSID = new Guid("E5A6BF36-F4CF-4FE8-B6E6-6633D981E15D");
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);
			// Read order mirrors Serialize: base chain, point geometry, then the connection array.
			// Each connection reads its own name and delay inside the array helper.
			BinaryUtil.ReadGeometry(ref _location, reader);
			BinaryUtil.ReadCIMObjectArray(ref _waterSinkConnections, reader);
		}
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the CLSID. The base is passed false, and Deserialize
			// expects the stream to be already past the GUID.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			
			base.Serialize(writer, false);
			BinaryUtil.WriteGeometry<MapPoint>(_location, writer);
			BinaryUtil.WriteCIMObjectArray<CIMFloodSimulationSinkConnection>(_waterSinkConnections, writer);
		}
	}
}
