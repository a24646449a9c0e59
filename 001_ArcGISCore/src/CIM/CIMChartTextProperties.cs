using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	///<summary>Properties to configure a text.</summary>
	///<remarks><para>
	///The CIMChartTextProperties type is used with the [CIMChart (PrimitiveOverrides)](CIMChartPrimitiveOverrides.html#PrimitiveOverrides) and the [CIMChart (SetProperties)](CIMChartSetProperties.html#CIMChart) to configure the chart. Note that most of the series properties only work when supported by the chart type. 
	///</para>
	///</remarks>
	public class CIMChartTextProperties : CIMObject
	{
		#region XML Element Name Constants

		/// <summary>
		/// These names are also the property names passed to RaisePropertyChanged, so a rename
		/// affects both the XML tags and change notifications.
		/// </summary>
		private const string _xml_element_FontFillColor = "FontFillColor";
		private const string _xml_element_FontOutlineColor = "FontOutlineColor";
		private const string _xml_element_FontFamilyName = "FontFamilyName";
		private const string _xml_element_FontItalic = "FontItalic";
		private const string _xml_element_FontSize = "FontSize";
		private const string _xml_element_FontWeight = "FontWeight";
		private const string _xml_element_TextCase = "TextCase";
		private const string _xml_element_TextUnderline = "TextUnderline";
		private const string _xml_element_TextStrikethrough = "TextStrikethrough";
		private const string _xml_element_TextOverline = "TextOverline";
		private const string _xml_element_Visible = "Visible";

		#endregion

		#region JSON Property Name Constants

		private const string _json_property_fontFillColor = "fontFillColor";
		private const string _json_property_fontOutlineColor = "fontOutlineColor";
		private const string _json_property_fontFamilyName = "fontFamilyName";
		private const string _json_property_fontItalic = "fontItalic";
		private const string _json_property_fontSize = "fontSize";
		private const string _json_property_fontWeight = "fontWeight";
		private const string _json_property_textCase = "textCase";
		private const string _json_property_textUnderline = "textUnderline";
		private const string _json_property_textStrikethrough = "textStrikethrough";
		private const string _json_property_textOverline = "textOverline";
		private const string _json_property_visible = "visible";

		#endregion

		/// <summary>
		/// This GUID precedes the binary payload when writeCLSID is true, and persisted data
		/// depends on it staying unchanged.
		/// </summary>
		static internal System.Guid CLSID { get; } = new Guid("ecfc58da-9e1f-4876-b2ea-53462c0704a7");


		/// <summary>Initializes a new instance of the <see cref="CIMChartTextProperties" /> class with default configurable properties.</summary>
		public CIMChartTextProperties()
		{
		}

		#region FontFillColor Property

		private CIMColor _fontFillColor;

		/// <summary>Gets or sets the FontFillColor property.</summary>
		/// <value></value>
		public CIMColor FontFillColor
		{
			get { return _fontFillColor; }
			set
			{
				_fontFillColor = value;
				RaisePropertyChanged(_xml_element_FontFillColor);
			}
		}

		#endregion

		#region FontOutlineColor Property

		private CIMColor _fontOutlineColor;

		/// <summary>Gets or sets the FontOutlineColor property.</summary>
		/// <value></value>
		public CIMColor FontOutlineColor
		{
			get { return _fontOutlineColor; }
			set
			{
				_fontOutlineColor = value;
				RaisePropertyChanged(_xml_element_FontOutlineColor);
			}
		}

		#endregion

		#region FontFamilyName Property

		private string _fontFamilyName;

		/// <summary>Gets or sets the FontFamilyName property.</summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "fontFamilyName" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public string FontFamilyName
		{
			get { return _fontFamilyName; }
			set
			{
				_fontFamilyName = value;
				RaisePropertyChanged(_xml_element_FontFamilyName);
			}
		}

		#endregion

		#region FontItalic Property

		private bool _fontItalic;

		/// <summary>Gets or sets the FontItalic property.</summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "fontItalic" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public bool FontItalic
		{
			get { return _fontItalic; }
			set
			{
				_fontItalic = value;
				RaisePropertyChanged(_xml_element_FontItalic);
			}
		}

		#endregion

		#region FontSize Property

		/// <summary>
		/// The 12 here must match the default passed to AddValueProperty for fontSize, or a value
		/// of 12 could be dropped from JSON and read back differently.
		/// </summary>
		private double _fontSize = 12d;

		/// <summary>Gets or sets the FontSize property.</summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "fontSize" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public double FontSize
		{
			get { return _fontSize; }
			set
			{
				_fontSize = value;
				RaisePropertyChanged(_xml_element_FontSize);
			}
		}

		#endregion

		#region FontWeight Property

		/// <summary>
		/// Normal is set explicitly, while _textCase keeps the enum's zero value as its default.
		/// </summary>
		private ChartFontWeight _fontWeight = ChartFontWeight.Normal;

		/// <summary>Gets or sets the FontWeight property.</summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "fontWeight" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public ChartFontWeight FontWeight
		{
			get { return _fontWeight; }
			set
			{
				_fontWeight = value;
				RaisePropertyChanged(_xml_element_FontWeight);
			}
		}

		#endregion

		#region TextCase Property

		private ChartTextCase _textCase;

		/// <summary>Gets or sets the TextCase property.</summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "textCase" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public ChartTextCase TextCase
		{
			get { return _textCase; }
			set
			{
				_textCase = value;
				RaisePropertyChanged(_xml_element_TextCase);
			}
		}

		#endregion

		#region TextUnderline Property

		private bool _textUnderline;

		/// <summary>Gets or sets the TextUnderline property.</summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "textUnderline" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public bool TextUnderline
		{
			get { return _textUnderline; }
			set
			{
				_textUnderline = value;
				RaisePropertyChanged(_xml_element_TextUnderline);
			}
		}

		#endregion

		#region TextStrikethrough Property

		private bool _textStrikethrough;

		/// <summary>Gets or sets the TextStrikethrough property.</summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "textStrikethrough" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public bool TextStrikethrough
		{
			get { return _textStrikethrough; }
			set
			{
				_textStrikethrough = value;
				RaisePropertyChanged(_xml_element_TextStrikethrough);
			}
		}

		#endregion

		#region TextOverline Property

		private bool _textOverline;

		/// <summary>Gets or sets the TextOverline property.</summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "textOverline" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
		public bool TextOverline
		{
			get { return _textOverline; }
			set
			{
				_textOverline = value;
				RaisePropertyChanged(_xml_element_TextOverline);
			}
		}

		#endregion

		#region Visible Property

		/// <summary>
		/// Visible starts true, so a JSON document without "visible" leaves the text shown; JSON
		/// serialization uses true as its default to compare against.
		/// </summary>
		private bool _visible = true;

		/// <summary>Gets or sets the Visible property.</summary>
		/// <value></value>
		///<remarks><para>To configure this property using SetProperties, use the "visible" JSON property. For more information about the JSON format
		///see the [CIMChart JSON topic](CIMChart.html#CIMChart_SetProperties).
		///</para>
		///</remarks>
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

		#region XML Serialization

		/// <exclude />
		///<summary>XML Deserialize</summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets first chance at each element before the text-specific names are
			// checked.
			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_FontFillColor)
			{
				_fontFillColor = reader.ReadCIMElement<CIMColor>(); return true;
			}
			if (reader.Name == _xml_element_FontOutlineColor)
			{
				_fontOutlineColor = reader.ReadCIMElement<CIMColor>(); return true;
			}
			if (reader.Name == _xml_element_FontFamilyName)
			{
				_fontFamilyName = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_FontItalic)
			{
				_fontItalic = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_FontSize)
			{
				_fontSize = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_FontWeight)
			{
				_fontWeight = XmlReaderExtensions.ReadBasicElement<ChartFontWeight>(reader);
				return true;
			}
			if (reader.Name == _xml_element_TextCase)
			{
				_textCase = XmlReaderExtensions.ReadBasicElement<ChartTextCase>(reader);
				return true;
			}
			if (reader.Name == _xml_element_TextUnderline)
			{
				_textUnderline = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_TextStrikethrough)
			{
				_textStrikethrough = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_TextOverline)
			{
				_textOverline = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Visible)
			{
				_visible = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}

			// False means the element was not recognized by this class or its base.
			return false;
		}

		/// <exclude />
		///<summary>XML Serialize</summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The base fields come first in the XML, matching the order in which ReadXmlElement
			// tries the base.
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<CIMColor>(writer, _xml_element_FontFillColor, _fontFillColor);
			XmlWriterExtensions.WriteElement<CIMColor>(writer, _xml_element_FontOutlineColor, _fontOutlineColor);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_FontFamilyName, _fontFamilyName);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_FontItalic, _fontItalic);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_FontSize, _fontSize);
			XmlWriterExtensions.WriteElement<ChartFontWeight>(writer, _xml_element_FontWeight, _fontWeight);
			XmlWriterExtensions.WriteElement<ChartTextCase>(writer, _xml_element_TextCase, _textCase);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_TextUnderline, _textUnderline);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_TextStrikethrough, _textStrikethrough);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_TextOverline, _textOverline);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Visible, _visible);
		}

		#endregion

		#region JSON Serialization

		/// <exclude />
		///<summary>JSON serialize</summary>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);

			//FontFillColor
			jObject.AddCIMObjectProperty("fontFillColor", _fontFillColor, settings);

			//FontOutlineColor
			jObject.AddCIMObjectProperty("fontOutlineColor", _fontOutlineColor, settings);

			//FontFamilyName
			jObject.AddValueProperty("fontFamilyName", _fontFamilyName, true);

			//FontItalic
			jObject.AddValueProperty("fontItalic", _fontItalic, false, settings);

			//FontSize
			jObject.AddValueProperty("fontSize", _fontSize, 12d, settings);

			//FontWeight
			jObject[_json_property_fontWeight] = ArcGIS.Core.CIM.XmlWriterExtensions.EnumText(_fontWeight);

			//TextCase
			jObject[_json_property_textCase] = _textCase.ToString();

			//TextUnderline
			jObject.AddValueProperty("textUnderline", _textUnderline, false, settings);

			//TextStrikethrough
			jObject.AddValueProperty("textStrikethrough", _textStrikethrough, false, settings);

			//TextOverline
			jObject.AddValueProperty("textOverline", _textOverline, false, settings);

			//Visible
			jObject.AddValueProperty("visible", _visible, true, settings);
		}

		/// <exclude />
		///<summary>JSON deserialize</summary>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);

			//FontFillColor
			_fontFillColor = jObject.TryGetCIMColorMember(_json_property_fontFillColor, settings);

			//FontOutlineColor
			_fontOutlineColor = jObject.TryGetCIMColorMember(_json_property_fontOutlineColor, settings);

			//FontFamilyName
			jObject.TrySetSimpleMember(_json_property_fontFamilyName, ref _fontFamilyName);

			//FontItalic
			jObject.TrySetSimpleMember(_json_property_fontItalic, ref _fontItalic);

			//FontSize
			jObject.TrySetSimpleMember(_json_property_fontSize, ref _fontSize);

			//FontWeight
			jObject.TrySetEnumMember<ChartFontWeight>(_json_property_fontWeight, ref _fontWeight);

			//TextCase
			jObject.TrySetEnumMember<ChartTextCase>(_json_property_textCase, ref _textCase);

			//TextUnderline
			jObject.TrySetSimpleMember(_json_property_textUnderline, ref _textUnderline);

			//TextStrikethrough
			jObject.TrySetSimpleMember(_json_property_textStrikethrough, ref _textStrikethrough);

			//TextOverline
			jObject.TrySetSimpleMember(_json_property_textOverline, ref _textOverline);

			//Visible
			jObject.TrySetSimpleMember(_json_property_visible, ref _visible);
		}

		///<summary>Parses the JSON into a <see cref="CIMChartTextProperties" /> instance.</summary>
		/// <param name="json">The JSON string to parse.</param>
		/// <param name="settings">The settings to use during deserialization.</param>
		/// <returns>A new instance of a <see cref="CIMChartTextProperties" /> class.</returns>
		public static CIMChartTextProperties FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartTextProperties>(json, settings);
		}

		/// <summary>Converts this instance to a <see cref="string" /> in JSON format.</summary>
		/// <param name="settings">The settings to use during serialization.</param>
		/// <returns>A <see cref="string" /> containing the JSON representation of this object instance.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>Clone this instance.</summary>
		public new CIMChartTextProperties Clone()
		{
			// The clone is built through a JSON round trip, so it holds only what JSON
			// serialization writes.
			return ProJsonUtils.Clone<CIMChartTextProperties>(this);
		}

		#endregion

		#region Binary Serialization

		/// <exclude />
		///<summary>Binary Deserialize</summary>
		internal override void Deserialize(BinaryReader reader)
		{
			// The read order must match Serialize field for field; the stream carries no names, so
			// any change must be made on both sides together.
			base.Deserialize(reader);
			// A stored object that is not a CIMColor becomes null through the as cast.
			_fontFillColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_fontOutlineColor = BinaryUtil.ReadCIMObject(reader) as CIMColor;
			_fontFamilyName = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// Booleans use the variant bool encoding, and the write side must use WriteVariantBool
			// to keep the same width.
			_fontItalic = BinaryUtil.ReadVariantBool(reader, true);
			_fontSize = reader.ReadDouble();
			// Both enums are stored as Int32 values, so renumbering ChartFontWeight or
			// ChartTextCase members changes how saved data is read.
			_fontWeight = (ChartFontWeight)reader.ReadInt32();
			_textCase = (ChartTextCase)reader.ReadInt32();
			_textUnderline = BinaryUtil.ReadVariantBool(reader, true);
			_textStrikethrough = BinaryUtil.ReadVariantBool(reader, true);
			_textOverline = BinaryUtil.ReadVariantBool(reader, true);
			_visible = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <exclude />
		///<summary>Binary Serialize</summary>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The GUID is written once, by the outermost call; the base call passes false so it
			// does not repeat.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteCIMObject(_fontFillColor, writer);
			BinaryUtil.WriteCIMObject(_fontOutlineColor, writer);
			BinaryUtil.WriteString(_fontFamilyName, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_fontItalic, writer);
			writer.Write(_fontSize);
			writer.Write(System.Convert.ToInt32(_fontWeight));
			writer.Write(System.Convert.ToInt32(_textCase));
			BinaryUtil.WriteVariantBool(_textUnderline, writer);
			BinaryUtil.WriteVariantBool(_textStrikethrough, writer);
			BinaryUtil.WriteVariantBool(_textOverline, writer);
			BinaryUtil.WriteVariantBool(_visible, writer);

		}

		#endregion
	}
}
