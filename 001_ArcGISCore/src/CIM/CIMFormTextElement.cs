/*
 * Describes a form text element with three settings: its text, a format enum and the name of a
 * visibility expression. It carries them through XML, JSON and binary forms after the base
 * CIMFormElement data. TextFormat starts as PlainText, while both strings start as null. Every
 * serializer handles text, then format, then expression name, and the binary reader expects the
 * same sequence the writer produced.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using Newtonsoft.Json;
using System.IO;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Core.CIM
{
    /// <summary>
    /// Derives from CIMFormElement directly, not from CIMFormInput like the input classes above.
    /// </summary>
    public class CIMFormTextElement : CIMFormElement
    {
        private const string _xml_element_Text = "Text";
        private const string _xml_element_TextFormat = "TextFormat";
        private const string _xml_element_VisibilityExpressionName = "VisibilityExpressionName";

        // property backing variables
		private string _text;
		/// <summary>
		/// A new instance has PlainText here. When JSON has no textFormat, the by-ref helper
		/// receives the field with this value already in place.
		/// </summary>
		private FormTextElementFormat _textFormat = FormTextElementFormat.PlainText;
		/// <summary>
		/// Holds only a name string. This class does not resolve or check it against anything.
		/// </summary>
		private string _visibilityExpressionName;

        /// <summary>
        /// Text
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                // The notice name is the XML element constant, which is the same text as the
                // property name.
                RaisePropertyChanged(_xml_element_Text);
            }
        }

        /// <summary>
        /// TextFormat
        /// </summary>
        public FormTextElementFormat TextFormat
        {
            get
            {
                return _textFormat;
            }
            set
            {
                _textFormat = value;
                RaisePropertyChanged(_xml_element_TextFormat);
            }
        }

        /// <summary>
        /// VisibilityExpressionName
        /// </summary>
        public string VisibilityExpressionName
        {
            get
            {
                return _visibilityExpressionName;
            }
            set
            {
                _visibilityExpressionName = value;
                RaisePropertyChanged(_xml_element_VisibilityExpressionName);
            }
        }

        protected override bool ReadXmlElement(System.Xml.XmlReader reader)
        {
            // Base elements are matched first. The three names below are tried only when the base
            // returns false.
            if (base.ReadXmlElement(reader))
                return true;
            if (reader.Name == _xml_element_Text)
            {
              _text = reader.ReadBasicElement<string>();
              return true;
            }
            if (reader.Name == _xml_element_TextFormat)
            {
              // The enum is read with the basic-element reader, just like the strings.
              _textFormat = reader.ReadBasicElement<FormTextElementFormat>();
              return true;
            }
            if (reader.Name == _xml_element_VisibilityExpressionName)
            {
              _visibilityExpressionName = reader.ReadBasicElement<string>();
              return true;
            }
            // False leaves an unknown element for the caller.
            return false;
        }

        protected override void WriteXmlElements(System.Xml.XmlWriter writer)
        {
            base.WriteXmlElements(writer);
            writer.WriteElement(_xml_element_Text, _text, false);
            writer.WriteElement(_xml_element_TextFormat, _textFormat, false);
            // Written after the base data in the fixed order text, format, expression name.
            // Reading back matches by name.
            writer.WriteElement(_xml_element_VisibilityExpressionName, _visibilityExpressionName, false);
        }

        private const string _json_property_text = "text";
        private const string _json_property_textFormat = "textFormat";
        private const string _json_property_visibilityExpressionName = "visibilityExpressionName";

        internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
        {
            base.Serialize(jObject, settings);
            // string _text;
            {
              // The string overload takes a flag and no settings, unlike the long overloads in the
              // other form inputs.
              jObject.AddValueProperty(_json_property_text, _text, true);
            }

            // FormTextElementFormat _textFormat;
            {
              // The enum is written as its ToString name. An undefined value would appear as a
              // number.
              jObject[_json_property_textFormat] = _textFormat.ToString();
            }

            // string _visibilityExpressionName;
            {
              jObject.AddValueProperty(_json_property_visibilityExpressionName, _visibilityExpressionName, true);
            }
        }

        internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
        {
            base.Deserialize(jObject, settings);

            // string _text;
            {
              // By ref, so the field keeps its current value unless the helper assigns it.
              jObject.TrySetSimpleMember<string>(_json_property_text, ref _text);
            }

            // FormTextElementFormat _textFormat;
            {
              // Also by ref, so PlainText stays on a new instance when the helper does not assign
              // a value.
              jObject.TrySetEnumMember<FormTextElementFormat>(_json_property_textFormat, ref _textFormat);
            }

            // string _visibilityExpressionName;
            {
              jObject.TrySetSimpleMember<string>(_json_property_visibilityExpressionName, ref _visibilityExpressionName);
            }

        }

        /// <summary>
        /// Create an instance of CIMFormTextElement from a Json string.
        /// </summary>
        public static new CIMFormTextElement FromJson(string json, JsonDeserializationSettings settings = null)
        {
            // Declared static new, so it hides CIMFormElement's FromJson and returns this type.
            return json.FromJson<CIMFormTextElement>(settings);
        }

        /// <summary>
        /// Serialize this object to a json string.
        /// </summary>
        public override string ToJson(JsonSerializationSettings settings = null)
        {
			return ArcGIS.Shared.Internal.CIM.JsonUtils.ToJson(this, settings);
        }

        /// <summary>
        /// Create a Clone of this object.
        /// </summary>
        public new CIMFormTextElement Clone()
        {
            // Declared new, so a call through a CIMFormElement reference runs the base Clone
            // instead.
            return ProJsonUtils.Clone(this);
        }
        /// <summary>
        /// Identifies this class in binary data. It is written only when writeCLSID is true.
        /// </summary>
        internal static Guid CLSID { get; } = new Guid("ff609135-ad2b-4da3-af83-290538d95b0e");

		/// <summary>
		/// Reads the base data, then a string, a 32-bit integer and another string, matching
		/// Serialize's order. Any GUID must already have been consumed.
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
			// string _text;
			_text = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// FormTextElementFormat _textFormat;
            _textFormat = (FormTextElementFormat)reader.ReadInt32();
			// string _visibilityExpressionName;
			_visibilityExpressionName = Core.Internal.CIM.BinaryUtil.ReadString(reader, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
        }

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            if (writeCLSID)
               Internal.CIM.BinaryUtil.WriteGuid(CLSID, writer);

            // False keeps the base from writing a GUID of its own after this class's.
            base.Serialize(writer, false);
			// string _text;
			Core.Internal.CIM.BinaryUtil.WriteString(_text, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);
			// FormTextElementFormat _textFormat;
			writer.Write(Convert.ToInt32(_textFormat));
			// string _visibilityExpressionName;
			Core.Internal.CIM.BinaryUtil.WriteString(_visibilityExpressionName, writer, Core.Internal.CIM.BinaryUtil.StringSizeType.CharacterCount);

        }

    }
}
