using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Defines print preferences in the case that the user wants to bypass the dialog and directly print to a specific printer.
    /// </summary>
    public class CIMPrinterPreferences : CIMObject
    {
        #region Constants

        internal static Guid CLSID { get; } = new Guid(4190997967u, 34508, 20215, 139, 215, 70, 35, 131, 31, 70, 46);

        private const string _xml_element_PrinterName = "PrinterName";
        private const string _xml_element_PaperName = "PaperName";
        private const string _xml_element_PaperSource = "PaperSource";

        private const string _json_property_printerName = "printerName";
        private const string _json_property_paperName = "paperName";
        private const string _json_property_paperSource = "paperSource";

        #endregion

        #region Fields

        private string _printerName;
        private string _paperName;
        private int _paperSource;

        #endregion

        #region Properties

        /// <summary>
        /// printer name
        /// </summary>
        /// <value>
        /// the printer name
        /// </value>
        public string PrinterName
        {
            get => _printerName;
            set { _printerName = value; RaisePropertyChanged(_xml_element_PrinterName); }
        }

        /// <summary>
        /// paper name
        /// </summary>
        /// <value>
        /// the name of the paper
        /// </value>
        public string PaperName
        {
            get => _paperName;
            set { _paperName = value; RaisePropertyChanged(_xml_element_PaperName); }
        }

        /// <summary>
        /// the print paper source.
        /// </summary>
        /// <value>
        /// the paper source
        /// </value>
        public int PaperSource
        {
            get => _paperSource;
            set { _paperSource = value; RaisePropertyChanged(_xml_element_PaperSource); }
        }

        #endregion

        #region Xml

        /// <summary>
        /// Consumes one XML element whose name matches a property of this class and returns true;
        /// the base class gets first claim so inherited elements are never mistaken for local ones.
        /// A false return leaves the element for the caller to handle, so unknown names are not
        /// consumed here.
        /// </summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            if (base.ReadXmlElement(reader)) return true;

            //PrinterName
            if (reader.Name == _xml_element_PrinterName)
            {
                _printerName = reader.ReadBasicElement<string>();
                return true;
            }

            //PaperName
            if (reader.Name == _xml_element_PaperName)
            {
                _paperName = reader.ReadBasicElement<string>();
                return true;
            }

            //PaperSource
            if (reader.Name == _xml_element_PaperSource)
            {
                _paperSource = reader.ReadBasicElement<int>();
                return true;
            }

            return false;
        }

        /// <summary>
        /// XML output writes the base elements before this class's three elements, in a fixed
        /// order. Each WriteElement is passed false for all three values, so the same flag applies
        /// to the strings and to the integer.
        /// </summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            //PrinterName
            writer.WriteElement(_xml_element_PrinterName, _printerName, false);

            //PaperName
            writer.WriteElement(_xml_element_PaperName, _paperName, false);

            //PaperSource
            writer.WriteElement(_xml_element_PaperSource, _paperSource, false);

        }
        #endregion

        #region Json

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            //PrinterName
            jObject.AddValueProperty(_json_property_printerName, _printerName, true);

            //PaperName
            jObject.AddValueProperty(_json_property_paperName, _paperName, true);

            //PaperSource
            jObject.AddValueProperty(_json_property_paperSource, _paperSource, new int?(0), settings); //Default is 0

        }

        /// <summary>
        /// Each TrySetSimpleMember call takes the field by ref, so a property missing from the JSON
        /// leaves the current field value in place instead of clearing it.
        /// </summary>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            //PrinterName
            JsonUtils.TrySetSimpleMember(jObject, _json_property_printerName, ref _printerName);

            //PaperName
            JsonUtils.TrySetSimpleMember(jObject, _json_property_paperName, ref _paperName);

            //PaperSource
            JsonUtils.TrySetSimpleMember(jObject, _json_property_paperSource, ref _paperSource);

        }

        /// <summary>
        /// Creates a new <see cref="CIMPrinterPreferences"/> instance from the JSON representation.
        /// </summary>
        /// <param name="json">The JSON.</param>
        /// <param name="settings">The deserialization settings.</param>      
        /// <returns>
        /// A new <see cref="CIMPrinterPreferences"/> instance deserialized from the JSON.
        /// </returns>
        /// <exception cref="JsonException">When there was an error parsing or deserializing the JSON.</exception>
        public static CIMPrinterPreferences FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMPrinterPreferences>(json, settings);
        }

        /// <summary>
        /// Creates the JSON representation from this instance.
        /// </summary>
        /// <param name="settings">The serialization settings.</param>
        /// <returns>
        /// The JSON representation of this instance.
        /// </returns>
        /// <exception cref="JsonException">When there was an error serializing or constructing the JSON.</exception>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>
        /// A fully independent clone of this instance.
        /// </returns>
        public CIMPrinterPreferences Clone() => ProJsonUtils.Clone<CIMPrinterPreferences>(this);
        #endregion

        #region internal binary

        /// <summary>
        /// Binary layout must match Serialize field for field: base data, printer name, paper name,
        /// then a 32-bit paper source. The format carries no names or tags, so adding, removing or
        /// reordering a field here without the same change in Serialize shifts every later read.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // Both strings use the CharacterCount size prefix; the writer must use the same size
            // type or the length prefix is read wrongly.
            _printerName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _paperName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            _paperSource = reader.ReadInt32();
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The CLSID identifies the concrete type in a stream and is written only for the
            // outermost call; the base is passed false so it does not write its own identifier in
            // front of this object's data.
            if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);

            BinaryUtil.WriteString(_printerName, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_paperName, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(_paperSource);

        }
        #endregion
    }
}
