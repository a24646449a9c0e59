using ArcGIS.Shared.Internal.CIM;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Represents a set of physical material properties used to produce a perceived material color for volumetric objects. 
	/// </summary>
	public class CIMMaterialProperties : CIMObject
	{
		#region Member Variables

		private const string _xml_element_SpecularColor = "SpecularColor";
		private const string _xml_element_Shininess = "Shininess";
		private const string _xml_element_ExternalColorMixMode = "ExternalColorMixMode";

		private const string _json_property_specularColor = "specularColor";
		private const string _json_property_shininess = "shininess";
		private const string _json_property_externalColorMixMode = "externalColorMixMode";

		/// <summary>
		/// SpecularColor may be null; both the XML writer and the JSON writer receive it as it is.
		/// </summary>
		private CIMColor _specularColor;
		private float _shininess;
		/// <summary>
		/// The default mix mode is Multiply, so a new or partly loaded object multiplies the
		/// lighting color by the material color.
		/// </summary>
		private ExternalColorMixMode _externalColorMixMode = ExternalColorMixMode.Multiply;

		#endregion Member Variables

		#region Properties

		/// <summary>
		/// Gets or sets the color of the specular highlight.
		/// </summary>
		/// <value>
		/// The color of the specular.
		/// </value>
		public CIMColor SpecularColor
		{
			get { return _specularColor; }
			set
			{
				_specularColor = value;
				RaisePropertyChanged(_xml_element_SpecularColor);
			}
		}

		/// <summary>
		/// Gets or sets the shininess.
		/// </summary>
		/// <value>
		/// The shininess.
		/// </value>
		/// <remarks>
		/// Shininess is related to the sharpness of the highlight. Valid range is [0.0, 128.0], lower values will result in a wider more spread highlight, higher values will result in a sharper more focused highlight. 
		/// </remarks>
		public float Shininess
		{
			// The documented range of 0 to 128 is not enforced here; any float is stored and
			// serialized.
			get { return _shininess; }
			set
			{
				_shininess = value;
				RaisePropertyChanged(_xml_element_Shininess);
			}
		}

		/// <summary>
		/// Gets or sets the mix mode between the material color and external color.
		/// </summary>
		/// <value>
		/// The external color mix mode.
		/// </value>
		/// <remarks>
		/// This value controls how the resulting material color should be affected in the presence of an external color (e.g. colors specified by lights). The resulting material color is the "perceived" color of the object.
		/// <para>
		/// <ul>
		/// <li>None - The lighting color should not be multiplied by the material color. For example, this is used when 'perceived' color has already been calculated by an external source, such as from a point cloud with LAS RGB information.</li>
		/// <li>Multiply - The lighting color should be multiplied by the material color. For example, this is used when the ColorModulationTexture represents albedo.</li>
		/// </ul>
		/// </para>
		/// </remarks>
		public ExternalColorMixMode ExternalColorMixMode
		{
			get { return _externalColorMixMode; }
			set
			{
				_externalColorMixMode = value;
				RaisePropertyChanged(_xml_element_ExternalColorMixMode);
			}
		}
		#endregion Properties

		#region Method - Xml

		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			if (reader.Name == _xml_element_SpecularColor)
			{
				_specularColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_Shininess)
			{
				_shininess = reader.ReadBasicElement<float>();
				return true;
			}
			if (reader.Name == _xml_element_ExternalColorMixMode)
			{
				// The enum is read by name from the element text; a document without this element
				// keeps Multiply.
				_externalColorMixMode = reader.ReadBasicElement<ExternalColorMixMode>();
				return true;
			}
			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_SpecularColor, _specularColor);
			writer.WriteElement(_xml_element_Shininess, _shininess);
			writer.WriteElement(_xml_element_ExternalColorMixMode, _externalColorMixMode);
		}

		public static CIMMaterialProperties FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMMaterialProperties>(xml);
		}

		public override string ToXml()
		{
			return this.ToXml<CIMMaterialProperties>();
		}
		#endregion Method - Xml


		#region Method - Json

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_specularColor, _specularColor, settings);
			// A shininess of 0 is the default passed to AddValueProperty, matching the field's
			// default value.
			jObject.AddValueProperty(_json_property_shininess, _shininess, 0);
			// The mix mode is written as its enum name, for example "Multiply", which is the form
			// TrySetEnumMember reads back in Deserialize.
			jObject[_json_property_externalColorMixMode] = _externalColorMixMode.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Unlike the other members, the color is assigned from the call's result, so a missing
			// specularColor property can overwrite an earlier value rather than leaving it as it
			// was.
			_specularColor = jObject.TryGetCIMColorMember(_json_property_specularColor, settings);
			jObject.TrySetSimpleMember(_json_property_shininess,ref _shininess);
			// A missing externalColorMixMode property leaves the field at Multiply.
			jObject.TrySetEnumMember<ExternalColorMixMode>(_json_property_externalColorMixMode, ref _externalColorMixMode);
		}

		public static CIMMaterialProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMMaterialProperties>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion Method - Json

		public CIMMaterialProperties()
		{
		}
	}
}
