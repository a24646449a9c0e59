/*
 * Stores a culvert's polyline path, height, width, linear unit, profile type, material roughness
 * and open-top flag, and converts them to and from XML, JSON and a binary stream. Each reader and
 * writer first hands off to CIMFloodSimulationObject for the inherited members, then handles this
 * type's seven fields in one fixed order: path, height, width, unit, profile type, roughness, open
 * top. The binary writer puts the type's GUID in front only at the outermost call, and the binary
 * reader takes the fields back in exactly the writer's order. Each property setter stores its
 * value and then raises a change notification named after the matching XML element.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMFloodSimulationCulvert : CIMFloodSimulationObject
	{
		/// <summary>
		/// Type identifier that Serialize(BinaryWriter) writes ahead of all other data when it is
		/// called with writeCLSID left true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(290695093u, 37885, 17834, 168, 231, 172, 123, 70, 253, 198, 203);

		#region Private Fields

		/// <summary>
		/// XML element names; the property setters reuse them as change-notification names, so
		/// renaming one changes both the XML and the notification.
		/// </summary>
		private const string _xml_element_Path = "Path";
		private const string _xml_element_Height = "Height";
		private const string _xml_element_Width = "Width";
		private const string _xml_element_Unit = "Unit";
		private const string _xml_element_ProfileType = "ProfileType";
		private const string _xml_element_MaterialRoughness = "MaterialRoughness";
		private const string _xml_element_OpenTop = "OpenTop";

		#endregion

		#region JSON Property Values

		/// <summary>
		/// JSON member names are camelCase and kept apart from the PascalCase XML element names
		/// above.
		/// </summary>
		const string _json_property_path = "path";
		const string _json_property_height = "height";
		const string _json_property_width = "width";
		const string _json_property_unit = "unit";
		const string _json_property_profileType = "profileType";
		const string _json_property_materialRoughness = "materialRoughness";
		const string _json_property_openTop = "openTop";

		#endregion

		#region IXMLSerializable

		/// <summary>
		/// Read this instance from an XML reader.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element; only elements it does not
			// claim are matched against this type's names.
			if (base.ReadXmlElement(reader)) return true;

			if (reader.Name == _xml_element_Path)
			{
				_path = reader.ReadGeometryElement<Polyline>();
				return true;
			}

			if (reader.Name == _xml_element_Height)
			{
				_height = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_Width)
			{
				_width = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_Unit)
			{
				_unit = reader.ReadGeometryElement<LinearUnit>();
				return true;
			}

			if (reader.Name == _xml_element_ProfileType)
			{
				_profileType = reader.ReadBasicElement<FloodSimulationCulvertProfileType>();
				return true;
			}

			if (reader.Name == _xml_element_MaterialRoughness)
			{
				_materialRoughness = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_OpenTop)
			{
				_openTop = reader.ReadBasicElement<bool>();
				return true;
			}

			// False tells the caller that this element belongs to neither this type nor its base.
			return false;
		}

		/// <summary>
		/// Write the elements of this instance to an XML writer.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements go out before this type's seven, so the element order follows the
			// class hierarchy.
			base.WriteXmlElements(writer);

			writer.WriteGeometryElement(_xml_element_Path, _path);
			writer.WriteElement(_xml_element_Height, _height);
			writer.WriteElement(_xml_element_Width, _width);
			writer.WriteGeometryElement(_xml_element_Unit, _unit);
			writer.WriteElement(_xml_element_ProfileType, _profileType);
			writer.WriteElement(_xml_element_MaterialRoughness, _materialRoughness);
			writer.WriteElement(_xml_element_OpenTop, _openTop);
		}
		#endregion

		#region IJsonSerializable

		/// <summary>
		/// Serialize this instance to a JSON instance
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="settings"></param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddExternalObjectProperty(_json_property_path, _path, settings);
			// Height and width pass 0.0 as the default value, the value an unassigned double field
			// holds.
			jObject.AddValueProperty(_json_property_height, _height, 0.0, settings);
			jObject.AddValueProperty(_json_property_width, _width, 0.0, settings);

			jObject.AddExternalObjectProperty(_json_property_unit, _unit, settings);

			// Unlike the other members, the profile type is always assigned, as the enum name
			// text, for example "Rectangular", which TrySetEnumMember reads back on
			// deserialization.
			jObject[_json_property_profileType] = _profileType.ToString();

			// NaN and false are passed as the defaults, matching the initializers of
			// _materialRoughness and _openTop.
			jObject.AddValueProperty(_json_property_materialRoughness, _materialRoughness, double.NaN, settings);
			jObject.AddValueProperty(_json_property_openTop, _openTop, false, settings);
		}

		/// <summary>
		/// Deserialize from a JSON instance to this instance
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="settings"></param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Members are read in the same order as Serialize writes them, after the base class
			// has read its own.
			jObject.TrySetExternalObjectMember(_json_property_path, ref _path);
			jObject.TrySetSimpleMember(_json_property_height, ref _height);
			jObject.TrySetSimpleMember(_json_property_width, ref _width);

			jObject.TrySetExternalObjectMember(_json_property_unit, ref _unit);

			jObject.TrySetEnumMember(_json_property_profileType, ref _profileType);

			jObject.TrySetSimpleMember(_json_property_materialRoughness, ref _materialRoughness);
			jObject.TrySetSimpleMember(_json_property_openTop, ref _openTop);
		}
		#endregion
		#region Class Factory Functions

		/// <summary>
		/// Create an instance of this instance size from JSON.
		/// </summary>
		/// <param name="json"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		public static CIMFloodSimulationCulvert FromJson(string json, JsonDeserializationSettings settings = null) => json.FromJson<CIMFloodSimulationCulvert>(settings);

		/// <summary>
		/// Convert this instance to JSON
		/// </summary>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null) => ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Make a deep clone of this instance.
		/// </summary>
		/// <returns></returns>
		public CIMFloodSimulationCulvert Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region IBinarySerializable
		/// <summary>
		/// Read this instance from a BinaryReader.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// No GUID is read here, so the stream must already be past the one Serialize writes;
			// every read below mirrors a write in Serialize, and changing one without the other
			// misaligns every field after it.
			base.Deserialize(reader);

			BinaryUtil.ReadGeometry(ref _path, reader);
			_height = reader.ReadDouble();
			_width = reader.ReadDouble();
			BinaryUtil.ReadUnit(ref _unit, reader);
			// The profile type is stored as a four-byte integer: Serialize converts it with
			// Convert.ToInt32 and this line casts it back.
			_profileType = (FloodSimulationCulvertProfileType)reader.ReadInt32();
			_materialRoughness = reader.ReadDouble();
			_openTop = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Write the elements of this instance to a BinaryWriter.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the GUID; passing false to the base keeps it from
			// writing its own, so the stream holds one identifier, then base fields, then these.
			if( writeCLSID ) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteGeometry(_path, writer);
			writer.Write(_height);
			writer.Write(_width);
			BinaryUtil.WriteUnit(_unit, writer);
			// Must stay a four-byte write to match the ReadInt32 in Deserialize.
			writer.Write(Convert.ToInt32(_profileType));
			writer.Write(_materialRoughness);
			// Written with the variant-bool helper rather than BinaryWriter.Write(bool), so it
			// pairs only with BinaryUtil.ReadVariantBool.
			BinaryUtil.WriteVariantBool(_openTop, writer);
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Create an instance of this type.
		/// </summary>
		public CIMFloodSimulationCulvert()
		{
		}
		#endregion

		#region Properties
		//
		// Summary:
		//     The path.
		//
		// Returns:
		//     The path.
		public Polyline Path
		{
			get { return _path; }
			set
			{
				_path = value;
				// The notification is raised on every assignment, even when the new value equals
				// the old one.
				RaisePropertyChanged(_xml_element_Path); ;
			}
		}
		//
		// Summary:
		//     The Height.
		//
		// Returns:
		//     The Height.
		public double Height
		{
			get { return _height; }
			set
			{
				_height = value;
				RaisePropertyChanged(_xml_element_Height); ;
			}
		}
		//
		// Summary:
		//     The Width.
		//
		// Returns:
		//     The Width.
		public double Width
		{
			get { return _width; }
			set
			{
				_width = value;
				RaisePropertyChanged(_xml_element_Width); ;
			}
		}
		//
		// Summary:
		//     The Unit.
		//
		// Returns:
		//     The Unit.
		public LinearUnit Unit
		{
			get { return _unit; }
			set
			{
				_unit = value;
				RaisePropertyChanged(_xml_element_Unit); ;
			}
		}
		/// <summary>
		/// Defaults to Rectangular through the field initializer until a setter or reader changes
		/// it.
		/// </summary>
		public FloodSimulationCulvertProfileType ProfileType
		{
			get { return _profileType; }
			set
			{
				_profileType = value;
				RaisePropertyChanged(_xml_element_ProfileType); ;
			}
		}
		/// <summary>
		/// Starts as NaN, the same value the JSON writer is given as this member's default.
		/// </summary>
		public double MaterialRoughness
		{
			get { return _materialRoughness; }
			set
			{
				_materialRoughness = value;
				RaisePropertyChanged(_xml_element_MaterialRoughness); ;
			}
		}
		/// <summary>
		/// Starts false through the field's default value.
		/// </summary>
		public bool OpenTop
		{
			get { return _openTop; }
			set
			{
				_openTop = value;
				RaisePropertyChanged(_xml_element_OpenTop); ;
			}
		}
		#endregion
		#region Private vars
		private bool _openTop;
		/// <summary>
		/// NaN is the initial value, not zero, so a culvert that never receives a roughness holds
		/// NaN.
		/// </summary>
		private double _materialRoughness = double.NaN;
		/// <summary>
		/// A new culvert has a rectangular profile unless a reader or the setter replaces it.
		/// </summary>
		private FloodSimulationCulvertProfileType _profileType = FloodSimulationCulvertProfileType.Rectangular;
		private Polyline _path;
		private double _height;
		private double _width;
		private LinearUnit _unit;
		#endregion Private vars
	}
}
