using ArcGIS.Core.Internal.CIM;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using System;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// CIM that defines a stretch class, which includes customer cut points and cooresponding labels.
    /// </summary>
	public class CIMRasterStretchClass : CIMObject   
    {

        #region Xml Constants

        // element name constants
        private const string _xml_element_Label = "Label";
        /// <summary>
        /// Element names read and written by the XML methods below. Renaming one breaks reading of
        /// existing XML.
        /// </summary>
        private const string _xml_element_Value = "Value";
        #endregion

        #region Xml Properties

        private string _label;
        private double _value;

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
		public string Label
        {
            get { return _label; }
            set
            {
                // The notification name comes from the XML element constant, so renaming that
                // constant changes what listeners receive.
                _label = value;
                RaisePropertyChanged(_xml_element_Label);
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
		public double Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged(_xml_element_Value);
            }
        }


        #endregion


        /// <summary>
        /// Reads the and populate the element.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
		protected override bool ReadXmlElement(XmlReader reader)
        {
            // The base class handles its own elements first. Only names it leaves unclaimed are
            // checked against Label and Value.
            if (base.ReadXmlElement(reader))
                return true;
            
            if (reader.Name == _xml_element_Label)
            {
                _label = reader.ReadBasicElement<string>();
                return true;
            }
            
            if (reader.Name == _xml_element_Value)
            {
                _value = reader.ReadBasicElement<double>();
                return true;
            }

            // False marks the element as not belonging to this class.
            return false;
        }

        /// <summary>
        /// Writes the XML elements.
        /// </summary>
        /// <param name="writer">The writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
        {
            base.WriteXmlElements(writer);

            // Both elements are always written, whatever their values.
            writer.WriteElement(_xml_element_Label, _label);
            writer.WriteElement(_xml_element_Value, _value);
        }

        #region Json Constants

        // property name constants
        private const string _json_property_label = "label";
        /// <summary>
        /// JSON property names that saved JSON depends on.
        /// </summary>
        private const string _json_property_value = "value";

        #endregion

        /// <summary>
		/// Do not make a public instance of this class
        /// <para/>
        /// Implementation supporting .json file format.
        /// <para>
        /// This method is used by the ToJson method. It is separated out from ToJson so that derived classes
        /// have an opportunity to add their specific properties to JObject, prior to it being rendered out as JSON
        /// string.
        /// </para>
        /// </summary>
        /// <param name="jObject">The j object.</param>
        /// <param name="settings">The settings.</param>
        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The label is added without the settings argument, unlike the value below.
            jObject.AddValueProperty(_json_property_label, _label, true);
            // The default 0d matches the value a double field holds in a new instance, since
            // _value has no initializer.
            jObject.AddValueProperty(_json_property_value, _value, 0d, settings);
        }

        /// <summary>
        /// Do not make a public instance of this class
        /// <para/>
        /// Implementation supporting .json file format.
        /// </summary>
        /// <param name="jObject">The j object.</param>
        /// <param name="settings">The settings.</param>
        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // Both members are set through ref straight into the fields, so loading from JSON
            // raises no property-changed events.
            jObject.TrySetSimpleMember(_json_property_label, ref _label);
            jObject.TrySetSimpleMember(_json_property_value, ref _value);
        }

        /// <summary>
        /// Deserializes a <see cref="CIMRasterStretchClass"/> from a string of JSON.
        /// </summary>
		/// <param name="json">The input JSON string.</param>
        /// <param name="settings">Settings object providing additional settings for the deserialization.</param>
        /// <returns>A <see cref="CIMRasterStretchClass"/> instance implementing the JSON.</returns>
		public static CIMRasterStretchClass FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // JsonUtils creates the instance and fills it through the Deserialize override above.
            return JsonUtils.FromJson<CIMRasterStretchClass>(json, settings);
        }

        /// <summary>
        /// Return a string of JSON for this <see cref="CIMRasterStretchClass"/> object.
        /// </summary>
        /// <param name="settings">Settings object providing additional settings for the serialization.</param>
        /// <returns>A JSON string representing the object.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Clone this CIMRasterStretchClass object.
        /// </summary>
        /// <returns>A new CIMRasterStretchClass that is a clone of this instance.</returns>
        public CIMRasterStretchClass Clone()
        {
            // The clone is made through the serialization path, so it holds exactly the serialized
            // fields: the label and the value.
            return ProJsonUtils.Clone(this);
        }


        #region Implementation supporting .pctx/.gsca/.lrcx

        /// <summary>
        /// Do not make a public instance of this class
        /// <para/>
        /// Implementation supporting .pctx/.gsca/.lrcx file format.
        /// </summary>
        /// <param name="reader">The reader.</param>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // The label is stored with a character-count length prefix. Serialize must use the
            // same StringSizeType or the following double is read from the wrong offset.
            _label = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            // Value follows the label directly. The read order must match Serialize exactly
            // because nothing in the stream tags the fields.
            _value = reader.ReadDouble();
        }

        /// <summary>
        /// Do not make a public instance of this class
        /// <para/>
        /// Implementation supporting .pctx/.gsca/.lrcx file format.
        /// </summary>
        /// <param name="writer">The writer.</param>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
            {
                BinaryUtil.WriteGuid(CLSID, writer);
            }

            // Base data first, with writeCLSID false so the GUID written above is not repeated by
            // the base.
            base.Serialize(writer, false);
            // Same size-prefix mode as the read in Deserialize.
            BinaryUtil.WriteString(_label, writer, BinaryUtil.StringSizeType.CharacterCount);
            writer.Write(_value);
        }

        /// <summary>  
        /// CLSID for this object.
        /// </summary>
        internal new static Guid CLSID { get; } = new Guid(0xFD349A8B, 0xDD0C, 0x418D, 0xA3, 0x42, 0xA4, 0x83, 0x90, 0xDE, 0xEA, 0x14);
        #endregion
    }
}
