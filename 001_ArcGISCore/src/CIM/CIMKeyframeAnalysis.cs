using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// <para>CIMKeyframeAnalysis</para>
	/// </summary>
	public class CIMKeyframeAnalysis : CIMObject
	{
		private const string _xml_element_Analysis = "Analysis";
		private const string _xml_element_Transition = "Transition";
		private const string _json_property_analysis = "analysis";
		private const string _json_property_transition = "transition";
		/// <summary>
		/// The fields are declared transition first, but every serializer handles analysis first.
		/// Serialization order is what matters.
		/// </summary>
		private AnimationTransition _transition = AnimationTransition.Linear;
		/// <summary>
		/// Null until set or read.
		/// </summary>
		private CIMExploratoryAnalysisDefinition _analysis;

		#region Properties

		/// <summary>
		/// Analysis object's definitionExpression, renderer, timeDefinition and/or graphics at the start of transition.
		/// </summary>
		public CIMExploratoryAnalysisDefinition Analysis
		{
			get
			{
				return _analysis;
			}
			set
			{
				_analysis = value;
				RaisePropertyChanged(_xml_element_Analysis);
			}
		}

		/// <summary>
		/// How the layers transition according to the configured animation timing.
		/// </summary>
		public AnimationTransition Transition
		{
			get
			{
				return _transition;
			}
			// The setter accepts any enum value without validation.
			set
			{
				_transition = value;
				RaisePropertyChanged(_xml_element_Transition);
			}
		}

		#endregion // Properties

		#region Overrides

		/// <summary>
		/// Reads a CIM element from XML. 
		///
		/// Check the private member <c>_xmlProperties</c> for handling unrecognized elements.
		/// </summary>
		/// <param name="reader">The XML reader that contains the element to read from.</param>
		/// <returns>true if the element is recognized. false to fallback to the CIMObject base class implementation.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Base elements are claimed before this type's own elements.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_Analysis)
			{
				// The analysis is read as a CIM element, so it comes back as whatever
				// CIMExploratoryAnalysisDefinition the XML describes.
				_analysis = reader.ReadCIMElement<CIMExploratoryAnalysisDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_Transition)
			{
				_transition = reader.ReadBasicElement<AnimationTransition>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes child elements to XML content.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_Analysis, _analysis);
			writer.WriteElement(_xml_element_Transition, _transition);
		}

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddCIMObjectProperty(_json_property_analysis, _analysis, settings);
			// The transition is always written as its enum name, even when it is Linear.
			jObject[_json_property_transition] = _transition.ToString();
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// A missing "analysis" member leaves the field as it was, which is null on a fresh
			// instance.
			jObject.TrySetCIMObjectMember(_json_property_analysis, ref _analysis, settings);
			// A missing "transition" member keeps Linear on a fresh instance.
			jObject.TrySetEnumMember(_json_property_transition, ref _transition);
		}
		#endregion // Overrides

		#region Json deserialization

		/// <summary>
		/// Create an instance of CIMKeyframeAnalysis by reading a JSON string.
		/// 
		/// Newtonsoft.Json is used to read and deserialize the JSON text.
		/// </summary>
		/// <param name="json">The JSON text to read from.</param>
		/// <param name="settings">The settings that control how deserialization works.</param>
		public static new CIMKeyframeAnalysis FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMKeyframeAnalysis>(json, settings);
		}
		#endregion // Json deserialization
		#region Json serialization

		/// <summary>
		/// JSON text that corresponds to this object.
		/// 
		/// Newtonsoft.Json is used to serialize this object to JSON text.
		/// </summary>
		/// <param name="settings">Settings to control how serialization works.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion // Json serialization
		#region Misc CIMObject

		/// <summary>
		/// Create a copy that uses JSON serialization.
		/// </summary>
		public new CIMKeyframeAnalysis Clone()
		{
			return ProJsonUtils.Clone<CIMKeyframeAnalysis>(this);
		}
		#endregion // Misc CIMObject
		#region Binary serialization

		/// <summary>
		/// Identifies this type in the binary stream and must not change.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(1365161017, 128, 17205, 160, 73, 161, 205, 251, 106, 156, 21);

		/// <summary>
		/// Deserializes an object from a binary stream. This method reads variants from the input stream.
		/// 
		/// CLSID does not need to be read.
		/// </summary>
		/// <param name="reader">The binary stream to be deserialized.</param>
		/// <remarks>To ensure backwards compatibility, do not change the variant types that are read.</remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);

			// An object of any other type becomes null through the "as" cast. It must be read
			// before the transition to match the write order.
			_analysis = BinaryUtil.ReadCIMObject(reader) as CIMExploratoryAnalysisDefinition;
			// Read as an Int32 and cast without a range check.
			_transition = (AnimationTransition)reader.ReadInt32();
		}

		/// <summary>
		/// Serializes the object to a binary stream. This method writes variants to the output stream.
		/// </summary>
		/// <param name="writer">A binary stream into which the object is to be serialized.</param>
		/// <param name="writeCLSID">Whether to write the CLSID to the stream.</param>
		/// <remarks>If you change the variant types that are written, then you will break backwards compatibility.
		/// For example, use a Long, even if the variable is a 16-bit integer.
		/// Similarly, in VB, use Variant, even if the variable is a Long.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The CLSID is written only when this object is the outermost one being serialized.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}
			base.Serialize(writer, false);

			BinaryUtil.WriteCIMObject(_analysis, writer);
			// Written as Int32 so it pairs with ReadInt32 in Deserialize.
			writer.Write(Convert.ToInt32(_transition));
		}
		#endregion // Binary serialization

	}
}
