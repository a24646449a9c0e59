/*
 * Holds the settings of a knowledge graph spatial property (spatial reference, a geometry type, a
 * keep-all-when-merging flag and an optional spatial merge) and converts them to and from XML,
 * JSON and binary. Each property setter stores its value and then raises a change notification
 * keyed by that member's XML element name. Every reader and writer hands off to the base class
 * first and only then handles this class's four fields. The binary reader and writer carry no
 * field names, so both must keep the same field order.
 */
using ArcGIS.Core.Geometry;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using System.IO;
using System.Xml;
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.CIM;
using System;
using System.Resources;
using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>Spatial properties for a knowledge graph
	///
	/// Serializable CIM Type Name: CIMKnowledgeGraphSpatialProperty
	///</summary>
	public class CIMKnowledgeGraphSpatialProperty : CIMKnowledgeGraphProperty
	{
		/// <summary>
		/// Written ahead of the binary body only when Serialize is called with writeCLSID true;
		/// this class passes false to its base, so the stream holds a single identifier, this one.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(1717114996u, 5015, 19533, 132, 130, 168, 122, 143, 206, 3, 219);

		/// <summary>
		/// These XML element names also serve as the property-change keys in the setters, so
		/// renaming one changes both the XML output and the notification name.
		/// </summary>
		private const string _xml_element_SpatialReference = "SpatialReference";
		private const string _xml_element_GeometryType = "GeometryType";
		private const string _xml_element_KeepAllWhenMerging = "KeepAllWhenMerging";
		private const string _xml_element_SpatialMerge = "SpatialMerge";

		private const string _json_property_spatialReference = "spatialReference";
		private const string _json_property_geometryType = "geometryType";
		private const string _json_property_keepAllWhenMerging = "keepAllWhenMerging";
		private const string _json_property_spatialMerge = "spatialMerge";

		/// <summary>
		/// Starts as mitaDorPoint, so an object read from XML that has no GeometryType element
		/// keeps this value.
		/// </summary>
		private mitaDorType _geometryType = mitaDorType.mitaDorPoint;
		private SpatialReference _spatialReference;
		private bool _keepAllWhenMerging;
		private CIMKnowledgeGraphSpatialMerge _spatialMerge;

		#region Constructors
		public CIMKnowledgeGraphSpatialProperty() { }
		#endregion

		#region Properties
		///<summary>The spatial reference of the geometries.</summary>
		public SpatialReference SpatialReference
		{
			get => _spatialReference;
			set
			{
				_spatialReference = value;
				RaisePropertyChanged(_xml_element_SpatialReference);
			}
		}

		/// <summary>Gets or sets the geometry type used for all instances of the spatial property.</summary>
		public mitaDorType GeometryType
		{
			get => _geometryType;
			set
			{
				_geometryType = value;
				RaisePropertyChanged(_xml_element_GeometryType);
			}
		}

		/// <summary>Gets or sets whether geometries are kept unchanged when merging</summary>
		public bool KeepAllWhenMerging
		{
			get => _keepAllWhenMerging;
			set
			{
				_keepAllWhenMerging = value;
				RaisePropertyChanged(_xml_element_KeepAllWhenMerging);
			}
		}

		///<summary>The spatial merge used when merging geometries during disambiguation.</summary>
		public CIMKnowledgeGraphSpatialMerge SpatialMerge
		{
			get => _spatialMerge;
			set
			{
				_spatialMerge = value;
				RaisePropertyChanged(_xml_element_SpatialMerge);
			}
		}
		#endregion

		#region XML Serialization

		/// <summary>
		/// Returns true once the current element is consumed, by the base class or by one of the
		/// four branches below; false means neither level recognised the element name.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_SpatialReference)
			{
				_spatialReference = reader.ReadGeometryElement<SpatialReference>();
				return true;
			}

			if (reader.Name == _xml_element_GeometryType)
			{
				_geometryType = reader.ReadBasicElement<mitaDorType>();
				return true;
			}

			if (reader.Name == _xml_element_KeepAllWhenMerging)
			{
				_keepAllWhenMerging = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_SpatialMerge)
			{
				// The element is read as the base merge type, so the field can hold any
				// CIMKnowledgeGraphSpatialMerge subclass instance.
				_spatialMerge = reader.ReadCIMElement<CIMKnowledgeGraphSpatialMerge>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Elements are written in a fixed order, base members first, which the reader does not
			// depend on because it matches by element name.
			writer.WriteGeometryElement(_xml_element_SpatialReference, _spatialReference);
			writer.WriteElement(_xml_element_GeometryType, _geometryType);
			writer.WriteElement(_xml_element_KeepAllWhenMerging, _keepAllWhenMerging);
			writer.WriteElement(_xml_element_SpatialMerge, _spatialMerge);
		}

		#endregion

		#region JSON Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddExternalObjectProperty(_json_property_spatialReference, _spatialReference, settings);

			// The geometry type is always written, as its enum member name rather than its number,
			// and it needs no default the way the flag below does.
			jObject[_json_property_geometryType] = new JValue(_geometryType.ToString());

			// The flag is passed with false as its default value, unlike the geometry type, which
			// is always assigned.
			jObject.AddValueProperty(_json_property_keepAllWhenMerging, _keepAllWhenMerging, false, settings);

			jObject.AddCIMObjectProperty(_json_property_spatialMerge, _spatialMerge, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetExternalObjectMember(_json_property_spatialReference, ref _spatialReference);

			// The enum is read back from the name string written by Serialize.
			jObject.TrySetEnumMember(_json_property_geometryType, ref _geometryType);

			jObject.TrySetSimpleMember(_json_property_keepAllWhenMerging, ref _keepAllWhenMerging);

			jObject.TrySetCIMObjectMember(_json_property_spatialMerge, ref _spatialMerge, settings);
		}

		/// <summary>Creates a new instance of the class from its JSON representation.</summary>
		/// <param name="json">A JSON string corresponding to a CIMKnowledgeGraphSpatialProperty.</param>
		/// <param name="settings">Settings for configuring the deserialization process.</param>
		/// <returns>A new instance of the CIMKnowledgeGraphSpatialProperty class.</returns>
		public static CIMKnowledgeGraphSpatialProperty FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKnowledgeGraphSpatialProperty>(json, settings);
		}

		/// <summary>Creates a JSON representation of this class instance.</summary>
		/// <param name="settings">Settings for configuring the serialization process.</param>
		/// <returns>A JSON string representation of the specified object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion JSON Serialization


		#region Cloning

		/// <summary>Creates a copy of this instance.</summary>
		public CIMKnowledgeGraphSpatialProperty Clone()
		{
			return this.Clone<CIMKnowledgeGraphSpatialProperty>();
		}

		#endregion


		#region Binary Serialization

		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_spatialReference = BinaryUtil.ReadSpatialReference(reader);
			// The integer is cast straight to the enum with no range check, so a number with no
			// named member still becomes a value of mitaDorType.
			_geometryType = (mitaDorType) reader.ReadInt32();
			_keepAllWhenMerging = BinaryUtil.ReadVariantBool(reader, true);
			// The as cast yields null when the object read is not a spatial merge, leaving
			// _spatialMerge empty instead of throwing.
			_spatialMerge = BinaryUtil.ReadCIMObject(reader) as CIMKnowledgeGraphSpatialMerge;
		}

		/// <summary>
		/// The order of fields here must mirror Deserialize exactly: base members, spatial
		/// reference, geometry type, flag, then merge.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CIMKnowledgeGraphSpatialProperty.CLSID, writer);

			base.Serialize(writer, false);

			BinaryUtil.WriteSpatialReference(_spatialReference, writer);
			// Written as a 32-bit integer so that ReadInt32 in Deserialize reads back the same
			// value.
			writer.Write((int) _geometryType);
			BinaryUtil.WriteVariantBool(_keepAllWhenMerging, writer);
			BinaryUtil.WriteCIMObject(_spatialMerge, writer);
		}
		#endregion
	}
}
