using System;
using System.Xml;
using System.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Describes a color replacement rule.
	/// </summary>
	public class CIMColorReplacementRule : CIMObject
	{
		#region Constants

		/// <summary>
		/// Written ahead of the fields in binary form; a rule nested in a document is identified by
		/// this value, so changing it breaks reading stored data.
		/// </summary>
		internal static readonly Guid CLSID = new Guid("BE791F97-C9CB-4A5A-A542-5E1B3431B706");

		/// <summary>
		/// These element names double as change notification names and as the keys ReadXmlElement
		/// matches on.
		/// </summary>
		private const string _xml_element_InputColor = "InputColor";
		private const string _xml_element_OutputColor = "OutputColor";

		/// <summary>
		/// JSON keys are camel case while XML names are Pascal case; the two sets must be kept
		/// apart.
		/// </summary>
		private const string _json_property_inputColor = "inputColor";
		private const string _json_property_outputColor = "outputColor";

		#endregion Constants

		#region Member Variables

		private CIMColor _inputColor;
		private CIMColor _outputColor;

		#endregion Member Variables

		#region Public Properties

		/// <summary>
		/// The color to replace
		/// </summary>
		public CIMColor InputColor
		{
			get
			{
				return _inputColor;
			}
			set
			{
				_inputColor = value;
				// Listeners receive "InputColor", the XML element name, which matches the property
				// name here.
				RaisePropertyChanged(_xml_element_InputColor);
			}
		}

		/// <summary>
		/// The resultant color
		/// </summary>
		public CIMColor OutputColor
		{
			get
			{
				return _outputColor;
			}
			set
			{
				_outputColor = value;
				RaisePropertyChanged(_xml_element_OutputColor);
			}
		}

		#endregion Public Properties

		#region Protected Methods

		/// <summary>
		/// This is called when the current xml element can't be deserialized by the base class.
		/// By default all elements are handled by the base class. Base classes override
		/// this method and provide a custom deserialization mechanism.
		/// </summary>
		/// <param name="reader">xml input stream</param>
		/// <returns>true if the current element is supported otherwise false.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are tried first; input and output colors are only matched when the
			// base declines.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_InputColor)
			{
				// Either color may be absent in the XML, leaving the field at its previous value,
				// null for a new instance.
				_inputColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			else if (reader.Name == _xml_element_OutputColor)
			{
				_outputColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Writes the xml elements of this instance after those of the base class.
		/// </summary>
		/// <param name="writer">xml output stream</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			// Input is written before output, the same order the binary form uses.
			writer.WriteElement(_xml_element_InputColor, _inputColor, false);
			writer.WriteElement(_xml_element_OutputColor, _outputColor, false);
		}

		#endregion Protected Methods

		#region JSON Serialization

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddCIMObjectProperty(_json_property_inputColor, _inputColor, settings);
			jObject.AddCIMObjectProperty(_json_property_outputColor, _outputColor, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			// Unlike the document's Try-set calls, this assigns the result directly, so a missing
			// JSON key overwrites any existing color.
			_inputColor = jObject.TryGetCIMColorMember(_json_property_inputColor, settings);
			_outputColor = jObject.TryGetCIMColorMember(_json_property_outputColor, settings);
		}

		//Expose public FromJson/ToJson static methods as syntactic sugar, since ArcGIS.Core
		//doesn't support JsonProperty/SerializationBinder etc. Avoids the need for wrapper methods
		//in Pro and elsewhere. The methods add no new functionality and merely forward onto
		//existing internal serialization/deserialization infrastructure.

		/// <summary>
		/// Populate a CIM instance using a JSON encoded string.
		/// </summary>
		/// <param name="json">JSON encoded string.</param>
		/// <param name="settings">Settings to use to control JSON deserialzation.
		/// This parameter is optional and can be null.</param>
		/// <returns>CIM instance.</returns>
		public static CIMColorReplacementRule FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMColorReplacementRule>(json, settings);
		}

		/// <summary>
		/// Serialize the CIMColorReplacementRule instance as a JSON encoded string.
		/// </summary>
		/// <param name="settings">Settings to use to control JSON serialzation.
		/// This parameter is optional and can be null.</param>
		/// <returns>JSON encoded string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			// Newtonsoft supports a ToJson method on JToken and derived classes. However to be consistent with FromJson we need to
			// implement a static helper due to the fact that we're implementing our own IJsonSerializable implementation.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Clone the specified instance..
		/// </summary>
		/// <returns>Copy of this CIMColorReplacementRule instance.</returns>
		public CIMColorReplacementRule Clone()
		{
			return ProJsonUtils.Clone(this);
		}

		#endregion JSON Serialization

		#region Binary Deserialization

		/// <summary>
		/// Deserializes a CIMColorReplacementRule.
		/// </summary>
		/// <param name="reader">stream to read from</param>
		/// <remarks>
		/// Call this method to deserialize into a 'shallow copy' (a copy that includes the serializable properties of base
		/// classes in addition to the object itself). This call will dispatch to derived classes so that they are
		/// responsible for deserializing their data members. Derived classes are required to call there base class counterpart.
		/// </remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The "as" cast gives null instead of an exception if the stored object is not a
			// CIMColor.
			_inputColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_outputColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
		}

		#endregion Binary Deserialization

		#region Binary Serialization

		/// <summary>
		/// Serializes a CIMColorReplacementRule.
		/// </summary>
		/// <remarks>
		/// Call this method to serialize into a 'shallow copy' (a copy that includes the serializable properties of base
		/// classes in addition to the object itself). This call will dispatch to derived classes so that they are
		/// responsible for serializing their data members. Derived classes are required to call there base class counterpart.
		/// </remarks>
		/// <param name="writer">writer to write into</param>
		/// <param name="writeCLSID">whether or not to write out the CLSID.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);
			// Input must be written before output; Deserialize reads the two in the same order
			// with no tags to tell them apart.
			BinaryUtil.WriteCIMObject(_inputColor, writer);
			BinaryUtil.WriteCIMObject(_outputColor, writer);
		}

		#endregion Binary Serialization

		#region Constructors

		/// <summary>
		/// Create an instance of the CIMColorReplacementRule.
		/// </summary>
		public CIMColorReplacementRule()
		{
		}

		#endregion Constructors
	}
}
