#nullable disable

using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;



namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents the color ramp and classification field used to symbolize features based on unclassed colors.
	/// </summary>
	public class CIMBAUnclassedColorsRendererProperties : CIMBARendererProperties
	{
		#region Data

		/// <summary>
		/// The color ramp used to symbolize features.
		/// </summary>
		public CIMColorRamp ColorRamp
		{
			get
			{
				return _colorRamp;
			}
			set
			{
				_colorRamp = value;
				RaisePropertyChanged("ColorRamp");
			}
		}
		private CIMColorRamp _colorRamp;

		/// <summary>
		/// Field used as the classification value.
		/// </summary>
		public string ClassificationField
		{
			get
			{
				return _classificationField;
			}
			set
			{
				_classificationField = value;
				RaisePropertyChanged("ClassificationField");
			}
		}
		private string _classificationField;

		#endregion Data

		#region IXmlSerializable Members

		/// <summary>
		/// Provides the implementation for reading (deserializing) CIMBAUnclassedColorsRendererProperties XML element.
		/// </summary>
		/// <param name="reader"></param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;

			// The color ramp is read as a full CIM element, so any ramp subtype stored there is
			// kept.
			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = XmlReaderExtensions.ReadCIMElement<CIMColorRamp>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ClassificationField)
			{
				_classificationField = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}

			// Unknown elements are left to the caller rather than raising an error.
			return false;
		}

		// Xml element names
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_ClassificationField = "ClassificationField";

		/// <summary>
		/// Provides the implementation for serializing CIMBAUnclassedColorsRendererProperties XML element.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMColorRamp>(_xml_element_ColorRamp, ColorRamp);
			// The field name is written even when null; what the writer does with null is decided
			// inside WriteElement.
			writer.WriteElement<string>(_xml_element_ClassificationField, ClassificationField);
		}
		#endregion  IXmlSerializable Members


		#region IJSONSerializable Members
		// JSON member names
		private const string _json_property_colorRamp = "colorRamp";
		private const string _json_property_classificationField = "classificationField";

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_colorRamp, ColorRamp, settings);
			// The classification field is written as a plain JSON value next to the nested ramp
			// object.
			jObject.AddValueProperty(_json_property_classificationField, ClassificationField, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			// If the member is missing, the earlier value of the field is kept.
			jObject.TrySetSimpleMember(_json_property_classificationField, ref _classificationField);
		}

		/// <summary>
		/// FromJson provides the implementation for creating a CIM object given it json serialization.
		/// </summary>		
		public static new CIMBAUnclassedColorsRendererProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBAUnclassedColorsRendererProperties>(json, settings);
		}

		/// <summary>
		/// Serializes this object to Json.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{			
			return JsonUtils.ToJson(this, settings);
		}		

		/// <summary>
		/// Do a deep clone of this CIMBAUnclassedColorsRendererProperties.
		/// </summary>
		/// <returns></returns>
		public new CIMBAUnclassedColorsRendererProperties Clone()
		{
			// The deep copy goes through JSON, so the ramp object is rebuilt rather than shared
			// with the original.
			return ProJsonUtils.Clone<CIMBAUnclassedColorsRendererProperties>(this);
		}

		#endregion IJSONSerializable Members

		#region IBinarySerializable Members


		/// <summary>
		/// Deserialize this object from the binary reader
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The ramp must be read before the field name, matching the write order; a stored
			// object of another type yields null.
			_colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			// Character-count prefix must match the size type used when writing.
			_classificationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion IBinarySerializable Members

		#region IBinarySerializable Members


		/// <summary>
		/// Serialze this object to the binary writer
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// False stops the base class from writing a second identifier after the one for this
			// type.
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(ColorRamp, writer);
			BinaryUtil.WriteString(ClassificationField, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// Identifies this type in the binary form; it differs from the unique value renderer's
		/// identifier even though the fields match.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(623502640U, (ushort)32980, (ushort)18922,
		(byte)147, (byte)220, (byte)70, (byte)156, (byte)24, (byte)204, (byte)245, (byte)200);

		#endregion IBinarySerializable Members
	}
}
