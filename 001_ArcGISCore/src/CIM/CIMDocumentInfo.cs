using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.ComponentModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Internal.Data;

namespace ArcGIS.Core.CIM
{	
	/// <summary>
	/// Specifies a group of properties describing a map or scene document.
	/// </summary>
	public class CIMDocumentInfo : CIMVersion
	{
		#region XML Constants
		/// <summary>
		/// Element names double as the property-changed names raised by the setters, so renaming
		/// one changes both the XML tag and the notification.
		/// </summary>
		private const string _xml_element_DocumentTitle = "DocumentTitle";
		private const string _xml_element_Subject = "Subject";
		private const string _xml_element_Author = "Author";
		private const string _xml_element_Category = "Category";
		private const string _xml_element_Comments = "Comments";
		private const string _xml_element_Keywords = "Keywords";
		private const string _xml_element_Credits = "Credits";
		private const string _xml_element_HyperlinkBase = "HyperlinkBase";
		private const string _xml_element_SavePreview = "SavePreview";
		private const string _xml_element_ActiveMapRepositoryPath = "ActiveMapRepositoryPath";
		private const string _xml_element_UseRelativePath = "UseRelativePath";
		private const string _xml_element_Antialiasing = "Antialiasing";
		private const string _xml_element_TextAntialiasing = "TextAntialiasing";
		#endregion
		
		#region JSON Constants
		/// <summary>
		/// JSON names are camel-case and separate from the XML names; changing one breaks reading
		/// of previously saved JSON.
		/// </summary>
		private const string _json_property_documentTitle = "documentTitle";
		private const string _json_property_subject = "subject";
		private const string _json_property_author = "author";
		private const string _json_property_category = "category";
		private const string _json_property_comments = "comments";
		private const string _json_property_keywords = "keywords";
		private const string _json_property_credits = "credits";
		private const string _json_property_hyperlinkBase = "hyperlinkBase";
		private const string _json_property_savePreview = "savePreview";
		private const string _json_property_activeMapRepositoryPath = "activeMapRepositoryPath";
		private const string _json_property_useRelativePath = "useRelativePath";
		private const string _json_property_antialiasing = "antialiasing";
		private const string _json_property_textAntialiasing = "textAntialiasing";
		#endregion

		#region Fields
		private string _documentTitle;
		private string _subject;
		private string _author;
		private string _category;
		private string _comments;
		private string _keywords;
		private string _credits;
		private string _hyperlinkBase;
		private bool _savePreview;
		private string _activeMapRepositoryPath;
		private bool _useRelativePath;
		private esriBGLAntialiasingMode _antialiasing;
		/// <summary>
		/// Text anti-aliasing starts at the force value rather than the enum's zero value, so a
		/// document read without this element or property keeps that default.
		/// </summary>
		private esriBGLTextAAlias _textAntialiasing = esriBGLTextAAlias.esriBGLTextAAliasForce;
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the file name of the document.
		/// </summary>
		public string DocumentTitle { get => _documentTitle; set { _documentTitle = value; RaisePropertyChanged(_xml_element_DocumentTitle); } }

		///<summary>
		/// Gets or sets the subject of the document.
		///</summary>
		public string Subject { get => _subject; set { _subject = value; RaisePropertyChanged(_xml_element_Subject); } }

		///<summary>
		/// Gets or sets the name of the individual or organization that wrote the document.
		///</summary>
		public string Author { get => _author; set { _author = value; RaisePropertyChanged(_xml_element_Author); } }

		///<summary>
		/// Gets or sets the document's category.
		///</summary>
		public string Category { get => _category; set { _category = value; RaisePropertyChanged(_xml_element_Category); } }

		///<summary>
		/// Gets or sets a note regarding the contents of the document.
		///</summary>
		public string Comments { get => _comments; set { _comments = value; RaisePropertyChanged(_xml_element_Comments); } }

		///<summary>
		/// Gets or sets the words used to identify the document.
		///</summary>
		public string Keywords { get => _keywords; set { _keywords = value; RaisePropertyChanged(_xml_element_Keywords); } }

		///<summary>
		/// Gets or sets the organizations that contributed information to or created the data in the document.
		///</summary>
		public string Credits { get => _credits; set { _credits = value; RaisePropertyChanged(_xml_element_Credits); } }

		///<summary>
		/// Gets or sets the host name that relative hyperlink paths are based on
		///</summary>
		public string HyperlinkBase { get => _hyperlinkBase; set { _hyperlinkBase = value; RaisePropertyChanged(_xml_element_HyperlinkBase); } }

		///<summary>
		/// Gets or sets a value specifying whether to save a thumbnail with the document.
		///</summary>
		public bool SavePreview { get => _savePreview; set { _savePreview = value; RaisePropertyChanged(_xml_element_SavePreview); } }

		///<summary>
		/// Gets or sets the path to the folder containing the maps for a document.
		///</summary>
		public string ActiveMapRepositoryPath { get => _activeMapRepositoryPath; set { _activeMapRepositoryPath = value; RaisePropertyChanged(_xml_element_ActiveMapRepositoryPath); } }

		///<summary>
		/// Gets or sets a value specifying whether relative paths are used for datasets referenced by layers in the document.
		///</summary>
		public bool UseRelativePath { get => _useRelativePath; set { _useRelativePath = value; RaisePropertyChanged(_xml_element_UseRelativePath); } }

		///<summary>
		/// Gets or sets a value specifying the type of anti-aliasing mode to use.
		///</summary>
		public esriBGLAntialiasingMode Antialiasing { get => _antialiasing; set { _antialiasing = value; RaisePropertyChanged(_xml_element_Antialiasing); } }

		///<summary>
		/// Gets or sets a value specifying the type of anti-aliasing mode to use for text.
		///</summary>
		public esriBGLTextAAlias TextAntialiasing { get => _textAntialiasing; set { _textAntialiasing = value; RaisePropertyChanged(_xml_element_TextAntialiasing); } }

		#endregion

		#region XmlIO

		/// <summary>
		/// Reads a XmlElement from the specified XmlReader
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at each element, so its own elements are never
			// matched against the names below.
			if (base.ReadXmlElement(reader))
				return true;

			// Elements are matched by name, not position, so XML input may list them in any order
			// and an absent element leaves the field at its current value.
			if (reader.Name == _xml_element_DocumentTitle)
			{
				_documentTitle = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Subject)
			{
				_subject = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Author)
			{
				_author = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Category)
			{
				_category = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Comments)
			{
				_comments = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Keywords)
			{
				_keywords = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_Credits)
			{
				_credits = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_HyperlinkBase)
			{
				_hyperlinkBase = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_SavePreview)
			{
				_savePreview = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_ActiveMapRepositoryPath)
			{
				_activeMapRepositoryPath = reader.ReadBasicElement<string>();
				return true;
			}
			else if (reader.Name == _xml_element_UseRelativePath)
			{
				_useRelativePath = reader.ReadBasicElement<bool>();
				return true;
			}
			else if (reader.Name == _xml_element_Antialiasing)
			{
				_antialiasing = reader.ReadBasicElement<esriBGLAntialiasingMode>();
				return true;
			}
			else if (reader.Name == _xml_element_TextAntialiasing)
			{
				_textAntialiasing = reader.ReadBasicElement<esriBGLTextAAlias>();
				return true;
			}

			// Returning false tells the caller this element belongs to neither this class nor its
			// base.
			return false;
		}

		/// <summary>
		/// Write XmlElements to the specified XmlWriter
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first so the output begins with the inherited content,
			// followed by this class's fields.
			base.WriteXmlElements(writer);

			writer.WriteElement<string>(_xml_element_DocumentTitle, _documentTitle);
			writer.WriteElement<string>(_xml_element_Subject, _subject);
			writer.WriteElement<string>(_xml_element_Author, _author);
			writer.WriteElement<string>(_xml_element_Category, _category);
			writer.WriteElement<string>(_xml_element_Comments, _comments);
			writer.WriteElement<string>(_xml_element_Keywords, _keywords);
			writer.WriteElement<string>(_xml_element_Credits, _credits);
			writer.WriteElement<string>(_xml_element_HyperlinkBase, _hyperlinkBase);
			writer.WriteElement<bool>(_xml_element_SavePreview, _savePreview);
			writer.WriteElement<string>(_xml_element_ActiveMapRepositoryPath, _activeMapRepositoryPath);
			writer.WriteElement<bool>(_xml_element_UseRelativePath, _useRelativePath);
			writer.WriteElement<esriBGLAntialiasingMode>(_xml_element_Antialiasing, _antialiasing);
			writer.WriteElement<esriBGLTextAAlias>(_xml_element_TextAntialiasing, _textAntialiasing);
		}
		#endregion

		#region JSON
		/// <summary>
		/// Serializes this instance of <see cref="CIMDocumentInfo" /> to the given <see cref="JObject" />
		/// </summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Base properties go into the same object before this class's own properties.
			base.Serialize(jObject, settings);

			// String properties pass true and the two booleans pass false with the settings, so
			// the two kinds can be written differently under the same settings.
			jObject.AddValueProperty(_json_property_documentTitle, _documentTitle, true);
			jObject.AddValueProperty(_json_property_subject, _subject, true);
			jObject.AddValueProperty(_json_property_author, _author, true);
			jObject.AddValueProperty(_json_property_category, _category, true);
			jObject.AddValueProperty(_json_property_comments, _comments, true);
			jObject.AddValueProperty(_json_property_keywords, _keywords, true);
			jObject.AddValueProperty(_json_property_credits, _credits, true);
			jObject.AddValueProperty(_json_property_hyperlinkBase, _hyperlinkBase, true);
			jObject.AddValueProperty(_json_property_savePreview, _savePreview, false, settings);
			jObject.AddValueProperty(_json_property_activeMapRepositoryPath, _activeMapRepositoryPath, true);
			jObject.AddValueProperty(_json_property_useRelativePath, _useRelativePath, false, settings);
			// Both enums are stored by name, not by number, so renaming an enum member changes the
			// stored JSON and what older JSON reads back as.
			jObject[_json_property_antialiasing] = _antialiasing.ToString();
			jObject[_json_property_textAntialiasing] = _textAntialiasing.ToString();
		}

		/// <summary>
		/// Deserializes the specified <see cref="JObject" /> into this instance of <see cref="CIMDocumentInfo" />
		/// </summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			// Each member is only set when the property is present, so missing properties keep the
			// field's current value, including the text anti-aliasing default.
			jObject.TrySetSimpleMember<string>(_json_property_documentTitle, ref _documentTitle);
			jObject.TrySetSimpleMember<string>(_json_property_subject, ref _subject);
			jObject.TrySetSimpleMember<string>(_json_property_author, ref _author);
			jObject.TrySetSimpleMember<string>(_json_property_category, ref _category);
			jObject.TrySetSimpleMember<string>(_json_property_comments, ref _comments);
			jObject.TrySetSimpleMember<string>(_json_property_keywords, ref _keywords);
			jObject.TrySetSimpleMember<string>(_json_property_credits, ref _credits);
			jObject.TrySetSimpleMember<string>(_json_property_hyperlinkBase, ref _hyperlinkBase);
			jObject.TrySetSimpleMember<bool>(_json_property_savePreview, ref _savePreview);
			jObject.TrySetSimpleMember<string>(_json_property_activeMapRepositoryPath, ref _activeMapRepositoryPath);
			jObject.TrySetSimpleMember<bool>(_json_property_useRelativePath, ref _useRelativePath);
			// Enums are read by name, matching how Serialize writes them as strings.
			jObject.TrySetEnumMember<esriBGLAntialiasingMode>(_json_property_antialiasing, ref _antialiasing);
			jObject.TrySetEnumMember<esriBGLTextAAlias>(_json_property_textAntialiasing, ref _textAntialiasing);
		}

		/// <summary>
		/// Deserializes the specified json string into a new instance of <see cref="CIMDocumentInfo" />
		/// </summary>
		public static CIMDocumentInfo FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMDocumentInfo>(json, settings);
		}

		/// <summary>
		/// Creates a JSON serialized string of this instance of <see cref="CIMDocumentInfo" />
		/// </summary>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Creates a copy of this <see cref="CIMDocumentInfo" />
		/// </summary>
		public CIMDocumentInfo Clone()
		{
			// The copy goes through the JSON path, so only state that Serialize and Deserialize
			// carry over ends up in the clone.
			return ProJsonUtils.Clone<CIMDocumentInfo>(this);
		}
		#endregion

		#region Binary IO
		/// <summary>
		/// Written ahead of the fields when a caller asks for the identifier; changing this value
		/// breaks reading of previously stored binary data.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid("0B7AA672-EAE3-48C2-B4A4-6779E3321A4F");

		/// <summary>
		/// Deserializes the given <paramref name="reader" /> using current version and assigns its property values to this instance of <see cref="CIMDocumentInfo" />
		/// </summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// The binary layout has no field names, so these reads must follow the base data and
			// keep exactly the order and types used in Serialize below.
			base.Deserialize(reader);
			
			_documentTitle = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_subject = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_author = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_category = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_comments = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_keywords = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_credits = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_hyperlinkBase = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Booleans use the variant form on both sides; switching one side to a plain bool
			// would shift every later field.
			_savePreview = BinaryUtil.ReadVariantBool(reader);
			_activeMapRepositoryPath = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_useRelativePath = BinaryUtil.ReadVariantBool(reader);
			// Enums are stored as 32-bit integers and cast back without a range check, so an
			// unknown number becomes an undefined enum value rather than an error.
			_antialiasing = (esriBGLAntialiasingMode)reader.ReadInt32();
			_textAntialiasing = (esriBGLTextAAlias)reader.ReadInt32();
		}

		/// <summary>
		/// Serializes the property values of this instance of <see cref="CIMDocumentInfo" /> using current version to the given <paramref name="writer" />
		/// </summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true) /* writeCLSID */
		{
			// Only the outermost call writes an identifier; the base call below passes false so
			// just one identifier precedes the object.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer); // write CLSID

			base.Serialize(writer, false); /* writeCLSID */
			
			// The order here must match Deserialize field for field; inserting, removing or
			// reordering a field makes all later fields read wrongly.
			BinaryUtil.WriteString(_documentTitle, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_subject, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_author, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_category, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_comments, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_keywords, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_credits, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_hyperlinkBase, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_savePreview, writer);
			BinaryUtil.WriteString(_activeMapRepositoryPath, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_useRelativePath, writer);
			// Stored as the enum's integer value, which Deserialize reads back with ReadInt32.
			writer.Write(Convert.ToInt32(_antialiasing));
			writer.Write(Convert.ToInt32(_textAntialiasing));
		}
		#endregion
	}
}
