using System;
using System.Linq;
using System.Xml.Serialization;
using ArcGIS.Shared.Internal.CIM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Specifies the rendering information for a network dataset structure element.
    /// </summary>
    /// <remarks>This abstract base object provides the label and visibility properties for all <see
    /// cref="CIMNetworkDatasetRenderer"/> members.</remarks>
    public abstract class CIMNetworkDatasetRenderer : CIMObject
    {
        #region Private Constants
        /// <summary>
        /// The XML element name doubles as the property-changed name, so renaming it changes both
        /// the stored format and what listeners receive.
        /// </summary>
        private const string _xml_element_Label = "Label";
        private const string _xml_element_Visible = "Visible";
        #endregion

        #region Private Fields
        private string _label;
        private bool _visible;
        #endregion

        #region Public Properties
        /// <summary>
        /// The renderer label.
        /// </summary>
        public string Label
        {
            get { return _label; }
            set
            {
                _label = value;
                RaisePropertyChanged(_xml_element_Label);
            }
        }

        /// <summary>
        /// Indicates whether this renderer is active for drawing.
        /// </summary>
        public bool Visible
        {
            get { return _visible; }
            set
            {
                _visible = value;
                RaisePropertyChanged(_xml_element_Visible);
            }
        }
        #endregion

        #region XmlSerialization method overrides
        /// <summary>
        /// Reads the xml element from the given xml reader.
        /// </summary>
        /// <param name="reader">The Xml Reader Object</param>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Base elements are tried first; a name the base claims never reaches the checks
            // below.
            if (base.ReadXmlElement(reader))
                return true;

            // Returning true tells the caller this element was consumed; false leaves an unknown
            // element for the caller to handle.
            if (reader.Name == _xml_element_Label)
            {
                _label = reader.ReadBasicElement<string>();
                return true;
            }

            if (reader.Name == _xml_element_Visible)
            {
                _visible = reader.ReadBasicElement<bool>();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the xml elements to the given xml writer.
        /// </summary>
        /// <param name="writer">The Xml writer Object</param>
        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            // Base elements are written before this class's own, and a reader of this output sees
            // them in that order.
            base.WriteXmlElements(writer);
            writer.WriteElement<string>(_xml_element_Label, _label);
            writer.WriteElement<bool>(_xml_element_Visible, _visible);
        }
        #endregion

        #region Json Serialization method overrides
        private const string _json_property_label = "label";
        private const string _json_property_visible = "visible";

        /// <summary>
        /// Serializes the xml elements to the given json object.
        /// </summary>
        /// <param name="jObject">The json object.</param>
        /// <param name="settings">The serialization settings.</param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // The label is passed with a true flag while the boolean below is passed a false
            // default and the settings, so the two values go through different overloads.
            jObject.AddValueProperty(_json_property_label, _label, true);
            // False is the value given as the default for visible; a reader that finds no visible
            // property keeps the field as it was, which for a new object is false.
            jObject.AddValueProperty(_json_property_visible, _visible, false, settings);
        }

        /// <summary>
        /// Sets the values of the properties of this object from the given json object.
        /// </summary>
        /// <param name="jObject">The json object.</param>
        /// <param name="settings">The deserialization settings.</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);
            // TrySet leaves the field untouched when the property is absent, so a missing label
            // keeps its current value rather than becoming null.
            jObject.TrySetSimpleMember<string>(_json_property_label, ref _label);
            jObject.TrySetSimpleMember<bool>(_json_property_visible, ref _visible);
        }
        #endregion

        #region BinaryReader | BinaryWriter
        /// <summary>
        /// Deserializes the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {
            // Binary fields carry no names, so the read order here must match the write order in
            // Serialize exactly: base data, label, then visible.
            base.Deserialize(reader);
            // The string is read with a character-count size prefix; the writer must use the same
            // size type or every later field shifts.
            _label = Internal.CIM.BinaryUtil.ReadString(reader, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            _visible = Internal.CIM.BinaryUtil.ReadVariantBool(reader, true);
        }

        /// <summary>
        /// Serializes to binary writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="writeCLSID">if set to <c>true</c> [write CLSID].</param>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            // The base is always called with false so only the most derived class writes a class
            // id; this abstract class writes none of its own.
            base.Serialize(writer, false);
            Internal.CIM.BinaryUtil.WriteString(_label, writer, Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
            // Visible is written as a variant bool, matching ReadVariantBool in Deserialize.
            Internal.CIM.BinaryUtil.WriteVariantBool(_visible, writer);
        }
        #endregion
    }
}
