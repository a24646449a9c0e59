using System;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Represents table media information
    /// </summary>
    public class CIMTableMediaInfo : CIMMediaInfo
    {
        #region Constants
        // XML element name constants - follows naming convention of _xml_element_ + property name
        private const string _xml_element_Fields = "Fields";
        private const string _xml_element_UseLayerFields = "UseLayerFields";
        private const string _xml_element_Caption = "Caption";
        private const string _xml_element_Title = "Title";

        // JSON property name constants - follows naming convention of _json_property + property name
        private const string _json_property_fields = "fields";
        private const string _json_property_useLayerFields = "useLayerFields";
        private const string _json_property_caption = "caption";
        private const string _json_property_title = "title";
        #endregion

        #region Properties

        // Properties backing field member variables - follows naming convention _ + lowercase camel case property name

        private string[] _fields;
        /// <summary>
        /// Indicates which fields should be converted to media.
        /// This should be used when selecting fields from related tables
        /// </summary>
        public string[] Fields
        {
            get { return _fields; }
            set
            {
                _fields = value;
                // Change notifications carry the XML element name constant, which equals the
                // property name here. Keep the two equal if either is renamed, since listeners
                // receive the constant.
                RaisePropertyChanged(_xml_element_Fields);
            }
        }

        /// <summary>
        /// Setting this neither clears nor checks Fields. Both are stored and serialized
        /// independently, so any precedence between them is applied by whoever reads the object.
        /// </summary>
        private bool _useLayerFields = false;
        /// <summary>
        /// This indicates if display fields should be converted to media.
        /// In this case, AttributeMedia.Fields is ignored
        /// </summary>
        public bool UseLayerFields
        {
            get { return _useLayerFields; }
            set
            {
                _useLayerFields = value;
                RaisePropertyChanged(_xml_element_UseLayerFields);
            }
        }

        private string _caption;
        /// <summary>
        /// Table caption
        /// </summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;
                RaisePropertyChanged(_xml_element_Caption);
            }
        }

        private string _title;
        /// <summary>
        /// Table title
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(_xml_element_Title);
            }
        }
        #endregion

        #region Xml Property Readers and Writers
        /// <summary>
        /// The base class gets the first chance at each element; returning false leaves an
        /// unrecognized element to the caller. Values are assigned to backing fields, so reading
        /// raises no property-change notifications.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Let the parent object(s) try to read the element
            if (base.ReadXmlElement(reader))
            {
                return true;
            }

            // Read the custom element - if any
            else if (reader.Name == _xml_element_Fields)
            {
                // The array read here replaces any previous array as a whole; nothing is merged
                // into it.
                _fields = reader.ReadCIMSimpleArrayElement<string>();
                return true;
            }
            else if (reader.Name == _xml_element_UseLayerFields)
            {
                _useLayerFields = reader.ReadBasicElement<bool>();
                return true;
            }
            else if (reader.Name == _xml_element_Caption)
            {
                _caption = reader.ReadBasicElement<string>();
                return true;
            }
            else if (reader.Name == _xml_element_Title)
            {
                _title = reader.ReadBasicElement<string>();
                return true;
            }
            else
                return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            // Always write the base elements when writing
            // Unless the object doesn't derive from another CIM type
            base.WriteXmlElements(writer);

            // Every element is written, including false, null and empty values, so the XML form
            // keeps the same element set whatever the state.
            writer.WriteArrayElement(_xml_element_Fields, _fields, false);
            writer.WriteElement(_xml_element_UseLayerFields, _useLayerFields, false);
            writer.WriteElement(_xml_element_Caption, _caption, false);
            writer.WriteElement(_xml_element_Title, _title, false);
        }

        #endregion

        #region Json Property Readers and Writers

        /// <summary>
        /// JSON names are camel case while XML names are Pascal case. Both spellings are part of
        /// the stored formats and must not be renamed independently.
        /// </summary>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddSimpleArrayProperty(_json_property_fields, _fields);

            // The false passed here is the default and must stay equal to the initializer of
            // _useLayerFields, for the same round-trip reason as other defaulted values.
            jObject.AddValueProperty(_json_property_useLayerFields, _useLayerFields, false, settings);

            jObject.AddValueProperty(_json_property_caption, _caption, true);
            jObject.AddValueProperty(_json_property_title, _title, true);
        }

        /// <summary>
        /// As with XML, values go to backing fields, so reading JSON raises no property-change
        /// notifications.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleArrayMember(_json_property_fields, ref _fields);
            jObject.TrySetSimpleMember(_json_property_useLayerFields, ref _useLayerFields);
            jObject.TrySetSimpleMember(_json_property_caption, ref _caption);
            jObject.TrySetSimpleMember(_json_property_title, ref _title);

        }

        /// <summary>
        /// Returns a new instance parsed from json. Settings may be left null.
        /// </summary>
        public static CIMTableMediaInfo FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMTableMediaInfo>(json, settings);
        }


        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMTableMediaInfo Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        #endregion

        #region Binary Property Readers and Writers
        /// <summary>
        /// Binary class identifier for <see cref="CIMTableMediaInfo"/> 
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("70473175-BAC1-4248-9869-B3F12643546E");

        /// <summary>
        /// Fields are read back in exactly the order Serialize writes them, after the base class's
        /// part. Reordering, adding or removing a value on only one side shifts every later value
        /// in the stream. The CLSID is not consumed here, so the stream must already be past it.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {

            base.Deserialize(reader);

            _fields = reader.ReadStringArray();
            _useLayerFields = reader.ReadVariantBool(true);
            _caption = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _title = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);


        }

        /// <summary>
        /// The CLSID is written only when this object is written as a whole. The base call passes
        /// false so the base class adds no identifier of its own, and each object carries a single
        /// GUID.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            // Keep this order, and the CharacterCount size type for both strings, identical to
            // Deserialize above.
            _fields.WriteSimpleArray(writer);
            BinaryUtil.WriteVariantBool(_useLayerFields, writer);
            BinaryUtil.WriteString(_caption, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);

        }
        #endregion
    }

    /// <summary>
    /// Represents text media information
    /// </summary>
    public class CIMTextMediaInfo : CIMMediaInfo
    {
        #region Constants
        // XML element name constants - follows naming convention of _xml_element_ + property name
        private const string _xml_element_Text = "Text";

        // JSON property name constants - follows naming convention of _json_property + property name
        private const string _json_property_text = "text";
        #endregion

        #region Properties

        // Properties backing field member variables - follows naming convention _ + lowercase camel case property name

        private string _text;
        /// <summary>
        /// Text content
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                _text = value;
                RaisePropertyChanged(_xml_element_Text);
            }
        }

        #endregion

        #region Xml Property Readers and Writers
        /// <summary>
        /// As in the other media classes, base elements are tried first and unknown ones are
        /// reported with false. Assigning _text directly raises no change notification.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Let the parent object(s) try to read the element
            if (base.ReadXmlElement(reader))
            {
                return true;
            }

            // Read the custom element - if any
            else if (reader.Name == _xml_element_Text)
            {
                _text = reader.ReadBasicElement<string>();
                return true;
            }
            else
                return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            // Always write the base elements when writing
            // Unless the object doesn't derive from another CIM type
            base.WriteXmlElements(writer);

            writer.WriteElement(_xml_element_Text, _text, false);
        }

        #endregion

        #region Json Property Readers and Writers

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_text, _text, true);

        }

        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_text, ref _text);

        }

        /// <summary>
        /// Returns a new instance parsed from json. Settings may be left null.
        /// </summary>
        public static CIMTextMediaInfo FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMTextMediaInfo>(json, settings);
        }


        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMTextMediaInfo Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        #endregion

        #region Binary Property Readers and Writers
        /// <summary>
        /// Binary class identifier for <see cref="CIMTextMediaInfo"/> 
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("637D9769-5AC4-42ED-8D19-46A5CAC8269A");

        /// <summary>
        /// The read order must match Serialize below: the base part first, then the
        /// character-counted text.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {

            base.Deserialize(reader);

            _text = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
        }

        /// <summary>
        /// As in the other media classes, only the outermost call writes the CLSID, and the base
        /// part follows without one.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            BinaryUtil.WriteString(_text, writer, BinaryUtil.StringSizeType.CharacterCount);

        }
        #endregion
    }

    /// <summary>
    /// Represents utility network associations media information
    /// </summary>
    public class CIMUtilityNetworkAssociationsMediaInfo : CIMMediaInfo
    {
        #region Constants
        // XML element name constants - follows naming convention of _xml_element_ + property name
        private const string _xml_element_Caption = "Caption";
        private const string _xml_element_Title = "Title";
        private const string _xml_element_DisplayCount = "DisplayCount";
        private const string _xml_element_Associations = "Associations";

        // JSON property name constants - follows naming convention of _json_property + property name
        private const string _json_property_caption = "caption";
        private const string _json_property_title = "title";
        private const string _json_property_displayCount = "displayCount";
        private const string _json_property_associations = "associations";
        #endregion

        #region Properties

        // Properties backing field member variables - follows naming convention _ + lowercase camel case property name
        private string _caption;
        /// <summary>
        /// Description caption
        /// </summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;
                RaisePropertyChanged(_xml_element_Caption);
            }
        }

        private string _title;
        /// <summary>
        /// Description title
        /// </summary>
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(_xml_element_Title);
            }
        }

        /// <summary>
        /// This is the row count used when nothing sets it. The JSON writer passes the same 100 as
        /// its default, so change both together.
        /// </summary>
        private int _displayCount = 100;
        /// <summary>
        /// This indicates how many rows should be included in the results before paging is applied.
        /// </summary>
        public int DisplayCount
        {
            get { return _displayCount; }
            set
            {
                _displayCount = value;
                RaisePropertyChanged(_xml_element_DisplayCount);
            }
        }

        private CIMPopupUtilityNetworkAssociation[] _associations;
        /// <summary>
        /// Utility network associations
        /// </summary>
        public CIMPopupUtilityNetworkAssociation[] Associations
        {
            get { return _associations; }
            set
            {
                _associations = value;
                RaisePropertyChanged(_xml_element_Associations);
            }
        }

        #endregion

        #region Xml Property Readers and Writers
        /// <summary>
        /// Base elements are tried first. Values go straight to backing fields, so no change
        /// notifications are raised while reading.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Let the parent object(s) try to read the element
            if (base.ReadXmlElement(reader))
            {
                return true;
            }

            // Read the custom element - if any
            else if (reader.Name == _xml_element_Caption)
            {
                _caption = reader.ReadBasicElement<string>();
                return true;
            }
            else if (reader.Name == _xml_element_Title)
            {
                _title = reader.ReadBasicElement<string>();
                return true;
            }
            else if (reader.Name == _xml_element_DisplayCount)
            {
                _displayCount = reader.ReadBasicElement<int>();
                return true;
            }
            else if (reader.Name == _xml_element_Associations)
            {
                _associations = reader.ReadCIMArrayElement<CIMPopupUtilityNetworkAssociation>();
                return true;
            }
            else
                return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            // Always write the base elements when writing
            // Unless the object doesn't derive from another CIM type
            base.WriteXmlElements(writer);

            // DisplayCount is always written to XML, even at its default of 100, unlike the
            // defaulted JSON property.
            writer.WriteElement(_xml_element_Caption, _caption, false);
            writer.WriteElement(_xml_element_Title, _title, false);
            writer.WriteElement(_xml_element_DisplayCount, _displayCount, false);
            writer.WriteArrayElement(_xml_element_Associations, _associations, false);
        }

        #endregion

        #region Json Property Readers and Writers

        /// <summary>
        /// The JSON names here are camel case and the XML names Pascal case. Both spellings are
        /// part of the stored formats.
        /// </summary>
        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            jObject.AddValueProperty(_json_property_caption, _caption, true);
            jObject.AddValueProperty(_json_property_title, _title, true);
            // The 100 passed here is the JSON default and must stay equal to the initializer of
            // _displayCount. A value equal to the default can be left out of the output, and
            // reading then keeps the field's initial value. If the two numbers differ, a round
            // trip would change the count.
            jObject.AddValueProperty(_json_property_displayCount, _displayCount, 100, settings);

            jObject.AddCIMObjectArrayProperty(_json_property_associations, _associations, settings);

        }

        /// <summary>
        /// Values are assigned to backing fields, so no change notifications are raised while
        /// reading.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_caption, ref _caption);
            jObject.TrySetSimpleMember(_json_property_title, ref _title);
            jObject.TrySetSimpleMember(_json_property_displayCount, ref _displayCount);

            jObject.TrySetCIMObjectArrayMember(_json_property_associations, ref _associations, settings);

        }

        /// <summary>
        /// Returns a new instance parsed from json. Settings may be left null.
        /// </summary>
        public static CIMUtilityNetworkAssociationsMediaInfo FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMUtilityNetworkAssociationsMediaInfo>(json, settings);
        }


        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMUtilityNetworkAssociationsMediaInfo Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        #endregion

        #region Binary Property Readers and Writers
        /// <summary>
        /// Binary class identifier for <see cref="CIMUtilityNetworkAssociationsMediaInfo"/> 
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("DA5957E5-F251-4DA9-A60B-6CE117A2363A");

        /// <summary>
        /// The read order must match Serialize below: caption, title, display count, then
        /// associations.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {

            base.Deserialize(reader);

            _caption = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _title = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
            _displayCount = reader.ReadInt32();
            // Associations come last in the stream, matching the write order. The array is filled
            // through the ref argument.
            BinaryUtil.ReadCIMObjectArray(ref _associations, reader);


        }

        /// <summary>
        /// The CLSID is written at most once per object; the base part is written without its own
        /// identifier.
        /// </summary>
        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            BinaryUtil.WriteString(_caption, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
            // DisplayCount goes out as a raw 4-byte Int32 and is read back with ReadInt32.
            // Changing its type changes the stream layout.
            writer.Write(_displayCount);
            _associations.WriteCIMObjectArray(writer);
        }
        #endregion
    }

    /// <summary>
    /// Represents aspect ratio used to size images in a media
    /// </summary>
    public class CIMAspectRatio : CIMObject
    {
        #region Constants
        // XML element name constants - follows naming convention of _xml_element_ + property name
        private const string _xml_element_Width = "Width";
        private const string _xml_element_Height = "Height";

        // JSON property name constants - follows naming convention of _json_property + property name
        private const string _json_property_width = "width";
        private const string _json_property_height = "height";
        #endregion

        #region Properties

        // Properties backing field member variables - follows naming convention _ + lowercase camel case property name

        private double _width = 16;
        /// <summary>
        /// Ratio horizontal width
        /// </summary>
        public double Width
        {
            get { return _width; }
            set
            {
                _width = value;
                RaisePropertyChanged(_xml_element_Width);
            }
        }

        /// <summary>
        /// Together with the width default of 16 this gives a 16:9 ratio. An image 320 units wide
        /// is then 180 high (320 × 9 / 16).
        /// </summary>
        private double _height = 9;
        /// <summary>
        /// Ratio vertical height
        /// </summary>
        public double Height
        {
            get { return _height; }
            set
            {
                _height = value;
                RaisePropertyChanged(_xml_element_Height);
            }
        }
        #endregion

        #region Xml Property Readers and Writers
        /// <summary>
        /// Base elements are tried first. Width and height are assigned without raising change
        /// notifications.
        /// </summary>
        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Let the parent object(s) try to read the element
            if (base.ReadXmlElement(reader))
            {
                return true;
            }

            // Read the custom element - if any
            else if (reader.Name == _xml_element_Width)
            {
                _width = reader.ReadBasicElement<double>();
                return true;
            }
            else if (reader.Name == _xml_element_Height)
            {
                _height = reader.ReadBasicElement<double>();
                return true;
            }
            else
                return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            // Always write the base elements when writing
            // Unless the object doesn't derive from another CIM type
            base.WriteXmlElements(writer);

            // Both values are always written to XML, even at their 16 and 9 defaults.
            writer.WriteElement(_xml_element_Width, _width, false);
            writer.WriteElement(_xml_element_Height, _height, false);
        }

        #endregion

        #region Json Property Readers and Writers

        internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);

            // The defaults 16 and 9 must stay equal to the field initializers. A width or height
            // written with its default may be absent when read back and then keeps the initial
            // value.
            jObject.AddValueProperty(_json_property_width, _width, 16d, settings);
            jObject.AddValueProperty(_json_property_height, _height, 9d, settings);
        }

        /// <summary>
        /// A missing width or height leaves the field at its current value, 16 or 9 on a new
        /// instance.
        /// </summary>
        internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            jObject.TrySetSimpleMember(_json_property_width, ref _width);
            jObject.TrySetSimpleMember(_json_property_height, ref _height);
        }

        /// <summary>
        /// Returns a new instance parsed from json. Settings may be left null.
        /// </summary>
        public static CIMAspectRatio FromJson(string json, JsonDeserializationSettings settings = null)
        {
            return JsonUtils.FromJson<CIMAspectRatio>(json, settings);
        }


        public override string ToJson(JsonSerializationSettings settings = null)
        {
            return JsonUtils.ToJson(this, settings);
        }

        public CIMAspectRatio Clone()
        {
            return ProJsonUtils.Clone(this);
        }

        #endregion

        #region Binary Property Readers and Writers
        /// <summary>
        /// Binary class identifier for <see cref="CIMAspectRatio"/> 
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("09FF99E3-3E53-46EB-8010-E6E2A1C914F0");

        /// <summary>
        /// Width is read before height, matching Serialize; swapping them would silently turn a
        /// 16:9 ratio into 9:16.
        /// </summary>
        internal override void Deserialize(System.IO.BinaryReader reader)
        {

            base.Deserialize(reader);

            _width = reader.ReadDouble();
            _height = reader.ReadDouble();
        }

        internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);

            base.Serialize(writer, false);

            // These are two raw 8-byte doubles, so this class adds 16 bytes after the base part.
            writer.Write(_width);
            writer.Write(_height);

        }
        #endregion
    }

}
