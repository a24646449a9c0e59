using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// Barrier line with height, width and unit, serialized in XML, JSON and binary forms. The
	/// field order must match across all three readers and writers.
	/// </summary>
	public class CIMFloodSimulationBarrier : CIMFloodSimulationObject
	{
		internal static Guid CLSID { get; } = new Guid(1943070684, 21356, 20173, 136, 233, 152, 173, 154, 115, 206, 183);

		#region Private Fields

		private const string _xml_element_Path = "Path";
		private const string _xml_element_Height = "Height";
		private const string _xml_element_Width = "Width";
		private const string _xml_element_Unit = "Unit";

		#endregion

		#region JSON Property Values

		const string _json_property_path = "path";
		const string _json_property_height = "height";
		const string _json_property_width = "width";
		const string _json_property_unit = "unit";

		#endregion
		
		#region IXMLSerializable

		/// <summary>
		/// Read this instance from an XML reader.
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Elements the base class recognizes are consumed first. An unknown name returns false
			// so the caller can handle or skip it.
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

			return false;
		}

		/// <summary>
		/// Write the elements of this instance to an XML writer.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			// Written in the same order they are read, after the base elements.
			writer.WriteGeometryElement(_xml_element_Path, _path);
			writer.WriteElement(_xml_element_Height, _height);
			writer.WriteElement(_xml_element_Width, _width);
			writer.WriteGeometryElement(_xml_element_Unit, _unit);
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
			// 0.0 is given as the default value, so a zero height may be left out of the JSON and
			// is restored as the field default on read.
			jObject.AddValueProperty(_json_property_height, _height, 0.0, settings);
			jObject.AddValueProperty(_json_property_width, _width, 0.0, settings);

			jObject.AddExternalObjectProperty(_json_property_unit, _unit, settings);
		}

		/// <summary>
		/// Deserialize from a JSON instance to this instance
		/// </summary>
		/// <param name="jObject"></param>
		/// <param name="settings"></param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Missing properties leave the current field values unchanged.
			jObject.TrySetExternalObjectMember(_json_property_path, ref _path);
			jObject.TrySetSimpleMember(_json_property_height, ref _height);
			jObject.TrySetSimpleMember(_json_property_width, ref _width);

			jObject.TrySetExternalObjectMember(_json_property_unit, ref _unit);
		}

		#endregion

		#region Class Factory Functions

		/// <summary>
		/// Create an instance of this instance size from JSON.
		/// </summary>
		/// <param name="json"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		public static CIMFloodSimulationBarrier FromJson(string json, JsonDeserializationSettings settings = null) => json.FromJson<CIMFloodSimulationBarrier>(settings);

		/// <summary>
		/// Convert this instance to JSON
		/// </summary>
		/// <returns></returns>
		public override string ToJson(JsonSerializationSettings settings = null) => ArcGIS.Core.CIM.JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Make a deep clone of this instance.
		/// </summary>
		/// <returns></returns>
		public CIMFloodSimulationBarrier Clone()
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
			// The binary layout is strict: base fields, then path, height, width and unit.
			// Reordering would break existing data.
			base.Deserialize(reader);

			BinaryUtil.ReadGeometry(ref _path, reader);
			_height = reader.ReadDouble();
			_width = reader.ReadDouble();
			BinaryUtil.ReadUnit(ref _unit, reader);
		}

		/// <summary>
		/// Write the elements of this instance to a BinaryWriter.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The class id is written only at top level. The base is told not to write its own id,
			// so exactly one id prefixes the record.
			if( writeCLSID ) BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);

			BinaryUtil.WriteGeometry(_path, writer);
			writer.Write(_height);
			writer.Write(_width);
			BinaryUtil.WriteUnit(_unit, writer);
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Create an instance of this type.
		/// </summary>
		public CIMFloodSimulationBarrier()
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
				// The XML element name serves as the changed-property name.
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

		
	#endregion
		#region Private vars
		private Polyline _path;
		private double _height;
		private double _width;
		private LinearUnit _unit;
		#endregion Private vars
	}
}
