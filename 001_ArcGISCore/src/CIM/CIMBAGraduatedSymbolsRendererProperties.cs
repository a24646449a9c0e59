/*
 * Holds the settings of a graduated-symbols renderer, layered over the inherited renderer
 * properties: break count and classification method, a symbol size range, a color ramp and a
 * template color, and the fields to classify. Each member travels through XML, JSON and a binary
 * stream, and every write and read pair handles the base class first and then these members in a
 * single fixed order that both sides must share. Setters raise a change notice keyed by the XML
 * element name. The empty constructor leaves defaults to the field initializers: 5 breaks, natural
 * breaks, and sizes 4 and 18.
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
	public class CIMBAGraduatedSymbolsRendererProperties : CIMBARendererProperties
	{
		#region Constants

		private const string _xml_element_NumBreaks = "NumBreaks";

		private const string _xml_element_ClassificationMethod = "ClassificationMethod";

		private const string _xml_element_MinSymbolSize = "MinSymbolSize";

		private const string _xml_element_MaxSymbolSize = "MaxSymbolSize";

		private const string _xml_element_StandardDeviationMultiplier = "StandardDeviationMultiplier";

		private const string _xml_element_ColorRamp = "ColorRamp";

		private const string _xml_element_TemplateColor = "TemplateColor";

		private const string _xml_element_ClassificationFields = "ClassificationFields";

		private const string _json_property_numBreaks = "numBreaks";

		private const string _json_property_classificationMethod = "classificationMethod";

		private const string _json_property_minSymbolSize = "minSymbolSize";

		private const string _json_property_maxSymbolSize = "maxSymbolSize";

		private const string _json_property_standardDeviationMultiplier = "standardDeviationMultiplier";

		private const string _json_property_colorRamp = "colorRamp";

		private const string _json_property_templateColor = "templateColor";

		private const string _json_property_classificationFields = "classificationFields";

		#endregion

		#region Private Members

		/// <summary>
		/// Default 5, repeated as the JSON default argument in Serialize; keep both in step.
		/// </summary>
		private int _numBreaks = 5;

		private ClassificationMethod _classificationMethod = ClassificationMethod.NaturalBreaks;

		/// <summary>
		/// Default 4, also passed as the default to JSON Serialize.
		/// </summary>
		private double _minSymbolSize = 4;

		/// <summary>
		/// Default 18; nothing here keeps it above MinSymbolSize, so Min 20 with Max 10 is stored
		/// and serialized unchanged.
		/// </summary>
		private double _maxSymbolSize = 18;

		/// <summary>
		/// No initializer, so it starts at the enum's zero value.
		/// </summary>
		private StandardDeviationMultiplier _standardDeviationMultiplier;

		private CIMColorRamp _colorRamp;

		/// <summary>
		/// Null until assigned or read; the constructor creates no color.
		/// </summary>
		private CIMColor _templateColor;

		/// <summary>
		/// Holds the array reference itself; the setter and getter share the caller's array, so
		/// editing its elements later changes what gets serialized.
		/// </summary>
		private string[] _classificationFields;

		#endregion

		#region Public APIs

		/// <template g="proxy" g_prop="NumBreaks" />
		public int NumBreaks
		{
			get { return _numBreaks; }
			set
			{
				// Stored with no range check; 0 or negative counts are kept.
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

		/// <template g="proxy" g_prop="MinSymbolSize" />
		public double MinSymbolSize
		{
			get { return _minSymbolSize; }
			set
			{
				_minSymbolSize = value;
				RaisePropertyChanged(_xml_element_MinSymbolSize);
			}
		}

		/// <template g="proxy" g_prop="MaxSymbolSize" />
		public double MaxSymbolSize
		{
			get { return _maxSymbolSize; }
			set
			{
				_maxSymbolSize = value;
				RaisePropertyChanged(_xml_element_MaxSymbolSize);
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

		/// <template g="proxy" g_prop="TemplateColor" />
		public CIMColor TemplateColor
		{
			get { return _templateColor; }
			set
			{
				_templateColor = value;
				RaisePropertyChanged(_xml_element_TemplateColor);
			}
		}

		/// <template g="proxy" g_prop="ClassificationFields" />
		public string[] ClassificationFields
		{
			get { return _classificationFields; }
			set
			{
				_classificationFields = value;
				RaisePropertyChanged(_xml_element_ClassificationFields);
			}
		}

		#endregion

		#region Xml Read/Write

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Each branch matches one element name and returns true after reading it, so element
			// order in the XML is free; an unknown name falls through to return false.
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

			/// <template g="member" n="Double" g_prop="MinSymbolSize" d="4" />
			if (reader.Name == _xml_element_MinSymbolSize)
			{
				_minSymbolSize = reader.ReadBasicElement<double>();
				return true;
			}

			/// <template g="member" n="Double" g_prop="MaxSymbolSize" d="18" />
			if (reader.Name == _xml_element_MaxSymbolSize)
			{
				_maxSymbolSize = reader.ReadBasicElement<double>();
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

			/// <template g="member" n="CIMObject" g_subtype="CIMColor" g_prop="TemplateColor" />
			if (reader.Name == _xml_element_TemplateColor)
			{
				_templateColor = reader.ReadCIMElement<CIMColor>();
				return true;
			}

			/// <template g="member" n="SimpleArray" g_prop2="classificationFields">
			if (reader.Name == _xml_element_ClassificationFields)
			{
				// Read as a simple string array, the counterpart of WriteArrayElement in
				// WriteXmlElements.
				_classificationFields = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}

			return false;
		}

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements first, then all eight members in this order, which mirrors the member
			// order of the binary form.
			base.WriteXmlElements(writer);

			/// <template g="writeMember" type="Integer" g_prop="NumBreaks" />
			writer.WriteElement(_xml_element_NumBreaks, _numBreaks);

			/// <template g="writeMember" type="ClassificationMethod" g_prop="ClassificationMethod" g_value="Natural_Breaks" />
			writer.WriteElement(_xml_element_ClassificationMethod, _classificationMethod);

			/// <template g="writeMember" type="Double" g_prop="MinSymbolSize" />
			writer.WriteElement(_xml_element_MinSymbolSize, _minSymbolSize);

			/// <template g="writeMember" type="Double" g_prop="MaxSymbolSize" />
			writer.WriteElement(_xml_element_MaxSymbolSize, _maxSymbolSize);

			/// <template g="writeMember" type="Enum" g_prop="StandardDeviationMultiplier" />
			writer.WriteElement(_xml_element_StandardDeviationMultiplier, _standardDeviationMultiplier);

			/// <template g="writeMember" type="CIMColorRamp" g_prop="ColorRamp" />
			writer.WriteElement(_xml_element_ColorRamp, _colorRamp);

			/// <template g="writeMember" type="CIMColor" g_prop="TemplateColor" />
			writer.WriteElement(_xml_element_TemplateColor, _templateColor);

			/// <template g="writeMember" type="SimpleArray" g_prop2="ClassificationFields" />
			writer.WriteArrayElement(_xml_element_ClassificationFields, _classificationFields);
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
			// NumBreaks, MinSymbolSize and MaxSymbolSize are each passed their initializer default
			// (5, 4, 18) with the settings; both enums are stored by name through ToString, while
			// the binary form uses their Int32 values.
			base.Serialize(jObject, settings);

			/// <template type="member" g="" g_prop="NumBreaks" g_value="5"/>
			jObject.AddValueProperty(_json_property_numBreaks, _numBreaks, 5, settings);

			/// <template type="member" g="Enum" g_prop="ClassificationMethod"/>
			jObject[_json_property_classificationMethod] = _classificationMethod.ToString();

			/// <template type="member" g="" g_prop="MinSymbolSize" g_value="4"/>
			jObject.AddValueProperty(_json_property_minSymbolSize, _minSymbolSize, 4, settings);

			/// <template type="member" g="" g_prop="MaxSymbolSize" g_value="18"/>
			jObject.AddValueProperty(_json_property_maxSymbolSize, _maxSymbolSize, 18, settings);

			/// <template type="member" g="Enum" g_prop="StandardDeviationMultiplier"/>
			jObject[_json_property_standardDeviationMultiplier] = _standardDeviationMultiplier.ToString();

			/// <template type="member" g="CIMObject" g_prop="ColorRamp"/>
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);

			/// <template type="member" g="CIMObject" g_prop="TemplateColor"/>
			jObject.AddCIMObjectProperty(_json_property_templateColor, _templateColor, settings);

			/// <template type="member" g="SimpleArray" g_prop2="classificationFields" g_json-prop="classificationFields"/>
			jObject.AddSimpleArrayProperty(_json_property_classificationFields, _classificationFields);
		}

		/// <summary>
		/// Deserializes from JSON.
		/// </summary>
		/// <param name="jObject">The JObject to be deserialized from Json</param>
		/// <param name="settings">The deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Most members use Try helpers that write through ref into the field; TemplateColor is
			// instead assigned from TryGetCIMColorMember's return value, so that field always
			// takes the helper's result and any value it held before is overwritten.
			base.Deserialize(jObject, settings);

			/// <template g="member" n="Integer" ge="" g_prop="NumBreaks" />
			JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_numBreaks, ref _numBreaks);

			/// <template g="member" n="Enum" g_prop="ClassificationMethod" ge="" g_subtype="ClassificationMethod" />
			JsonUtils.TrySetEnumMember<ClassificationMethod>(jObject, _json_property_classificationMethod, ref _classificationMethod);

			/// <template g="member" n="Double" ge="" g_prop="MinSymbolSize" />
			JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_minSymbolSize, ref _minSymbolSize);

			/// <template g="member" n="Double" ge="" g_prop="MaxSymbolSize" />
			JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_maxSymbolSize, ref _maxSymbolSize);

			/// <template g="member" n="Enum" g_prop="StandardDeviationMultiplier" ge="" g_subtype="StandardDeviationMultiplier" />
			JsonUtils.TrySetEnumMember<StandardDeviationMultiplier>(jObject, _json_property_standardDeviationMultiplier, ref _standardDeviationMultiplier);

			/// <template g="member" n="CIMObject" ge="" g_subtype="CIMColorRamp" g_prop="ColorRamp" />
			JsonUtils.TrySetCIMObjectMember(jObject, _json_property_colorRamp, ref _colorRamp, settings);

			/// <template g="member" n="CIMObject" g_subtype="CIMColor" g_prop="TemplateColor" />
			_templateColor = jObject.TryGetCIMColorMember((_json_property_templateColor), settings);

			/// <template g="member" n="SimpleArray" ge="" g_prop="classificationFields" />
			JsonUtils.TrySetSimpleArrayMember<string>(jObject, _json_property_classificationFields, ref _classificationFields);
		}

		//List support for FromJson/EncodeToJson
		public static CIMBAGraduatedSymbolsRendererProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			// Builds a fresh instance from JSON text; settings may stay null.
			return JsonUtils.FromJson<CIMBAGraduatedSymbolsRendererProperties>(json, settings);
		}
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Clone

		public CIMBAGraduatedSymbolsRendererProperties Clone()
		{
			// Typed to this class so callers need no cast on the result.
			return ProJsonUtils.Clone(this);
		}

		#endregion

		#region Binary Encoding

		internal override void Deserialize(BinaryReader reader)
		{
			// Reads in Serialize's order: base, Int32 breaks, Int32 method, two 8-byte doubles,
			// Int32 multiplier, ramp, color, then the string array; any step out of place shifts
			// every later value.
			base.Deserialize(reader);
			_numBreaks = reader.ReadInt32();
			// The Int32 is cast without a check, so an unnamed number is stored in the enum field
			// as is.
			_classificationMethod = (ClassificationMethod)(reader.ReadInt32());
			_minSymbolSize = reader.ReadDouble();
			_maxSymbolSize = reader.ReadDouble();
			_standardDeviationMultiplier = (StandardDeviationMultiplier)(reader.ReadInt32());
			// The as cast gives null when the stored object is not a CIMColorRamp, instead of
			// throwing; the same holds for CIMColor on the next line.
			_colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			_templateColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			// ReadStringArray is the reader for what WriteSimpleArray writes in Serialize.
			_classificationFields = BinaryUtil.ReadStringArray(reader);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the type GUID; the base receives false so it appears
			// once, before every field.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			writer.Write(_numBreaks);
			writer.Write(Convert.ToInt32(_classificationMethod));
			// Written as 8-byte doubles, matching the two ReadDouble calls.
			writer.Write(_minSymbolSize);
			writer.Write(_maxSymbolSize);
			writer.Write(Convert.ToInt32(_standardDeviationMultiplier));
			BinaryUtil.WriteCIMObject(_colorRamp, writer);
			BinaryUtil.WriteCIMObject(_templateColor, writer);
			BinaryUtil.WriteSimpleArray(_classificationFields, writer);
		}

		#endregion

		/// <summary>
		/// Empty; every default comes from the field initializers above.
		/// </summary>
		public CIMBAGraduatedSymbolsRendererProperties()
		{
		}

		/// <summary>
		/// Fixed per-type identifier leading the binary form when writeCLSID is true.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("37fb0b90-cc9c-4a10-ae19-e6c4b4793597");

		#region 2D Extent 
		#endregion
	}

	#endregion

}
