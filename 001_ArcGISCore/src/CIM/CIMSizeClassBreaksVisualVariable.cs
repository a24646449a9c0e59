/*
 * Defines a size visual variable that also carries class-break settings: the break ranges and how
 * they were classified, a default symbol with its label, description and legend patch, a number
 * format for range labels, and a template point symbol. Each setting is held in a private field
 * and exposed through a property whose setter stores the value and then raises a change
 * notification named after the matching XML element. The same fields are carried in three formats:
 * XML elements, a JSON object and a binary stream. Every read or write override runs the base
 * class first, so inherited state comes before this class's own fields in each format. The binary
 * reader and writer must list the fields in the same order, and that order is not the one used for
 * XML and JSON.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;
using ArcGIS.Shared.Internal.CIM;


using ArcGIS.Core.Internal.CIM;

using ArcGIS.Core.CIM;



namespace ArcGIS.Core.CIM
{
/// <summary>
///<para>Many visual variables, for example, size or color, can be controlled by data values. A class breaks renderer can also produce visual variables and it will often define the same set of ranges or classes as the class breaks renderer.  This sets up a so-called locked renderer.  Unless otherwise indicated, this visual variable can also support data-driven content by setting the VisualVariableInfo.ValueExpression property.</para>
/// </summary>
    public class CIMSizeClassBreaksVisualVariable : CIMSizeVisualVariable
    {
        #region Constants
        /// <summary>
        /// XML element names, one per field. The property setters also pass these strings to
        /// RaisePropertyChanged, so change notifications carry the XML names (for example "Breaks")
        /// and not the property names, which differ only in case.
        /// </summary>
        private const string _xml_element_ClassBreaksLegendVisualVariableOptions = "ClassBreaksLegendVisualVariableOptions";
        private const string _xml_element_UseClassBreaks = "UseClassBreaks";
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
        private const string _xml_element_TemplateSymbol = "TemplateSymbol";
        private const string _xml_element_DrawSizeMarkerSymbolsAboveAllLayers = "DrawSizeMarkerSymbolsAboveAllLayers";
        /// <summary>
        /// JSON property names: the XML names with a lower-case first letter. Serialize and
        /// Deserialize both use these constants, so renaming one changes the JSON format in both
        /// directions.
        /// </summary>
        private const string _json_property_classBreaksLegendVisualVariableOptions = "classBreaksLegendVisualVariableOptions";
        private const string _json_property_useClassBreaks = "useClassBreaks";
        private const string _json_property_classificationMethod = "classificationMethod";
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
        private const string _json_property_templateSymbol = "templateSymbol";
        private const string _json_property_drawSizeMarkerSymbolsAboveAllLayers = "drawSizeMarkerSymbolsAboveAllLayers";
        #endregion

        #region Member Variables
        /// <summary>
        /// No initializer, so it starts at the enum's zero value until a property set or a read
        /// assigns it.
        /// </summary>
        private ClassBreaksLegendVisualVariableOptions _classBreaksLegendVisualVariableOptions;
        private bool _useClassBreaks;
        /// <summary>
        /// Starts at NaturalBreaks, so a new instance that is never read from storage reports that
        /// method. Binary and XML reads overwrite it unconditionally when the value is present.
        /// </summary>
        private ClassificationMethod _classificationMethod = ClassificationMethod.NaturalBreaks;
        /// <summary>
        /// Null until assigned. The binary and JSON paths hand it to array helpers by ref, so those
        /// helpers can replace the whole array.
        /// </summary>
        private CIMClassBreak[] _breaks;
        /// <summary>
        /// Starts at 0, the same value Serialize passes to AddValueProperty as the default for
        /// "minimumBreak".
        /// </summary>
        private double _minimumBreak;
        private bool _showClassGaps;
        /// <summary>
        /// Starts true, matching the true default given to AddValueProperty for
        /// "showInAscendingOrder".
        /// </summary>
        private bool _showInAscendingOrder = true;
        private bool _useDefaultSymbol;
        /// <summary>
        /// No initializer, so the default patch starts at PatchShape's zero value.
        /// </summary>
        private PatchShape _defaultSymbolPatch;
        private CIMSymbolReference _defaultSymbol;
        private string _defaultLabel;
        private string _defaultDescription;
        private CIMNumberFormat _numberFormat;
        private CIMLegendPatch _defaultSymbolCustomPatch;
        /// <summary>
        /// Starts true, matching the true default given to AddValueProperty for
        /// "alwaysUpdateClassLabels".
        /// </summary>
        private bool _alwaysUpdateClassLabels = true;
        private CIMSymbolReference _templateSymbol;
        /// <summary>
        /// Starts true, matching the true default given to AddValueProperty for
        /// "drawSizeMarkerSymbolsAboveAllLayers".
        /// </summary>
        private bool _drawSizeMarkerSymbolsAboveAllLayers = true;
        #endregion

        #region Properties
    /// <summary>
    ///<para>Determines if legend options for class breaks are enabled.</para>
    ///</summary>
        public ClassBreaksLegendVisualVariableOptions ClassBreaksLegendVisualVariableOptions
        {
            get => _classBreaksLegendVisualVariableOptions;
            // Every setter in this region follows the same pattern: assign the field, then notify.
            // The notification fires even when the new value equals the old one, because there is
            // no comparison.
            set { _classBreaksLegendVisualVariableOptions = value;RaisePropertyChanged(_xml_element_ClassBreaksLegendVisualVariableOptions);}
        }
    /// <summary>
    ///<para>Determines if class breaks are used.</para>
    ///</summary>
        public Boolean UseClassBreaks
        {
            get => _useClassBreaks;
            // The XML, JSON and binary readers assign _useClassBreaks directly, so loading a
            // stored object raises no notification for this or any other field.
            set { _useClassBreaks = value;RaisePropertyChanged(_xml_element_UseClassBreaks);}
        }
    /// <summary>
    ///<para>An enumeration to describe how many ranges there are, and how they are spaced.</para>
    ///</summary>
        public ClassificationMethod ClassificationMethod
        {
            get => _classificationMethod;
            set { _classificationMethod = value;RaisePropertyChanged(_xml_element_ClassificationMethod);}
        }
    /// <summary>
    ///<para>An array of CIMClassBreak.  Each entry in the array holds range information.</para>
    ///</summary>
        public CIMClassBreak[] Breaks
        {
            get => _breaks;
            // The setter stores the array reference it is given. Changing elements of that array
            // later does not raise a notification, because only assigning a new array goes through
            // this setter.
            set { _breaks = value;RaisePropertyChanged(_xml_element_Breaks);}
        }
    /// <summary>
    ///<para> Minimum break value or minimum data value of the associated field.</para>
    ///</summary>
        public Double MinimumBreak
        {
            get => _minimumBreak;
            // Any double is accepted, including NaN or a value above the first break. Nothing here
            // checks it against Breaks.
            set { _minimumBreak = value;RaisePropertyChanged(_xml_element_MinimumBreak);}
        }
    /// <summary>
    ///<para>ShowClassGaps = TRUE indicates that the legend should show gaps between the defined ranges.</para>
    ///</summary>
        public Boolean ShowClassGaps
        {
            get => _showClassGaps;
            set { _showClassGaps = value;RaisePropertyChanged(_xml_element_ShowClassGaps);}
        }
    /// <summary>
    ///<para>If true, then the class breaks are shown in ascending order, 
    ///otherwise the class breaks are shown in descending order.</para>
    ///</summary>
        public Boolean ShowInAscendingOrder
        {
            get => _showInAscendingOrder;
            // Only the flag is stored. The order of the Breaks array itself is not changed.
            set { _showInAscendingOrder = value;RaisePropertyChanged(_xml_element_ShowInAscendingOrder);}
        }
    /// <summary>
    ///<para>UseDefaultSymbol = TRUE indicates that the legend should show the default symbol.</para>
    ///</summary>
        public Boolean UseDefaultSymbol
        {
            get => _useDefaultSymbol;
            set { _useDefaultSymbol = value;RaisePropertyChanged(_xml_element_UseDefaultSymbol);}
        }
    /// <summary>
    ///<para>The symbol patch type.</para>
    ///</summary>
        public PatchShape DefaultSymbolPatch
        {
            get => _defaultSymbolPatch;
            set { _defaultSymbolPatch = value;RaisePropertyChanged(_xml_element_DefaultSymbolPatch);}
        }
    /// <summary>
    ///<para>Default symbol.</para>
    ///<para>Contains the Default symbol; typically this is the symbol used to draw features that are excluded from the class breaks.</para>
    ///</summary>
        public CIMSymbolReference DefaultSymbol
        {
            get => _defaultSymbol;
            // Null is accepted. The XML, JSON and binary writers are each handed whatever
            // reference is held here.
            set { _defaultSymbol = value;RaisePropertyChanged(_xml_element_DefaultSymbol);}
        }
    /// <summary>
    ///<para>Default symbol label.</para>
    ///<para>This is typically the string "all other values".</para>
    ///</summary>
        public String DefaultLabel
        {
            get => _defaultLabel;
            // Null is accepted. Serialize has a null-specific path for this value, while the
            // binary writer passes it to WriteString with a character-count prefix.
            set { _defaultLabel = value;RaisePropertyChanged(_xml_element_DefaultLabel);}
        }
    /// <summary>
    ///<para>Default symbol label description.</para>
    ///<para>The default symbol label descrption is the verbose text that is associated with the default symbol label. It is typically the string "all other values".</para>
    ///</summary>
        public String DefaultDescription
        {
            get => _defaultDescription;
            set { _defaultDescription = value;RaisePropertyChanged(_xml_element_DefaultDescription);}
        }
    /// <summary>
    ///<para>Number format.</para>
    ///<para>Defines how numerics are formatted in class range labels.</para>
    ///</summary>
        public CIMNumberFormat NumberFormat
        {
            get => _numberFormat;
            // Holds a CIM object that the XML, JSON and binary paths each write as a nested
            // object.
            set { _numberFormat = value;RaisePropertyChanged(_xml_element_NumberFormat);}
        }
    /// <summary>
    ///<para>Default symbol custom patch.</para>
    ///</summary>
        public CIMLegendPatch DefaultSymbolCustomPatch
        {
            get => _defaultSymbolCustomPatch;
            set { _defaultSymbolCustomPatch = value;RaisePropertyChanged(_xml_element_DefaultSymbolCustomPatch);}
        }
    /// <summary>
    ///<para>Determines if the class labels are always updated.</para>
    ///</summary>
        public Boolean AlwaysUpdateClassLabels
        {
            get => _alwaysUpdateClassLabels;
            set { _alwaysUpdateClassLabels = value;RaisePropertyChanged(_xml_element_AlwaysUpdateClassLabels);}
        }
    /// <summary>
    ///<para>Size representation point symbol template.</para>
    ///<para>Indicates which point symbol to use when drawing the representation shape.</para>
    ///</summary>
        public CIMSymbolReference TemplateSymbol
        {
            // Separate from DefaultSymbol even though both are CIMSymbolReference, and serialized
            // under its own name in every format.
            get => _templateSymbol;
            set { _templateSymbol = value;RaisePropertyChanged(_xml_element_TemplateSymbol);}
        }
    /// <summary>
    ///<para>Determines if the size marker symbols are drawn above all layers.</para>
    ///</summary>
        public Boolean DrawSizeMarkerSymbolsAboveAllLayers
        {
            get => _drawSizeMarkerSymbolsAboveAllLayers;
            set { _drawSizeMarkerSymbolsAboveAllLayers = value;RaisePropertyChanged(_xml_element_DrawSizeMarkerSymbolsAboveAllLayers);}
        }
        #endregion

        #region Infrastructure
        #region XmlReading
        /// <summary>
        /// Reads the object state from Xml.
        /// </summary>
        /// <param name="reader">The XmlReader.</param>
        /// <returns>A boolean indicating if the XmlElement was read.</returns>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // The base class gets the first chance at every element, so any element name it
            // handles is never matched against this class's names.
            if (base.ReadXmlElement(reader))
                return true;
            // Names are compared with ==, which in C# is an ordinal, case-sensitive match:
            // "useClassBreaks" in XML would not match "UseClassBreaks" and would fall through to
            // false.
            if (reader.Name == _xml_element_ClassBreaksLegendVisualVariableOptions)
            {
                // Each branch assigns exactly one field and returns true, telling the caller the
                // element was consumed. For example, a "MinimumBreak" element holding 2.5 that the
                // base does not claim skips the earlier tests, sets _minimumBreak to 2.5 and
                // returns true.
                _classBreaksLegendVisualVariableOptions = reader.ReadBasicElement<ClassBreaksLegendVisualVariableOptions>();
                return true;
            }
            if (reader.Name == _xml_element_UseClassBreaks)
            {
                _useClassBreaks = reader.ReadBasicElement<bool>();
                return true;
            }
            if (reader.Name == _xml_element_ClassificationMethod)
            {
                _classificationMethod = reader.ReadBasicElement<ClassificationMethod>();
                return true;
            }
            if (reader.Name == _xml_element_Breaks)
            {
                // Arrays and nested CIM objects use their own reader helpers (ReadCIMArrayElement,
                // ReadCIMElement) rather than ReadBasicElement, which is used only for enums,
                // bools, doubles and strings.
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
                // DefaultSymbol and TemplateSymbol share a type but are told apart only by element
                // name, so the two names must stay distinct.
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
            if (reader.Name == _xml_element_TemplateSymbol)
            {
                _templateSymbol = reader.ReadCIMElement<CIMSymbolReference>();
                return true;
            }
            if (reader.Name == _xml_element_DrawSizeMarkerSymbolsAboveAllLayers)
            {
                _drawSizeMarkerSymbolsAboveAllLayers = reader.ReadBasicElement<bool>();
                return true;
            }
            // False means no name matched, leaving the element to the caller. Fields for elements
            // that are absent keep their initializer values.
            return false;
        }
        #endregion
        #region XmlWriting
        /// <summary>
        /// Writes the state of the object to Xml.
        /// </summary>
        /// <param name="writer">The XmlWriter.</param>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            // Base elements are written first, then this class's elements in declaration order.
            // ReadXmlElement matches by name, so its order of checks does not have to follow this
            // order.
            base.WriteXmlElements(writer);
            // Every field is written on each call, including nulls and defaults. How a null
            // reference or array is represented is left to WriteElement and WriteArrayElement.
            writer.WriteElement<ClassBreaksLegendVisualVariableOptions>(_xml_element_ClassBreaksLegendVisualVariableOptions, _classBreaksLegendVisualVariableOptions);
            writer.WriteElement<bool>(_xml_element_UseClassBreaks, _useClassBreaks);
            writer.WriteElement<ClassificationMethod>(_xml_element_ClassificationMethod, _classificationMethod);
            // The array goes through WriteArrayElement, the counterpart of ReadCIMArrayElement in
            // ReadXmlElement.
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
            writer.WriteElement<CIMSymbolReference>(_xml_element_TemplateSymbol, _templateSymbol);
            writer.WriteElement<bool>(_xml_element_DrawSizeMarkerSymbolsAboveAllLayers, _drawSizeMarkerSymbolsAboveAllLayers);
        }
        #endregion
        #region JSON Serialization and Deserialization
        /// <summary>
        /// Serialize the object to JSON.
        /// </summary>
        /// <param name="jObject">The JSON object.</param>
        /// <param name="settings">The serialization settings.</param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // Enum values are stored as their member names through ToString, and always written
            // with no default check. For example, ClassificationMethod.NaturalBreaks becomes the
            // string "NaturalBreaks".
            jObject[_json_property_classBreaksLegendVisualVariableOptions] = _classBreaksLegendVisualVariableOptions.ToString();
            // The third argument repeats the starting value of _useClassBreaks (false). Defaults
            // passed here must be kept in step with the field initializers.
            jObject.AddValueProperty(_json_property_useClassBreaks, _useClassBreaks, false, settings);
            jObject[_json_property_classificationMethod] = _classificationMethod.ToString();
            // Arrays and nested CIM objects go through dedicated helpers that take the settings,
            // unlike the enum assignments just above.
            jObject.AddCIMObjectArrayProperty(_json_property_breaks, _breaks, settings);
            jObject.AddValueProperty(_json_property_minimumBreak, _minimumBreak, 0d, settings);
            jObject.AddValueProperty(_json_property_showClassGaps, _showClassGaps, false, settings);
            jObject.AddValueProperty(_json_property_showInAscendingOrder, _showInAscendingOrder, true, settings);
            jObject.AddValueProperty(_json_property_useDefaultSymbol, _useDefaultSymbol, false, settings);
            // Written as its member name string, like the other two enums.
            jObject[_json_property_defaultSymbolPatch] = _defaultSymbolPatch.ToString();
            jObject.AddCIMObjectProperty(_json_property_defaultSymbol, _defaultSymbol, settings);
            // skip "defaultLabel" if its null
            jObject.AddValueProperty(_json_property_defaultLabel, _defaultLabel, true);
            // skip "defaultDescription" if its null
            jObject.AddValueProperty(_json_property_defaultDescription, _defaultDescription, true);
            // Nested CIM objects are passed with the settings so the helper can serialize them
            // under the same options.
            jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
            jObject.AddCIMObjectProperty(_json_property_defaultSymbolCustomPatch, _defaultSymbolCustomPatch, settings);
            // The true default here matches the initializer of _alwaysUpdateClassLabels.
            jObject.AddValueProperty(_json_property_alwaysUpdateClassLabels, _alwaysUpdateClassLabels, true, settings);
            jObject.AddCIMObjectProperty(_json_property_templateSymbol, _templateSymbol, settings);
            // Last JSON property; the true default matches the initializer of
            // _drawSizeMarkerSymbolsAboveAllLayers.
            jObject.AddValueProperty(_json_property_drawSizeMarkerSymbolsAboveAllLayers, _drawSizeMarkerSymbolsAboveAllLayers, true, settings);
        }
        /// <summary>
        /// Deserialize the object from JSON.
        /// </summary>
        /// <param name="jObject">The JSON object.</param>
        /// <param name="settings">The deserialization settings.</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            // Base members are read first. Each TrySet call passes its field by ref, so the helper
            // assigns the field directly, and no property setter or change notification is
            // involved.
            base.Deserialize(jObject, settings);
            // Enum members are read with TrySetEnumMember, which pairs with the member-name
            // strings that Serialize writes.
            jObject.TrySetEnumMember<ClassBreaksLegendVisualVariableOptions>(_json_property_classBreaksLegendVisualVariableOptions, ref _classBreaksLegendVisualVariableOptions);
            jObject.TrySetSimpleMember(_json_property_useClassBreaks, ref _useClassBreaks);
            jObject.TrySetEnumMember<ClassificationMethod>(_json_property_classificationMethod, ref _classificationMethod);
            // The breaks array is read with the settings, so nested class breaks are deserialized
            // under the same options.
            jObject.TrySetCIMObjectArrayMember<CIMClassBreak>(_json_property_breaks, ref _breaks, settings);
            jObject.TrySetSimpleMember(_json_property_minimumBreak, ref _minimumBreak);
            jObject.TrySetSimpleMember(_json_property_showClassGaps, ref _showClassGaps);
            jObject.TrySetSimpleMember(_json_property_showInAscendingOrder, ref _showInAscendingOrder);
            jObject.TrySetSimpleMember(_json_property_useDefaultSymbol, ref _useDefaultSymbol);
            jObject.TrySetEnumMember<PatchShape>(_json_property_defaultSymbolPatch, ref _defaultSymbolPatch);
            jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_defaultSymbol, ref _defaultSymbol, settings);
            // The label and description are read as plain members. Serialize, by contrast, writes
            // them with a separate null-skipping overload.
            jObject.TrySetSimpleMember(_json_property_defaultLabel, ref _defaultLabel);
            jObject.TrySetSimpleMember(_json_property_defaultDescription, ref _defaultDescription);
            jObject.TrySetCIMObjectMember<CIMNumberFormat>(_json_property_numberFormat, ref _numberFormat, settings);
            jObject.TrySetCIMObjectMember<CIMLegendPatch>(_json_property_defaultSymbolCustomPatch, ref _defaultSymbolCustomPatch, settings);
            jObject.TrySetSimpleMember(_json_property_alwaysUpdateClassLabels, ref _alwaysUpdateClassLabels);
            jObject.TrySetCIMObjectMember<CIMSymbolReference>(_json_property_templateSymbol, ref _templateSymbol, settings);
            // Last JSON member; reading follows the same property order as Serialize.
            jObject.TrySetSimpleMember(_json_property_drawSizeMarkerSymbolsAboveAllLayers, ref _drawSizeMarkerSymbolsAboveAllLayers);
        }
        /// <summary>
        /// Deserialize the CIMSizeClassBreaksVisualVariable object from JSON.
        /// </summary>
        /// <param name="json">The JSON.</param>
        /// <param name="settings">The deserialization settings.</param>
        /// <returns>The object.</returns>
        public static CIMSizeClassBreaksVisualVariable FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Builds a new instance from a JSON string through JsonUtils. A null settings argument
            // is passed on unchanged.
            return JsonUtils.FromJson<CIMSizeClassBreaksVisualVariable>(json, settings);
        }
        /// <summary>
        /// Serialize the CIMSizeClassBreaksVisualVariable object to JSON.
        /// </summary>
        /// <param name="settings">The serialization settings.</param>
        /// <returns>The JSON.</returns>
        public override String ToJson(JsonSerializationSettings settings = null)
        {
            // Overrides the base ToJson so the whole object, including base members, goes through
            // JsonUtils as this type.
            return JsonUtils.ToJson(this, settings);
        }
        /// <summary>
        /// Clone the CIMSizeClassBreaksVisualVariable object.
        /// </summary>
        /// <returns>The clone.</returns>
        public new CIMSizeClassBreaksVisualVariable Clone()
        {
            // Declared with new rather than override, so it returns this type only when called
            // through a variable of this type. Through a base-typed reference the base Clone runs
            // instead. The copy is made through ProJsonUtils.
            return ProJsonUtils.Clone<CIMSizeClassBreaksVisualVariable>(this);
        }
        #endregion
        #region Binary Deserialization and Serialization
        /// <summary>
        /// Reads no GUID, so the stream must already be past any class identifier that Serialize
        /// wrote when writeCLSID was true.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // The base state comes first, mirroring the base.Serialize call in the writer.
            base.Deserialize(reader);
            // Enums are stored as Int32. A C# cast from int to an enum does not check the value,
            // so an integer with no named member still loads.
            _classificationMethod = (ClassificationMethod)reader.ReadInt32();
            // From here on each read must match the writer's sequence exactly. Swapping any two
            // lines shifts every later field and misreads the stream.
            BinaryUtil.ReadCIMObjectArray(ref _breaks, reader);
            _minimumBreak = reader.ReadDouble();
            _showClassGaps = BinaryUtil.ReadVariantBool(reader);
            _showInAscendingOrder = BinaryUtil.ReadVariantBool(reader);
            _useDefaultSymbol = BinaryUtil.ReadVariantBool(reader);
            _defaultSymbolPatch = (PatchShape)reader.ReadInt32();
            // The as cast yields null when the object read is not a CIMSymbolReference, instead of
            // throwing.
            _defaultSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            // Strings use a character-count length prefix, and the writer must use the same
            // StringSizeType.
            _defaultLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _defaultDescription = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
            _defaultSymbolCustomPatch = BinaryUtil.ReadCIMObject(reader) as CIMLegendPatch;
            _alwaysUpdateClassLabels = BinaryUtil.ReadVariantBool(reader);
            // In the binary layout the legend options and UseClassBreaks come after
            // AlwaysUpdateClassLabels, although XML and JSON list them first. The writer uses the
            // same late position.
            _classBreaksLegendVisualVariableOptions = (ClassBreaksLegendVisualVariableOptions)reader.ReadInt32();
            _useClassBreaks = BinaryUtil.ReadVariantBool(reader);
            _templateSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
            _drawSizeMarkerSymbolsAboveAllLayers = BinaryUtil.ReadVariantBool(reader);
        }
        /// <summary>
        /// When writeCLSID is true the class GUID is written first. The base is then called with
        /// false, so only one identifier is written for the whole object.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
            {
                // Uses the CLSID declared below, which hides the base class's identifier, so the
                // stream names this type.
                BinaryUtil.WriteGuid(CLSID, writer);
            }
            // The base fields follow the GUID. Passing false keeps the base from writing its own
            // identifier.
            base.Serialize(writer, false);
            // Convert.ToInt32 stores the enum's numeric value, which the reader casts back.
            writer.Write(Convert.ToInt32(_classificationMethod));
            BinaryUtil.WriteCIMObjectArray(_breaks, writer);
            writer.Write(_minimumBreak);
            BinaryUtil.WriteVariantBool(_showClassGaps, writer);
            BinaryUtil.WriteVariantBool(_showInAscendingOrder, writer);
            BinaryUtil.WriteVariantBool(_useDefaultSymbol, writer);
            // Stored as Int32 at the same position where the reader casts to PatchShape.
            writer.Write(Convert.ToInt32(_defaultSymbolPatch));
            BinaryUtil.WriteCIMObject(_defaultSymbol, writer);
            // The label and description are written with the same character-count prefix that the
            // reader expects.
            BinaryUtil.WriteString(_defaultLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_defaultDescription, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_numberFormat, writer);
            BinaryUtil.WriteCIMObject(_defaultSymbolCustomPatch, writer);
            BinaryUtil.WriteVariantBool(_alwaysUpdateClassLabels, writer);
            // Written after AlwaysUpdateClassLabels, matching the reader's order rather than the
            // XML order.
            writer.Write(Convert.ToInt32(_classBreaksLegendVisualVariableOptions));
            BinaryUtil.WriteVariantBool(_useClassBreaks, writer);
            BinaryUtil.WriteCIMObject(_templateSymbol, writer);
            // Last field in the stream; the reader ends on the same flag.
            BinaryUtil.WriteVariantBool(_drawSizeMarkerSymbolsAboveAllLayers, writer);
        }
        /// <summary>
        /// Declared new static, so it hides the base CLSID. Serialize writes this value when
        /// writeCLSID is true.
        /// </summary>
        internal new static Guid CLSID { get; } = new Guid(2807840094u, 64014, 19191, 139, 242, 148, 70, 194, 69, 117, 26);
        #endregion
        #endregion

    }
}
