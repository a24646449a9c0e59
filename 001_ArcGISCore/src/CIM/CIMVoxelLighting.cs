/*
 * Holds four voxel lighting settings and converts them to and from XML, JSON and a binary stream.
 * The settings are an on/off flag and a double strength for diffuse, and the same pair for
 * specular. Every setter stores the value and then raises a change notification named after the
 * matching XML element. Each format handles the base CIMObject data first, then the four values in
 * a fixed order: diffuse flag, diffuse, specular flag, specular. Both flags start true and both
 * strengths start at 0.5, and the JSON writer passes these same values as the third argument of
 * each AddValueProperty call.
 */
using System;
using System.IO;
using System.Xml;
using NJ = Newtonsoft.Json;
using NJC = Newtonsoft.Json.Converters;
using NJL = Newtonsoft.Json.Linq;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	public class CIMVoxelLighting : CIMObject
	{
		private const string _xml_element_IsDiffuseEnabled = "IsDiffuseEnabled";
		private const string _xml_element_Diffuse = "Diffuse";
		private const string _xml_element_IsSpecularEnabled = "IsSpecularEnabled";
		private const string _xml_element_Specular = "Specular";

		private const string _json_property_isDiffuseEnabled = "isDiffuseEnabled";
		private const string _json_property_diffuse = "diffuse";
		private const string _json_property_isSpecularEnabled = "isSpecularEnabled";
		private const string _json_property_specular = "specular";

		#region Internal CLS_ID Property 
		internal static Guid CLSID { get; } = new Guid(0x5BFD5A49, 0x8D4E, 0x41D8, 0xA2, 0xE4, 0x06, 0x87, 0x2E, 0xC8, 0xC5, 0x2F);
		#endregion

		/// <summary>
		/// Initial values used until a setter or a deserializer replaces them: flags true,
		/// strengths 0.5. The JSON Serialize calls repeat these numbers, so a change here should be
		/// made there too.
		/// </summary>
		private bool _isDiffuseEnabled = true;
		private double _diffuse = 0.5;
		private bool _isSpecularEnabled = true;
		private double _specular = 0.5;

		#region Public Properties

		public bool IsDiffuseEnabled
		{
			get
			{
				return _isDiffuseEnabled;
			}
			set
			{
				_isDiffuseEnabled = value;
				RaisePropertyChanged(_xml_element_IsDiffuseEnabled);
			}
		}
		public double Diffuse
		{
			get
			{
				return _diffuse;
			}
			set
			{
				_diffuse = value;
				RaisePropertyChanged(_xml_element_Diffuse);
			}
		}
		public bool IsSpecularEnabled
		{
			get
			{
				return _isSpecularEnabled;
			}
			set
			{
				_isSpecularEnabled = value;
				RaisePropertyChanged(_xml_element_IsSpecularEnabled);
			}
		}
		public double Specular
		{
			get
			{
				return _specular;
			}
			set
			{
				_specular = value;
				RaisePropertyChanged(_xml_element_Specular);
			}
		}
		#endregion

		#region De/serialization methods
		/// <summary>
		/// Gives the base class the first chance at the element. Otherwise it compares the current
		/// element name with the four XML names, reads the value and returns true on a match, or
		/// returns false when none matches so the caller can deal with the element.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_IsDiffuseEnabled)
			{
				_isDiffuseEnabled = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Diffuse)
			{
				_diffuse = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_IsSpecularEnabled)
			{
				_isSpecularEnabled = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_Specular)
			{
				_specular = reader.ReadBasicElement<double>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the base elements first, then all four values unconditionally. Reading matches by
		/// name, so the XML order is not what pairs the values with their fields.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_IsDiffuseEnabled, _isDiffuseEnabled);
			writer.WriteElement(_xml_element_Diffuse, _diffuse);
			writer.WriteElement(_xml_element_IsSpecularEnabled, _isSpecularEnabled);
			writer.WriteElement(_xml_element_Specular, _specular);
		}

		#region JSON De/Serialization
		internal override void Serialize(NJL.JObject jObject,
			JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_isDiffuseEnabled, _isDiffuseEnabled, true, settings);
			jObject.AddValueProperty(_json_property_diffuse, _diffuse, 0.5, settings);
			jObject.AddValueProperty(_json_property_isSpecularEnabled, _isSpecularEnabled, true, settings);
			jObject.AddValueProperty(_json_property_specular, _specular, 0.5, settings);
		}

		internal override void Deserialize(NJL.JObject jObject,
			JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_isDiffuseEnabled, ref _isDiffuseEnabled);
			jObject.TrySetSimpleMember(_json_property_diffuse, ref _diffuse);
			jObject.TrySetSimpleMember(_json_property_isSpecularEnabled, ref _isSpecularEnabled);
			jObject.TrySetSimpleMember(_json_property_specular, ref _specular);
		}

		/// <summary>
		/// Declared new so this static factory hides the base one and returns the concrete
		/// CIMVoxelLighting type.
		/// </summary>
		public static new CIMVoxelLighting FromJson(string json,
			JsonDeserializationSettings settings = default)
		{
			return JsonUtils.FromJson<CIMVoxelLighting>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = default)
		{
			return JsonUtils.ToJson(this, settings);
		}

		public CIMVoxelLighting Clone()
		{
			return ProJsonUtils.Clone<CIMVoxelLighting>(this);
		}
		#endregion
		#endregion

		#region Binary De/Serialization
		/// <summary>
		/// Reads no GUID, so the stream must already be positioned past any CLSID that Serialize
		/// wrote. The four reads must stay in exactly the order Serialize writes them, because the
		/// binary form carries no names. Each double takes 8 bytes.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			_isDiffuseEnabled = reader.ReadVariantBool(true);
			_diffuse = reader.ReadDouble();
			_isSpecularEnabled = reader.ReadVariantBool(true);
			_specular = reader.ReadDouble();
		}

		/// <summary>
		/// Writes the CLSID only when asked, then passes false so the base call is not asked to
		/// write another GUID. A top-level call with the default true produces GUID, base data,
		/// flag, double, flag, double.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				writer.WriteGuid(CLSID);
			base.Serialize(writer, false);

			writer.WriteVariantBool(_isDiffuseEnabled);
			writer.Write(_diffuse);
			writer.WriteVariantBool(_isSpecularEnabled);
			writer.Write(_specular);
		}
		#endregion
	}
}
