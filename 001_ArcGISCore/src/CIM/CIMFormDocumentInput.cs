using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// A CIMFormDocumentInput represents a Form Editor document.
    /// </summary>
    /// <remarks>
    /// Form inputs are built from a layer's form information or layer's attribute schema if the form isn't defined.
    /// </remarks>
    public class CIMFormDocumentInput : CIMFormAttachmentInput
    {
        #region Fields
        private const string _xml_element_MaxFileSize = "MaxFileSize";

        private const string _json_property_maxFileSize = "maxFileSize";

        /// <summary>
        /// The field starts at -1, which the property remarks define as no size limit.
        /// </summary>
        private long _maxFileSize = -1;
        #endregion

        #region Properties
        /// <summary>
        /// Maximum file size, in bytes, allowed for upload to the document field.
        /// </summary>
        /// <remarks>
        /// This is an optional property.
        /// <para>
        /// If Null, indicates that there is no maximum file size constraint being enforced. Enforcement of the maximum file size constraint may be performed on the client, the server or both. Most services/geodatabases define maximum file size constraints that will be enforced. Services with membership in an enterprise portal can override their internally defined limits with organization-wide constraints.
        /// </para>
        /// <para>
        /// A maximum file size setting of -1 means there is no maximum file size constraint being enforced. In this case, it will be up to the service/geodatabase to dictate what file size constraints are enforced if any.
        /// </para>
        /// </remarks>
        public long MaxFileSize
        {
            get
            {
                return _maxFileSize;
            }
            set
            {
                _maxFileSize = value;
                RaisePropertyChanged(_xml_element_MaxFileSize);
            }
        }
        #endregion

        #region Xml Serialization
        /// <summary>
        /// Reads from XML.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            if (base.ReadXmlElement(reader))
                return true;

            // A MaxFileSize element is read as a long; other element names return false for the
            // caller.
            if (reader.Name == _xml_element_MaxFileSize)
                _maxFileSize = reader.ReadBasicElement<long>();

            else
                return false;

            return true;
        }

        /// <summary>
        /// Writes to Xml
        /// </summary>
        /// <param name="writer">The writer to which to serialize the objects.</param>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {

            base.WriteXmlElements(writer);


            writer.WriteElement(_xml_element_MaxFileSize, _maxFileSize);
        }
        #endregion

        #region Json Serialization
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {

            base.Serialize(jObject, settings);


            // -1 is passed as the default for maxFileSize, matching the field's initial value.
            jObject.AddValueProperty(_json_property_maxFileSize, _maxFileSize, -1/*nullDefaultValue*/, settings);
        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {

            base.Deserialize(jObject, settings);


            // If the JSON has no maxFileSize, the field keeps its current value, -1 on a new
            // object.
            JsonUtils.TrySetSimpleMember(jObject, _json_property_maxFileSize, ref _maxFileSize);
        }

        /// <summary>
        /// Returns a CIMFormDocumentInput instance created from the specified Json string
        /// </summary>
        /// <param name="json">Json string</param>
        /// <param name="settings">A JsonDeserializationSettings object, in the event one is required</param>
        /// <returns>A CIMFormDocumentInput instance</returns>
        public new static CIMFormDocumentInput FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMFormDocumentInput>(json, settings);
        }

        /// <summary>
        /// Returns a Json representation of the current CIMFormDocumentInput instance.
        /// </summary>
        /// <param name="settings">A JsonSerializationSettings object, in the event one is required</param>
        /// <returns>The CIMFormDocumentInput Json string</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }



        /// <summary>
        /// Creates and returns a deep copy of the current CIMFormDocumentInput instance.
        /// </summary>
        /// <returns>A deep copy of the CIMFormDocumentInput instance. </returns>
        /// <remarks><para>
        /// This method overrides Object.Clone. 
        /// </para></remarks>
        public new CIMFormDocumentInput Clone()
        {
            return ProJsonUtils.Clone<CIMFormDocumentInput>(this);
        }
        #endregion

        #region Binary Serialization
        internal static readonly System.Guid CLSID = new System.Guid("8b8b7edb-f3a1-4fa9-a738-e227340de056");

        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            base.Deserialize(reader);


            // The size is read as a raw 8-byte integer, matching the writer.Write(long) call in
            // Serialize.
            _maxFileSize = reader.ReadInt64();
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the class id; the base is serialized without one.
            if (writeCLSID)
                ArcGIS.Core.Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);


            base.Serialize(writer, false);

            // The long overload writes the size as 8 bytes, so the reader must use ReadInt64.
            writer.Write(_maxFileSize);
        }
        #endregion
    }
}
