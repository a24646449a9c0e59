/*
 * Holds one map document: a map definition, a display-unit override for location and one for
 * elevation, binary references, and arrays of layer, table, link chart, timeline, video and
 * elevation surface layer definitions. The object can be read from and written to XML, JSON and a
 * binary stream. Each of these paths handles the CIMVersion base members first, then this class's
 * members in one fixed order. Binary reading depends on that order: Deserialize(BinaryReader) must
 * consume the members in exactly the sequence that Serialize(BinaryWriter) writes them. Property
 * setters raise change notifications, but the deserializers assign the backing fields directly and
 * raise none.
 */
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Every serialization override here calls the CIMVersion implementation before touching its
	/// own members. Members of the base class therefore come first in XML, JSON and binary output.
	/// </summary>
	public class CIMMapDocument : CIMVersion
	{
		#region Private Members

		/// <summary>
		/// These XML element names are also passed to RaisePropertyChanged by the setters. Renaming
		/// one changes both the XML tag that is read and written and the name that change listeners
		/// receive.
		/// </summary>
		private const string _xml_element_MapDefinition = "MapDefinition";
		private const string _xml_element_LayerDefinitions = "LayerDefinitions";
		private const string _xml_element_BinaryReferences = "BinaryReferences";
		private const string _xml_element_TableDefinitions = "TableDefinitions";
		private const string _xml_element_LinkChartDefinitions = "LinkChartDefinitions";
		private const string _xml_element_TimelineDefinitions = "TimelineDefinitions";
		private const string _xml_element_VideoDefinitions = "VideoDefinitions";
		private const string _xml_element_ElevationSurfaceLayerDefinitions = "ElevationSurfaceLayerDefinitions";
		private const string _xml_element_LocationUnitOverride = "LocationUnitOverride";
		private const string _xml_element_ElevationUnitOverride = "ElevationUnitOverride";

		/// <summary>
		/// JSON property names are the camelCase forms of the XML element names above. For example,
		/// XML "LayerDefinitions" corresponds to JSON "layerDefinitions".
		/// </summary>
		private const string _json_property_mapDefinition = "mapDefinition";
		private const string _json_property_layerDefinitions = "layerDefinitions";
		private const string _json_property_binaryReferences = "binaryReferences";
		private const string _json_property_tableDefinitions = "tableDefinitions";
		private const string _json_property_linkChartDefinitions = "linkChartDefinitions";
		private const string _json_property_timelineDefinitions = "timelineDefinitions";
		private const string _json_property_videoDefinitions = "videoDefinitions";
		private const string _json_property_elevationSurfaceLayerDefinitions = "elevationSurfaceLayerDefinitions";
		private const string _json_property_locationUnitOverride = "locationUnitOverride";
		private const string _json_property_elevationUnitOverride = "elevationUnitOverride";

		/// <summary>
		/// Every backing field starts as null after construction. A field stays null until a setter
		/// or one of the deserializers assigns it.
		/// </summary>
		private CIMMap _mapDefinition;
		/// <summary>
		/// The array element type is the base CIMDefinition, so a single array can hold different
		/// concrete definition kinds. The concrete object for each element comes from the CIM read
		/// helpers.
		/// </summary>
		private CIMDefinition[] _layerDefinitions;
		private CIMBinaryReference[] _binaryReferences;
		private CIMDefinition[] _tableDefinitions;
		private CIMDefinition[] _linkChartDefinitions;
		private CIMDefinition[] _timelineDefinitions;
		private CIMDefinition[] _videoDefinitions;
		private CIMDefinition[] _elevationSurfaceLayerDefinitions;
		private CIMDisplayUnit _locationUnitOverride;
		private CIMDisplayUnit _elevationUnitOverride; 
		#endregion

		#region Properties
		public CIMMap MapDefinition
		{
			get { return _mapDefinition; }
			set
			{
				_mapDefinition = value;
				// The notification name is the XML element constant rather than
				// nameof(MapDefinition). Here the two strings happen to be identical, so listeners
				// still see the property name.
				RaisePropertyChanged(_xml_element_MapDefinition);
			}
		}

		public CIMDefinition[] LayerDefinitions
		{
			get { return _layerDefinitions; }
			set
			{
				_layerDefinitions = value;
				RaisePropertyChanged(_xml_element_LayerDefinitions);
			}
		}

		public CIMBinaryReference[] BinaryReferences
		{
			get { return _binaryReferences; }
			set
			{
				_binaryReferences = value;
				RaisePropertyChanged(_xml_element_BinaryReferences);
			}
		}

		public CIMDefinition[] TableDefinitions
		{
			get { return _tableDefinitions; }
			set
			{
				_tableDefinitions = value;
				RaisePropertyChanged(_xml_element_TableDefinitions);
			}
		}

		public CIMDefinition[] LinkChartDefinitions
		{
			get { return _linkChartDefinitions; }
			set
			{
				_linkChartDefinitions = value;
				RaisePropertyChanged(_xml_element_LinkChartDefinitions);
			}
		}

		public CIMDefinition[] TimelineDefinitions
		{
			get { return _timelineDefinitions; }
			set
			{
				_timelineDefinitions = value;
				RaisePropertyChanged(_xml_element_TimelineDefinitions);
			}
		}

		public CIMDefinition[] VideoDefinitions
		{
			get { return _videoDefinitions; }
			set
			{
				_videoDefinitions = value;
				RaisePropertyChanged(_xml_element_VideoDefinitions);
			}
		}

		public CIMDefinition[] ElevationSurfaceLayerDefinitions
		{
			get { return _elevationSurfaceLayerDefinitions; }
			set
			{
				_elevationSurfaceLayerDefinitions = value;
				RaisePropertyChanged(_xml_element_ElevationSurfaceLayerDefinitions);
			}
		}

		public CIMDisplayUnit LocationUnitOverride
		{
			get { return _locationUnitOverride; }
			set
			{
				_locationUnitOverride = value;
				RaisePropertyChanged(_xml_element_LocationUnitOverride);
			}
		}

		public CIMDisplayUnit ElevationUnitOverride
		{
			get { return _elevationUnitOverride; }
			set
			{
				_elevationUnitOverride = value;
				RaisePropertyChanged(_xml_element_ElevationUnitOverride);
			}
		}
		#endregion

		#region Methods

		#region Xml Serialization
		/// <summary>
		/// Read XML element content. Return true if the element was successfully read. Otherwise, return false.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element. If it recognizes a name, that
			// element is consumed there and never reaches the checks below.
			if (base.ReadXmlElement(reader))
				return true;

			// XmlReader.Name is the qualified name, including any namespace prefix. An element
			// written as "x:MapDefinition" would therefore not match and would fall through to
			// return false.
			if (reader.Name == _xml_element_MapDefinition)
			{
				// The field is assigned directly, bypassing the setter, so no property-changed
				// event is raised while loading from XML.
				_mapDefinition = reader.ReadCIMElement<CIMMap>();
				return true;
			}
			if (reader.Name == _xml_element_LayerDefinitions)
			{
				_layerDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_BinaryReferences)
			{
				_binaryReferences = reader.ReadCIMArrayElement<CIMBinaryReference>();
				return true;
			}
			if (reader.Name == _xml_element_TableDefinitions)
			{
				_tableDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_LinkChartDefinitions)
			{
				_linkChartDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_TimelineDefinitions)
			{
				_timelineDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_VideoDefinitions)
			{
				_videoDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_ElevationSurfaceLayerDefinitions)
			{
				_elevationSurfaceLayerDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_LocationUnitOverride)
			{
				_locationUnitOverride = reader.ReadCIMElement<CIMDisplayUnit>();
				return true;
			}
			if (reader.Name == _xml_element_ElevationUnitOverride)
			{
				_elevationUnitOverride = reader.ReadCIMElement<CIMDisplayUnit>();
				return true;
			}

			// Returning false reports that neither this class nor its base recognized the current
			// element name.
			return false;
		}

		/// <summary>
		/// Write XML elements
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Elements are written in this fixed order after the base elements. The sequence
			// matches the field order used by the JSON and binary paths.
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_MapDefinition, _mapDefinition, false);
			writer.WriteArrayElement(_xml_element_LayerDefinitions, _layerDefinitions, false);
			writer.WriteArrayElement(_xml_element_BinaryReferences, _binaryReferences, false);
			writer.WriteArrayElement(_xml_element_TableDefinitions, _tableDefinitions, false);
			writer.WriteArrayElement(_xml_element_LinkChartDefinitions, _linkChartDefinitions, false);
			writer.WriteArrayElement(_xml_element_TimelineDefinitions, _timelineDefinitions, false);
			writer.WriteArrayElement(_xml_element_VideoDefinitions, _videoDefinitions, false);
			writer.WriteArrayElement(_xml_element_ElevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions, false);
			writer.WriteElement(_xml_element_LocationUnitOverride, _locationUnitOverride, false);
			writer.WriteElement(_xml_element_ElevationUnitOverride, _elevationUnitOverride, false);
		}

		#endregion

		#region Json Serialization

		/// <summary>
		/// Serializes the object members to JSON
		/// </summary>
		/// <param name="jObject">The JSON object representing this object</param>
		/// <param name="settings">The JSON serialization settings</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// JSON properties are added in the same member order as the XML and binary writers,
			// right after the base properties.
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_mapDefinition, _mapDefinition, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_layerDefinitions, _layerDefinitions, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_binaryReferences, _binaryReferences, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_tableDefinitions, _tableDefinitions, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_linkChartDefinitions, _linkChartDefinitions, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_timelineDefinitions, _timelineDefinitions, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_videoDefinitions, _videoDefinitions, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_elevationSurfaceLayerDefinitions, _elevationSurfaceLayerDefinitions, settings);
			jObject.AddCIMObjectProperty(_json_property_locationUnitOverride, _locationUnitOverride, settings);
			jObject.AddCIMObjectProperty(_json_property_elevationUnitOverride, _elevationUnitOverride, settings);
		}

		/// <summary>
		/// Deserializes JSON to ths object member
		/// </summary>
		/// <param name="jObject">The JSON object representing this object</param>
		/// <param name="settings">The JSON deserialization settings</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Passing each field by ref lets the helper write straight into the backing field. As
			// with XML, no change notification fires during JSON loading.
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_mapDefinition, ref _mapDefinition, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_layerDefinitions, ref _layerDefinitions, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_binaryReferences, ref _binaryReferences, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_tableDefinitions, ref _tableDefinitions, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_linkChartDefinitions, ref _linkChartDefinitions, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_timelineDefinitions, ref _timelineDefinitions, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_videoDefinitions, ref _videoDefinitions, settings);
			JsonUtils.TrySetCIMObjectArrayMember(jObject, _json_property_elevationSurfaceLayerDefinitions, ref _elevationSurfaceLayerDefinitions, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_locationUnitOverride, ref _locationUnitOverride, settings);
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_elevationUnitOverride, ref _elevationUnitOverride, settings);
		}

		/// <summary>
		/// Returns a <see cref="CIMMapDocument"/> from JSON.
		/// </summary>
		/// <param name="json">The JSON string used to create an instance of CIMMapDocument.</param>
		/// <param name="settings">JsonDeserializationSettings.</param>
		/// <returns>An instance of <see cref="CIMMapDocument"/>.</returns>
		public static CIMMapDocument FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// The settings argument defaults to null, so callers may omit it and let JsonUtils
			// decide how to handle the absence.
			return JsonUtils.FromJson<CIMMapDocument>(json, settings);
		}

		/// <summary>
		/// Returns this instance of <see cref="CIMMapDocument"/> serialized to JSON.
		/// </summary>
		/// <param name="settings">JsonSerializationSettings.</param>
		/// <returns>A JSON string of <see cref="CIMMapDocument"/>.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Overrides the base ToJson so the serialized object is this instance, with its own
			// member set.
			return JsonUtils.ToJson(this, settings);
		}
		#endregion

		#region Extended CIMObject

		/// <summary>
		/// Returns a copy of this CIMMapDocument.
		/// </summary>
		/// <returns>A copy of this CIMMapDocument.</returns>
		public CIMMapDocument Clone()
		{
			// The copy is produced by the ProJsonUtils helper and is returned typed as
			// CIMMapDocument, so callers need no cast.
			return ProJsonUtils.Clone(this);
		}

		#endregion Extended CIMObject

		/// <summary>
		/// Deserializes the object members from binary
		/// </summary>
		/// <param name="reader">The binary reader</param>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The "as" cast yields null instead of throwing when the object read from the stream
			// is not a CIMMap. A mismatched entry silently leaves the map definition empty.
			_mapDefinition = BinaryUtil.ReadCIMObject(reader) as CIMMap;
			// Each array read must line up with the write at the same position in Serialize.
			// Reordering, adding or removing a member on only one side shifts every later read
			// onto the wrong bytes.
			BinaryUtil.ReadCIMObjectArray(ref _layerDefinitions, reader);
			BinaryUtil.ReadCIMObjectArray(ref _binaryReferences, reader);
			BinaryUtil.ReadCIMObjectArray(ref _tableDefinitions, reader);
			BinaryUtil.ReadCIMObjectArray(ref _linkChartDefinitions, reader);
			BinaryUtil.ReadCIMObjectArray(ref _timelineDefinitions, reader);
			BinaryUtil.ReadCIMObjectArray(ref _videoDefinitions, reader);
			BinaryUtil.ReadCIMObjectArray(ref _elevationSurfaceLayerDefinitions, reader);
			// The two unit overrides are read last, location before elevation, mirroring the final
			// two writes in Serialize.
			_locationUnitOverride = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnit;
			_elevationUnitOverride = BinaryUtil.ReadCIMObject(reader) as CIMDisplayUnit;
		}

		/// <summary>
		/// Serializes the object members to binary
		/// </summary>
		/// <param name="writer">The binary writer</param>
		/// <param name="writeCLSID">Optional; true to write the object CLSID</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The class identifier is written only when the caller requests it. The base is then
			// called with false, so the stream carries a single GUID for this object and not one
			// per inheritance level.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			// This member order is the binary layout. It must stay identical to the read order in
			// Deserialize(BinaryReader).
			BinaryUtil.WriteCIMObject(_mapDefinition, writer);
			BinaryUtil.WriteCIMObjectArray(_layerDefinitions, writer);
			BinaryUtil.WriteCIMObjectArray(_binaryReferences, writer);
			BinaryUtil.WriteCIMObjectArray(_tableDefinitions, writer);
			BinaryUtil.WriteCIMObjectArray(_linkChartDefinitions, writer);
			BinaryUtil.WriteCIMObjectArray(_timelineDefinitions, writer);
			BinaryUtil.WriteCIMObjectArray(_videoDefinitions, writer);
			BinaryUtil.WriteCIMObjectArray(_elevationSurfaceLayerDefinitions, writer);
			BinaryUtil.WriteCIMObject(_locationUnitOverride, writer);
			BinaryUtil.WriteCIMObject(_elevationUnitOverride, writer);
		}
		#endregion Methods

		#region Constructors
		/// <summary>
		/// No members are initialized here. A new document has null for the map, every definition
		/// array and both unit overrides.
		/// </summary>
		public CIMMapDocument()
		{ }
		#endregion Constructors

		#region Fields

		/// <summary>
		/// This fixed GUID is written ahead of the members when writeCLSID is true. It marks the
		/// following bytes in the binary stream as a CIMMapDocument.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("d0a6b9c9-8a68-4869-a811-1cc59a9b4342");

		#endregion Fields
	}
}
