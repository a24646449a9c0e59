/*
 * Holds the settings of a graduated-colors renderer on top of the inherited renderer properties
 * and carries them through XML, JSON and a binary stream. Every write and read method handles the
 * base class first and then this class's members in one fixed order, and for each format the read
 * side must mirror the write side. Setters raise a change notice keyed by the XML element name,
 * which equals the property name. The constructor is empty, so defaults come only from the field
 * initializers: a new object starts at 5 breaks and natural breaks until something else is set or
 * read.
 */
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using ArcGIS.Core.Internal.CIM;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.CIM
{
	#region CIM Class
	public class CIMBAGraduatedColorsRendererProperties : CIMBARendererProperties
	{
		#region Constants

		private const string _xml_element_NumBreaks = "NumBreaks";

		private const string _xml_element_ClassificationMethod = "ClassificationMethod";

		private const string _xml_element_StandardDeviationMultiplier = "StandardDeviationMultiplier";

		private const string _xml_element_ColorRamp = "ColorRamp";

		private const string _xml_element_ClassificationField = "ClassificationField";

		private const string _json_property_numBreaks = "numBreaks";

		private const string _json_property_classificationMethod = "classificationMethod";

		private const string _json_property_standardDeviationMultiplier = "standardDeviationMultiplier";

		private const string _json_property_colorRamp = "colorRamp";

		private const string _json_property_classificationField = "classificationField";

		#endregion

		#region Private Members

		/// <summary>
		/// Default 5 is repeated as the default argument in JSON Serialize; change both together.
		/// </summary>
		private int _numBreaks = 5;

		private ClassificationMethod _classificationMethod = ClassificationMethod.NaturalBreaks;

		/// <summary>
		/// No initializer, so it starts at the enum's zero value until set or read.
		/// </summary>
		private StandardDeviationMultiplier _standardDeviationMultiplier;

		/// <summary>
		/// Not created by the constructor; null until assigned or read.
		/// </summary>
		private CIMColorRamp _colorRamp;

		private string _classificationField;

		#endregion

		#region Public APIs

		/// <template g="proxy" g_prop="NumBreaks" />
		public int NumBreaks
		{
			get { return _numBreaks; }
			set
			{
				// Stored without any range check, so 0 or a negative count is kept and serialized
				// as given.
				_numBreaks = value;
				RaisePropertyChanged(_xml_element_NumBreaks);
			}
		}

		/// <template g="proxy" g_prop="ClassificationMethod" />
		public ClassificationMethod ClassificationMethod
		{
			get { return _classificationMethod; }
			set
			{
				_classificationMethod = value;
				RaisePropertyChanged(_xml_element_ClassificationMethod);
			}
		}

		/// <template g="proxy" g_prop="StandardDeviationMultiplier" />
		public StandardDeviationMultiplier StandardDeviationMultiplier
		{
			get { return _standardDeviationMultiplier; }
			set
			{
				_standardDeviationMultiplier = value;
				RaisePropertyChanged(_xml_element_StandardDeviationMultiplier);
			}
		}

		/// <template g="proxy" g_prop="ColorRamp" />
		public CIMColorRamp ColorRamp
		{
			get { return _colorRamp; }
			set
			{
				_colorRamp = value;
				RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}

		/// <template g="proxy" g_prop="ClassificationField" />
		public string ClassificationField
		{
			get { return _classificationField; }
			set
			{
				_classificationField = value;
				RaisePropertyChanged(_xml_element_ClassificationField);
			}
		}

		#endregion

		#region Xml Read/Write

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Each branch matches one element name, reads it and returns true, so element order in
			// the XML does not matter; a name matching none returns false to the caller.
			if (base.ReadXmlElement(reader))
				return true;

			/// <template g="member" n="Integer" g_prop="NumBreaks" d="5" />
			if (reader.Name == _xml_element_NumBreaks)
			{
				_numBreaks = reader.ReadBasicElement<int>();
				return true;
			}

			/// <template g="member" n="Enum" g_prop="ClassificationMethod" d="ClassificationMethod.NaturalBreaks" />
			if (reader.Name == _xml_element_ClassificationMethod)
			{
				_classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
				return true;
			}

			/// <template g="member" n="Enum" g_prop="StandardDeviationMultiplier">
			if (reader.Name == _xml_element_StandardDeviationMultiplier)
			{
				_standardDeviationMultiplier = reader.ReadBasicElement<StandardDeviationMultiplier>();
				return true;
			}

			/// <template g="member" n="CIMObject" g_subtype="CIMColorRamp" g_prop="ColorRamp" />
			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
				return true;
			}

			/// <template g="member" n="String" g_prop="ClassificationField" />
			if (reader.Name == _xml_element_ClassificationField)
			{
				_classificationField = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then the five members in this fixed order.
			base.WriteXmlElements(writer);

			/// <template g="writeMember" type="Integer" g_prop="NumBreaks" />
			writer.WriteElement(_xml_element_NumBreaks, _numBreaks);

			/// <template g="writeMember" type="ClassificationMethod" g_prop="ClassificationMethod" />
			writer.WriteElement(_xml_element_ClassificationMethod, _classificationMethod);

			/// <template g="writeMember" type="Enum" g_prop="StandardDeviationMultiplier" />
			writer.WriteElement(_xml_element_StandardDeviationMultiplier, _standardDeviationMultiplier);

			/// <template g="writeMember" type="CIMColorRamp" g_prop="ColorRamp" />
			writer.WriteElement(_xml_element_ColorRamp, _colorRamp);

			/// <template g="writeMember" type="String" g_prop="ClassificationField" />
			writer.WriteElement(_xml_element_ClassificationField, _classificationField);
		}

		#endregion

		#region JSON Serialization

		/// <summary>
		/// Serializes this to JSON.
		/// </summary>
		/// <param name="jObject">The JObject to be serialized to Json</param>
		/// <param name="settings">The serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Enums go into JSON by name through ToString, for example NaturalBreaks, while the
			// binary form stores the same enums as Int32 values; NumBreaks is passed its
			// initializer default 5 together with the settings.
			base.Serialize(jObject, settings);

			/// <template type="member" g="" g_prop="NumBreaks" g_value="5"/>
			jObject.AddValueProperty(_json_property_numBreaks, _numBreaks, 5, settings);

			/// <template type="member" g="Enum" g_prop="ClassificationMethod"/>
			jObject[_json_property_classificationMethod] = _classificationMethod.ToString();

			/// <template type="member" g="Enum" g_prop="StandardDeviationMultiplier"/>
			jObject[_json_property_standardDeviationMultiplier] = _standardDeviationMultiplier.ToString();

			/// <template type="member" g="CIMObject" g_prop="ColorRamp"/>
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);

			/// <template type="member" g="" g_prop="ClassificationField"/>
			jObject.AddValueProperty(_json_property_classificationField, _classificationField, true);
		}

		/// <summary>
		/// Deserializes from JSON.
		/// </summary>
		/// <param name="jObject">The JObject to be deserialized from Json</param>
		/// <param name="settings">The deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Each Try helper writes through the ref into the matching field; enum properties are
			// parsed back from their names, mirroring the ToString calls in Serialize.
			base.Deserialize(jObject, settings);

			/// <template g="member" n="Integer" ge="" g_prop="NumBreaks" />
			JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_numBreaks, ref _numBreaks);

			/// <template g="member" n="Enum" g_prop="ClassificationMethod" ge="" g_subtype="ClassificationMethod" />
			JsonUtils.TrySetEnumMember<ClassificationMethod>(jObject, _json_property_classificationMethod, ref _classificationMethod);

			/// <template g="member" n="Enum" g_prop="StandardDeviationMultiplier" ge="" g_subtype="StandardDeviationMultiplier" />
			JsonUtils.TrySetEnumMember<StandardDeviationMultiplier>(jObject, _json_property_standardDeviationMultiplier, ref _standardDeviationMultiplier);

			/// <template g="member" n="CIMObject" ge="" g_subtype="CIMColorRamp" g_prop="ColorRamp" />
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_colorRamp, ref _colorRamp, settings);

			/// <template g="member" n="String" ge="" g_prop="ClassificationField" />
			JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_classificationField, ref _classificationField);
		}

		//List support for FromJson/EncodeToJson
		public static CIMBAGraduatedColorsRendererProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Builds a fresh instance from JSON text; settings may be left null.
			return JsonUtils.FromJson<CIMBAGraduatedColorsRendererProperties>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone

		public CIMBAGraduatedColorsRendererProperties Clone()
		{
			// Typed to this class so callers get a CIMBAGraduatedColorsRendererProperties back
			// without a cast.
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Encoding

		internal override void Deserialize(BinaryReader reader)
		{
			// Reading must follow Serialize exactly: base data, then Int32 breaks, Int32 method,
			// Int32 multiplier, the ramp object and the string; one step out of order shifts every
			// later value.
			base.Deserialize(reader);
			_numBreaks = reader.ReadInt32();
			// The Int32 is cast without a check, so a number outside the enum's named members is
			// stored as is.
			_classificationMethod = (ClassificationMethod)(reader.ReadInt32());
			_standardDeviationMultiplier = (StandardDeviationMultiplier)(reader.ReadInt32());
			// The as cast yields null if the stored object is not a CIMColorRamp, rather than
			// throwing.
			_colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			_classificationField = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type GUID; the base gets false so the GUID
			// appears once, ahead of all fields.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			writer.Write(_numBreaks);
			// Convert.ToInt32 writes the enum's numeric value, which the ClassificationMethod cast
			// in Deserialize turns back into the member.
			writer.Write(Convert.ToInt32(_classificationMethod));
			writer.Write(Convert.ToInt32(_standardDeviationMultiplier));
			BinaryUtil.WriteCIMObject(_colorRamp, writer);
			BinaryUtil.WriteString(_classificationField, writer, BinaryUtil.StringSizeType.CharacterCount);
		}

		#endregion

		public CIMBAGraduatedColorsRendererProperties()
		{
		}

		/// <summary>
		/// Fixed per-type identifier that leads the binary form when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("d316fbd0-19ac-4d14-a157-9d6de6848af2");

		#region 2D Extent 
		#endregion
	}

	#endregion

}
