#nullable enable

using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
    /// <summary>Specifies a group header.</summary>
	public class CIMGroupHeader : CIMReportSectionElement
	{
//---------------------------------------

		#region Public Properties

        /// <summary>
        /// Gets or sets the field.
        /// </summary>
        public string? Field
		{
			get { return _field; }
			set { _field = value; RaisePropertyChanged(_xml_element_Field); }
		}

        /// <summary>
        /// Gets or sets the flag to determine whether the group header should be repeated on every page.
        /// </summary>
        public bool RepeatOnEveryPage
		{
			get { return _repeatOnEveryPage; }
			set { _repeatOnEveryPage = value; RaisePropertyChanged(_xml_element_RepeatOnEveryPage); }
		}

        #endregion Public Properties

//---------------------------------------

		#region Protected Methods

		/// <summary>Reads one of the subordinate Xml elements.</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets first claim on each element, so an element name it handles never
			// reaches the checks below.
			if (base.ReadXmlElement(reader)) return true;
			if (reader.Name == _xml_element_Field)
			{
				this._field = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_RepeatOnEveryPage)
			{
				this._repeatOnEveryPage = reader.ReadBasicElement<bool>();
				return true;
			}
			// Returning false leaves an unrecognised element to the caller rather than consuming
			// it here.
			return false;
		}

		/// <summary>Write this instance to xml</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first; ReadXmlElement matches by name, so XML order
			// matters only to readers that expect this layout.
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_Field, _field);
			writer.WriteElement<bool>(_xml_element_RepeatOnEveryPage, _repeatOnEveryPage);
		}

		#endregion Protected Methods

//---------------------------------------

		#region Internal Methods

		/// <summary>Serializes this instance to a JObject using JSON.NET</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The field is passed with a flag of true rather than a default value, unlike the bool
			// below.
			jObject.AddValueProperty(_json_property_field, _field, true);
			// The default given here is false, matching the field's initial value.
			jObject.AddValueProperty(_json_property_repeatOnEveryPage, _repeatOnEveryPage, false, settings);
		}

		/// <summary>Deserializes this instance from the provided JObject.</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_field, ref _field);
			jObject.TrySetSimpleMember(_json_property_repeatOnEveryPage, ref _repeatOnEveryPage);
		}

        /// <summary>
        /// Creates a CIM object (of this type) from the JSON string.
        /// </summary>
        public static new CIMGroupHeader FromJson(string json, JsonDeserializationSettings? settings = null) => 
            JsonUtils.FromJson<CIMGroupHeader>(json, settings);

        /// <summary>
        /// Creates a JSON string representing this CIM object.
        /// </summary>
		public override string ToJson(JsonSerializationSettings? settings = null) => JsonUtils.ToJson(this, settings);

        /// <summary>
        /// Returns a deep copy of this instance.
        /// </summary>
        public CIMGroupHeader Clone() => ProJsonUtils.Clone(this);

        #endregion Internal Methods

//---------------------------------------

		#region Private Fields

		private const string _xml_element_Field = "Field";
		private const string _xml_element_RepeatOnEveryPage = "RepeatOnEveryPage";

		private const string _json_property_field = "field";
		private const string _json_property_repeatOnEveryPage = "repeatOnEveryPage";

		private string? _field;
		private bool _repeatOnEveryPage;

		#endregion Private Fields


        #region CIMObject methods

        /// <summary/>
        internal static Guid CLSID { get; } = new Guid(0x8938A450, 0x4C21, 0x4CD4, 0x8E, 0xEF, 0x51, 0x2F, 0xD0, 0xE9, 0x90, 0xAA);

        /// <summary/>
        internal override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            // Binary reads must follow exactly the order Serialize writes: base data, field
            // string, then the bool.
            this._field = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
            this._repeatOnEveryPage = BinaryUtil.ReadVariantBool(reader, true);
        }
        /// <summary/>
        internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
        {
            // The CLSID is written only by the outermost call; the base is told not to write its
            // own, so one identifier precedes the whole object.
            if (writeCLSID)
                BinaryUtil.WriteGuid(CLSID, writer);
            base.Serialize(writer, false);
            // The string is length-prefixed by character count, matching the ReadString call in
            // Deserialize.
            BinaryUtil.WriteString(this._field, writer, BinaryUtil.StringSizeType.CharacterCount);
            BinaryUtil.WriteVariantBool(this._repeatOnEveryPage, writer);
        }
        #endregion
    }
}
