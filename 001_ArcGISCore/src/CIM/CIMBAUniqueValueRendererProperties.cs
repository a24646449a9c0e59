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
	/// Represents the color ramp and field used to symbolize the suitable feature(s) based on their matching class.
	/// </summary>
	public class CIMBAUniqueValueRendererProperties : CIMBARendererProperties
	{
		#region Data

		/// <summary>
		/// The type of color ramp used for symbolized features.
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
		/// Field used to classify features.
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
		/// Provides the implementation for reading (deserializing) CIMBAUniqueValueRendererProperties XML element.
		/// </summary>
		/// <param name="reader"></param>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader)) return true;

			// The element names match the unclassed renderer, so the enclosing type, not these
			// names, tells the two apart.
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

			// Returning false passes the element back for other handling.
			return false;
		}

		// Xml element names
		private const string _xml_element_ColorRamp = "ColorRamp";
		private const string _xml_element_ClassificationField = "ClassificationField";

		/// <summary>
		/// Provides the implementation for serializing CIMBAUniqueValueRendererProperties XML element.
		/// </summary>
		/// <param name="writer"></param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMColorRamp>(_xml_element_ColorRamp, ColorRamp);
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
			// Written as a plain value after the nested ramp object.
			jObject.AddValueProperty(_json_property_classificationField, ClassificationField, true);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);
			// An absent member leaves the field unchanged.
			jObject.TrySetSimpleMember(_json_property_classificationField, ref _classificationField);
		}

		/// <summary>
		/// FromJson provides the implementation for creating a CIM object given it json serialization.
		/// </summary>		
		public static new CIMBAUniqueValueRendererProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMBAUniqueValueRendererProperties>(json, settings);
		}

		/// <summary>
		/// Serializes this object to Json.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{			
			return JsonUtils.ToJson(this, settings);
		}		

		/// <summary>
		/// Do a deep clone of this CIMBAUniqueValueRendererProperties.
		/// </summary>
		/// <returns></returns>
		public new CIMBAUniqueValueRendererProperties Clone()
		{
			// The clone is built from the JSON form, so the ramp is a new object.
			return ProJsonUtils.Clone<CIMBAUniqueValueRendererProperties>(this);
		}

		#endregion IJSONSerializable Members

		#region IBinarySerializable Members


		/// <summary>
		/// Deserialize this object from the binary reader
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// The read order must mirror Serialize: ramp first, then field name.
			_colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			// Uses the same character-count size type as the write below.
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

			// Passing false writes only the base fields, with no identifier of their own.
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(ColorRamp, writer);
			BinaryUtil.WriteString(ClassificationField, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		/// <summary>
		/// This identifier picks this type when binary data is read back, so it must stay unique
		/// among CIM types.
		/// </summary>
		internal static System.Guid CLSID { get; } = new System.Guid(3130870720U, (ushort)41726, (ushort)19417,
		(byte)148, (byte)137, (byte)229, (byte)165, (byte)167, (byte)250, (byte)132, (byte)180);

		#endregion IBinarySerializable Members
	}
}
