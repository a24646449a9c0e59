using System;
using System.IO;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// CIMGraphicElement defines a mixin class that contains the graphic.
    /// </summary>
    [CIMClass(CLSID="{71C2BB88-84E5-466C-A394-A78EC3140179}", Serializable=true)]
    public class CIMGraphicElement : CIMElement
    {
        // The type code of this CIM object.
        internal static Guid CLSID { get; } = new Guid("{71C2BB88-84E5-466C-A394-A78EC3140179}");

        #region Private Fields

        // XML element names.
        private const string _xml_element_Graphic = "Graphic";

        // JSON Property Names.
        private const string
      _json_property_graphic = "graphic";

        // Field backings for properties.
        private CIMGraphic _graphic = null; // optional.

        #endregion Private Fields

        #region Protected Methods

        /// <summary>
        /// Read the value of this element from an XML reader.
        /// </summary>
        /// <param name="reader">The XML reader to read the value from.</param>
        /// <returns>True if the reader has the correct start element for this class was located; False if no known element or end of element was detected.</returns>
        protected override bool ReadXmlElement(XmlReader reader)
        {
            // Base element names are tried first. A Graphic element is handled here only when the
            // base class does not claim the name.
            if (base.ReadXmlElement(reader))
                return true;

            // try find a match in the known xml element names.
            if (reader.Name == _xml_element_Graphic)
            {
                // The read replaces any graphic already held. An absent element leaves the field
                // null.
                _graphic = reader.ReadCIMElement<CIMGraphic>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the elements of this object to a Xml writer.
        /// </summary>
        /// <param name="writer">The writer to write the elements to.</param>
        protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // The graphic is written after all base elements. Null is passed to the writer
            // unchanged.
            writer.WriteElement(_xml_element_Graphic, _graphic);
        }

        #endregion Protected Methods

        #region Internal Methods

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The CIM object helper receives a graphic that may be null, and the JSON form follows
            // whatever that helper does with null.
            jObject.AddCIMObjectProperty(_json_property_graphic, _graphic, settings);
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // An absent "graphic" property leaves the current value in place, which is null on a
            // new object.
            jObject.TrySetCIMObjectMember(_json_property_graphic, ref _graphic, settings);
        }

        /// <summary>
        /// Deserializes the CIMGraphicElement class from a JSON representation.
        /// </summary>
        /// <param name="json">JSON representation of a CIMGraphicElement object</param>
        /// <param name="settings">JSON deserialization settings</param>
        public new static CIMGraphicElement FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMGraphicElement>(json, settings);
        }

        /// <summary>
        /// Serializes the CIMGraphicElement class to a JSON representation.
        /// </summary>
        /// <param name="settings">JSON serialization settings</param>
        /// <returns>JSON representation of a CIMGraphicElement object</returns>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Deep creates a deep copy of this object.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public new CIMGraphicElement Clone()
        {
            // A serializer round trip makes the copy, so the clone's Graphic is a separate
            // instance.
            return ProJsonUtils.Clone<CIMGraphicElement>(this);
        }

        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // A stored object that is not a CIMGraphic becomes null, and no error is raised.
            _graphic = BinaryUtil.ReadCIMObject(reader) as CIMGraphic;
        }

        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // Only the outermost call writes the type code, which lets a subclass call this with
            // writeCLSID false.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            // This must stay the final item and mirror the read order in Deserialize, because the
            // stream has no field markers.
            BinaryUtil.WriteCIMObject(_graphic, writer);
        }

        #endregion Internal Methods

        #region Public Properties

        /// <summary>
        /// Property for Graphic.
        /// </summary>
        /// <remarks>
        /// The graphic used by this CIMElement class.
        /// </remarks>
        public CIMGraphic Graphic
        {
            get
            {
                return _graphic;
            }
            set
            {
                // The graphic is stored by reference. Changes made inside it do not raise this
                // notification.
                _graphic = value;
                RaisePropertyChanged(_xml_element_Graphic);
            }
        }

        #endregion Public Properties
    }
}
