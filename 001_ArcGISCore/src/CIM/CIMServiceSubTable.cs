/*
 * Stores a map-service sub table's three strings (name, identifier and selection-set path) and
 * converts them to and from XML, JSON and a binary stream. Each format lets the base class go
 * first and then handles the three fields in the same order: name, identifier, selection-set path.
 * Setters notify with the XML element name, while deserializers write the fields directly and
 * raise nothing. Binary reading depends on that fixed order, and Serialize writes the type's CLSID
 * ahead of the record only when asked.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Xml;

namespace ArcGIS.Core.CIM
{
    /// <summary>A sub table from a map service.</summary>
    public class CIMServiceSubTable : CIMObject
    {
        #region Xml Serialization stuff

        private const string _xml_element_Name = "Name";
        private const string _xml_element_SubTableID = "SubTableID";
        private const string _xml_element_SelectionSetURI = "SelectionSetURI";

        #endregion

        #region JSON Deserialization stuff

        private const string _json_property_name = "name";
        private const string _json_property_subTableID = "subTableID";
        private const string _json_property_selectionSetURI = "selectionSetURI";

        #endregion

        /// <summary>
        /// All three strings start as null and stay null after an XML read in which their element
        /// is absent.
        /// </summary>
        private string _name = null;
        private string _subTableID = null;
        private string _selectionSetURI = null;

        /// <summary>Sublayer name.</summary>
        public string Name
        {
            get { return _name; }
            // The setters have no equality check, so assigning the current value still raises a
            // notification named after the XML element.
            set { _name = value; RaisePropertyChanged(_xml_element_Name); }
        }

        /// <summary>Unique name for the sublayer.</summary>
        public string SubTableID
        {
            get { return _subTableID; }
            set { _subTableID = value; RaisePropertyChanged(_xml_element_SubTableID); }
        }

        /// <summary>Path to the selection set for the sub-layer.</summary>
        public string SelectionSetURI
        {
            get { return _selectionSetURI; }
            set { _selectionSetURI = value; RaisePropertyChanged(_xml_element_SelectionSetURI); }
        }

        #region Xml Overrides

        /// <summary>Deserialize this instance from XML.</summary>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class handles its own elements first. An element with none of the three
            // names falls through to return false for the caller to handle.
            if (base.ReadXmlElement(reader)) return true;

            if (reader.Name == _xml_element_Name)
            {
                _name = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_SubTableID)
            {
                _subTableID = reader.ReadBasicElement<string>();
                return true;
            }
            if (reader.Name == _xml_element_SelectionSetURI)
            {
                _selectionSetURI = reader.ReadBasicElement<string>();
                return true;
            }
            
            return false;
        }

        /// <summary>Serialize this instance to XML.</summary>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            writer.WriteElement<string>(_xml_element_Name, _name, false);
            writer.WriteElement<string>(_xml_element_SubTableID, _subTableID, false);
            writer.WriteElement<string>(_xml_element_SelectionSetURI, _selectionSetURI, false);
        }

        #endregion

        #region JSON Serialization / Deserialization

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // All three strings pass true as the third argument, just as the string fields of the
            // sublayer class do.
            jObject.AddValueProperty(_json_property_name, _name, true);
            jObject.AddValueProperty(_json_property_subTableID, _subTableID, true);
            jObject.AddValueProperty(_json_property_selectionSetURI, _selectionSetURI, true);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // The keys are read by reference into the backing fields, so loading bypasses the
            // setters and their notifications.
            jObject.TrySetSimpleMember(_json_property_name, ref _name);
            jObject.TrySetSimpleMember(_json_property_subTableID, ref _subTableID);
            jObject.TrySetSimpleMember(_json_property_selectionSetURI, ref _selectionSetURI);
        }
        /// <summary>Create a new instance of <see cref="CIMServiceSubTable" /> from JSON.</summary>
        public static CIMServiceSubTable FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return json.FromJson<CIMServiceSubTable>(settings);
        }

        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMServiceSubTable Clone()
        {
            return this.Clone<CIMServiceSubTable>();
        }

        #endregion

        #region Binary Serialization

        /// <summary>
        /// This is the type's binary identifier, rebuilt from the constant text on each access and
        /// written only by Serialize.
        /// </summary>
        internal static System.Guid CLSID => new System.Guid("3a0a05a7-473b-4016-8962-48f3d6030181");

        /// <summary>
        /// Reads the three strings in the order Serialize writes them. No CLSID is read here, so it
        /// must already have been consumed.
        /// </summary>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            _name = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _subTableID = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _selectionSetURI = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The base class is called with false so that only this type's CLSID heads the record.
            if (writeCLSID) BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_subTableID, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_selectionSetURI, writer, BinaryUtil.StringSizeType.CharacterCount);
        }
        #endregion
    } // class
} // namespace
