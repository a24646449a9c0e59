using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// The abstract class that defines the CIM Object.
	/// This class is the base class for all CIM classes. 
	/// </summary>
	public abstract class CIMObject : INotifyPropertyChanged, IXmlSerializable, IJsonSerializable, IBinarySerializable
    {
        /// <summary>
        /// Gets a CIM object from a JSON string.
        /// </summary>
        /// <param name="json">The JSON string.</param>
        /// <param name="settings">The JSON deserialization settings.</param>
        /// <returns>
        /// A CIM object.
        /// </returns>
        public static CIMObject FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // A null argument means default deserialization settings.
            if (settings == null) settings = new JsonDeserializationSettings();

            var jObject = JObject.Parse(json);
            // The "type" member picks the concrete class to create, so that class needs a public
            // parameterless constructor. The JSON written by Serialize puts the runtime class name
            // there for this lookup.
            IJsonSerializable cimObject = Activator.CreateInstance(SerializationUtils.GetTypeFromTypename(jObject.TryGetStringMember("type"))) as IJsonSerializable;
            cimObject.Deserialize(jObject, settings);
            return cimObject as CIMObject;
        }

        /// <summary>
        /// Serializes a CIM object to a JSON string.
        /// </summary>
        /// <param name="settings">The JSON serialization settings.</param>
        /// <returns>A JSON string.</returns>
        /// <summary>
        /// Serializes the object to an XML document (the form FromXml reads back).
        /// </summary>
        public virtual string ToXml()
        {
            return XmlUtil.ToXml(this);
        }

        public virtual string ToJson(JsonSerializationSettings settings = null)
        {
            return String.Empty;
        }

        /// <summary>
        /// Clones a CIM object.
        /// </summary>
        /// <param name="objectToClone">The CIM object to clone.</param>
        /// <returns>
        /// A CIM object.
        /// </returns>
        public static CIMObject Clone(CIMObject objectToClone)
        {
            // A deep copy through XML keeps only what WriteXmlElements writes and ReadXmlElement
            // reads back. PropertyChanged subscribers are not copied.
            return XmlUtil.DeserializeCIMObject(XmlUtil.ToXml(objectToClone));
        }

        /// <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.serialization.ixmlserializable">Learn more about IXmlSerializable</see>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.serialization.ixmlserializable">Learn more about IXmlSerializable</see>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            // An empty element has no end tag. Consume it and return so the object keeps its
            // default values.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            string xmlName = reader.Name;
            if (String.IsNullOrEmpty(xmlName))
                xmlName = GetType().Name;

            reader.Read();
            // Stops at end of input even if the matching end tag never appears.
            while (!reader.EOF)
            {
                switch (reader.NodeType)
                {
                    case XmlNodeType.Element:

                        // A true result means ReadXmlElement has already consumed the element, so
                        // the loop continues without the extra Read below. On false, the unknown
                        // element is stepped over one node at a time.
                        if (ReadXmlElement(reader))
                            continue;

                        break;

                    case XmlNodeType.EndElement:

                        // Only the end tag matching the start name recorded above ends this
                        // object. Other end tags are passed over.
                        if (reader.Name == xmlName)
                        {
                            reader.Read();
                            return;
                        }

                        break;
                }

                reader.Read();
            }
        }

        /// <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.serialization.ixmlserializable">Learn more about IXmlSerializable</see>
        protected virtual bool ReadXmlElement(XmlReader reader)
        {
            return false;
        }

        /// <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.serialization.ixmlserializable">Learn more about IXmlSerializable</see>
        public void WriteXml(XmlWriter writer)
        {
            if (writer.WriteState == WriteState.Start)
            {
                // no name as this class is not meant to be serialized directly, so the top-level element name doesn't matter
                writer.WriteElement("", this, writeAsPluginDerived: true);
                return;
            }

            // Called when this object is a member data of another serializable entity and parent will take care of generating
            // the proper outer xml tag.
            WriteXmlElements(writer);
        }

        /// <see href="https://docs.microsoft.com/en-us/dotnet/api/system.xml.serialization.ixmlserializable">Learn more about IXmlSerializable</see>
        protected virtual void WriteXmlElements(XmlWriter writer)
        {
            // Implement in derived classes if needed.
        }

        /// <summary>
        /// Explicit interface members forward to internal virtuals, so derived classes override
        /// those and not the interface.
        /// </summary>
        void IJsonSerializable.Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            Deserialize(jObject, settings);
        }

        void IJsonSerializable.Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            Serialize(jObject, settings);
        }

        internal virtual void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            var type = jObject.TryGetStringMember("type");
            JsonUtils.ValidateType(this, type);
        }

        internal virtual void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            // The runtime class name, not the declared type, so FromJson can recreate the same
            // class.
            jObject["type"] = GetType().Name;
        }

        void IBinarySerializable.Deserialize(System.IO.BinaryReader reader)
        {
            Deserialize(reader);
        }

        void IBinarySerializable.Serialize(System.IO.BinaryWriter writer)
        {
            Serialize(writer);
        }

        internal virtual void Deserialize(System.IO.BinaryReader reader)
        {
            return;
        }

        internal virtual void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            return;
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// The PropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The method that raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">The name of the property changed</param>
        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = null)
        {
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if the last handler unsubscribes.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Writes one member as an XML element (the form the CIM classes call from WriteXml).
        /// </summary>
        protected static void WriteElement<T>(System.Xml.XmlWriter writer, string name, T value)
        {
            writer.WriteElement(name, value);
        }

        #endregion
	}
}
