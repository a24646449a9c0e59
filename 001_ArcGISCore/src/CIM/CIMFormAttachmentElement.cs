/*
 * Holds the settings of an attachment element on a form and moves them between three formats: XML,
 * JSON and a binary stream. Each format has a read and write pair that first hands off to
 * CIMFormElement and then handles this class's twelve fields in one fixed sequence, so the base
 * portion always comes before these fields. The AttachmentInput field is a nested
 * CIMFormAttachmentInput that is read and written through the CIM object helpers rather than as a
 * plain value. Public setters raise a change notification, but every reader assigns the backing
 * fields directly, so loading from any format raises no notifications.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Shared.Internal.CIM;
using SJOE = ArcGIS.Shared.Internal.CIM.SharedJObjectExtensions;
using BU = ArcGIS.Core.Internal.CIM.BinaryUtil;
namespace ArcGIS.Core.CIM {
	public class CIMFormAttachmentElement : CIMFormElement {

		/// <summary>
		/// XML element names. The setters also pass these same strings to RaisePropertyChanged, so
		/// renaming one changes both the XML tag and the name reported in change notifications.
		/// </summary>
		private const string _xml_element_AllowUserRename = "AllowUserRename";
		private const string _xml_element_AttachmentKeyword = "AttachmentKeyword";
		private const string _xml_element_Description = "Description";
		private const string _xml_element_DisplayFilename = "DisplayFilename";
		private const string _xml_element_EditableExpressionName = "EditableExpressionName";
		private const string _xml_element_FilenameExpression = "FilenameExpression";
		private const string _xml_element_AttachmentInput = "AttachmentInput";
		private const string _xml_element_Label = "Label";
		private const string _xml_element_MaxAttachmentCount = "MaxAttachmentCount";
		private const string _xml_element_MinAttachmentCount = "MinAttachmentCount";
		private const string _xml_element_UseOriginalFilename = "UseOriginalFilename";
		private const string _xml_element_VisibilityExpressionName = "VisibilityExpressionName";


		/// <summary>
		/// JSON property names, the camel-cased forms of the XML names. They are used only by the
		/// JSON Serialize and Deserialize pair.
		/// </summary>
		private const string _json_property_allowUserRename = "allowUserRename";
		private const string _json_property_attachmentKeyword = "attachmentKeyword";
		private const string _json_property_description = "description";
		private const string _json_property_displayFilename = "displayFilename";
		private const string _json_property_editableExpressionName = "editableExpressionName";
		private const string _json_property_filenameExpression = "filenameExpression";
		private const string _json_property_attachmentInput = "attachmentInput";
		private const string _json_property_label = "label";
		private const string _json_property_maxAttachmentCount = "maxAttachmentCount";
		private const string _json_property_minAttachmentCount = "minAttachmentCount";
		private const string _json_property_useOriginalFilename = "useOriginalFilename";
		private const string _json_property_visibilityExpressionName = "visibilityExpressionName";
		private bool _allowUserRename;

		/// <summary>
		/// Each setter assigns the field and then raises a notification named by the XML constant,
		/// even when the new value equals the old one.
		/// </summary>
		public bool AllowUserRename {
			get { return _allowUserRename; }
			set {
				_allowUserRename = value;
				RaisePropertyChanged(_xml_element_AllowUserRename);
			}
		}

		private string _attachmentKeyword;

		public string AttachmentKeyword {
			get { return _attachmentKeyword; }
			set {
				_attachmentKeyword = value;
				RaisePropertyChanged(_xml_element_AttachmentKeyword);
			}
		}

		private string _description;

		public string Description {
			get { return _description; }
			set {
				_description = value;
				RaisePropertyChanged(_xml_element_Description);
			}
		}

		private bool _displayFilename;

		public bool DisplayFilename {
			get { return _displayFilename; }
			set {
				_displayFilename = value;
				RaisePropertyChanged(_xml_element_DisplayFilename);
			}
		}

		private string _editableExpressionName;

		public string EditableExpressionName {
			get { return _editableExpressionName; }
			set {
				_editableExpressionName = value;
				RaisePropertyChanged(_xml_element_EditableExpressionName);
			}
		}

		private string _filenameExpression;

		public string FilenameExpression {
			get { return _filenameExpression; }
			set {
				_filenameExpression = value;
				RaisePropertyChanged(_xml_element_FilenameExpression);
			}
		}

		private CIMFormAttachmentInput _attachmentInput;

		public CIMFormAttachmentInput AttachmentInput {
			get { return _attachmentInput; }
			set {
				_attachmentInput = value;
				RaisePropertyChanged(_xml_element_AttachmentInput);
			}
		}

		private string _label;

		public string Label {
			get { return _label; }
			set {
				_label = value;
				RaisePropertyChanged(_xml_element_Label);
			}
		}

		/// <summary>
		/// Starts at -1 rather than 0. A new instance read from XML without a MaxAttachmentCount
		/// element keeps -1, and the JSON writer passes that same -1 to AddValueProperty with this
		/// field.
		/// </summary>
		private long _maxAttachmentCount = -1;

		public long MaxAttachmentCount {
			get { return _maxAttachmentCount; }
			set {
				_maxAttachmentCount = value;
				RaisePropertyChanged(_xml_element_MaxAttachmentCount);
			}
		}
		/// <summary>
		/// Starts at 0, and the JSON writer pairs it with (long)0.
		/// </summary>
		private long _minAttachmentCount;

		public long MinAttachmentCount {
			get { return _minAttachmentCount; }
			set {
				_minAttachmentCount = value;
				RaisePropertyChanged(_xml_element_MinAttachmentCount);
			}
		}
		/// <summary>
		/// Starts true, so a new instance read from XML that omits UseOriginalFilename stays true.
		/// The JSON writer passes true with it as well.
		/// </summary>
		private bool _useOriginalFilename = true;

		public bool UseOriginalFilename {
			get { return _useOriginalFilename; }
			set {
				_useOriginalFilename = value;
				RaisePropertyChanged(_xml_element_UseOriginalFilename);
			}
		}

		private string _visibilityExpressionName;

		public string VisibilityExpressionName {
			get { return _visibilityExpressionName; }
			set {
				_visibilityExpressionName = value;
				RaisePropertyChanged(_xml_element_VisibilityExpressionName);
			}
		}



		/// <summary>
		/// Returns true when the element at the reader's current position was consumed, either by
		/// CIMFormElement or by one of the name checks here. It returns false when nothing matched,
		/// so the caller can deal with that element. The base is asked first, so an element name
		/// the base knows never reaches these checks. Each match reads only that one element, and
		/// any element not present leaves its field at its current value.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader) {
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_AllowUserRename) {
				_allowUserRename = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_AttachmentKeyword) {
				_attachmentKeyword = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_Description) {
				_description = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_DisplayFilename) {
				_displayFilename = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_EditableExpressionName) {
				_editableExpressionName = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_FilenameExpression) {
				_filenameExpression = reader.ReadBasicElement<string>();
				return true;
			}

			// The declared type is abstract, so any object stored here is an instance of a
			// subclass such as CIMFormAudioInput.
			if (reader.Name == _xml_element_AttachmentInput) {
				_attachmentInput = reader.ReadCIMElement<CIMFormAttachmentInput>();
				return true;
			}

			if (reader.Name == _xml_element_Label) {
				_label = reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_MaxAttachmentCount) {
				_maxAttachmentCount = reader.ReadBasicElement<long>();
				return true;
			}

			if (reader.Name == _xml_element_MinAttachmentCount) {
				_minAttachmentCount = reader.ReadBasicElement<long>();
				return true;
			}

			if (reader.Name == _xml_element_UseOriginalFilename) {
				_useOriginalFilename = reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_VisibilityExpressionName) {
				_visibilityExpressionName = reader.ReadBasicElement<string>();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Writes the base elements first, then all twelve fields in the order the constants are
		/// declared. ReadXmlElement matches by name, so this order shapes the output but does not
		/// matter when reading it back.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer) {
			base.WriteXmlElements(writer);

			writer.WriteElement(_xml_element_AllowUserRename, _allowUserRename, false);
			writer.WriteElement(_xml_element_AttachmentKeyword, _attachmentKeyword, false);
			writer.WriteElement(_xml_element_Description, _description, false);
			writer.WriteElement(_xml_element_DisplayFilename, _displayFilename, false);
			writer.WriteElement(_xml_element_EditableExpressionName, _editableExpressionName, false);
			writer.WriteElement(_xml_element_FilenameExpression, _filenameExpression, false);
			writer.WriteElement(_xml_element_AttachmentInput, _attachmentInput, false);
			writer.WriteElement(_xml_element_Label, _label, false);
			writer.WriteElement(_xml_element_MaxAttachmentCount, _maxAttachmentCount, false);
			writer.WriteElement(_xml_element_MinAttachmentCount, _minAttachmentCount, false);
			writer.WriteElement(_xml_element_UseOriginalFilename, _useOriginalFilename, false);
			writer.WriteElement(_xml_element_VisibilityExpressionName, _visibilityExpressionName, false);
		}

		/// <summary>
		/// Writes the base properties into the same JObject, then one property per field. String
		/// properties take a bool flag. The bools and counts take a value plus settings, and those
		/// values match the field initializers: false, false, -1, 0 and true.
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings) {
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_allowUserRename, _allowUserRename, false, settings);
			jObject.AddValueProperty(_json_property_attachmentKeyword, _attachmentKeyword, true);
			jObject.AddValueProperty(_json_property_description, _description, true);
			jObject.AddValueProperty(_json_property_displayFilename, _displayFilename, false, settings);
			jObject.AddValueProperty(_json_property_editableExpressionName, _editableExpressionName, true);
			jObject.AddValueProperty(_json_property_filenameExpression, _filenameExpression, true);
			// The nested input goes through AddCIMObjectProperty, which receives the settings, so
			// it is written under the same options as this object.
			jObject.AddCIMObjectProperty(_json_property_attachmentInput, _attachmentInput, settings);
			jObject.AddValueProperty(_json_property_label, _label, true);
			jObject.AddValueProperty(_json_property_maxAttachmentCount, _maxAttachmentCount, -1, settings);
			jObject.AddValueProperty(_json_property_minAttachmentCount, _minAttachmentCount, (long)0, settings);
			jObject.AddValueProperty(_json_property_useOriginalFilename, _useOriginalFilename, true, settings);
			jObject.AddValueProperty(_json_property_visibilityExpressionName, _visibilityExpressionName, true);
		}

		/// <summary>
		/// Reads the base members first, then looks up each field by JSON name and passes a ref to
		/// its backing field. JObject lookup is by name, so the order of properties in the JSON
		/// does not matter. The nested input is built through TrySetCIMObjectMember with the
		/// settings.
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings) {
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember(_json_property_allowUserRename, ref _allowUserRename);
			jObject.TrySetSimpleMember(_json_property_attachmentKeyword, ref _attachmentKeyword);
			jObject.TrySetSimpleMember(_json_property_description, ref _description);
			jObject.TrySetSimpleMember(_json_property_displayFilename, ref _displayFilename);
			jObject.TrySetSimpleMember(_json_property_editableExpressionName, ref _editableExpressionName);
			jObject.TrySetSimpleMember(_json_property_filenameExpression, ref _filenameExpression);
			jObject.TrySetCIMObjectMember(_json_property_attachmentInput, ref _attachmentInput, settings);
			jObject.TrySetSimpleMember(_json_property_label, ref _label);
			jObject.TrySetSimpleMember(_json_property_maxAttachmentCount, ref _maxAttachmentCount);
			jObject.TrySetSimpleMember(_json_property_minAttachmentCount, ref _minAttachmentCount);
			jObject.TrySetSimpleMember(_json_property_useOriginalFilename, ref _useOriginalFilename);
			jObject.TrySetSimpleMember(_json_property_visibilityExpressionName, ref _visibilityExpressionName);
		}

		public static CIMFormAttachmentElement FromJson(string json, JsonDeserializationSettings settings = null) {
			return JsonUtils.FromJson<CIMFormAttachmentElement>(json, settings);
		}

		public override string ToJson(JsonSerializationSettings settings = null) {
			return JsonUtils.ToJson(this, settings);
		}

		public CIMFormAttachmentElement Clone() {
			return ProJsonUtils.Clone<CIMFormAttachmentElement>(this);
		}

		/// <summary>
		/// Class identifier written ahead of this object's binary data when Serialize is called
		/// with writeCLSID true. The binary Deserialize here never reads it.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid((uint)885157700, (ushort)36199, (ushort)18010, (byte)162, (byte)174, (byte)183, (byte)92, (byte)20, (byte)56, (byte)237, (byte)221);

		/// <summary>
		/// Reads the binary layout that the binary Serialize writes: the base data, then the twelve
		/// fields in one fixed order with no names or markers, so each read must line up with its
		/// matching write. Strings carry a character-count size, the two counts are raw 8-byte
		/// integers, and the nested input comes from BU.ReadCIMObject. The CLSID is not read here,
		/// so the stream must already be positioned past it.
		/// </summary>
		internal override void Deserialize(BinaryReader reader) {
			base.Deserialize(reader);

			_allowUserRename = BU.ReadVariantBool(reader, true);
			_attachmentKeyword = BU.ReadString(reader, BU.StringSizeType.CharacterCount);
			_description = BU.ReadString(reader, BU.StringSizeType.CharacterCount);
			_displayFilename = BU.ReadVariantBool(reader, true);
			_editableExpressionName = BU.ReadString(reader, BU.StringSizeType.CharacterCount);
			_filenameExpression = BU.ReadString(reader, BU.StringSizeType.CharacterCount);
			// The as cast yields null instead of throwing if ReadCIMObject returns an object that
			// is not a CIMFormAttachmentInput.
			_attachmentInput = BU.ReadCIMObject(reader) as CIMFormAttachmentInput;
			_label = BU.ReadString(reader, BU.StringSizeType.CharacterCount);
			// MaxAttachmentCount comes before MinAttachmentCount, matching the write order.
			// Swapping the order on only one side would exchange the two counts.
			_maxAttachmentCount = reader.ReadInt64();
			_minAttachmentCount = reader.ReadInt64();
			_useOriginalFilename = BU.ReadVariantBool(reader, true);
			_visibilityExpressionName = BU.ReadString(reader, BU.StringSizeType.CharacterCount);


		}

		/// <summary>
		/// Writes the CLSID only when writeCLSID is true, then calls the base with false so that
		/// only this class's identifier can be written. The fields then follow in the order
		/// Deserialize expects, with the nested input written through BU.WriteCIMObject.
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) {
			if (writeCLSID)
				BU.WriteGuid(CLSID, writer);

			base.Serialize(writer, false);

			BU.WriteVariantBool(_allowUserRename, writer);
			BU.WriteString(_attachmentKeyword, writer, BU.StringSizeType.CharacterCount);
			BU.WriteString(_description, writer, BU.StringSizeType.CharacterCount);
			BU.WriteVariantBool(_displayFilename, writer);
			BU.WriteString(_editableExpressionName, writer, BU.StringSizeType.CharacterCount);
			BU.WriteString(_filenameExpression, writer, BU.StringSizeType.CharacterCount);
			BU.WriteCIMObject(_attachmentInput, writer);
			BU.WriteString(_label, writer, BU.StringSizeType.CharacterCount);
			writer.Write(_maxAttachmentCount);
			writer.Write(_minAttachmentCount);
			BU.WriteVariantBool(_useOriginalFilename, writer);
			BU.WriteString(_visibilityExpressionName, writer, BU.StringSizeType.CharacterCount);

		}
	}
}
