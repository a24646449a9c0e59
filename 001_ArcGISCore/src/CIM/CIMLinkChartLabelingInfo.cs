/*
 * An abstract base that holds the label appearance settings shared by link chart graphics: whether
 * labels show, and the font family, style, type, size, text color and background color. It
 * converts to and from XML, a JSON object and a binary stream, each time calling CIMObject first
 * and then handling its seven fields. The link labeling subclass calls these overrides first and
 * appends its own fields after them. This class has no CLSID and no FromJson, ToJson or Clone of
 * its own, so a concrete subclass supplies the type identity.
 */
using System;

using System.Diagnostics.CodeAnalysis;
using System.Xml;

using ArcGIS.Core.Internal.CIM;

using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// <para>CIM Link Chart graphic labeling info </para>
	/// </summary>
	/// <remarks><para>Contains properties to appearance of graphic labels.</para>
	/// <para>&lt;para&gt;<see cref="CIMLinkChartNodeLabelingInfo"/> for node labels.&lt;/para&gt;</para>
	/// <para>&lt;para&gt;<see cref="CIMLinkChartLinkLabelingInfo"/> for link labels.&lt;/para&gt;</para>
	/// </remarks>
	public abstract class CIMLinkChartLabelingInfo : CIMObject
	{
		#region protected fields
		private const string _xml_element_ShowLabels = "ShowLabels";
		private const string _xml_element_LabelFontFamilyName = "LabelFontFamilyName";
		private const string _xml_element_LabelFontStyleName = "LabelFontStyleName";
		private const string _xml_element_LabelFontType = "LabelFontType";
		private const string _xml_element_LabelFontSize = "LabelFontSize";
		private const string _xml_element_LabelFontColor = "LabelFontColor";
		private const string _xml_element_LabelBackgroundColor = "LabelBackgroundColor";

		private const string _json_property_showLabels = "showLabels";
		private const string _json_property_labelFontFamilyName = "labelFontFamilyName";
		private const string _json_property_labelFontStyleName = "labelFontStyleName";
		private const string _json_property_labelFontType = "labelFontType";
		private const string _json_property_labelFontSize = "labelFontSize";
		private const string _json_property_labelFontColor = "labelFontColor";
		private const string _json_property_labelBackgroundColor = "labelBackgroundColor";

		/// <summary>
		/// Starts false, so labels stay hidden until turned on; the JSON writer is passed the same
		/// false.
		/// </summary>
		private bool _showLabels;
		private string _labelFontFamilyName;
		private string _labelFontStyleName;
		/// <summary>
		/// Left at the enum's zero value until it is set or read.
		/// </summary>
		private FontType _labelFontType;
		/// <summary>
		/// The default size is 16 points; the JSON writer is passed the same 16.0.
		/// </summary>
		private double _labelFontSize = 16.0;
		private CIMColor _labelFontColor;
		private CIMColor _labelBackgroundColor;

		#endregion

		#region public properties
		/// <summary>
		/// Gets or sets a Boolean value indicating whether to show gaphic labels.
		/// </summary>
		public bool ShowLabels
		{
			get
			{
				return _showLabels;
			}
			set
			{
				_showLabels = value;
				RaisePropertyChanged(_xml_element_ShowLabels);
			}
		}

		/// <summary>
		/// Gets or sets the label font family name.
		/// </summary>
		/// <remarks>
		/// <para>The font family name should equal a system font family name, such as <b>Arial</b> or <b>Sans-Serif</b>.</para>
		/// </remarks>
		public string LabelFontFamilyName
		{
			get
			{
				return _labelFontFamilyName;
			}
			set
			{
				_labelFontFamilyName = value;
				RaisePropertyChanged(_xml_element_LabelFontFamilyName);
			}
		}

		/// <summary>
		/// Gets or sets the label font Style name.
		/// </summary>
		/// <remarks>
		/// <para>The style name should equal a system font style name, such as <b>Normal</b>, <b>Italic</b>, or <b>Bold</b>.</para>
		/// </remarks>
		public string LabelFontStyleName
		{
			get
			{
				return _labelFontStyleName;
			}
			set
			{
				_labelFontStyleName = value;
				RaisePropertyChanged(_xml_element_LabelFontStyleName);
			}
		}

		/// <summary>
		/// Gets or sets the label font type.
		/// </summary>
		public FontType LabelFontType
		{
			get
			{
				return _labelFontType;
			}
			set
			{
				_labelFontType = value;
				RaisePropertyChanged(_xml_element_LabelFontType);
			}
		}

		/// <summary>
		/// Gets or sets the label font size.
		/// </summary>
		/// <remarks>
		/// <para>The font size is in typographic points.</para>
		/// </remarks>
		public double LabelFontSize
		{
			get
			{
				return _labelFontSize;
			}
			set
			{
				_labelFontSize = value;
				RaisePropertyChanged(_xml_element_LabelFontSize);
			}
		}

		/// <summary>
		/// Gets or sets the label font color.
		/// </summary>
		public CIMColor LabelFontColor
		{
			get
			{
				return _labelFontColor;
			}
			set
			{
				_labelFontColor = value;
				RaisePropertyChanged(_xml_element_LabelFontColor);
			}
		}

		/// <summary>
		/// Gets or sets a the label background color.
		/// </summary>
		public CIMColor LabelBackgroundColor
		{
			get
			{
				return _labelBackgroundColor;
			}
			set
			{
				_labelBackgroundColor = value;
				RaisePropertyChanged(_xml_element_LabelBackgroundColor);
			}
		}

		#endregion

		#region Read Xml

		/// <summary>
		/// Called for each XML child element; it returns true only when the base or one of the
		/// seven name checks below consumed the element.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			if (reader.Name == _xml_element_ShowLabels)
			{
				_showLabels = (bool)reader.ReadBasicElement<bool>();
				return true;
			}

			if (reader.Name == _xml_element_LabelFontFamilyName)
			{
				_labelFontFamilyName = (string)reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_LabelFontStyleName)
			{
				_labelFontStyleName = (string)reader.ReadBasicElement<string>();
				return true;
			}

			if (reader.Name == _xml_element_LabelFontType)
			{
				// The enum is read by the generic basic-element reader here, while JSON uses the
				// member name and the binary form uses the int value. Renaming a FontType member
				// changes the JSON text, and renumbering one changes the binary value.
				_labelFontType = (FontType)reader.ReadBasicElement<FontType>();
				return true;
			}

			if (reader.Name == _xml_element_LabelFontSize)
			{
				_labelFontSize = (double)reader.ReadBasicElement<double>();
				return true;
			}

			if (reader.Name == _xml_element_LabelFontColor)
			{
				// Colors are read as nested CIM elements rather than as basic values.
				_labelFontColor = (CIMColor)reader.ReadCIMElement<CIMColor>();
				return true;
			}

			if (reader.Name == _xml_element_LabelBackgroundColor)
			{
				_labelBackgroundColor = (CIMColor)reader.ReadCIMElement<CIMColor>();
				return true;
			}

			return false;
		}

		#endregion

		#region Write Xml

		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);

			writer.WriteElement<bool>(_xml_element_ShowLabels, _showLabels, false);
			writer.WriteElement<string>(_xml_element_LabelFontFamilyName, _labelFontFamilyName, false);
			writer.WriteElement<string>(_xml_element_LabelFontStyleName, _labelFontStyleName, false);
			writer.WriteElement<FontType>(_xml_element_LabelFontType, _labelFontType, false);
			writer.WriteElement<double>(_xml_element_LabelFontSize, _labelFontSize, false);
			writer.WriteElement<CIMColor>(_xml_element_LabelFontColor, _labelFontColor, false);
			writer.WriteElement<CIMColor>(_xml_element_LabelBackgroundColor, _labelBackgroundColor, false);
		}

		#endregion

		#region Serialize

		internal override void Serialize(Newtonsoft.Json.Linq.JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			jObject.AddValueProperty(_json_property_showLabels, _showLabels, false, settings);
			jObject.AddValueProperty(_json_property_labelFontFamilyName, _labelFontFamilyName, true);
			jObject.AddValueProperty(_json_property_labelFontStyleName, _labelFontStyleName, true);
			// The font type is always written, as its member name through ToString, unlike the
			// helper calls around it.
			jObject[_json_property_labelFontType] = _labelFontType.ToString();
			jObject.AddValueProperty(_json_property_labelFontSize, _labelFontSize, 16.0, settings);
			jObject.AddCIMObjectProperty(_json_property_labelFontColor, _labelFontColor, settings);
			jObject.AddCIMObjectProperty(_json_property_labelBackgroundColor, _labelBackgroundColor, settings);
		}

		#endregion

		#region Deserialize

		internal override void Deserialize(Newtonsoft.Json.Linq.JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			jObject.TrySetSimpleMember<bool>(_json_property_showLabels, ref _showLabels);
			jObject.TrySetSimpleMember<string>(_json_property_labelFontFamilyName, ref _labelFontFamilyName);
			jObject.TrySetSimpleMember<string>(_json_property_labelFontStyleName, ref _labelFontStyleName);
			jObject.TrySetEnumMember<FontType>(_json_property_labelFontType, ref _labelFontType);
			jObject.TrySetSimpleMember<double>(_json_property_labelFontSize, ref _labelFontSize);
			// The colors are assigned from the helper's return value instead of through a ref, so
			// each field takes whatever that call yields for the key, whether or not the key is
			// present.
			_labelFontColor = (CIMColor)jObject.TryGetCIMColorMember(_json_property_labelFontColor, settings);
			_labelBackgroundColor = (CIMColor)jObject.TryGetCIMColorMember(_json_property_labelBackgroundColor, settings);
		}

		#endregion

		#region Native Methods

		/// <summary>
		/// Must read in the same order Serialize writes: the base part, then the show flag, family,
		/// style, type, size, font color and background color. The stream carries no names, so any
		/// mismatch shifts every later field.
		/// </summary>
		internal override void Deserialize(System.IO.BinaryReader reader)
		{
			base.Deserialize(reader);

			_showLabels = reader.ReadVariantBool(true);
			_labelFontFamilyName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			_labelFontStyleName = reader.ReadString(BinaryUtil.StringSizeType.CharacterCount);
			// The int is cast without a range check, so a number that matches no FontType member
			// still becomes a FontType value.
			_labelFontType = (FontType)reader.ReadInt32();
			_labelFontSize = reader.ReadDouble();
			// The as cast yields null when the object read is not a CIMColor, so an unexpected
			// type leaves the color empty instead of throwing here.
			_labelFontColor = reader.ReadCIMObject() as CIMColor;
			_labelBackgroundColor = reader.ReadCIMObject() as CIMColor;
		}

		/// <summary>
		/// No class id is written and writeCLSID is ignored. The concrete subclass writes its own
		/// id before calling this with false, as the link labeling subclass does, and the base call
		/// here also passes false.
		/// </summary>
		internal override void Serialize(System.IO.BinaryWriter writer, bool writeCLSID = true)
		{
			base.Serialize(writer, false);

			BinaryUtil.WriteVariantBool(_showLabels, writer);
			BinaryUtil.WriteString(_labelFontFamilyName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_labelFontStyleName, writer, BinaryUtil.StringSizeType.CharacterCount);
			// The enum is stored as a 32-bit int and the size as an 8-byte double, matching
			// ReadInt32 and ReadDouble in Deserialize.
			writer.Write((int)_labelFontType);
			writer.Write(_labelFontSize);
			BinaryUtil.WriteCIMObject(_labelFontColor, writer);
			BinaryUtil.WriteCIMObject(_labelBackgroundColor, writer);
		}

		#endregion
	}
}
