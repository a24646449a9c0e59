using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// A voxel format
	/// </summary>
	public class CIMVoxelFormat : CIMObject
	{
		#region object implementation
		/// <summary>
		/// CIMVoxelFormat Xml element for read/write;  Also for the CIM property Scale.
		/// </summary>
		private const string _xml_element_Scale = "Scale";
		/// <summary>
		/// CIMVoxelFormat Xml element for read/write;  Also for the CIM property Offset.
		/// </summary>
		private const string _xml_element_Offset = "Offset";
		/// <summary>
		/// CIMVoxelFormat Xml element for read/write;  Also for the CIM property UseNoDataValue.
		/// </summary>
		private const string _xml_element_UseNoDataValue = "UseNoDataValue";
		/// <summary>
		/// CIMVoxelFormat Xml element for read/write;  Also for the CIM property NoDataValue.
		/// </summary>
		private const string _xml_element_NoDataValue = "NoDataValue";
		/// <summary>
		/// CIMVoxelFormat Xml element for read/write;  Also for the CIM property ScalarFormat.
		/// </summary>
		private const string _xml_element_ScalarFormat = "ScalarFormat";
		/// <summary>
		/// CIMVoxelFormat json property for read/write;  Also for the CIM property Scale.
		/// </summary>
		private const string _json_property_scale = "scale";
		/// <summary>
		/// CIMVoxelFormat json property for read/write;  Also for the CIM property Offset.
		/// </summary>
		private const string _json_property_offset = "offset";
		/// <summary>
		/// CIMVoxelFormat json property for read/write;  Also for the CIM property UseNoDataValue.
		/// </summary>
		private const string _json_property_useNoDataValue = "useNoDataValue";
		/// <summary>
		/// CIMVoxelFormat json property for read/write;  Also for the CIM property NoDataValue.
		/// </summary>
		private const string _json_property_noDataValue = "noDataValue";
		/// <summary>
		/// CIMVoxelFormat json property for read/write;  Also for the CIM property ScalarFormat.
		/// </summary>
		private const string _json_property_scalarFormat = "scalarFormat";

		/// <summary>
		/// The CIMVoxelFormat backing field.  Also for the CIM property CIMVoxelFormat.Scale.
		/// </summary>
		private double _scale = 1.0;
		/// <summary>
		/// The CIMVoxelFormat backing field.  Also for the CIM property CIMVoxelFormat.Offset.
		/// </summary>
		private double _offset;
		/// <summary>
		/// The CIMVoxelFormat backing field.  Also for the CIM property CIMVoxelFormat.UseNoDataValue.
		/// </summary>
		private bool _useNoDataValue;
		/// <summary>
		/// The CIMVoxelFormat backing field.  Also for the CIM property CIMVoxelFormat.NoDataValue.
		/// </summary>
		private double _noDataValue;
		/// <summary>
		/// The CIMVoxelFormat backing field.  Also for the CIM property CIMVoxelFormat.ScalarFormat.
		/// </summary>
		private VoxelScalarFormat _scalarFormat = VoxelScalarFormat.F8;

		/// <summary>
		/// Written ahead of the binary fields to identify this type in saved streams, so its value
		/// must stay fixed.
		/// </summary>
		internal static Guid CLSID { get; } = new("8900ADE1-77C6-4104-A4BB-AF69DD141AA6");

		/// <summary>
		/// Gets or sets the scale.
		/// </summary>
		public double Scale
		{
			get { return _scale; }
			set
			{
				_scale = value;
				// Change notifications use the XML element names, which match the property names.
				RaisePropertyChanged(_xml_element_Scale);
			}
		}

		/// <summary>
		/// Gets or sets the offset.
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

		/// <summary>
		/// Gets or sets a value indicating whether the no data value is used.
		/// </summary>
		public bool UseNoDataValue
		{
			get { return _useNoDataValue; }
			set
			{
				_useNoDataValue = value;
				RaisePropertyChanged(_xml_element_UseNoDataValue);
			}
		}

		/// <summary>
		/// Gets or sets the no data value.
		/// </summary>
		public double NoDataValue
		{
			get { return _noDataValue; }
			set
			{
				_noDataValue = value;
				RaisePropertyChanged(_xml_element_NoDataValue);
			}
		}

		/// <summary>
		/// Gets or sets the scalar format.
		/// </summary>
		public VoxelScalarFormat ScalarFormat
		{
			get { return _scalarFormat; }
			set
			{
				_scalarFormat = value;
				RaisePropertyChanged(_xml_element_ScalarFormat);
			}
		}

		/// <summary>
		/// Implementation of reading Xml elements to create a CIMVoxelFormat instance.  This performs the
		/// reading key/value elements of the Xml stream for the properties at this level, otherwise passes the reader
		/// to the base type; for a derived type it should pass the reader to the base type if this type doesn't handle
		/// the xml element.  Checking for the xml start element is handled upstream and should not be done in this
		/// method.
		/// </summary>
		/// <param name="reader">The reader is positioned on the start of an element when entering the method.
		/// When the method completes the reader should be positioned on the end of the element just read so the reader
		/// can move to the start of the next element. If the type can handle the element it should do this by advancing
		/// the reader; otherwise it should leave reader so the the appropriate type up the inheritance chain can handle
		/// the element.</param>
		/// <returns>True if the type handles reading the element at the reader.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are tried first. Each element is matched by name, so XML input may
			// list these in any order, and an absent element leaves the field at its initial
			// value.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_Scale)
			{
				// Loading sets fields directly, so no change notification fires while reading.
				_scale = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_Offset)
			{
				_offset = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_UseNoDataValue)
			{
				_useNoDataValue = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_NoDataValue)
			{
				_noDataValue = reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_ScalarFormat)
			{
				_scalarFormat = reader.ReadBasicElement<VoxelScalarFormat>();
				return true;
			}

			return false;
		}

		 /// <summary>
		 /// Writes the child Xml elements for the instance.  CIM types, which are not subclasses of CIMObject and thus
		 /// don't support the ToXml method should be written as child elements - an example is Symbol.
		 /// </summary>
		 /// <param name="writer">The writer stream to output Xml formatted for a CIM object.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Scale, _scale);
			writer.WriteElement(_xml_element_Offset, _offset);
			writer.WriteElement(_xml_element_UseNoDataValue, _useNoDataValue);
			writer.WriteElement(_xml_element_NoDataValue, _noDataValue);
			// Writes every property, defaults included, in a fixed order: Scale, Offset,
			// UseNoDataValue, NoDataValue, ScalarFormat.
			writer.WriteElement(_xml_element_ScalarFormat, _scalarFormat);
		}

		/// <summary>
		/// Adds CIMVoxelFormat specific properties to the passed JObject
		/// </summary>
		/// <remarks>
		/// It is important that the json key match the CIM property name because this name is used when deserializing
		/// the JSON
		/// </remarks>
		/// <param name="jObject">JObject to add properties to</param>
		/// <param name="settings">Contains the ArcGIS version to serialize to and a flag indicating whether to skip default values</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// The defaults passed here must match the field initializers: scale 1.0, offset 0,
			// no-data flag false, no-data value 0. When the settings skip default values, a
			// skipped key can only read back as the same value if the initializer is equal too.
			jObject.AddValueProperty(_json_property_scale, _scale, 1.0, settings);
			jObject.AddValueProperty(_json_property_offset, _offset, 0.0, settings);
			jObject.AddValueProperty(_json_property_useNoDataValue, _useNoDataValue, false, settings);
			jObject.AddValueProperty(_json_property_noDataValue, _noDataValue, 0.0, settings);

			// The scalar format is always written, as its enum member name, even when it is the F8
			// default. Renaming an enum member changes the saved JSON.
			jObject[_json_property_scalarFormat] = _scalarFormat.ToString();
		}

		/// <summary>
		/// Sets CIMVoxelFormat specific properties from a JObject
		/// </summary>
		/// <param name="jObject">JObject to get properties from</param>
		/// <param name="settings">Contains the ArcGIS version that was used to serialize the JSON</param>
		/// <remarks>
		/// It is important that the json key match the CIM property name because this name is used when deserializing
		/// the JSON
		/// </remarks>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_scale, ref _scale);
			jObject.TrySetSimpleMember(_json_property_offset, ref _offset);
			jObject.TrySetSimpleMember(_json_property_useNoDataValue, ref _useNoDataValue);
			jObject.TrySetSimpleMember(_json_property_noDataValue, ref _noDataValue);

			jObject.TrySetEnumMember(_json_property_scalarFormat, ref _scalarFormat);
		}

		/// <summary>
		/// Deserializes a CIMVoxelFormat instance from a JSON formatted string
		/// </summary>
		/// <param name="json">JSON string to deserialize creating a CIMVoxelFormat instance from</param>
		/// <param name="settings">Contains the ArcGIS version that was used to serialize the JSON</param>
		/// <returns>A CIMVoxelFormat instance deserialized from the input JSON string</returns>
		public static CIMVoxelFormat FromJson(string json, JsonDeserializationSettings settings = null) =>
			JsonUtils.FromJson<CIMVoxelFormat>(json, settings);

		/// <summary>
		/// Serializes this object to a JSON formatted string
		/// </summary>
		/// <param name="settings">A JsonSerializationSettings object that contains an ArcGIS versions and DefaultValueHandling flag indicating to skip properties whose value is the same as the CIM default value</param>
		/// <returns>A JSON formatted string representation of this object</returns>
		public override string ToJson(JsonSerializationSettings settings = null) => JsonUtils.ToJson(this, settings);

		/// <summary>
		/// Creates a clone of this instance of a CIMVoxelFormat type
		/// </summary>
		/// <returns></returns>
		public new CIMVoxelFormat Clone() => (CIMVoxelFormat)ProJsonUtils.Clone(this);
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CIMVoxelFormat"/> class.
		/// </summary>
		public CIMVoxelFormat()
		{
		}

		#region ISerializationBase implementation
		/// <summary>
		/// Implementation of deserialization of a CIMVoxelFormat object from a stream.
		/// </summary>
		/// <param name="reader">The reader stream from which to read.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// Must mirror Serialize field for field: scale, offset, flag, no-data value, format.
			// The stream holds no names or lengths; each double takes 8 bytes and the format 4.
			// Reordering or resizing any field misreads all later data.
			_scale = reader.ReadDouble();
			_offset = reader.ReadDouble();
			// Must pair with WriteVariantBool, the writer's matching call.
			_useNoDataValue = BinaryUtil.ReadVariantBool(reader, true);
			_noDataValue = reader.ReadDouble();
			// The cast accepts any Int32, so a number with no matching VoxelScalarFormat member is
			// stored as is, without error.
			_scalarFormat = (VoxelScalarFormat)reader.ReadInt32();
		}

		/// <summary>
		/// Implementation of serialization for a CIMVoxelFormat object to a stream.
		/// </summary>
		/// <param name="writer">The writer stream to which to write.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written only by the outermost call and before the base fields. Passing
			// false stops the base from writing one too.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			writer.Write(_scale);
			writer.Write(_offset);
			BinaryUtil.WriteVariantBool(_useNoDataValue, writer);
			writer.Write(_noDataValue);
			// Stores the enum's numeric value, not its name, so the numbers of existing
			// VoxelScalarFormat members must not change while binary data depends on them.
			writer.Write(Convert.ToInt32(_scalarFormat));
		}
		#endregion
	}
}
