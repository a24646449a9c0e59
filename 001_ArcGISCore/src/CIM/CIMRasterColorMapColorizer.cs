/*
 * Holds a raster color map: arrays of colors, labels and integer values, a band ID, a Min/Max pair
 * and a number format, added on top of the shared settings of CIMRasterColorizer. Each setter
 * stores its value and then raises a change notice keyed by the XML element name. XML, JSON and
 * binary persistence each handle the colorizer part first, which in turn handles CIMObject first,
 * and then this class's fields. XML elements are matched by name; the binary fields must be read
 * in the order they are written.
 */
using ArcGIS.Core.CIM;
using System;
using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using System.IO;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Colors, Labels and Values are held as separate arrays; nothing in this class checks that
    /// their lengths agree or that the values lie between Min and Max.
    /// </summary>
    public class CIMRasterColorMapColorizer : CIMRasterColorizer
    {
        private const string _xml_element_Colors = "Colors";
        private const string _xml_element_BandID = "BandID";
        private const string _xml_element_Labels = "Labels";
        private const string _xml_element_Min = "Min";
        private const string _xml_element_Max = "Max";
        private const string _xml_element_NumberFormat = "NumberFormat";
        private const string _xml_element_Values = "Values";
        private const string _json_property_colors = "colors";
        private const string _json_property_bandID = "bandID";
        private const string _json_property_labels = "labels";
        private const string _json_property_min = "min";
        private const string _json_property_max = "max";
        private const string _json_property_numberFormat = "numberFormat";
        private const string _json_property_values = "values";
        /// <summary>
        /// The three arrays start as null, not empty, so code reading these properties must handle
        /// null until something assigns or loads them.
        /// </summary>
        private CIMColor[] _colors = default;
        /// <summary>
        /// _bandID starts at -1, and _min and _max at 0 and 255; Serialize passes these same
        /// numbers as the JSON defaults.
        /// </summary>
        private int _bandID = -1;
        private string[] _labels = default;
        private int _min = 0;
        private int _max = 255;
        private CIMNumberFormat _numberFormat = default;
        private int[] _values = default;

        public CIMRasterColorMapColorizer() { }

        /// <summary>
        /// Written by Serialize before the payload when writeCLSID is true; Deserialize does not
        /// read it.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid(2948696666u, 47921, 17565, 145, 69, 215, 115, 34, 205, 101, 170);

        public CIMColor[] Colors
        {
            get => _colors;
            set
            {
                // The caller's array reference is kept, so later changes to that array's elements
                // show through Colors without raising a notice; the same holds for Labels and
                // Values.
                _colors = value;
                RaisePropertyChanged(_xml_element_Colors);
            }
        }

        public int BandID
        {
            get => _bandID;
            set
            {
                _bandID = value;
                RaisePropertyChanged(_xml_element_BandID);
            }
        }

        public string[] Labels
        {
            get => _labels;
            set
            {
                _labels = value;
                RaisePropertyChanged(_xml_element_Labels);
            }
        }

        public int Min
        {
            get => _min;
            set
            {
                _min = value;
                RaisePropertyChanged(_xml_element_Min);
            }
        }

        public int Max
        {
            get => _max;
            set
            {
                _max = value;
                RaisePropertyChanged(_xml_element_Max);
            }
        }

        public CIMNumberFormat NumberFormat
        {
            get => _numberFormat;
            set
            {
                _numberFormat = value;
                RaisePropertyChanged(_xml_element_NumberFormat);
            }
        }

        public int[] Values
        {
            get => _values;
            set
            {
                _values = value;
                RaisePropertyChanged(_xml_element_Values);
            }
        }

        #region XmlElementsOverride


        /// <summary>
        /// Gives CIMRasterColorizer, and through it CIMObject, the first chance at the element,
        /// then matches this class's names; arrays of CIM objects and arrays of simple values use
        /// different readers.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_Colors)
            {
                _colors = reader.ReadCIMArrayElement<CIMColor>();
                return true;
            }
            if (reader.Name == _xml_element_BandID)
            {
                _bandID = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_Labels)
            {
                // Labels and Values are arrays of simple values, so they use
                // ReadCIMSimpleArrayElement rather than the CIM object array reader used for
                // Colors.
                _labels = reader.ReadCIMSimpleArrayElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_Min)
            {
                _min = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_Max)
            {
                _max = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_NumberFormat)
            {
                _numberFormat = reader.ReadCIMElement<CIMNumberFormat>();
                return true;
            }
            if (reader.Name == _xml_element_Values)
            {
                _values = reader.ReadCIMSimpleArrayElement<int>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Arrays go through WriteArrayElement and single values through WriteElement, all after
        /// the colorizer's and CIMObject's elements.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteArrayElement(_xml_element_Colors, _colors);
            writer.WriteElement(_xml_element_BandID, _bandID);
            writer.WriteArrayElement(_xml_element_Labels, _labels);
            writer.WriteElement(_xml_element_Min, _min);
            writer.WriteElement(_xml_element_Max, _max);
            writer.WriteElement(_xml_element_NumberFormat, _numberFormat);
            writer.WriteArrayElement(_xml_element_Values, _values);
        }

        #endregion

        /// <summary>
        /// Array properties are added with no default argument, while each scalar int passes its
        /// field initializer as its default.
        /// </summary>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject.AddCIMObjectArrayProperty(_json_property_colors, _colors, settings);
            jObject.AddValueProperty(_json_property_bandID, _bandID, -1, settings);
            jObject.AddSimpleArrayProperty(_json_property_labels, _labels);
            jObject.AddValueProperty(_json_property_min, _min, 0, settings);
            jObject.AddValueProperty(_json_property_max, _max, 255, settings);
            jObject.AddCIMObjectProperty(_json_property_numberFormat, _numberFormat, settings);
            jObject.AddSimpleArrayProperty(_json_property_values, _values);
        }

        /// <summary>
        /// Reads back every property by its JSON name once the base colorizer part is read, writing
        /// each into its field through a ref.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetCIMObjectArrayMember<CIMColor>(_json_property_colors, ref _colors, settings);
            jObject.TrySetSimpleMember<int>(_json_property_bandID, ref _bandID);
            jObject.TrySetSimpleArrayMember<string>(_json_property_labels, ref _labels);
            jObject.TrySetSimpleMember<int>(_json_property_min, ref _min);
            jObject.TrySetSimpleMember<int>(_json_property_max, ref _max);
            jObject.TrySetCIMObjectMember<CIMNumberFormat>(_json_property_numberFormat, ref _numberFormat, settings);
            jObject.TrySetSimpleArrayMember<int>(_json_property_values, ref _values);
        }

        public static CIMRasterColorMapColorizer FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMRasterColorMapColorizer>(json, settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMRasterColorMapColorizer Clone()
        {
            return ProJsonUtils.Clone(this);
        }


        #region BinaryPersistenceOverride
        /// <summary>
        /// Field order must match Serialize: color array, band ID, label strings, Min, Max, number
        /// format, value array; base.Deserialize first reads the colorizer fields in the order its
        /// own Serialize writes them.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The color array is filled through a ref argument, while the label and value arrays
            // are assigned from the return value.
            BinaryUtil.ReadCIMObjectArray(ref _colors, reader);
            _bandID = reader.ReadInt32();
            _labels = BinaryUtil.ReadStringArray(reader);
            _min = reader.ReadInt32();
            _max = reader.ReadInt32();
            // The as cast yields null instead of throwing when the stored object is not a
            // CIMNumberFormat.
            _numberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
            _values = BinaryUtil.ReadIntArray(reader);
        }

        /// <summary>
        /// Writes the CLSID once, then calls base.Serialize with false; CIMRasterColorizer writes
        /// its settings without any identifier of its own, and this class's fields follow.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            BinaryUtil.WriteCIMObjectArray(_colors, writer);
            writer.Write(_bandID);
            // Labels and Values both use WriteSimpleArray and are read back by ReadStringArray and
            // ReadIntArray respectively.
            BinaryUtil.WriteSimpleArray(_labels, writer);
            writer.Write(_min);
            writer.Write(_max);
            BinaryUtil.WriteCIMObject(_numberFormat, writer);
            BinaryUtil.WriteSimpleArray(_values, writer);
        }

        #endregion
    }
}
