/*
 * Holds the settings shared by raster colorizers (resampling type, contrast, brightness, a NoData
 * color and a name) and persists them in XML, JSON and binary for derived classes. It is abstract
 * with a protected constructor, so it exists only as part of a subclass, which reaches these
 * persistence methods through base calls before handling its own fields. Each setter stores its
 * value and then raises a change notice named by the XML element.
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
    /// Unlike the concrete classes, it declares no CLSID, FromJson, ToJson or Clone; concrete
    /// subclasses such as CIMRasterColorMapColorizer supply them.
    /// </summary>
    public abstract class CIMRasterColorizer : CIMObject
    {
        private const string _xml_element_ResamplingType = "ResamplingType";
        private const string _xml_element_Contrast = "Contrast";
        private const string _xml_element_Brightness = "Brightness";
        private const string _xml_element_NoDataColor = "NoDataColor";
        private const string _xml_element_Name = "Name";
        private const string _json_property_resamplingType = "resamplingType";
        private const string _json_property_contrast = "contrast";
        private const string _json_property_brightness = "brightness";
        private const string _json_property_noDataColor = "noDataColor";
        private const string _json_property_name = "name";
        private RasterResamplingType _resamplingType = default;
        /// <summary>
        /// Contrast and brightness both start at 0, the same number passed as their JSON defaults.
        /// </summary>
        private int _contrast = 0;
        private int _brightness = 0;
        /// <summary>
        /// NoDataColor and Name start as null.
        /// </summary>
        private CIMColor _noDataColor = default;
        private string _name = default;

        protected CIMRasterColorizer() { }

        public RasterResamplingType ResamplingType
        {
            get => _resamplingType;
            set
            {
                // As in every setter here, the value is stored before the notice is raised, and an
                // unchanged value still raises it.
                _resamplingType = value;
                RaisePropertyChanged(_xml_element_ResamplingType);
            }
        }

        public int Contrast
        {
            get => _contrast;
            set
            {
                _contrast = value;
                RaisePropertyChanged(_xml_element_Contrast);
            }
        }

        public int Brightness
        {
            get => _brightness;
            set
            {
                _brightness = value;
                RaisePropertyChanged(_xml_element_Brightness);
            }
        }

        public CIMColor NoDataColor
        {
            get => _noDataColor;
            set
            {
                _noDataColor = value;
                RaisePropertyChanged(_xml_element_NoDataColor);
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged(_xml_element_Name);
            }
        }

        #region XmlElementsOverride


        /// <summary>
        /// Returns true when the base class or one of the name checks below consumed the element,
        /// and false for any other name.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_ResamplingType)
            {
                _resamplingType = reader.ReadBasicElement<RasterResamplingType>();
                return true;
            }
            if (reader.Name == _xml_element_Contrast)
            {
                _contrast = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_Brightness)
            {
                _brightness = reader.ReadBasicElement<int>();
                return true;
            }
            if (reader.Name == _xml_element_NoDataColor)
            {
                _noDataColor = reader.ReadCIMElement<CIMColor>();
                return true;
            }
            if (reader.Name == _xml_element_Name)
            {
                _name = reader.ReadBasicElement<string>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the five settings after the base elements; order affects only the output, since
        /// reading matches by name.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_ResamplingType, _resamplingType);
            writer.WriteElement(_xml_element_Contrast, _contrast);
            writer.WriteElement(_xml_element_Brightness, _brightness);
            writer.WriteElement(_xml_element_NoDataColor, _noDataColor);
            writer.WriteElement(_xml_element_Name, _name);
        }

        #endregion

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            jObject[_json_property_resamplingType] = _resamplingType.ToString();
            jObject.AddValueProperty(_json_property_contrast, _contrast, 0, settings);
            jObject.AddValueProperty(_json_property_brightness, _brightness, 0, settings);
            jObject.AddCIMObjectProperty(_json_property_noDataColor, _noDataColor, settings);
            // Name uses a different AddValueProperty overload from the integer fields, taking true
            // as its third argument and no settings.
            jObject.AddValueProperty(_json_property_name, _name, true);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            jObject.TrySetEnumMember<RasterResamplingType>(_json_property_resamplingType, ref _resamplingType);
            jObject.TrySetSimpleMember<int>(_json_property_contrast, ref _contrast);
            jObject.TrySetSimpleMember<int>(_json_property_brightness, ref _brightness);
            // NoDataColor is assigned from the helper's return value rather than through a ref, so
            // this line always overwrites the field with whatever the helper returns, even when
            // the property is absent.
            _noDataColor = jObject.TryGetCIMColorMember(_json_property_noDataColor, settings);
            jObject.TrySetSimpleMember<string>(_json_property_name, ref _name);
        }


        #region BinaryPersistenceOverride
        /// <summary>
        /// Reads in the order Serialize writes: Int32 resampling type, contrast, brightness, a CIM
        /// color, then the name; no CLSID is read here.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            _resamplingType = (RasterResamplingType)reader.ReadInt32();
            _contrast = reader.ReadInt32();
            _brightness = reader.ReadInt32();
            // The as cast yields null when the stored object is not a CIMColor.
            _noDataColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
            // The length prefix is a character count; reading and writing must use the same
            // StringSizeType or every later field is read from the wrong offset.
            _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        }

        /// <summary>
        /// writeCLSID is never used here: this class has no CLSID, the concrete subclass writes its
        /// own before calling in, and the base is passed false.
        /// </summary>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            base.Serialize(writer, false);
            writer.Write(Convert.ToInt32(_resamplingType));
            writer.Write(_contrast);
            writer.Write(_brightness);
            BinaryUtil.WriteCIMObject(_noDataColor, writer);
            BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
        }

        #endregion
    }
}
