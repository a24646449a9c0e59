using ArcGIS.Core.Internal.CIM;
using Newtonsoft.Json.Linq;
using System.IO;
using ArcGIS.Shared.Internal.CIM;
using System.Xml;
using Newtonsoft.Json;

namespace ArcGIS.Core.CIM
{
    // ======================================================================
    /// <summary>
    /// <para>Geotrigger is a configuration class for setting up a unit in arcade script module.</para>
    /// </summary>
    public class CIMGeotrigger : CIMObject
    {
        #region Static Constructor
        /// <summary>
        /// Binary type identifier written before the fields when writeCLSID is true; it must stay
        /// fixed for existing binary data to load.
        /// </summary>
        internal static System.Guid CLSID { get; } = new System.Guid("2679ef2a-e090-4337-b342-ce6a4e3fb5d1");
        #endregion

        #region Xml constants
        /// <summary>
        /// Also used as the property-changed name raised by the Name setter.
        /// </summary>
        private const string _xml_element_Name = "Name";
        #endregion

        #region Json constants
        private const string _json_property_name = "name";
        #endregion

        #region Member Variables
        /// <summary>
        /// Holds only the unit name; all other state comes from CIMObject.
        /// </summary>
        private string _name;
        #endregion

        #region Properties

        /// <summary>
        /// <para>Name of the unit availible in the arcade script. Name should not be used as a keyword.</para>
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(_xml_element_Name);
            }
        }
        #endregion

        #region Read Xml

        protected override bool ReadXmlElement(XmlReader reader)
        {
            // Base elements are tried first; a false return tells the caller that the element was
            // not recognised here.
            if (base.ReadXmlElement(reader))
            {
                return true;
            }

            if (reader.Name == _xml_element_Name)
            {
                // Assigns the field directly, so reading XML raises no PropertyChanged event for
                // Name.
                _name = reader.ReadBasicElement<string>();
                return true;
            }
            return false;
        }
        #endregion

        #region Write Xml

        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_Name, _name);
        }
        #endregion

        #region Json Serialization

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // The true argument is handed to AddValueProperty together with the string value; a
            // null name is passed through unchanged.
            jObject.AddValueProperty(_json_property_name, _name, true);
        }
        #endregion

        #region Json Deserialization
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // If "name" is absent, _name keeps its current value rather than being cleared.
            jObject.TrySetSimpleMember(_json_property_name, ref _name);
        }
        #endregion

        #region Json FromJson
        /// <summary>
        /// Creates a instance of CIMGeotrigger class from its JSON representation
        /// <para><see cref="CIMGeotrigger"/> class, <seealso cref="JsonDeserializationSettings"/></para>
        /// <para>See SDKHelp for an example of how to manually deserialize a list of objects.</para>
        /// </summary>
        /// <param name="json">A Json string representation of CIMGeotrigger</param>
        /// <param name="settings">Additional deserialization-specific settings</param>
        /// <returns>
        /// The class instance
        /// </returns>
        public static CIMGeotrigger FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMGeotrigger>(json, settings);
        }
        #endregion

        #region Json ToJson
        /// <summary>
        /// Returns a JSON representation of an instance of the CIMGeotrigger class
        /// <para><see cref="CIMGeotrigger"/> class, <seealso cref="JsonSerializationSettings"/></para>
        /// <para>See SDKHelp for an example of how to manually serialize a list of objects.</para>
        /// </summary>
        /// <param name="settings">Additional serialization-specific settings</param>
        /// <returns>
        /// JSON representation of CIMGeotrigger class object
        /// </returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }
        #endregion

        #region Clone
        /// <summary>
        /// Returns a clone3 of the specified CIMGeotrigger object
        /// <para><see cref="CIMGeotrigger"/> class</para>
        /// </summary>
        /// <returns>
        /// Returns a new object that is a clone of this instance.
        /// </returns>
        public CIMGeotrigger Clone()
        {
            return ProJsonUtils.Clone< CIMGeotrigger>(this);
        }
        #endregion
        #region Binary Read
        /// <exclude />
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Must read the same character-count-prefixed string format that Serialize writes,
            // after the base fields.
            _name = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
        }
        #endregion

        #region Binary Write
        /// <exclude />
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
            {
                BinaryUtil.WriteGuid(CLSID, writer);
            }
            // false keeps the base class from writing a second CLSID, since only the outermost
            // type identifies the object.
            base.Serialize(writer, false);
            BinaryUtil.WriteString(_name, writer, BinaryUtil.StringSizeType.CharacterCount);
        }
        #endregion
    }
}
