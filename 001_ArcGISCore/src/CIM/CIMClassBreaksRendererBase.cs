/*
 * Holds the settings shared by class-breaks renderers, such as the break list, classification
 * method, default and background symbols, field or value expression, labels and color ramp, and
 * moves them between memory and three stored forms. XML reading goes element by element through
 * ReadXmlElement, while WriteXmlElements emits every field in a fixed order after the base
 * renderer's elements. JSON uses the Serialize and Deserialize pair over a JObject. The binary
 * pair writes and reads a positional stream whose field order must match exactly on both sides.
 * Every public property setter stores its value and raises a change notification named after the
 * field's XML element.
 */
using System.Xml;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;


namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Abstract, so it exists only inside derived renderer types; each serialization override here
	/// calls the CIMRenderer version first, so base fields always come before the ones declared in
	/// this class.
	/// </summary>
	public abstract class CIMClassBreaksRendererBase : CIMRenderer
	{
		/// <summary>
		/// XML element names; the same constants are passed to RaisePropertyChanged by the setters,
		/// so renaming one changes both the stored XML element and the notification name at once.
		/// </summary>
		const string _xml_element_SampleSize = "SampleSize";
		const string _xml_element_ClassificationMethod = "ClassificationMethod";
		const string _xml_element_Breaks = "Breaks";
		const string _xml_element_MinimumBreak = "MinimumBreak";
		const string _xml_element_ShowClassGaps = "ShowClassGaps";
		const string _xml_element_ShowInAscendingOrder = "ShowInAscendingOrder";
		const string _xml_element_UseDefaultSymbol = "UseDefaultSymbol";
		const string _xml_element_DefaultSymbolPatch = "DefaultSymbolPatch";
		const string _xml_element_DefaultSymbol = "DefaultSymbol";
		const string _xml_element_DefaultLabel = "DefaultLabel";
		const string _xml_element_DefaultDescription = "DefaultDescription";
		const string _xml_element_NumberFormat = "NumberFormat";
		const string _xml_element_DefaultSymbolCustomPatch = "DefaultSymbolCustomPatch";
		const string _xml_element_AlwaysUpdateClassLabels = "AlwaysUpdateClassLabels";
		const string _xml_element_BackgroundSymbol = "BackgroundSymbol";
		const string _xml_element_BarrierWeight = "BarrierWeight";
		const string _xml_element_ClassBreakType = "ClassBreakType";
		const string _xml_element_ColorRamp = "ColorRamp";
		const string _xml_element_Field = "Field";
		const string _xml_element_Heading = "Heading";
		const string _xml_element_MinimumLabel = "MinimumLabel";
		const string _xml_element_ValueExpressionInfo = "ValueExpressionInfo";
		const string _xml_element_PolygonSymbolColorTarget = "PolygonSymbolColorTarget";
		const string _xml_element_DrawGraduatedSymbolsAboveAllLayers = "DrawGraduatedSymbolsAboveAllLayers";
		const string _xml_element_AuthoringInfo = "AuthoringInfo";
		/// <summary>
		/// Initializers set the values an object has before any reading: 10000 samples, natural
		/// breaks, ascending order, class labels always updated, high barrier weight and graduated
		/// symbols drawn above all layers; every other field starts at its type default (null, 0,
		/// false or the enum's zero value). The JSON Serialize defaults below repeat several of
		/// these values and must be changed together with them.
		/// </summary>
		int _sampleSize = 10000;
		ClassificationMethod _classificationMethod = ClassificationMethod.NaturalBreaks;
		CIMClassBreak[] _breaks;
		double _minimumBreak;
		bool _showClassGaps;
		bool _showInAscendingOrder = true;
		bool _useDefaultSymbol;
		PatchShape _defaultSymbolPatch;
		CIMSymbolReference _defaultSymbol;
		string _defaultLabel;
		string _defaultDescription;
		CIMNumberFormat _numberFormat;
		CIMLegendPatch _defaultSymbolCustomPatch;
		bool _alwaysUpdateClassLabels = true;
		CIMSymbolReference _backgroundSymbol;
		BarrierWeight _barrierWeight = BarrierWeight.High;
		ClassBreakType _classBreakType;
		CIMColorRamp _colorRamp;
		string _field;
		string _heading;
		string _minimumLabel;
		CIMExpressionInfo _valueExpressionInfo;
		PolygonSymbolColorTarget _polygonSymbolColorTarget;
		bool _drawGraduatedSymbolsAboveAllLayers = true;
		CIMClassBreaksRendererAuthoringInfo _authoringInfo;

		/// <summary>
		/// JSON property names, camel-cased forms of the XML element names; they are kept apart
		/// from the XML constants, so either format's names can change without touching the other.
		/// </summary>
		const string _json_property_sampleSize = "sampleSize";
		const string _json_property_classificationMethod = "classificationMethod";
		const string _json_property_breaks = "breaks";
		const string _json_property_minimumBreak = "minimumBreak";
		const string _json_property_showClassGaps = "showClassGaps";
		const string _json_property_showInAscendingOrder = "showInAscendingOrder";
		const string _json_property_useDefaultSymbol = "useDefaultSymbol";
		const string _json_property_defaultSymbolPatch = "defaultSymbolPatch";
		const string _json_property_defaultSymbol = "defaultSymbol";
		const string _json_property_defaultLabel = "defaultLabel";
		const string _json_property_defaultDescription = "defaultDescription";
		const string _json_property_numberFormat = "numberFormat";
		const string _json_property_defaultSymbolCustomPatch = "defaultSymbolCustomPatch";
		const string _json_property_alwaysUpdateClassLabels = "alwaysUpdateClassLabels";
		const string _json_property_backgroundSymbol = "backgroundSymbol";
		const string _json_property_barrierWeight = "barrierWeight";
		const string _json_property_classBreakType = "classBreakType";
		const string _json_property_colorRamp = "colorRamp";
		const string _json_property_field = "field";
		const string _json_property_heading = "heading";
		const string _json_property_minimumLabel = "minimumLabel";
		const string _json_property_valueExpressionInfo = "valueExpressionInfo";
		const string _json_property_polygonSymbolColorTarget = "polygonSymbolColorTarget";
		const string _json_property_drawGraduatedSymbolsAboveAllLayers = "drawGraduatedSymbolsAboveAllLayers";
		const string _json_property_authoringInfo = "authoringInfo";

		/// CIM Properties ReadXml

		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base renderer gets the first chance at each element; if it consumes the element,
			// no name below is tested. Returning true tells the caller the element was read, false
			// that no known name matched.
			if (base.ReadXmlElement(reader))
				return true;

			// Comparisons are exact and case-sensitive; each match reads the element's value into
			// its field and returns at once, so a repeated element simply overwrites the value
			// read earlier.
			if (reader.Name == _xml_element_SampleSize)
			{
				_sampleSize = reader.ReadBasicElement<int>();
				return true;
			}

			if (reader.Name == _xml_element_ClassificationMethod)
			{
				_classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
				return true;
			}

			if (reader.Name == _xml_element_Breaks)
			{
				// The break array is replaced wholesale by the array read from the element, not
				// merged with any breaks already held.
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

			if (reader.Name == _xml_element_BackgroundSymbol)
			{
				_backgroundSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}

			if (reader.Name == _xml_element_BarrierWeight)
			{
				_barrierWeight = reader.ReadBasicElement<BarrierWeight>();
				return true;
			}

			if (reader.Name == _xml_element_ClassBreakType)
			{
				_classBreakType = reader.ReadBasicElement<ClassBreakType>();
				return true;
			}

			if (reader.Name == _xml_element_ColorRamp)
			{
				_colorRamp = reader.ReadCIMElement<CIMColorRamp>();
				return true;
			}

			if (reader.Name == _xml_element_Field)
			{
				_field = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Heading)
			{
				_heading = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_MinimumLabel)
			{
				_minimumLabel = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_ValueExpressionInfo)
			{
				_valueExpressionInfo = reader.ReadCIMElement<CIMExpressionInfo>();
				return true;
			}

			if (reader.Name == _xml_element_PolygonSymbolColorTarget)
			{
				_polygonSymbolColorTarget = reader.ReadBasicElement<PolygonSymbolColorTarget>();
				return true;
			}

			if (reader.Name == _xml_element_DrawGraduatedSymbolsAboveAllLayers)
			{
				_drawGraduatedSymbolsAboveAllLayers = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_AuthoringInfo)
			{
				_authoringInfo = reader.ReadCIMElement<CIMClassBreaksRendererAuthoringInfo>();
				return true;
			}

			// An unrecognized name leaves every field untouched and hands the element back to
			// whatever called this method.
			return false;
		}

		/// CIM Properties WriteXml

		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, then this class's in a fixed order; that order
			// differs from the binary form, where SampleSize comes last instead of first.
			base.WriteXmlElements(writer);

			writer.WriteElement<int>(_xml_element_SampleSize, _sampleSize);
			writer.WriteElement<ClassificationMethod>(_xml_element_ClassificationMethod, _classificationMethod);
			writer.WriteArrayElement<CIMClassBreak>(_xml_element_Breaks, _breaks);
			writer.WriteElement<double>(_xml_element_MinimumBreak, _minimumBreak);
			writer.WriteElement<bool>(_xml_element_ShowClassGaps, _showClassGaps);
			writer.WriteElement<bool>(_xml_element_ShowInAscendingOrder, _showInAscendingOrder);
			writer.WriteElement<bool>(_xml_element_UseDefaultSymbol, _useDefaultSymbol);
			writer.WriteElement<PatchShape>(_xml_element_DefaultSymbolPatch, _defaultSymbolPatch);
			writer.WriteElement<CIMSymbolReference>(_xml_element_DefaultSymbol, _defaultSymbol);
			writer.WriteElement<string>(_xml_element_DefaultLabel, _defaultLabel);
			writer.WriteElement<string>(_xml_element_DefaultDescription, _defaultDescription);
			writer.WriteElement<CIMNumberFormat>(_xml_element_NumberFormat, _numberFormat);
			writer.WriteElement<CIMLegendPatch>(_xml_element_DefaultSymbolCustomPatch, _defaultSymbolCustomPatch);
			writer.WriteElement<bool>(_xml_element_AlwaysUpdateClassLabels, _alwaysUpdateClassLabels);
			writer.WriteElement<CIMSymbolReference>(_xml_element_BackgroundSymbol, _backgroundSymbol);
			writer.WriteElement<BarrierWeight>(_xml_element_BarrierWeight, _barrierWeight);
			writer.WriteElement<ClassBreakType>(_xml_element_ClassBreakType, _classBreakType);
			writer.WriteElement<CIMColorRamp>(_xml_element_ColorRamp, _colorRamp);
			writer.WriteElement<string>(_xml_element_Field, _field);
			writer.WriteElement<string>(_xml_element_Heading, _heading);
			writer.WriteElement<string>(_xml_element_MinimumLabel, _minimumLabel);
			writer.WriteElement<CIMExpressionInfo>(_xml_element_ValueExpressionInfo, _valueExpressionInfo);
			writer.WriteElement<PolygonSymbolColorTarget>(_xml_element_PolygonSymbolColorTarget, _polygonSymbolColorTarget);
			writer.WriteElement<bool>(_xml_element_DrawGraduatedSymbolsAboveAllLayers, _drawGraduatedSymbolsAboveAllLayers);
			writer.WriteElement<CIMClassBreaksRendererAuthoringInfo>(_xml_element_AuthoringInfo, _authoringInfo);
		}

		/// CIM Properties Serialize

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			// Each value property is given a default equal to its field initializer (10000 for
			// sampleSize, true for showInAscendingOrder, alwaysUpdateClassLabels and
			// drawGraduatedSymbolsAboveAllLayers, false or 0.0 for the rest) together with the
			// settings, so these literals must track the initializers above.
			jObject.AddValueProperty(_json_property_sampleSize, _sampleSize, 10000, settings);
			// Enum values are stored as their names via ToString and assigned directly, so the
			// property is always present; a numeric value with no defined name would be written as
			// its number in string form.
			jObject[_json_property_classificationMethod] = _classificationMethod.ToString();
			jObject.AddCIMObjectArrayProperty(_json_property_breaks, _breaks, settings);
			jObject.AddValueProperty(_json_property_minimumBreak, _minimumBreak, 0.0D, settings);
			jObject.AddValueProperty(_json_property_showClassGaps, _showClassGaps, false, settings);
			jObject.AddValueProperty(_json_property_showInAscendingOrder, _showInAscendingOrder, true, settings);
			jObject.AddValueProperty(_json_property_useDefaultSymbol, _useDefaultSymbol, false, settings);
			jObject[_json_property_defaultSymbolPatch] = _defaultSymbolPatch.ToString();
			jObject.AddCIMObjectProperty(_json_property_defaultSymbol, _defaultSymbol, settings);
			jObject.AddValueProperty(_json_property_defaultLabel, _defaultLabel, true);
			jObject.AddValueProperty(_json_property_defaultDescription, _defaultDescription, true);
			jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
			jObject.AddCIMObjectProperty(_json_property_defaultSymbolCustomPatch, _defaultSymbolCustomPatch, settings);
			jObject.AddValueProperty(_json_property_alwaysUpdateClassLabels, _alwaysUpdateClassLabels, true, settings);
			jObject.AddCIMObjectProperty(_json_property_backgroundSymbol, _backgroundSymbol, settings);
			jObject[_json_property_barrierWeight] = _barrierWeight.ToString();
			jObject[_json_property_classBreakType] = _classBreakType.ToString();
			jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);
			jObject.AddValueProperty(_json_property_field, _field, true);
			jObject.AddValueProperty(_json_property_heading, _heading, true);
			jObject.AddValueProperty(_json_property_minimumLabel, _minimumLabel, true);
			jObject.AddCIMObjectProperty(_json_property_valueExpressionInfo, _valueExpressionInfo, settings);
			jObject[_json_property_polygonSymbolColorTarget] = _polygonSymbolColorTarget.ToString();
			jObject.AddValueProperty(_json_property_drawGraduatedSymbolsAboveAllLayers, _drawGraduatedSymbolsAboveAllLayers, true, settings);
			jObject.AddCIMObjectProperty(_json_property_authoringInfo, _authoringInfo, settings);
		}

		/// CIM Properties Deserialize

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each member is passed by ref so the helper can assign the field directly; a field
			// the helper does not assign keeps its current value, which for a new object is the
			// initializer default.
			jObject.TrySetSimpleMember(_json_property_sampleSize, ref _sampleSize);
			jObject.TrySetEnumMember<ClassificationMethod>(_json_property_classificationMethod, ref _classificationMethod);
			// Object and array members also receive the settings, passing this call's
			// deserialization options down to the nested CIM objects.
			jObject.TrySetCIMObjectArrayMember<CIMClassBreak>(_json_property_breaks, ref _breaks, settings);
			jObject.TrySetSimpleMember(_json_property_minimumBreak, ref _minimumBreak);
			jObject.TrySetSimpleMember(_json_property_showClassGaps, ref _showClassGaps);
			jObject.TrySetSimpleMember(_json_property_showInAscendingOrder, ref _showInAscendingOrder);
			jObject.TrySetSimpleMember(_json_property_useDefaultSymbol, ref _useDefaultSymbol);
			jObject.TrySetEnumMember<PatchShape>(_json_property_defaultSymbolPatch, ref _defaultSymbolPatch);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_defaultSymbol, ref _defaultSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_defaultLabel, ref _defaultLabel);
			jObject.TrySetSimpleMember(_json_property_defaultDescription, ref _defaultDescription);
			jObject.TrySetCIMObjectMember<CIMNumberFormat>(_json_property_numberFormat, ref _numberFormat, settings);
			jObject.TrySetCIMObjectMember<CIMLegendPatch>(_json_property_defaultSymbolCustomPatch, ref _defaultSymbolCustomPatch, settings);
			jObject.TrySetSimpleMember(_json_property_alwaysUpdateClassLabels, ref _alwaysUpdateClassLabels);
			jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_backgroundSymbol, ref _backgroundSymbol, settings);
			jObject.TrySetEnumMember<BarrierWeight>(_json_property_barrierWeight, ref _barrierWeight);
			jObject.TrySetEnumMember<ClassBreakType>(_json_property_classBreakType, ref _classBreakType);
			jObject.TrySetCIMObjectMember<CIMColorRamp>(_json_property_colorRamp, ref _colorRamp, settings);
			jObject.TrySetSimpleMember(_json_property_field, ref _field);
			jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
			jObject.TrySetSimpleMember(_json_property_minimumLabel, ref _minimumLabel);
			jObject.TrySetCIMObjectMember<CIMExpressionInfo>(_json_property_valueExpressionInfo, ref _valueExpressionInfo, settings);
			jObject.TrySetEnumMember<PolygonSymbolColorTarget>(_json_property_polygonSymbolColorTarget, ref _polygonSymbolColorTarget);
			jObject.TrySetSimpleMember(_json_property_drawGraduatedSymbolsAboveAllLayers, ref _drawGraduatedSymbolsAboveAllLayers);
			jObject.TrySetCIMObjectMember<CIMClassBreaksRendererAuthoringInfo>(_json_property_authoringInfo, ref _authoringInfo, settings);
		}

		/// CIM Properties ReadBinary

		internal override void Deserialize(BinaryReader reader)
		{
			// The binary stream is positional with no names or tags, so these reads must match
			// Serialize(BinaryWriter) one for one in order and type; a single missing or extra
			// read shifts every later field.
			base.Deserialize(reader);
			// Enum fields are stored as 32-bit integers and cast back without a range check, so an
			// integer with no defined name still becomes a value of the enum type.
			_classificationMethod = (ClassificationMethod) reader.ReadInt32();
			BinaryUtil.ReadCIMObjectArray(ref _breaks, reader);
			_minimumBreak = reader.ReadDouble();
			_showClassGaps = BinaryUtil.ReadVariantBool(reader, true);
			_showInAscendingOrder = BinaryUtil.ReadVariantBool(reader, true);
			_useDefaultSymbol = BinaryUtil.ReadVariantBool(reader, true);
			_defaultSymbolPatch = (PatchShape) reader.ReadInt32();
			// The as cast yields null when the stored object is of a different type, rather than
			// throwing.
			_defaultSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			// Strings are read with the same CharacterCount size type the writer uses; the two
			// sides must agree for each string to be read back.
			_defaultLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_defaultDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
			_defaultSymbolCustomPatch = BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
			_alwaysUpdateClassLabels = BinaryUtil.ReadVariantBool(reader, true);
			_backgroundSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_barrierWeight = (BarrierWeight) reader.ReadInt32();
			_classBreakType = (ClassBreakType) reader.ReadInt32();
			_colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			_field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_minimumLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_valueExpressionInfo = BinaryUtil.ReadCIMObject(reader) as CIMExpressionInfo;
			_polygonSymbolColorTarget = (PolygonSymbolColorTarget) reader.ReadInt32();
			_drawGraduatedSymbolsAboveAllLayers = BinaryUtil.ReadVariantBool(reader, true);
			_authoringInfo = BinaryUtil.ReadCIMObject(reader) as CIMClassBreaksRendererAuthoringInfo;
			// SampleSize is read last here, unlike its first place in XML and JSON, matching its
			// last place in the binary writer.
			_sampleSize = reader.ReadInt32();
		}

		/// CIM Properties WriteBinary

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The base renderer's fields come first in the stream, written with false for its
			// writeCLSID argument.
			base.Serialize(writer, false);
			// Convert.ToInt32 turns each enum into its underlying integer, which the reader turns
			// back with ReadInt32 and a cast.
			writer.Write(System.Convert.ToInt32(_classificationMethod));
			// The break array goes through the shared array helper; its read counterpart fills
			// _breaks by ref.
			BinaryUtil.WriteCIMObjectArray(_breaks, writer);
			writer.Write(_minimumBreak);
			BinaryUtil.WriteVariantBool(_showClassGaps, writer);
			BinaryUtil.WriteVariantBool(_showInAscendingOrder, writer);
			BinaryUtil.WriteVariantBool(_useDefaultSymbol, writer);
			writer.Write(System.Convert.ToInt32(_defaultSymbolPatch));
			BinaryUtil.WriteCIMObject(_defaultSymbol, writer);
			BinaryUtil.WriteString(_defaultLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_defaultDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_numberFormat, writer);
			BinaryUtil.WriteCIMObject(_defaultSymbolCustomPatch, writer);
			BinaryUtil.WriteVariantBool(_alwaysUpdateClassLabels, writer);
			BinaryUtil.WriteCIMObject(_backgroundSymbol, writer);
			writer.Write(System.Convert.ToInt32(_barrierWeight));
			writer.Write(System.Convert.ToInt32(_classBreakType));
			BinaryUtil.WriteCIMObject(_colorRamp, writer);
			BinaryUtil.WriteString(_field, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_minimumLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_valueExpressionInfo, writer);
			writer.Write(System.Convert.ToInt32(_polygonSymbolColorTarget));
			BinaryUtil.WriteVariantBool(_drawGraduatedSymbolsAboveAllLayers, writer);
			BinaryUtil.WriteCIMObject(_authoringInfo, writer);
			// Written last, after the authoring info, to match the read order; moving it means
			// moving the ReadInt32 in Deserialize(BinaryReader) too.
			writer.Write(_sampleSize);
		}

		/*CIM Properites*/

		public int SampleSize
		{
			get { return _sampleSize; }
			// Setters here store the value without validation or an equality check, so assigning
			// the same value again still raises a change notification; the notification name is
			// the XML element constant.
			set
			{
				_sampleSize = value;
				this.RaisePropertyChanged(_xml_element_SampleSize);
			}
		}

		/// <summary>
		/// Defaults to NaturalBreaks; in the binary stream it is the first field after the base
		/// renderer's.
		/// </summary>
		public ClassificationMethod ClassificationMethod
		{
			get { return _classificationMethod; }
			set
			{
				_classificationMethod = value;
				this.RaisePropertyChanged(_xml_element_ClassificationMethod);
			}
		}

		/// <summary>
		/// The getter returns, and the setter stores, the array reference itself, so a caller
		/// changing its elements alters this renderer without any notification being raised.
		/// </summary>
		public CIMClassBreak[] Breaks
		{
			get { return _breaks; }
			set
			{
				_breaks = value;
				this.RaisePropertyChanged(_xml_element_Breaks);
			}
		}

		/// <summary>
		/// Written with 0.0 as its JSON default and as a raw double in the binary stream.
		/// </summary>
		public double MinimumBreak
		{
			get { return _minimumBreak; }
			set
			{
				_minimumBreak = value;
				this.RaisePropertyChanged(_xml_element_MinimumBreak);
			}
		}

		public bool ShowClassGaps
		{
			get { return _showClassGaps; }
			set
			{
				_showClassGaps = value;
				this.RaisePropertyChanged(_xml_element_ShowClassGaps);
			}
		}

		public bool ShowInAscendingOrder
		{
			get { return _showInAscendingOrder; }
			set
			{
				_showInAscendingOrder = value;
				this.RaisePropertyChanged(_xml_element_ShowInAscendingOrder);
			}
		}

		public bool UseDefaultSymbol
		{
			get { return _useDefaultSymbol; }
			set
			{
				_useDefaultSymbol = value;
				this.RaisePropertyChanged(_xml_element_UseDefaultSymbol);
			}
		}

		public PatchShape DefaultSymbolPatch
		{
			get { return _defaultSymbolPatch; }
			set
			{
				_defaultSymbolPatch = value;
				this.RaisePropertyChanged(_xml_element_DefaultSymbolPatch);
			}
		}

		public CIMSymbolReference DefaultSymbol
		{
			get { return _defaultSymbol; }
			set
			{
				_defaultSymbol = value;
				this.RaisePropertyChanged(_xml_element_DefaultSymbol);
			}
		}

		public string DefaultLabel
		{
			get { return _defaultLabel; }
			set
			{
				_defaultLabel = value;
				this.RaisePropertyChanged(_xml_element_DefaultLabel);
			}
		}

		public string DefaultDescription
		{
			get { return _defaultDescription; }
			set
			{
				_defaultDescription = value;
				this.RaisePropertyChanged(_xml_element_DefaultDescription);
			}
		}

		public CIMNumberFormat NumberFormat
		{
			get { return _numberFormat; }
			set
			{
				_numberFormat = value;
				this.RaisePropertyChanged(_xml_element_NumberFormat);
			}
		}

		public CIMLegendPatch DefaultSymbolCustomPatch
		{
			get { return _defaultSymbolCustomPatch; }
			set
			{
				_defaultSymbolCustomPatch = value;
				this.RaisePropertyChanged(_xml_element_DefaultSymbolCustomPatch);
			}
		}

		public bool AlwaysUpdateClassLabels
		{
			get { return _alwaysUpdateClassLabels; }
			set
			{
				_alwaysUpdateClassLabels = value;
				this.RaisePropertyChanged(_xml_element_AlwaysUpdateClassLabels);
			}
		}

		public CIMSymbolReference BackgroundSymbol
		{
			get { return _backgroundSymbol; }
			set
			{
				_backgroundSymbol = value;
				this.RaisePropertyChanged(_xml_element_BackgroundSymbol);
			}
		}

		/// <summary>
		/// Starts as High; the JSON form writes its name whether or not it equals that starting
		/// value.
		/// </summary>
		public BarrierWeight BarrierWeight
		{
			get { return _barrierWeight; }
			set
			{
				_barrierWeight = value;
				this.RaisePropertyChanged(_xml_element_BarrierWeight);
			}
		}

		public ClassBreakType ClassBreakType
		{
			get { return _classBreakType; }
			set
			{
				_classBreakType = value;
				this.RaisePropertyChanged(_xml_element_ClassBreakType);
			}
		}

		public CIMColorRamp ColorRamp
		{
			get { return _colorRamp; }
			set
			{
				_colorRamp = value;
				this.RaisePropertyChanged(_xml_element_ColorRamp);
			}
		}

		/// <summary>
		/// Stored as given with no check of its content; null and empty strings are accepted by the
		/// setter.
		/// </summary>
		public string Field
		{
			get { return _field; }
			set
			{
				_field = value;
				this.RaisePropertyChanged(_xml_element_Field);
			}
		}

		public string Heading
		{
			get { return _heading; }
			set
			{
				_heading = value;
				this.RaisePropertyChanged(_xml_element_Heading);
			}
		}

		public string MinimumLabel
		{
			get { return _minimumLabel; }
			set
			{
				_minimumLabel = value;
				this.RaisePropertyChanged(_xml_element_MinimumLabel);
			}
		}

		public CIMExpressionInfo ValueExpressionInfo
		{
			get { return _valueExpressionInfo; }
			set
			{
				_valueExpressionInfo = value;
				this.RaisePropertyChanged(_xml_element_ValueExpressionInfo);
			}
		}

		public PolygonSymbolColorTarget PolygonSymbolColorTarget
		{
			get { return _polygonSymbolColorTarget; }
			set
			{
				_polygonSymbolColorTarget = value;
				this.RaisePropertyChanged(_xml_element_PolygonSymbolColorTarget);
			}
		}

		public bool DrawGraduatedSymbolsAboveAllLayers
		{
			get { return _drawGraduatedSymbolsAboveAllLayers; }
			set
			{
				_drawGraduatedSymbolsAboveAllLayers = value;
				this.RaisePropertyChanged(_xml_element_DrawGraduatedSymbolsAboveAllLayers);
			}
		}

		/// <summary>
		/// Read and written last among the members in XML and JSON, and just before SampleSize in
		/// binary.
		/// </summary>
		public CIMClassBreaksRendererAuthoringInfo AuthoringInfo
		{
			get { return _authoringInfo; }
			set
			{
				_authoringInfo = value;
				this.RaisePropertyChanged(_xml_element_AuthoringInfo);
			}
		}

	}
}
