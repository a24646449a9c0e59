using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// The definition used for defining the multidimensional parameters of a given raster layer.
    /// </summary>
    /// <remarks>
    /// The following rules should be applied when creating a new CIMRasterMultidimensionalDisplayDefinition object: 
    /// <list type="number">
    /// <item>
    /// <description>When filtering a variable, or a set of variables, by <see cref="CIMRasterMultidimensionalDisplayDefinition.VariableName"/>, it is required to specify the <see cref="TimeExtent"/>,
    /// <see cref="CIMRangeDimensionValue"/> and range dimension/<see cref="CIMRange"/> filters, even if it's for the first time or last time, the entire range of the range dimension values, or
    /// the entire time range.</description>
    /// </item>
    /// <item>
    /// <description>If a variable is not specified in the CIMRasterMultidimensionalDisplayDefinition object, the first time extent and first range dimension value will be used as the
    /// filtering parameters to show that variable. However, for the purposes of getting better performance, it is recommended that <see cref="CIMRasterMultidimensionalDisplayDefinition.TimeValue"/>
    /// or <see cref="CIMRasterMultidimensionalDisplayDefinition.RangeDimensionValue"/> be empty when filtering a single variable, which, will force the raster layer to return data from the first time extent, first range
    /// dimension value. If no variable is specified (filtering all variables), then both the <see cref="CIMRasterMultidimensionalDisplayDefinition.TimeValue"/> and
    /// <see cref="CIMRasterMultidimensionalDisplayDefinition.RangeDimensionValue"/> have to be specified with the respective range filters.</description>
    /// </item>
    /// <item>
    /// <description>If a range filter, in either dimension, has overlapping begin and end values (even if it matches the first time or last time), or if the begin and end values are completely out
    /// of the range of the time or range dimension (ex: the raster layer has a dimension range that starts at 2006, but the filter is begin 1990 , end 1992), then no data will be returned.</description>
    /// </item>
    /// <item>
    /// <description>Only on non-orthogonal time dimensions, the time extent can have different begin and end dates - meaning that the period that is selected represents
    /// multiple frames in time. When this happens, data will be returned for the each frame within that range.</description>
    /// </item>
    /// </list>
    /// </remarks>
    [CIMTypeAttributeAttribute(XmlElement = "RasterMultidimensionalDisplayDefinition")]
    public class CIMRasterMultidimensionalDisplayDefinition : CIMObject
    {
        #region Member Variables

        /// <summary>
        /// XML element names double as the property names passed to RaisePropertyChanged, so
        /// renaming one changes both the persisted XML and the change notification name.
        /// </summary>
        private const string _xml_element_VariableName = "VariableName";
        private const string _xml_element_TimeValue = "TimeValue";
        private const string _xml_element_HasRangeDimension = "HasRangeDimension";
        private const string _xml_element_RangeDimensionName = "RangeDimensionName";
        private const string _xml_element_RangeDimensionValue = "RangeDimensionValue";

        private const string _xml_element_AdditionalDimensionValues = "AdditionalDimensionValues";

        /// <summary>
        /// JSON property names are the persisted keys; changing one stops existing JSON from
        /// loading that member, since Deserialize only sets members whose key is found.
        /// </summary>
        private const string _json_property_variableName = "variableName";
        private const string _json_property_timeValue = "timeValue";
        private const string _json_property_hasRangeDimension = "hasRangeDimension";
        private const string _json_property_rangeDimensionName = "rangeDimensionName";
        private const string _json_property_rangeDimensionValue = "rangeDimensionValue";
        private const string _json_property_additionalDimensionValues = "additionalDimensionValues";

        /// <summary>
        /// Written ahead of the binary payload when writeCLSID is true, so it has to stay fixed for
        /// binary data already saved with this type.
        /// </summary>
        internal static System.Guid CLSID { get; } =
            new System.Guid(0xb089d209, 0x7c33, 0x4f51, 0x9c, 0x57, 0x6b, 0x6f, 0x4d, 0x30, 0xb0, 0x09);

        /// <summary>
        /// All members start null or false, so a new definition has no filters set until they are
        /// assigned.
        /// </summary>
        private string _variableName = null;
        private TimeExtent _timeValue = null;
        private bool _hasRangeDimension = false;
        private string _rangeDimensionName = null;
        private CIMRange _rangeDimensionValue = null;

        /// <summary>
        /// Stays null until set or read; every serializer writes and reads it as an array of
        /// CIMRangeDimensionValue.
        /// </summary>
        private CIMRangeDimensionValue[] _additionalDimensionValues;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the variable to filter. If an empty value is given, the first variable from the variable metadata is used. Set to 'double quotes' to filter all of the variables.
        /// </summary>
        /// <remarks>
        /// When filtering a variable (or set of variables), it is required to specify the additional variable filters.
        /// </remarks>
        [CIMProperty(CustomMethod = CustomCIMPropertyFunction.RaisePropertyChanged)]
        public string VariableName
        {
            get
            {
                return _variableName;
            }

            set
            {
                // Each setter assigns the field first and then raises the change, so listeners
                // already see the new value.
                _variableName = value;
                RaisePropertyChanged(_xml_element_VariableName);
            }
        }

        /// <summary>
        /// Gets or sets the time extent filter. Specify a time instance to view a specific time instance for the given time dimensions. The default value is <c>Null</c>.
        /// </summary>
        /// <remarks>
        /// When filtering a variable (or set of variables), it is required to specify the additional variable filters, even if it is just for a first or last time.
        /// </remarks>
        [CIMProperty(CustomMethod = CustomCIMPropertyFunction.RaisePropertyChanged)]
        public TimeExtent TimeValue
        {
            get
            {
                return _timeValue;
            }

            set
            {
                _timeValue = value;
                RaisePropertyChanged(_xml_element_TimeValue);
            }
        }

        /// <summary>
        /// Gets or sets whether a range dimension filter is used.
        /// </summary>
        [CIMProperty(CustomMethod = CustomCIMPropertyFunction.RaisePropertyChanged, IgnoreForChangeTracking = true)]
        public bool HasRangeDimension
        {
            get
            {
                return _hasRangeDimension;
            }

            set
            {
                _hasRangeDimension = value;
                RaisePropertyChanged(_xml_element_HasRangeDimension);
            }
        }

        /// <summary>
        /// Gets or sets the range dimension. If an empty value is given, the first range dimension from the metadata (if available) is used. The default value is <c>Null</c>.
        /// </summary>
        /// <remarks>
        /// CIMRasterMultidimensionalDisplayDefinition.HasRangeDimension must to be set to true to filter by a specific range dimension.
        /// </remarks>
        [CIMProperty(CustomMethod = CustomCIMPropertyFunction.RaisePropertyChanged)]
        public string RangeDimensionName
        {
            get
            {
                return _rangeDimensionName;
            }

            set
            {
                _rangeDimensionName = value;
                RaisePropertyChanged(_xml_element_RangeDimensionName);
            }
        }

        /// <summary>
        /// Gets or sets the range dimension filter. If an empty value is given, the first range from the metadata (if available) is used. The default value is <c>Null</c>.
        /// </summary>
        /// <remarks>
        /// When filtering a variable (or set of variables), it is required to specify the additional variable filters, even if it is just for the first or last range dimension.
        /// Begin and End ranges cannot be overlapping in the filter, even if it matches the first or last range value in the metadata.
        /// CIMRasterMultidimensionalDisplayDefinition.HasRangeDimension needs to be set to true to filter by a specific range dimension. 
        /// </remarks>
        [CIMProperty(CustomMethod = CustomCIMPropertyFunction.RaisePropertyChanged)]
        public CIMRange RangeDimensionValue
        {
            get
            {
                return _rangeDimensionValue;
            }

            set
            {
                _rangeDimensionValue = value;
                RaisePropertyChanged(_xml_element_RangeDimensionValue);
            }
        }

        /// <summary>
        /// Gets or sets the additional dimension value filters. 
        /// </summary>
        [CIMProperty(CustomMethod = CustomCIMPropertyFunction.RaisePropertyChanged)]
        public CIMRangeDimensionValue[] AdditionalDimensionValues
        {
            get
            {
                return _additionalDimensionValues;
            }

            set
            {
                _additionalDimensionValues = value;
                RaisePropertyChanged(_xml_element_AdditionalDimensionValues);
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Reads a child xml element and converts that xml element into the appropriate property value.
        /// </summary>
        /// <param name="reader"> XmlReader object</param>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at each element; only names it does not claim
            // are matched here.
            if (base.ReadXmlElement(reader))
                return true;

            // Element names are compared exactly, so case or spelling differences leave the
            // element to the false return.
            if (reader.Name == _xml_element_VariableName)
            {
                _variableName = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_TimeValue)
            {
                _timeValue = reader.ReadExternalElement<TimeExtent>();
                return true;
            }

            if (reader.Name == _xml_element_HasRangeDimension)
            {
                _hasRangeDimension = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_RangeDimensionName)
            {
                _rangeDimensionName = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_RangeDimensionValue)
            {
                _rangeDimensionValue = reader.ReadCIMElement<CIMRange>();
                return true;
            }

            if (reader.Name == _xml_element_AdditionalDimensionValues)
            {
                _additionalDimensionValues = reader.ReadCIMArrayElement<CIMRangeDimensionValue>();
                return true;
            }

            // Returning false marks the element as not handled by this type or its base.
            return false;
        }

        /// <summary>
        /// Writes child xml child elements within the top level xml element.
        /// </summary>
        /// <param name="writer">XmlWriter object</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            // Base elements are written before this type's elements, matching the order in which
            // ReadXmlElement consults the base first.
            base.WriteXmlElements(writer);

            // Elements are written in a fixed order, but the reader matches by name, so XML order
            // does not matter when loading.
            writer.WriteElement(_xml_element_VariableName, _variableName);
            writer.WriteElement(_xml_element_TimeValue, _timeValue);
            writer.WriteElement(_xml_element_HasRangeDimension, _hasRangeDimension);
            writer.WriteElement(_xml_element_RangeDimensionName, _rangeDimensionName);
            writer.WriteElement(_xml_element_RangeDimensionValue, _rangeDimensionValue);
            writer.WriteArrayElement(_xml_element_AdditionalDimensionValues, _additionalDimensionValues);
        }

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The last argument differs between the string values and the bool, so string members
            // and the flag are handled differently when written.
            jObject.AddValueProperty(_json_property_variableName, _variableName, true);
            jObject.AddCIMObjectProperty(_json_property_timeValue, _timeValue, settings);
            jObject.AddValueProperty(_json_property_hasRangeDimension, _hasRangeDimension, false, settings);
            jObject.AddValueProperty(_json_property_rangeDimensionName, _rangeDimensionName, true);
            jObject.AddCIMObjectProperty(_json_property_rangeDimensionValue, _rangeDimensionValue, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_additionalDimensionValues, _additionalDimensionValues, settings);
        }

        /// <summary>
        /// Members are set only when their key is present; absent keys keep whatever value the
        /// field already has, here the defaults from construction.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_variableName, ref _variableName);
            jObject.TrySetCIMObjectMember(_json_property_timeValue, ref _timeValue, settings);
            jObject.TrySetSimpleMember(_json_property_hasRangeDimension, ref _hasRangeDimension);
            jObject.TrySetSimpleMember(_json_property_rangeDimensionName, ref _rangeDimensionName);
            jObject.TrySetCIMObjectMember(_json_property_rangeDimensionValue, ref _rangeDimensionValue, settings);
            jObject.TrySetCIMObjectArrayMember(_json_property_additionalDimensionValues, ref _additionalDimensionValues, settings);
        }

        public static CIMRasterMultidimensionalDisplayDefinition FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMRasterMultidimensionalDisplayDefinition>(settings);
        }

        public override String ToJson(JsonSerializationSettings settings = null)
        {
            return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
        }

        public CIMRasterMultidimensionalDisplayDefinition Clone()
        {
            return this.Clone<CIMRasterMultidimensionalDisplayDefinition>();
        }

        /// <summary>
        /// Binary reading is strictly positional: the field order here must match Serialize
        /// exactly, or every later value is misread.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            _variableName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            // A stored object that is not a TimeExtent comes back as null through the as cast
            // instead of throwing.
            _timeValue = reader.ReadCIMObject() as TimeExtent;
            _hasRangeDimension = reader.ReadVariantBool();
            _rangeDimensionName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _rangeDimensionValue = reader.ReadCIMObject() as CIMRange;
            BinaryUtil.ReadCIMObjectArray(ref _additionalDimensionValues, reader);
        }

        /// <summary>
        /// The CLSID is written only when asked; the base call always passes false so the
        /// identifier appears once, before all base and derived fields.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
            {
                BinaryUtil.WriteGuid(CLSID, writer);
            }

            // Base fields come first in the stream, which Deserialize mirrors by calling the base
            // before reading this type's fields.
            base.Serialize(writer, writeCLSID: false);

            // Order is name, time, flag, range dimension name, range, additional values;
            // Deserialize reads in the same order and any change breaks saved binary data.
            BinaryUtil.WriteString(_variableName, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_timeValue, writer);
            BinaryUtil.WriteVariantBool(_hasRangeDimension, writer);
            BinaryUtil.WriteString(_rangeDimensionName, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteCIMObject(_rangeDimensionValue, writer);
            BinaryUtil.WriteCIMObjectArray(_additionalDimensionValues, writer);
        }
        #endregion      
    }
}
