/*
 * Holds the settings of a voxel renderer that stretches a color ramp over a value range, with an
 * optional data filter, transparency stops, legend labels and heading, an interpolation mode and a
 * number format. Each setting is a private field behind a property whose setter raises a change
 * notification keyed by the field's XML element name. The same fields pass through three formats:
 * XML by element name, JSON by property name, and a binary stream led by a class GUID. In every
 * format the base class's data is handled first and this class's fields follow in one fixed order.
 * The binary reader has no names to go by, so it depends on that order matching the writer
 * exactly.
 */
using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Voxel renderer that stretches a color ramp over a single field value.
    /// </summary>
    public class CIMVoxelStretchRenderer : CIMVoxelRenderer
    {
        #region CIM Properties

        /// <summary>
        /// Each XML element constant also serves as the key passed to RaisePropertyChanged.
        /// Renaming a constant therefore changes both the serialized element name and the
        /// property-change notification name.
        /// </summary>
        private const string _xml_element_ColorRamp = "ColorRamp";
        private CIMColorRamp _colorRamp;

        private const string _xml_element_MinLabel = "MinLabel";
        private string _minLabel;

        private const string _xml_element_MaxLabel = "MaxLabel";
        private string _maxLabel;

        private const string _xml_element_IsDataFilterEnabled = "IsDataFilterEnabled";
        /// <summary>
        /// The initial false and 0 values of the flags and range fields equal the defaultValue
        /// arguments that Serialize passes for the same JSON properties.
        /// </summary>
        private bool _isDataFilterEnabled = false;

        private const string _xml_element_DataFilterMin = "DataFilterMin";
        private double _dataFilterMin = 0;

        private const string _xml_element_DataFilterMax = "DataFilterMax";
        private double _dataFilterMax = 0;

        private const string _xml_element_ColorRangeMin = "ColorRangeMin";
        private double _colorRangeMin = 0;

        private const string _xml_element_ColorRangeMax = "ColorRangeMax";
        private double _colorRangeMax = 0;

        private const string _xml_element_UseTransparencyStops = "UseTransparencyStops";
        private bool _useTransparencyStops = false;

        private const string _xml_element_TransparencyStopPositions = "TransparencyStopPositions";
        /// <summary>
        /// Positions and values are kept as two separate arrays. Nothing in this class checks that
        /// their lengths agree or that either one is non-null.
        /// </summary>
        private double[] _transparencyStopPositions;

        private const string _xml_element_TransparencyStopValues = "TransparencyStopValues";
        private double[] _transparencyStopValues;

        private const string _xml_element_Heading = "Heading";
        private string _heading;

        private const string _xml_element_Interpolation = "Interpolation";
        /// <summary>
        /// Until it is assigned or read, this field holds the enum's zero value.
        /// </summary>
        private VoxelInterpolationMode _interpolation;

        private const string _xml_element_ShowFullDataRange = "ShowFullDataRange";
        private bool _showFullDataRange = false;

        private const string _xml_element_NumberFormat = "NumberFormat";
        /// <summary>
        /// Like the color ramp, this nested CIM object stays null until it is set or deserialized.
        /// </summary>
        private CIMNumberFormat _numberFormat;

        #region Public Properties

        /// <summary>
        /// Color ramp used to render the data.
        /// </summary>
        public CIMColorRamp ColorRamp
        {
            get { return _colorRamp; }
            // Assigning null is accepted. The notification fires on every set, even when the new
            // value equals the old one.
            set { _colorRamp = value; RaisePropertyChanged(_xml_element_ColorRamp); }
        }

        /// <summary>
        /// Custom label for the lowest legend value.
        /// </summary>
        public string MinLabel
        {
            get { return _minLabel; }
            set { _minLabel = value; RaisePropertyChanged(_xml_element_MinLabel); }
        }

        /// <summary>
        /// Custom label for the highest legend value.
        /// </summary>
        public string MaxLabel
        {
            get { return _maxLabel; }
            set { _maxLabel = value; RaisePropertyChanged(_xml_element_MaxLabel); }
        }

        /// <summary>
        /// Indicates whether data filtering should be applied using the values of <see cref="DataFilterMin"/> and <see cref="DataFilterMax"/> properties.
        /// </summary>
        public bool IsDataFilterEnabled
        {
            get { return _isDataFilterEnabled; }
            set { _isDataFilterEnabled = value; RaisePropertyChanged(_xml_element_IsDataFilterEnabled); }
        }

        /// <summary>
        /// Data filtering - minimum value.
        /// </summary>
        public double DataFilterMin
        {
            get { return _dataFilterMin; }
            set { _dataFilterMin = value; RaisePropertyChanged(_xml_element_DataFilterMin); }
        }

        /// <summary>
        /// Data filtering - maximum value.
        /// </summary>
        public double DataFilterMax
        {
            get { return _dataFilterMax; }
            set { _dataFilterMax = value; RaisePropertyChanged(_xml_element_DataFilterMax); }
        }

        /// <summary>
        /// Range for color ramp: minimum range value.
        /// </summary>
        public double ColorRangeMin
        {
            get { return _colorRangeMin; }
            set { _colorRangeMin = value; RaisePropertyChanged(_xml_element_ColorRangeMin); }
        }

        /// <summary>
        /// Range for color ramp: maximum range value.
        /// </summary>
        public double ColorRangeMax
        {
            get { return _colorRangeMax; }
            set { _colorRangeMax = value; RaisePropertyChanged(_xml_element_ColorRangeMax); }
        }

        /// <summary>
        /// Indicates whether transparency stops should be used.
        /// </summary>
        public bool UseTransparencyStops
        {
            get { return _useTransparencyStops; }
            set { _useTransparencyStops = value; RaisePropertyChanged(_xml_element_UseTransparencyStops); }
        }

        /// <summary>
        /// Positions of the transparency stops.
        /// </summary>
        public double[] TransparencyStopPositions
        {
            // The getter hands back the stored array itself. Editing its elements changes the
            // renderer without raising a property-change notification.
            get { return _transparencyStopPositions; }
            set { _transparencyStopPositions = value; RaisePropertyChanged(_xml_element_TransparencyStopPositions); }
        }

        /// <summary>
        /// Values at the transparency stop positions.
        /// </summary>
        public double[] TransparencyStopValues
        {
            get { return _transparencyStopValues; }
            // Setting this array raises its own notification, independent of
            // TransparencyStopPositions. A caller that replaces both arrays gets two
            // notifications.
            set { _transparencyStopValues = value; RaisePropertyChanged(_xml_element_TransparencyStopValues); }
        }

        /// <summary>
        /// Label used as legend section heading.
        /// </summary>
        public string Heading
        {
            get { return _heading; }
            set { _heading = value; RaisePropertyChanged(_xml_element_Heading); }
        }

        /// <summary>
        /// Interpolation mode of voxel field.
        /// </summary>
        public VoxelInterpolationMode Interpolation
        {
            get { return _interpolation; }
            // Any value of the enum type can be stored here, including one that is not a defined
            // member.
            set { _interpolation = value; RaisePropertyChanged(_xml_element_Interpolation); }
        }

        /// <summary>
        /// Indicates whether data outside the specified range should be indicated in the legend.
        /// </summary>
        public bool ShowFullDataRange
        {
            get { return _showFullDataRange; }
            set { _showFullDataRange = value; RaisePropertyChanged(_xml_element_ShowFullDataRange); }
        }

        /// <summary>
        /// Number formatting information.
        /// </summary>
        public CIMNumberFormat NumberFormat
        {
            get { return _numberFormat; }
            set { _numberFormat = value; RaisePropertyChanged(_xml_element_NumberFormat); }
        }

        #endregion

        #endregion

        #region XML Serialization

        #region Xml Constant Strings

        private const string _json_property_colorRamp = "colorRamp";
        private const string _json_property_minLabel = "minLabel";
        private const string _json_property_maxLabel = "maxLabel";
        private const string _json_property_isDataFilterEnabled = "isDataFilterEnabled";
        private const string _json_property_dataFilterMin = "dataFilterMin";
        private const string _json_property_dataFilterMax = "dataFilterMax";
        private const string _json_property_colorRangeMin = "colorRangeMin";
        private const string _json_property_colorRangeMax = "colorRangeMax";
        private const string _json_property_useTransparencyStops = "useTransparencyStops";
        private const string _json_property_transparencyStopPositions = "transparencyStopPositions";
        private const string _json_property_transparencyStopValues = "transparencyStopValues";
        private const string _json_property_heading = "heading";
        private const string _json_property_interpolation = "interpolation";
        private const string _json_property_showFullDataRange = "showFullDataRange";
        private const string _json_property_numberFormat = "numberFormat";
        #endregion

        #region Xml Read

        /// <summary>
        /// Read a XmlElement. Return true if the applicable properties were read, false otherwise
        /// </summary>
        /// <param name="reader">The XmlReader</param>
        /// <returns>return <see langword="true"/> if the applicable properties were read, <see langword="false"/> otherwise</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class gets the first chance at every element. If it consumes the element,
            // this method stops, so base-class names take precedence over the names below.
            if (base.ReadXmlElement(reader))
                return true;

            // Each matching branch reads the element's content into the field and returns true.
            // Fields are assigned directly rather than through the properties, so reading raises
            // no property-change notifications.
            if (reader.Name == _xml_element_ColorRamp)
            {
                // Nested CIM objects are read with ReadCIMElement, while strings, bools, doubles
                // and the enum use ReadBasicElement.
                _colorRamp = reader.ReadCIMElement<CIMColorRamp>();
                return true;
            }

            if (reader.Name == _xml_element_MinLabel)
            {
                _minLabel = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_MaxLabel)
            {
                _maxLabel = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_IsDataFilterEnabled)
            {
                _isDataFilterEnabled = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_DataFilterMin)
            {
                _dataFilterMin = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_DataFilterMax)
            {
                _dataFilterMax = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_ColorRangeMin)
            {
                _colorRangeMin = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_ColorRangeMax)
            {
                _colorRangeMax = reader.ReadBasicElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_UseTransparencyStops)
            {
                _useTransparencyStops = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_TransparencyStopPositions)
            {
                // The double arrays have their own reader, ReadCIMSimpleArrayElement, because they
                // are neither scalars nor CIM objects.
                _transparencyStopPositions = reader.ReadCIMSimpleArrayElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_TransparencyStopValues)
            {
                _transparencyStopValues = reader.ReadCIMSimpleArrayElement<double>();
                return true;
            }

            if (reader.Name == _xml_element_Heading)
            {
                _heading = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_Interpolation)
            {
                // The interpolation enum goes through the same generic basic-element reader as the
                // scalars, with the enum as the type argument.
                _interpolation = reader.ReadBasicElement<VoxelInterpolationMode>();
                return true;
            }

            if (reader.Name == _xml_element_ShowFullDataRange)
            {
                _showFullDataRange = reader.ReadBasicElement<bool>();
                return true;
            }

            if (reader.Name == _xml_element_NumberFormat)
            {
                _numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
                return true;
            }


            // Returning false tells the caller that neither this class nor its base recognised the
            // element, leaving the caller to decide how to treat it.
            return false;
        }
        #endregion

        #region Xml Write
        /// <summary>
        /// Writes the base class's elements first, then one element per field in declaration order.
        /// Because the reader matches by name, this order matters only to consumers that expect a
        /// fixed element sequence.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_ColorRamp, _colorRamp);
            writer.WriteElement(_xml_element_MinLabel, _minLabel);
            writer.WriteElement(_xml_element_MaxLabel, _maxLabel);
            writer.WriteElement(_xml_element_IsDataFilterEnabled, _isDataFilterEnabled);
            writer.WriteElement(_xml_element_DataFilterMin, _dataFilterMin);
            writer.WriteElement(_xml_element_DataFilterMax, _dataFilterMax);
            writer.WriteElement(_xml_element_ColorRangeMin, _colorRangeMin);
            writer.WriteElement(_xml_element_ColorRangeMax, _colorRangeMax);
            writer.WriteElement(_xml_element_UseTransparencyStops, _useTransparencyStops);
            // Arrays go through WriteArrayElement, the counterpart of ReadCIMSimpleArrayElement on
            // the read side.
            writer.WriteArrayElement(_xml_element_TransparencyStopPositions, _transparencyStopPositions);
            writer.WriteArrayElement(_xml_element_TransparencyStopValues, _transparencyStopValues);
            writer.WriteElement(_xml_element_Heading, _heading);
            writer.WriteElement(_xml_element_Interpolation, _interpolation);
            writer.WriteElement(_xml_element_ShowFullDataRange, _showFullDataRange);
            writer.WriteElement(_xml_element_NumberFormat, _numberFormat);
        }
        #endregion
        #endregion


        #region JSON Serialization

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            // Base properties are added to the same JObject before this class's own properties.
            base.Serialize(jObject, settings);

            // The color ramp and number format are nested CIM objects, so they are written with
            // AddCIMObjectProperty and receive the serialization settings.
            jObject.AddCIMObjectProperty(_json_property_colorRamp, _colorRamp, settings);

            jObject.AddValueProperty(_json_property_minLabel, _minLabel, true);
            jObject.AddValueProperty(_json_property_maxLabel, _maxLabel, true);
            // Bools and doubles pass a defaultValue and the settings, and these defaults equal the
            // fields' initial values. The string properties above and below pass true instead.
            jObject.AddValueProperty(_json_property_isDataFilterEnabled, _isDataFilterEnabled, defaultValue: false, settings);
            jObject.AddValueProperty(_json_property_dataFilterMin, _dataFilterMin, defaultValue: 0, settings);
            jObject.AddValueProperty(_json_property_dataFilterMax, _dataFilterMax, defaultValue: 0, settings);
            jObject.AddValueProperty(_json_property_colorRangeMin, _colorRangeMin, defaultValue: 0, settings);
            jObject.AddValueProperty(_json_property_colorRangeMax, _colorRangeMax, defaultValue: 0, settings);
            jObject.AddValueProperty(_json_property_useTransparencyStops, _useTransparencyStops, defaultValue: false, settings);
            // The two transparency arrays are written with AddSimpleArrayProperty, which takes
            // neither a default nor the settings.
            jObject.AddSimpleArrayProperty(_json_property_transparencyStopPositions, _transparencyStopPositions);
            jObject.AddSimpleArrayProperty(_json_property_transparencyStopValues, _transparencyStopValues);

            jObject.AddValueProperty(_json_property_heading, _heading, true);
            // Interpolation is assigned straight into the JObject as the enum's name string,
            // without a helper, so it is written on every call. Deserialize reads it back by name
            // with TrySetEnumMember.
            jObject[_json_property_interpolation] = _interpolation.ToString();
            jObject.AddValueProperty(_json_property_showFullDataRange, _showFullDataRange, defaultValue: false, settings);
            jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            // The base class is deserialized first, mirroring the order used in Serialize.
            base.Deserialize(jObject, settings);

            // Each TrySet helper takes the field by ref and writes into it directly. This bypasses
            // the property setters, so no property-change notifications are raised while reading
            // JSON.
            jObject.TrySetCIMObjectMember(_json_property_colorRamp, ref _colorRamp, settings);

            jObject.TrySetSimpleMember(_json_property_minLabel, ref _minLabel);
            jObject.TrySetSimpleMember(_json_property_maxLabel, ref _maxLabel);
            jObject.TrySetSimpleMember(_json_property_isDataFilterEnabled, ref _isDataFilterEnabled);
            jObject.TrySetSimpleMember(_json_property_dataFilterMin, ref _dataFilterMin);
            jObject.TrySetSimpleMember(_json_property_dataFilterMax, ref _dataFilterMax);
            jObject.TrySetSimpleMember(_json_property_colorRangeMin, ref _colorRangeMin);
            jObject.TrySetSimpleMember(_json_property_colorRangeMax, ref _colorRangeMax);
            jObject.TrySetSimpleMember(_json_property_useTransparencyStops, ref _useTransparencyStops);
            jObject.TrySetSimpleArrayMember(_json_property_transparencyStopPositions, ref _transparencyStopPositions);
            jObject.TrySetSimpleArrayMember(_json_property_transparencyStopValues, ref _transparencyStopValues);

            jObject.TrySetSimpleMember(_json_property_heading, ref _heading);
            // The enum is parsed from the property's string value, matching the ToString form
            // written by Serialize.
            jObject.TrySetEnumMember<VoxelInterpolationMode>(_json_property_interpolation, ref _interpolation);
            jObject.TrySetSimpleMember(_json_property_showFullDataRange, ref _showFullDataRange);
            jObject.TrySetCIMObjectMember(_json_property_numberFormat, ref _numberFormat, settings);
        }

        public static CIMVoxelStretchRenderer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // A static entry point that builds a renderer from a JSON string through JsonUtils,
            // with optional deserialization settings.
            return JsonUtils.FromJson<CIMVoxelStretchRenderer>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            // Delegates to JsonUtils with this instance and the optional settings.
            return JsonUtils.ToJson(this, settings);
        }
        #endregion

        public CIMVoxelStretchRenderer Clone()
        {
            // Returns a new CIMVoxelStretchRenderer produced by ProJsonUtils.Clone from this
            // instance.
            return ProJsonUtils.Clone(this);
        }

        #region Binary Serialization

        // CIM ClassID in binary serialized format
        internal static Guid CLSID { get; } = new Guid(0xD5E346E3, 0x5932, 0x4506, 0xBA, 0xEA, 0xB9, 0xF9, 0x45, 0x7F, 0x32, 0x5A);


        #region Binary Serialization: Read

        /// <summary>
        /// The binary form carries no field names or tags. Every read must match
        /// Serialize(BinaryWriter) in position and type, so adding a field means inserting the
        /// matching read and write at the same point in both methods.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The as-cast means that an object read from the stream that is not a CIMColorRamp
            // leaves the field null instead of throwing.
            _colorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
            // Strings are length-prefixed by character count, the same size type that the writer
            // uses for them.
            _minLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _maxLabel = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Bools are read as variant bools through BinaryUtil, not with
            // BinaryReader.ReadBoolean, to match WriteVariantBool.
            _isDataFilterEnabled = BinaryUtil.ReadVariantBool(reader);
            // The filter and color-range bounds are four consecutive 8-byte doubles in the order
            // filter min, filter max, color min, color max.
            _dataFilterMin = reader.ReadDouble();
            _dataFilterMax = reader.ReadDouble();
            _colorRangeMin = reader.ReadDouble();
            _colorRangeMax = reader.ReadDouble();
            _useTransparencyStops = BinaryUtil.ReadVariantBool(reader);
            // Stop positions always precede stop values in the stream.
            _transparencyStopPositions = BinaryUtil.ReadDoubleArray(reader);
            _transparencyStopValues = BinaryUtil.ReadDoubleArray(reader);
            _heading = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // The raw Int32 is cast to the enum without validation, so a value outside the defined
            // members is kept as is.
            _interpolation = (VoxelInterpolationMode) reader.ReadInt32();
            _showFullDataRange = BinaryUtil.ReadVariantBool(reader);
            // As with the color ramp, an object of another CIM type yields null here.
            _numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
        }

        #endregion Binary Serialization: Read

        #region Binary Serialization: Write

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The class GUID is written only when the caller asks for it. It lets a reader
            // identify this concrete type before reading its data.
            if (writeCLSID)
            {
                BinaryUtil.WriteGuid(CLSID, writer);
            }

            // The base is told not to write its own GUID, so the stream carries a single GUID for
            // the most derived class, followed by the base data and then these fields.
            base.Serialize(writer, writeCLSID: false);
            BinaryUtil.WriteCIMObject(_colorRamp, writer);
            BinaryUtil.WriteString(_minLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_maxLabel, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(_isDataFilterEnabled, writer);
            // The doubles are written with BinaryWriter.Write(double), eight bytes each, matching
            // the ReadDouble calls on the read side.
            writer.Write(_dataFilterMin);
            writer.Write(_dataFilterMax);
            writer.Write(_colorRangeMin);
            writer.Write(_colorRangeMax);
            BinaryUtil.WriteVariantBool(_useTransparencyStops, writer);
            BinaryUtil.WriteSimpleArray(_transparencyStopPositions, writer);
            BinaryUtil.WriteSimpleArray(_transparencyStopValues, writer);
            BinaryUtil.WriteString(_heading, writer, BinaryUtil.StringSizeType.CharacterCount);
            // Convert.ToInt32 yields the enum's underlying integer, which
            // Deserialize(BinaryReader) casts back to VoxelInterpolationMode.
            writer.Write(Convert.ToInt32(_interpolation));
            BinaryUtil.WriteVariantBool(_showFullDataRange, writer);
            // The number format is written last and must stay the final read in
            // Deserialize(BinaryReader).
            BinaryUtil.WriteCIMObject(_numberFormat, writer);
        }
        #endregion Binary Serialization: Write

        #endregion Binary Serialization

    }//end class
}
