using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Chart variable connected to a dimension at specific values.
    /// </summary>
    [AllowJSSerialization, DynamicJsonConverter(IsAbstract = false)]
    public class CIMChartDimensionalProfileVariable : CIMObject
    {
        #region private constants
    
        /// <summary>
        /// The XML element names double as the property names passed to RaisePropertyChanged, so
        /// renaming one changes both the XML tag and the change notification.
        /// </summary>
        private const string _xml_element_Name = "Name";
        private const string _xml_element_Symbol = "Symbol";
        private const string _xml_element_Label = "Label";
        private const string _xml_element_Dimension = "Dimension";
        private const string _xml_element_DimensionValues = "DimensionValues";
        private const string _xml_element_DimensionValuesSymbols = "DimensionValuesSymbols";
        private const string _xml_element_DimensionValuesLabels = "DimensionValuesLabels";

        /// <summary>
        /// The non-nullable note matches the true flag passed to AddValueProperty for these members
        /// in Serialize.
        /// </summary>
        private const string _json_property_name = "name"; // non-nullable
        private const string _json_property_symbol = "symbol"; // non-nullable
        private const string _json_property_label = "label"; // non-nullable
        private const string _json_property_dimension = "dimension"; // non-nullable
        private const string _json_property_dimensionValues = "dimensionValues";
        private const string _json_property_dimensionValuesSymbols = "dimensionValuesSymbols";
        private const string _json_property_dimensionValuesLabels = "dimensionValuesLabels";

        #endregion

        #region private members

        private string _name;
        private CIMSymbolReference _symbol;
        private string _label;
        private string _dimension;
        /// <summary>
        /// DimensionValues, DimensionValuesSymbols and DimensionValuesLabels are described as
        /// parallel, one symbol and label per value, but nothing here checks that their lengths
        /// agree.
        /// </summary>
        private double[] _dimensionValues;
        private CIMSymbolReference[] _dimensionValuesSymbols;
        private string[] _dimensionValuesLabels;

        #endregion

        #region public properties

        /// <summary>
        /// Name of the variable.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged(_xml_element_Name);
            }
        }

        /// <summary>
        /// Symbol to use for the variable.
        /// </summary>
        public CIMSymbolReference Symbol
        {
            get
            {
                return _symbol;
            }
            set
            {
                _symbol = value;
                RaisePropertyChanged(_xml_element_Symbol);
            }
        }

        /// <summary>
        /// Label for the variable.
        /// </summary>
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
                RaisePropertyChanged(_xml_element_Label);
            }
        }

        /// <summary>
        /// Dimension of the data profile to extract data from.
        /// </summary>
        public string Dimension
        {
            get
            {
                return _dimension;
            }
            set
            {
                _dimension = value;
                RaisePropertyChanged(_xml_element_Dimension);
            }
        }

        /// <summary>
        /// Values of the dimension to delineate profile. The rest of the values of the dimension will be ignored.
        /// </summary>
        public double[] DimensionValues
        {
            get
            {
                return _dimensionValues;
            }
            set
            {
                _dimensionValues = value;
                RaisePropertyChanged(_xml_element_DimensionValues);
            }
        }

        /// <summary>
        /// Symbols to use for each of the dimension values in DimensionValues
        /// </summary>
        public CIMSymbolReference[] DimensionValuesSymbols
        {
            get
            {
                return _dimensionValuesSymbols;
            }
            set
            {
                _dimensionValuesSymbols = value;
                RaisePropertyChanged(_xml_element_DimensionValuesSymbols);
            }
        }

        /// <summary>
        /// Labels to use for each of the dimension values in DimensionValues
        /// </summary>
        public string[] DimensionValuesLabels
        {
            get
            {
                return _dimensionValuesLabels;
            }
            set
            {
                _dimensionValuesLabels = value;
                RaisePropertyChanged(_xml_element_DimensionValuesLabels);
            }
        }

        #endregion

        #region Xml Serialization

        /// <summary>Reads properties from a XML reader</summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
          // Base elements are tried first; a false return tells the caller the element belongs to
          // neither this class nor its base.
          if (base.ReadXmlElement(reader))
            return true;

          if (reader.Name == _xml_element_Name)
        {
        _name = reader.ReadBasicElement<string>();
        return true;
        } 
        if (reader.Name == _xml_element_Symbol)
        {
        _symbol = reader.ReadCIMElement<CIMSymbolReference>();
        return true;
        } 
        if (reader.Name == _xml_element_Label)
        {
        _label = reader.ReadBasicElement<string>();
        return true;
        } 
        if (reader.Name == _xml_element_Dimension)
        {
        _dimension = reader.ReadBasicElement<string>();
        return true;
        } 
        if (reader.Name == _xml_element_DimensionValues)
        {
        // Numeric and string arrays use the simple array reader, while the symbol array needs the
        // CIM object reader because each entry is a full object.
        _dimensionValues = reader.ReadCIMSimpleArrayElement<double>();
        return true;
        } 
        if (reader.Name == _xml_element_DimensionValuesSymbols)
        {
        _dimensionValuesSymbols = reader.ReadCIMArrayElement<CIMSymbolReference>();
        return true;
        } 
        if (reader.Name == _xml_element_DimensionValuesLabels)
        {
        _dimensionValuesLabels = reader.ReadCIMSimpleArrayElement<string>();
        return true;
        } 
          return false;
        }

        /// <summary>Writes properties to a XML Writer</summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
          base.WriteXmlElements(writer);
          // The false argument is passed the same way for every element, nullable or not.
          writer.WriteElement(_xml_element_Name, _name, false);
        writer.WriteElement(_xml_element_Symbol, _symbol, false);
        writer.WriteElement(_xml_element_Label, _label, false);
        writer.WriteElement(_xml_element_Dimension, _dimension, false);
        writer.WriteArrayElement(_xml_element_DimensionValues, _dimensionValues, false);
        writer.WriteArrayElement(_xml_element_DimensionValuesSymbols, _dimensionValuesSymbols, false);
        writer.WriteArrayElement(_xml_element_DimensionValuesLabels, _dimensionValuesLabels, false);
        }
        #endregion

        #region Json Serialization
    
        /// <summary>Serializes properties to a JSON Object based on the JSON Serialization settings provided</summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            // The base properties are written first, then this class's properties under their
            // camel-case JSON names.
            base.Serialize(jObject, settings);
            jObject.AddValueProperty(_json_property_name, _name, true);
            jObject.AddCIMObjectProperty(_json_property_symbol, _symbol, settings);
            jObject.AddValueProperty(_json_property_label, _label, true);
            jObject.AddValueProperty(_json_property_dimension, _dimension, true);
            jObject.AddSimpleArrayProperty(_json_property_dimensionValues, _dimensionValues);
            jObject.AddCIMObjectArrayProperty(_json_property_dimensionValuesSymbols, _dimensionValuesSymbols, settings);
            jObject.AddSimpleArrayProperty(_json_property_dimensionValuesLabels, _dimensionValuesLabels);
        }

        /// <summary>Deserializes properties from a JSON Object based on the JSON Serialization settings provided</summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            // TrySet helpers assign only when the property is present, so a member missing from
            // the JSON keeps its current value rather than becoming null.
            base.Deserialize(jObject, settings);
            jObject.TrySetSimpleMember(_json_property_name, ref _name);
            jObject.TrySetCIMObjectMember(_json_property_symbol, ref _symbol, settings);
            jObject.TrySetSimpleMember(_json_property_label, ref _label);
            jObject.TrySetSimpleMember(_json_property_dimension, ref _dimension);
            jObject.TrySetSimpleArrayMember(_json_property_dimensionValues, ref _dimensionValues);
            jObject.TrySetCIMObjectArrayMember(_json_property_dimensionValuesSymbols, ref _dimensionValuesSymbols, settings);
            jObject.TrySetSimpleArrayMember(_json_property_dimensionValuesLabels, ref _dimensionValuesLabels);
        }

        /// <summary>
        /// Deserializes a <see cref="CIMChartDimensionalProfileVariable"/> object from its <see cref="string"/> representation.
        /// </summary>
        /// <param name="json">JSON representation of a <see cref="CIMChartDimensionalProfileVariable"/></param>
        /// <param name="settings">Specifies the Deserialization settings - keep null to use defaults</param> 
        /// <returns>The <see cref="CIMChartDimensionalProfileVariable"/> object that is created from the string</returns>
        /// <seealso cref="CIMChartDimensionalProfileVariable.ToJson"/>
        /// <since>ArcGIS Pro 3.4</since>
        public static CIMChartDimensionalProfileVariable FromJson([NotNull] string json, JsonDeserializationSettings settings = null)
        {
            // With settings left null the defaults are used.
            return json.FromJson<CIMChartDimensionalProfileVariable>(settings);
        }

        /// <summary>
        /// Converts the <see cref="CIMChartDimensionalProfileVariable"/> to its JSON representation.
        /// </summary>
        /// <param name="settings">Specifies the serialization settings - keep null to use defaults</param> 
        /// <returns>JSON representation of an <see cref="CIMChartDimensionalProfileVariable"/></returns>
        /// <seealso cref="CIMChartDimensionalProfileVariable.FromJson(string, JsonDeserializationSettings)"/>
        /// <since>ArcGIS Pro 3.4</since>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        #endregion

        /// <summary>
        /// Make a deep copy of this Object. Object are not copied, but IDs are.
        /// </summary>
        /// <returns>Cloned Object</returns>
        public CIMChartDimensionalProfileVariable Clone()
        {
            // Cloning goes through the JSON round trip, so any field not handled in Serialize and
            // Deserialize would be lost in the copy.
            return ProJsonUtils.Clone(this);
        }
        #region Binary Deserialization

        /// <summary>
        /// Reads fields in the same order Serialize writes them; adding, removing or reordering a
        /// field on one side only shifts every later read.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Strings use the character-count size form, and the writer uses the same form; mixing
            // the two forms would misread the length prefix.
            _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        // A stored object of another type comes back as null here rather than throwing, because of
        // the as cast.
        _symbol = reader.ReadCIMObject() as CIMSymbolReference;
        _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        _dimension = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        _dimensionValues = reader.ReadDoubleArray();
        // Unlike the neighbouring array reads, the symbol array is filled through a ref parameter,
        // so the field is assigned inside the helper.
        BinaryUtil.ReadCIMObjectArray(ref _dimensionValuesSymbols, reader);
        _dimensionValuesLabels = reader.ReadStringArray();
        }

        #endregion

        #region Binary Serialization

        /// <summary>
        /// Identifies this type in the binary stream; changing it makes previously written data
        /// unreadable as this class.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid(2719439125u, 6773, 16708, 191, 189, 96, 184, 106, 190, 205, 81);

        /// <summary>
        /// The field order here must match the binary Deserialize exactly, because the stream
        /// carries no field names or lengths that would let a reader skip or reorder values.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
          // The class id is written only for the outermost call; base.Serialize gets false so the
          // base part adds no second id ahead of these fields.
          if (writeCLSID)
            BinaryUtil.WriteGuid(CLSID, writer);
          base.Serialize(writer, false);
          BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.WriteCIMObject(_symbol, writer);
        BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.WriteString(_dimension, writer, BinaryUtil.StringSizeType.CharacterCount);
        BinaryUtil.WriteSimpleArray(_dimensionValues, writer);
        BinaryUtil.WriteCIMObjectArray(_dimensionValuesSymbols, writer);
        BinaryUtil.WriteSimpleArray(_dimensionValuesLabels, writer);
        }

        #endregion
    }
}
