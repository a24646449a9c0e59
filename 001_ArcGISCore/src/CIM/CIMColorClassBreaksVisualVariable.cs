/*
 * Holds the settings of a color visual variable driven by class breaks and moves them through
 * three formats. In XML, ReadXmlElement takes one element at a time by name and WriteXmlElements
 * emits all sixteen fields after the base class's. In JSON, Serialize and Deserialize map each
 * field to a camel-case property. In the binary form, the two binary methods read and write the
 * same fields in one fixed order. Property setters store the value and raise a change notification
 * keyed by the XML element name, while every deserializer writes the backing fields directly.
 */
using Newtonsoft.Json.Linq;

using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

using System;
using System.Xml;
using System.IO;

namespace ArcGIS.Core.CIM
{
	// GENERATED. DO NOT MODIFY.
	public partial class CIMColorClassBreaksVisualVariable : CIMColorVisualVariable
	{
		#region Constants

		/// <summary>
		/// Each XML element name is also the name passed to RaisePropertyChanged by the matching
		/// setter, so renaming a constant changes both the XML tag and the name that change
		/// listeners receive.
		/// </summary>
		private const string _xml_element_ClassificationMethod = "ClassificationMethod";

		private const string _xml_element_Breaks = "Breaks";

		private const string _xml_element_MinimumBreak = "MinimumBreak";

		private const string _xml_element_ShowClassGaps = "ShowClassGaps";

		private const string _xml_element_ShowInAscendingOrder = "ShowInAscendingOrder";

		private const string _xml_element_UseDefaultSymbol = "UseDefaultSymbol";

		private const string _xml_element_DefaultSymbolPatch = "DefaultSymbolPatch";

		private const string _xml_element_DefaultSymbol = "DefaultSymbol";

		private const string _xml_element_DefaultLabel = "DefaultLabel";

		private const string _xml_element_DefaultDescription = "DefaultDescription";

		private const string _xml_element_NumberFormat = "NumberFormat";

		private const string _xml_element_DefaultSymbolCustomPatch = "DefaultSymbolCustomPatch";

		private const string _xml_element_AlwaysUpdateClassLabels = "AlwaysUpdateClassLabels";

		private const string _xml_element_ColorChannelTarget = "ColorChannelTarget";

		private const string _xml_element_ClassBreaksLegendVisualVariableOptions = "ClassBreaksLegendVisualVariableOptions";

		private const string _xml_element_UseClassBreaks = "UseClassBreaks";

		// JSON Property Names
		private const string _json_property_classificationMethod = "classificationMethod";

		/// <summary>
		/// The JSON names are kept separate from the XML names, so renaming one leaves the other
		/// format unchanged, and a file written under an old name will no longer match here.
		/// </summary>
		private const string _json_property_breaks = "breaks";

		private const string _json_property_minimumBreak = "minimumBreak";

		private const string _json_property_showClassGaps = "showClassGaps";

		private const string _json_property_showInAscendingOrder = "showInAscendingOrder";

		private const string _json_property_useDefaultSymbol = "useDefaultSymbol";

		private const string _json_property_defaultSymbolPatch = "defaultSymbolPatch";

		private const string _json_property_defaultSymbol = "defaultSymbol";

		private const string _json_property_defaultLabel = "defaultLabel";

		private const string _json_property_defaultDescription = "defaultDescription";

		private const string _json_property_numberFormat = "numberFormat";

		private const string _json_property_defaultSymbolCustomPatch = "defaultSymbolCustomPatch";

		private const string _json_property_alwaysUpdateClassLabels = "alwaysUpdateClassLabels";

		private const string _json_property_colorChannelTarget = "colorChannelTarget";

		private const string _json_property_classBreaksLegendVisualVariableOptions = "classBreaksLegendVisualVariableOptions";

		private const string _json_property_useClassBreaks = "useClassBreaks";

		#endregion

		#region Public Properties

		/// <summary>
		/// XML reading assigns only the fields whose elements appear, so an object read from XML
		/// without this element keeps NaturalBreaks.
		/// </summary>
		ClassificationMethod _classificationMethod = ClassificationMethod.NaturalBreaks;
		public ClassificationMethod ClassificationMethod
		{
			get
			{
				return _classificationMethod;
			}
			set
			{
				_classificationMethod = value;
				// The notification fires on every assignment, even when the new value equals the
				// old one, and only after the field is updated, so handlers see the new value.
				RaisePropertyChanged(_xml_element_ClassificationMethod);
			}
		}

		private CIMClassBreak[] _breaks;
		/// <summary>
		/// The array reference is stored as given, so changing its elements in place raises no
		/// notification; only assigning a new array does.
		/// </summary>
		public CIMClassBreak[] Breaks
		{
			get
			{
				return _breaks;
			}
			set
			{
				_breaks = value;
				RaisePropertyChanged(_xml_element_Breaks);
			}
		}

		/// <summary>
		/// Zero is both the field's default and the default passed when writing JSON, and the two
		/// must stay equal.
		/// </summary>
		private double _minimumBreak;
		public double MinimumBreak
		{
			get
			{
				return _minimumBreak;
			}
			set
			{
				_minimumBreak = value;
				RaisePropertyChanged(_xml_element_MinimumBreak);
			}
		}

		private bool _showClassGaps;
		public bool ShowClassGaps
		{
			get
			{
				return _showClassGaps;
			}
			set
			{
				_showClassGaps = value;
				RaisePropertyChanged(_xml_element_ShowClassGaps);
			}
		}

		/// <summary>
		/// Starts as true, and the JSON writer passes true as this property's default; change both
		/// together.
		/// </summary>
		bool _showInAscendingOrder = true;
		public bool ShowInAscendingOrder
		{
			get
			{
				return _showInAscendingOrder;
			}
			set
			{
				_showInAscendingOrder = value;
				RaisePropertyChanged(_xml_element_ShowInAscendingOrder);
			}
		}

		private bool _useDefaultSymbol;
		public bool UseDefaultSymbol
		{
			get
			{
				return _useDefaultSymbol;
			}
			set
			{
				_useDefaultSymbol = value;
				RaisePropertyChanged(_xml_element_UseDefaultSymbol);
			}
		}

		private PatchShape _defaultSymbolPatch;
		public PatchShape DefaultSymbolPatch
		{
			get
			{
				return _defaultSymbolPatch;
			}
			set
			{
				_defaultSymbolPatch = value;
				RaisePropertyChanged(_xml_element_DefaultSymbolPatch);
			}
		}

		private CIMSymbolReference _defaultSymbol;
		public CIMSymbolReference DefaultSymbol
		{
			get
			{
				return _defaultSymbol;
			}
			set
			{
				_defaultSymbol = value;
				RaisePropertyChanged(_xml_element_DefaultSymbol);
			}
		}

		private string _defaultLabel;
		public string DefaultLabel
		{
			get
			{
				return _defaultLabel;
			}
			set
			{
				_defaultLabel = value;
				RaisePropertyChanged(_xml_element_DefaultLabel);
			}
		}

		private string _defaultDescription;
		public string DefaultDescription
		{
			get
			{
				return _defaultDescription;
			}
			set
			{
				_defaultDescription = value;
				RaisePropertyChanged(_xml_element_DefaultDescription);
			}
		}

		private CIMNumberFormat _numberFormat;
		public CIMNumberFormat NumberFormat
		{
			get
			{
				return _numberFormat;
			}
			set
			{
				_numberFormat = value;
				RaisePropertyChanged(_xml_element_NumberFormat);
			}
		}

		private CIMLegendPatch _defaultSymbolCustomPatch;
		public CIMLegendPatch DefaultSymbolCustomPatch
		{
			get
			{
				return _defaultSymbolCustomPatch;
			}
			set
			{
				_defaultSymbolCustomPatch = value;
				RaisePropertyChanged(_xml_element_DefaultSymbolCustomPatch);
			}
		}

		/// <summary>
		/// Starts as true, matching the default of true given for this property when writing JSON.
		/// </summary>
		bool _alwaysUpdateClassLabels = true;
		public bool AlwaysUpdateClassLabels
		{
			get
			{
				return _alwaysUpdateClassLabels;
			}
			set
			{
				_alwaysUpdateClassLabels = value;
				RaisePropertyChanged(_xml_element_AlwaysUpdateClassLabels);
			}
		}

		/// <summary>
		/// Starts at All; the JSON and binary writers emit this value on every write, whatever it
		/// is.
		/// </summary>
		ColorChannelTarget _colorChannelTarget = ColorChannelTarget.All;
		public ColorChannelTarget ColorChannelTarget
		{
			get
			{
				return _colorChannelTarget;
			}
			set
			{
				_colorChannelTarget = value;
				RaisePropertyChanged(_xml_element_ColorChannelTarget);
			}
		}

		private ClassBreaksLegendVisualVariableOptions _classBreaksLegendVisualVariableOptions;
		public ClassBreaksLegendVisualVariableOptions ClassBreaksLegendVisualVariableOptions
		{
			get
			{
				return _classBreaksLegendVisualVariableOptions;
			}
			set
			{
				_classBreaksLegendVisualVariableOptions = value;
				RaisePropertyChanged(_xml_element_ClassBreaksLegendVisualVariableOptions);
			}
		}

		private bool _useClassBreaks;
		public bool UseClassBreaks
		{
			get
			{
				return _useClassBreaks;
			}
			set
			{
				_useClassBreaks = value;
				RaisePropertyChanged(_xml_element_UseClassBreaks);
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// The base class gets the first chance at each element, so inherited elements never reach
		/// the checks below. Names are compared exactly and case-sensitively. A repeated element
		/// overwrites the value read earlier. True means the element was recognized and read; false
		/// leaves it to the caller.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_ClassificationMethod)
			{
				// Writes the field, not the property, so reading XML raises no change
				// notifications.
				_classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
				return true;
			}
			if (reader.Name == _xml_element_Breaks)
			{
				// The whole array is replaced by what the element holds; nothing is merged with a
				// previous value.
				_breaks = reader.ReadCIMArrayElement<CIMClassBreak>();
				return true;
			}
			if (reader.Name == _xml_element_MinimumBreak)
			{
				_minimumBreak = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ShowClassGaps)
			{
				_showClassGaps = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ShowInAscendingOrder)
			{
				_showInAscendingOrder = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_UseDefaultSymbol)
			{
				_useDefaultSymbol = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultSymbolPatch)
			{
				_defaultSymbolPatch = reader.ReadBasicElement<PatchShape>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultSymbol)
			{
				// Nested CIM objects go through ReadCIMElement, while enums, numbers, flags and
				// strings go through ReadBasicElement.
				_defaultSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultLabel)
			{
				_defaultLabel = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultDescription)
			{
				_defaultDescription = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_NumberFormat)
			{
				_numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultSymbolCustomPatch)
			{
				_defaultSymbolCustomPatch = reader.ReadCIMElement<CIMLegendPatch>();
				return true;
			}
			if (reader.Name == _xml_element_AlwaysUpdateClassLabels)
			{
				_alwaysUpdateClassLabels = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ColorChannelTarget)
			{
				_colorChannelTarget = reader.ReadBasicElement<ColorChannelTarget>();
				return true;
			}
			if (reader.Name == _xml_element_ClassBreaksLegendVisualVariableOptions)
			{
				_classBreaksLegendVisualVariableOptions = reader.ReadBasicElement<ClassBreaksLegendVisualVariableOptions>();
				return true;
			}
			if (reader.Name == _xml_element_UseClassBreaks)
			{
				_useClassBreaks = reader.ReadBasicElement<bool>();
				return true;
			}
			// Reached only when no name above matched, telling the caller this element belongs to
			// no known field.
			return false;
		}
		
		/// <summary>
		/// Base elements come first, then this class's fields in declaration order; every field is
		/// written on each call, defaults included.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			
			writer.WriteElement(_xml_element_ClassificationMethod, _classificationMethod, false);
			writer.WriteArrayElement(_xml_element_Breaks, _breaks, false);
			writer.WriteElement(_xml_element_MinimumBreak, _minimumBreak, false);
			writer.WriteElement(_xml_element_ShowClassGaps, _showClassGaps, false);
			writer.WriteElement(_xml_element_ShowInAscendingOrder, _showInAscendingOrder, false);
			writer.WriteElement(_xml_element_UseDefaultSymbol, _useDefaultSymbol, false);
			writer.WriteElement(_xml_element_DefaultSymbolPatch, _defaultSymbolPatch, false);
			writer.WriteElement(_xml_element_DefaultSymbol, _defaultSymbol, false);
			writer.WriteElement(_xml_element_DefaultLabel, _defaultLabel, false);
			writer.WriteElement(_xml_element_DefaultDescription, _defaultDescription, false);
			writer.WriteElement(_xml_element_NumberFormat, _numberFormat, false);
			writer.WriteElement(_xml_element_DefaultSymbolCustomPatch, _defaultSymbolCustomPatch, false);
			writer.WriteElement(_xml_element_AlwaysUpdateClassLabels, _alwaysUpdateClassLabels, false);
			writer.WriteElement(_xml_element_ColorChannelTarget, _colorChannelTarget, false);
			writer.WriteElement(_xml_element_ClassBreaksLegendVisualVariableOptions, _classBreaksLegendVisualVariableOptions, false);
			writer.WriteElement(_xml_element_UseClassBreaks, _useClassBreaks, false);
		}

		#endregion

		#region Json Serialization Convenience Methods

		/// <summary>
		/// Runs after the base class has added its properties to the same object, so names here
		/// must not collide with inherited ones.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			
			// Enum values are written as their names on every call, with no default comparison; a
			// value with no named member becomes its number as text, as Enum.ToString does.
			jObject[_json_property_classificationMethod] = _classificationMethod.ToString();
			jObject.AddCIMObjectArrayProperty(_json_property_breaks, _breaks, settings);
			// The third argument is the default for the value; for MinimumBreak it is 0.0,
			// matching the field's initial value.
			jObject.AddValueProperty(_json_property_minimumBreak, _minimumBreak, 0.0, settings);
			jObject.AddValueProperty(_json_property_showClassGaps, _showClassGaps, false, settings);
			jObject.AddValueProperty(_json_property_showInAscendingOrder, _showInAscendingOrder, true, settings);
			jObject.AddValueProperty(_json_property_useDefaultSymbol, _useDefaultSymbol, false, settings);
			jObject[_json_property_defaultSymbolPatch] = _defaultSymbolPatch.ToString();
			jObject.AddCIMObjectProperty(_json_property_defaultSymbol, _defaultSymbol, settings);
			// The two string properties pass true instead of a default value and the settings
			// object, unlike the value properties above them.
			jObject.AddValueProperty(_json_property_defaultLabel, _defaultLabel, true);
			jObject.AddValueProperty(_json_property_defaultDescription, _defaultDescription, true);
			jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
			jObject.AddCIMObjectProperty(_json_property_defaultSymbolCustomPatch, _defaultSymbolCustomPatch, settings);
			jObject.AddValueProperty(_json_property_alwaysUpdateClassLabels, _alwaysUpdateClassLabels, true, settings);
			// ColorChannelTarget comes before the legend options here, the same order as in XML;
			// the binary form puts it last.
			jObject[_json_property_colorChannelTarget] = _colorChannelTarget.ToString();
			jObject[_json_property_classBreaksLegendVisualVariableOptions] = _classBreaksLegendVisualVariableOptions.ToString();
			jObject.AddValueProperty(_json_property_useClassBreaks, _useClassBreaks, false, settings);
		}

		/// <summary>
		/// Base properties are read first. Each field is passed by reference, so the helpers set
		/// the backing fields directly and no change notification fires.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			
			// Enum members expect the names that Serialize writes through ToString.
			jObject.TrySetEnumMember(_json_property_classificationMethod, ref _classificationMethod);
			// Nested objects and arrays receive the settings so the helpers can read them; plain
			// values and enums are read without it.
			jObject.TrySetCIMObjectArrayMember(_json_property_breaks, ref _breaks, settings);
			jObject.TrySetSimpleMember(_json_property_minimumBreak, ref _minimumBreak);
			jObject.TrySetSimpleMember(_json_property_showClassGaps, ref _showClassGaps);
			jObject.TrySetSimpleMember(_json_property_showInAscendingOrder, ref _showInAscendingOrder);
			jObject.TrySetSimpleMember(_json_property_useDefaultSymbol, ref _useDefaultSymbol);
			jObject.TrySetEnumMember(_json_property_defaultSymbolPatch, ref _defaultSymbolPatch);
			jObject.TrySetCIMObjectMember(_json_property_defaultSymbol, ref _defaultSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_defaultLabel, ref _defaultLabel);
			jObject.TrySetSimpleMember(_json_property_defaultDescription, ref _defaultDescription);
			jObject.TrySetCIMObjectMember(_json_property_numberFormat, ref _numberFormat, settings);
			jObject.TrySetCIMObjectMember(_json_property_defaultSymbolCustomPatch, ref _defaultSymbolCustomPatch, settings);
			jObject.TrySetSimpleMember(_json_property_alwaysUpdateClassLabels, ref _alwaysUpdateClassLabels);
			jObject.TrySetEnumMember(_json_property_colorChannelTarget, ref _colorChannelTarget);
			jObject.TrySetEnumMember(_json_property_classBreaksLegendVisualVariableOptions, ref _classBreaksLegendVisualVariableOptions);
			jObject.TrySetSimpleMember(_json_property_useClassBreaks, ref _useClassBreaks);
		}

		/// <summary>
		/// Settings may be left null; the value is passed to JsonUtils unchanged.
		/// </summary>
		public static CIMColorClassBreaksVisualVariable FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMColorClassBreaksVisualVariable>(json, settings);
		}

		/// <summary>
		/// Overrides the base ToJson so the whole object, including inherited properties, goes
		/// through JsonUtils.
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		#endregion

		#region Cloning

		/// <summary>
		/// The copy is built by ProJsonUtils and returned typed as this class.
		/// </summary>
		public CIMColorClassBreaksVisualVariable Clone()
		{
			return ProJsonUtils.Clone<CIMColorClassBreaksVisualVariable>(this);
		}

		#endregion
	}
	// GENERATED. DO NOT MODIFY.

	public partial class CIMColorClassBreaksVisualVariable
	{
		#region Public API

		/// <summary>
		/// This identifier is written at the head of the binary form when Serialize is asked to
		/// write it, so it must stay fixed for existing data to be read.
		/// </summary>
		static internal Guid CLSID { get; } = new Guid(203364457, 60902, 17700, 189, 019, 061, 179, 247, 036, 193, 170);

		/// <summary>
		/// Leaves every field at its initializer, so a new instance has NaturalBreaks, ascending
		/// order on, class label updates on, all color channels targeted and zero for MinimumBreak.
		/// </summary>
		public CIMColorClassBreaksVisualVariable() { }

		#endregion

		#region Binary Serialization

		/// <summary>
		/// The binary form has no names or tags, so fields must be read in exactly the order
		/// Serialize writes them; one mismatch misreads every field after it. No GUID is read here,
		/// so when Serialize wrote one, it must be consumed before this method runs.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			// The Int32 is cast back without a range check, so a number with no named member gives
			// an unnamed enum value instead of an error.
			_classificationMethod = (ClassificationMethod)reader.ReadInt32();
			BinaryUtil.ReadCIMObjectArray(ref _breaks, reader);
			_minimumBreak = reader.ReadDouble();
			// Flags are read through ReadVariantBool with true, in the same order that
			// WriteVariantBool writes them.
			_showClassGaps = BinaryUtil.ReadVariantBool(reader, true);
			_showInAscendingOrder = BinaryUtil.ReadVariantBool(reader, true);
			_useDefaultSymbol = BinaryUtil.ReadVariantBool(reader, true);
			_defaultSymbolPatch = (PatchShape)reader.ReadInt32();
			// The `as` cast gives null when the stored object is of another type, so this field
			// can be null even when data was present.
			_defaultSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			// Strings use a character-count size prefix, the same StringSizeType the writer uses;
			// the two must match.
			_defaultLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_defaultDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
			_defaultSymbolCustomPatch = BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
			_alwaysUpdateClassLabels = BinaryUtil.ReadVariantBool(reader, true);
			// Here the legend options and UseClassBreaks come before ColorChannelTarget, unlike
			// the XML and JSON order; Serialize uses the same order.
			_classBreaksLegendVisualVariableOptions = (ClassBreaksLegendVisualVariableOptions)reader.ReadInt32();
			_useClassBreaks = BinaryUtil.ReadVariantBool(reader, true);
			_colorChannelTarget = (ColorChannelTarget)reader.ReadInt32();
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// Only the outermost call writes the GUID, so the record begins with this class's
			// identifier.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// The base is passed false, so it writes no identifier of its own and its data follows
			// directly after this class's GUID.
			base.Serialize(writer, false);
			// Convert.ToInt32 writes the enum's underlying number, which Deserialize casts back.
			writer.Write(Convert.ToInt32(_classificationMethod));
			BinaryUtil.WriteCIMObjectArray(_breaks, writer);
			writer.Write(_minimumBreak);
			BinaryUtil.WriteVariantBool(_showClassGaps, writer);
			BinaryUtil.WriteVariantBool(_showInAscendingOrder, writer);
			BinaryUtil.WriteVariantBool(_useDefaultSymbol, writer);
			writer.Write(Convert.ToInt32(_defaultSymbolPatch));
			BinaryUtil.WriteCIMObject(_defaultSymbol, writer);
			BinaryUtil.WriteString(_defaultLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_defaultDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_numberFormat, writer);
			BinaryUtil.WriteCIMObject(_defaultSymbolCustomPatch, writer);
			BinaryUtil.WriteVariantBool(_alwaysUpdateClassLabels, writer);
			writer.Write(Convert.ToInt32(_classBreaksLegendVisualVariableOptions));
			BinaryUtil.WriteVariantBool(_useClassBreaks, writer);
			// ColorChannelTarget is written last, matching the final read in Deserialize.
			writer.Write(Convert.ToInt32(_colorChannelTarget));
		}

		#endregion
	}
}
