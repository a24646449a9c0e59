/*
 * Holds an axis's settings as private fields behind change-notifying properties: visibility,
 * title, value and date formats, range limits, text and line properties, guides, label limits,
 * zoom window and interval. It moves that state through three formats: XML element by element,
 * JSON object properties, and a positional binary stream. Every reader and writer first lets the
 * CIMObject base handle its part, then handles this class's fields. The XML and JSON paths match
 * by name, so fields can arrive in any order, but the binary reader and writer match by position
 * and have to keep the same field sequence. The deserializers write straight to the fields, so
 * loading raises no property-change events.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;


namespace ArcGIS.Core.CIM
{
	public partial class CIMChartAxis : CIMObject
	{
		/// <summary>
		/// Class identifier written to the binary stream ahead of the object's fields when
		/// Serialize is called with writeCLSID true; the binary Deserialize here never reads it, so
		/// it starts after the identifier.
		/// </summary>
		internal static Guid CLSID { get; } = new Guid(0x33CE8FCE, 0x9A44, 0x4A0F, 0xB9, 0xC0, 0xA0, 0x49, 0x21, 0x74, 0x0A, 0x41);

		#region Constructors
		/// <summary>
		/// Leaves every field at its initializer, so a new axis starts visible and linear, with
		/// automatic title, limits, label angle and interval, a label character limit of 11 and a
		/// zoom window from 0 to 1.0.
		/// </summary>
		public CIMChartAxis()
		{
		}
		#endregion Constructors

		#region XML Constants
		/// <summary>
		/// XML element names in PascalCase; each one is also the name passed to
		/// RaisePropertyChanged by the matching setter, so renaming a constant changes both the XML
		/// format and the change notification.
		/// </summary>
		[XmlIgnore]
		private const string _xml_element_Visible = "Visible";
		[XmlIgnore]
		private const string _xml_element_IsLogarithmic = "IsLogarithmic";
		[XmlIgnore]
		private const string _xml_element_Title = "Title";
		[XmlIgnore]
		private const string _xml_element_ShowTitle = "ShowTitle";
		[XmlIgnore]
		private const string _xml_element_UseAutomaticTitle = "UseAutomaticTitle";
		[XmlIgnore]
		private const string _xml_element_ValueFormat = "ValueFormat";
		[XmlIgnore]
		private const string _xml_element_ValueNumberFormat = "ValueNumberFormat";
		[XmlIgnore]
		private const string _xml_element_DateTimeFormat = "DateTimeFormat";
		[XmlIgnore]
		private const string _xml_element_CalculateAutomaticMinimum = "CalculateAutomaticMinimum";
		[XmlIgnore]
		private const string _xml_element_CalculateAutomaticMaximum = "CalculateAutomaticMaximum";
		[XmlIgnore]
		private const string _xml_element_Minimum = "Minimum";
		[XmlIgnore]
		private const string _xml_element_Maximum = "Maximum";
		[XmlIgnore]
		private const string _xml_element_TitleText = "TitleText";
		[XmlIgnore]
		private const string _xml_element_LabelText = "LabelText";
		[XmlIgnore]
		private const string _xml_element_AxisLineSymbolProperties = "AxisLineSymbolProperties";
		[XmlIgnore]
		private const string _xml_element_Guides = "Guides";
		[XmlIgnore]
		private const string _xml_element_LabelCharacterLimit = "LabelCharacterLimit";
		[XmlIgnore]
		private const string _xml_element_ZoomStartPosition = "ZoomStartPosition";
		[XmlIgnore]
		private const string _xml_element_ZoomEndPosition = "ZoomEndPosition";
		[XmlIgnore]
		private const string _xml_element_Inverted = "Inverted";
		[XmlIgnore]
		private const string _xml_element_LabelAngle = "LabelAngle";
		[XmlIgnore]
		private const string _xml_element_UseAutomaticLabelAngle = "UseAutomaticLabelAngle";
		[XmlIgnore]
		private const string _xml_element_UseAutomaticInterval = "UseAutomaticInterval";
		[XmlIgnore]
		private const string _xml_element_Interval = "Interval";
		#endregion XML Constants

		#region JSON Constants
		/// <summary>
		/// JSON property names in camelCase, used by the JSON Serialize and Deserialize methods as
		/// keys; they are separate from the XML names, so renaming one set leaves the other format
		/// untouched.
		/// </summary>
		[JsonIgnore]
		private const string _json_property_visible = "visible";
		[JsonIgnore]
		private const string _json_property_isLogarithmic = "isLogarithmic";
		[JsonIgnore]
		private const string _json_property_title = "title";
		[JsonIgnore]
		private const string _json_property_showTitle = "showTitle";
		[JsonIgnore]
		private const string _json_property_useAutomaticTitle = "useAutomaticTitle";
		[JsonIgnore]
		private const string _json_property_valueFormat = "valueFormat";
		[JsonIgnore]
		private const string _json_property_valueNumberFormat = "valueNumberFormat";
		[JsonIgnore]
		private const string _json_property_dateTimeFormat = "dateTimeFormat";
		[JsonIgnore]
		private const string _json_property_calculateAutomaticMinimum = "calculateAutomaticMinimum";
		[JsonIgnore]
		private const string _json_property_calculateAutomaticMaximum = "calculateAutomaticMaximum";
		[JsonIgnore]
		private const string _json_property_minimum = "minimum";
		[JsonIgnore]
		private const string _json_property_maximum = "maximum";
		[JsonIgnore]
		private const string _json_property_titleText = "titleText";
		[JsonIgnore]
		private const string _json_property_labelText = "labelText";
		[JsonIgnore]
		private const string _json_property_axisLineSymbolProperties = "axisLineSymbolProperties";
		[JsonIgnore]
		private const string _json_property_guides = "guides";
		[JsonIgnore]
		private const string _json_property_labelCharacterLimit = "labelCharacterLimit";
		[JsonIgnore]
		private const string _json_property_zoomStartPosition = "zoomStartPosition";
		[JsonIgnore]
		private const string _json_property_zoomEndPosition = "zoomEndPosition";
		[JsonIgnore]
		private const string _json_property_inverted = "inverted";
		[JsonIgnore]
		private const string _json_property_labelAngle = "labelAngle";
		[JsonIgnore]
		private const string _json_property_useAutomaticLabelAngle = "useAutomaticLabelAngle";
		[JsonIgnore]
		private const string _json_property_useAutomaticInterval = "useAutomaticInterval";
		[JsonIgnore]
		private const string _json_property_interval = "interval";
		#endregion JSON Constants

		#region Members
		/// <summary>
		/// Field initializers are the defaults for a new instance; the bool, int and double
		/// defaults are repeated as default arguments in JSON Serialize, so a change to one here
		/// needs the same change there.
		/// </summary>
		private bool _visible = true;
		private bool _isLogarithmic = false;
		private string _title = default(string);
		private bool _showTitle = true;
		private bool _useAutomaticTitle = true;
		private string _valueFormat = default(string);
		private CIMNumberFormat _valueNumberFormat = default(CIMNumberFormat);
		private string _dateTimeFormat = default(string);
		private bool _calculateAutomaticMinimum = true;
		private bool _calculateAutomaticMaximum = true;
		/// <summary>
		/// Minimum and Maximum are untyped: XML reads them as object, JSON uses the object-member
		/// helpers and binary uses variants, so their runtime type is set by whichever reader
		/// filled them, not by this class.
		/// </summary>
		private object _minimum = default(object);
		private object _maximum = default(object);
		private CIMChartTextProperties _titleText = default(CIMChartTextProperties);
		private CIMChartTextProperties _labelText = default(CIMChartTextProperties);
		private CIMChartLineSymbolProperties _axisLineSymbolProperties = default(CIMChartLineSymbolProperties);
		/// <summary>
		/// Null until assigned or read; no setter or reader in this class replaces null with an
		/// empty array.
		/// </summary>
		private CIMChartGuide[] _guides = default(CIMChartGuide[]);
		/// <summary>
		/// Default of 11, mirrored by new int?(11) in JSON Serialize.
		/// </summary>
		private int _labelCharacterLimit = 11;
		/// <summary>
		/// Zoom window defaults span 0 to 1.0; neither the setters nor any reader here checks that
		/// the start stays below the end.
		/// </summary>
		private double _zoomStartPosition = 0;
		private double _zoomEndPosition = 1.0;
		private bool _inverted = false;
		private double _labelAngle = 0;
		private bool _useAutomaticLabelAngle = true;
		private bool _useAutomaticInterval = true;
		/// <summary>
		/// Interval starts at 0 while UseAutomaticInterval starts true; the two are separate fields
		/// and no setter here changes one when the other is set.
		/// </summary>
		private double _interval = 0;
		#endregion Members

		#region Properties
		/// <summary>
		/// Gets or sets the Visible property value
		/// </summary>
		public bool Visible
		{
			get { return _visible; }
			// The setter stores the value and raises a change named by the XML constant on every
			// assignment, even when the new value equals the old; the other setters follow the
			// same pattern.
			set
			{
				_visible = value;
				RaisePropertyChanged(_xml_element_Visible);
			}
		}

		/// <summary>
		/// Gets or sets the IsLogarithmic property value
		/// </summary>
		public bool IsLogarithmic
		{
			get { return _isLogarithmic; }
			set
			{
				_isLogarithmic = value;
				RaisePropertyChanged(_xml_element_IsLogarithmic);
			}
		}

		/// <summary>
		/// Gets or sets the Title property value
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
		/// Gets or sets the ShowTitle property value
		/// </summary>
		public bool ShowTitle
		{
			get { return _showTitle; }
			set
			{
				_showTitle = value;
				RaisePropertyChanged(_xml_element_ShowTitle);
			}
		}

		/// <summary>
		/// Gets or sets the UseAutomaticTitle property value
		/// </summary>
		public bool UseAutomaticTitle
		{
			get { return _useAutomaticTitle; }
			set
			{
				_useAutomaticTitle = value;
				RaisePropertyChanged(_xml_element_UseAutomaticTitle);
			}
		}

		/// <summary>
		/// Gets or sets the ValueFormat property value
		/// </summary>
		public string ValueFormat
		{
			get { return _valueFormat; }
			set
			{
				_valueFormat = value;
				RaisePropertyChanged(_xml_element_ValueFormat);
			}
		}

		/// <summary>
		/// Gets or sets the ValueNumberFormat property value
		/// </summary>
		public CIMNumberFormat ValueNumberFormat
		{
			get { return _valueNumberFormat; }
			// Stores the reference itself, so later edits made through the same CIMNumberFormat
			// instance raise no change event on this axis.
			set
			{
				_valueNumberFormat = value;
				RaisePropertyChanged(_xml_element_ValueNumberFormat);
			}
		}

		/// <summary>
		/// Gets or sets the DateTimeFormat property value
		/// </summary>
		public string DateTimeFormat
		{
			get { return _dateTimeFormat; }
			set
			{
				_dateTimeFormat = value;
				RaisePropertyChanged(_xml_element_DateTimeFormat);
			}
		}

		/// <summary>
		/// Gets or sets the CalculateAutomaticMinimum property value
		/// </summary>
		public bool CalculateAutomaticMinimum
		{
			get { return _calculateAutomaticMinimum; }
			set
			{
				_calculateAutomaticMinimum = value;
				RaisePropertyChanged(_xml_element_CalculateAutomaticMinimum);
			}
		}

		/// <summary>
		/// Gets or sets the CalculateAutomaticMaximum property value
		/// </summary>
		public bool CalculateAutomaticMaximum
		{
			get { return _calculateAutomaticMaximum; }
			set
			{
				_calculateAutomaticMaximum = value;
				RaisePropertyChanged(_xml_element_CalculateAutomaticMaximum);
			}
		}

		/// <summary>
		/// Gets or sets the Minimum property value
		/// </summary>
		public object Minimum
		{
			get { return _minimum; }
			// Accepts any object with no type check; CalculateAutomaticMinimum is a separate flag
			// and this setter leaves it unchanged.
			set
			{
				_minimum = value;
				RaisePropertyChanged(_xml_element_Minimum);
			}
		}

		/// <summary>
		/// Gets or sets the Maximum property value
		/// </summary>
		public object Maximum
		{
			get { return _maximum; }
			set
			{
				_maximum = value;
				RaisePropertyChanged(_xml_element_Maximum);
			}
		}

		/// <summary>
		/// Gets or sets the TitleText property value
		/// </summary>
		public CIMChartTextProperties TitleText
		{
			get { return _titleText; }
			set
			{
				_titleText = value;
				RaisePropertyChanged(_xml_element_TitleText);
			}
		}

		/// <summary>
		/// Gets or sets the LabelText property value
		/// </summary>
		public CIMChartTextProperties LabelText
		{
			get { return _labelText; }
			set
			{
				_labelText = value;
				RaisePropertyChanged(_xml_element_LabelText);
			}
		}

		/// <summary>
		/// Gets or sets the AxisLineSymbolProperties property value
		/// </summary>
		public CIMChartLineSymbolProperties AxisLineSymbolProperties
		{
			get { return _axisLineSymbolProperties; }
			set
			{
				_axisLineSymbolProperties = value;
				RaisePropertyChanged(_xml_element_AxisLineSymbolProperties);
			}
		}

		/// <summary>
		/// Gets or sets the Guides property value
		/// </summary>
		public CIMChartGuide[] Guides
		{
			get { return _guides; }
			// Stores the caller's array reference, so replacing an element of that array
			// afterwards raises no change event here.
			set
			{
				_guides = value;
				RaisePropertyChanged(_xml_element_Guides);
			}
		}

		/// <summary>
		/// Gets or sets the LabelCharacterLimit property value
		/// </summary>
		public int LabelCharacterLimit
		{
			get { return _labelCharacterLimit; }
			// Any int is stored as given, including zero or negative values.
			set
			{
				_labelCharacterLimit = value;
				RaisePropertyChanged(_xml_element_LabelCharacterLimit);
			}
		}

		/// <summary>
		/// Gets or sets the ZoomStartPosition property value
		/// </summary>
		public double ZoomStartPosition
		{
			get { return _zoomStartPosition; }
			// Any double is stored as given, including NaN or values outside 0 to 1.0; the same
			// holds for ZoomEndPosition.
			set
			{
				_zoomStartPosition = value;
				RaisePropertyChanged(_xml_element_ZoomStartPosition);
			}
		}

		/// <summary>
		/// Gets or sets the ZoomEndPosition property value
		/// </summary>
		public double ZoomEndPosition
		{
			get { return _zoomEndPosition; }
			set
			{
				_zoomEndPosition = value;
				RaisePropertyChanged(_xml_element_ZoomEndPosition);
			}
		}

		/// <summary>
		/// Gets or sets the Inverted property value
		/// </summary>
		public bool Inverted
		{
			get { return _inverted; }
			set
			{
				_inverted = value;
				RaisePropertyChanged(_xml_element_Inverted);
			}
		}

		/// <summary>
		/// Gets or sets the LabelAngle property value
		/// </summary>
		public double LabelAngle
		{
			get { return _labelAngle; }
			set
			{
				// Any double is stored; UseAutomaticLabelAngle is not changed by this setter.
				_labelAngle = value;
				RaisePropertyChanged(_xml_element_LabelAngle);
			}
		}

		/// <summary>
		/// Gets or sets the UseAutomaticLabelAngle property value
		/// </summary>
		public bool UseAutomaticLabelAngle
		{
			get { return _useAutomaticLabelAngle; }
			set
			{
				_useAutomaticLabelAngle = value;
				RaisePropertyChanged(_xml_element_UseAutomaticLabelAngle);
			}
		}

		/// <summary>
		/// Gets or sets the UseAutomaticInterval property value
		/// </summary>
		public bool UseAutomaticInterval
		{
			get { return _useAutomaticInterval; }
			set
			{
				_useAutomaticInterval = value;
				RaisePropertyChanged(_xml_element_UseAutomaticInterval);
			}
		}

		/// <summary>
		/// Gets or sets the Interval property value
		/// </summary>
		public double Interval
		{
			get { return _interval; }
			// Any double is stored, including zero or negative intervals.
			set
			{
				_interval = value;
				RaisePropertyChanged(_xml_element_Interval);
			}
		}
		#endregion Properties

		#region Reader
		/// <summary>
		/// Reads the sub-elements of this object from the given XML reader input.
		/// </summary>
		/// <param name="reader">The XML reader from which the object state is read.</param>
		/// <returns>False if an unhandled element is encountered, true otherwise.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first claim on each element, so a base element name takes
			// precedence over a same-named element here.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}

			// Names are compared exactly, case included; each match reads one element into its
			// field and returns true so the caller moves on, and a repeated element simply
			// overwrites the earlier value.
			if (reader.Name == _xml_element_Visible)
			{
				// Fields are assigned directly instead of through the properties, so reading XML
				// raises no change events.
				_visible = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_IsLogarithmic)
			{
				_isLogarithmic = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Title)
			{
				_title = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ShowTitle)
			{
				_showTitle = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_UseAutomaticTitle)
			{
				_useAutomaticTitle = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ValueFormat)
			{
				_valueFormat = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ValueNumberFormat)
			{
				// Nested CIM objects are read with ReadCIMElement, typed by the field they fill.
				_valueNumberFormat = XmlReaderExtensions.ReadCIMElement<CIMNumberFormat>(reader);
				return true;
			}
			if (reader.Name == _xml_element_DateTimeFormat)
			{
				_dateTimeFormat = XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			if (reader.Name == _xml_element_CalculateAutomaticMinimum)
			{
				_calculateAutomaticMinimum = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_CalculateAutomaticMaximum)
			{
				_calculateAutomaticMaximum = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Minimum)
			{
				// Read as object, so the resulting value's type comes from the helper rather than
				// from this class.
				_minimum = XmlReaderExtensions.ReadBasicElement<object>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Maximum)
			{
				_maximum = XmlReaderExtensions.ReadBasicElement<object>(reader);
				return true;
			}
			if (reader.Name == _xml_element_TitleText)
			{
				_titleText = XmlReaderExtensions.ReadCIMElement<CIMChartTextProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_LabelText)
			{
				_labelText = XmlReaderExtensions.ReadCIMElement<CIMChartTextProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_AxisLineSymbolProperties)
			{
				_axisLineSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartLineSymbolProperties>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Guides)
			{
				// Guides is the only array field and is read in one call with the array helper.
				_guides = XmlReaderExtensions.ReadCIMArrayElement<CIMChartGuide>(reader);
				return true;
			}
			if (reader.Name == _xml_element_LabelCharacterLimit)
			{
				_labelCharacterLimit = XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ZoomStartPosition)
			{
				_zoomStartPosition = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_ZoomEndPosition)
			{
				_zoomEndPosition = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Inverted)
			{
				_inverted = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_LabelAngle)
			{
				_labelAngle = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			if (reader.Name == _xml_element_UseAutomaticLabelAngle)
			{
				_useAutomaticLabelAngle = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_UseAutomaticInterval)
			{
				_useAutomaticInterval = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			if (reader.Name == _xml_element_Interval)
			{
				_interval = XmlReaderExtensions.ReadBasicElement<double>(reader);
				return true;
			}
			// An element matched by neither the base nor this class returns false, leaving it to
			// the caller.
			return false;
		}
		#endregion Reader

		#region Writer
		/// <summary>
		/// Write out the children XML elements of this CIM object to the XML output stream.
		/// </summary>
		/// <param name="writer">The XML writer to which this object is serialized.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, so they precede this class's elements in the
			// output.
			base.WriteXmlElements(writer);

			// Each field is written in declaration order, with false passed as the last argument
			// of every call; this order need not match ReadXmlElement, which matches by name.
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Visible, _visible, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_IsLogarithmic, _isLogarithmic, false);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Title, _title, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowTitle, _showTitle, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_UseAutomaticTitle, _useAutomaticTitle, false);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ValueFormat, _valueFormat, false);
			XmlWriterExtensions.WriteElement<CIMNumberFormat>(writer, _xml_element_ValueNumberFormat, _valueNumberFormat, false);
			XmlWriterExtensions.WriteElement<string>(writer, _xml_element_DateTimeFormat, _dateTimeFormat, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_CalculateAutomaticMinimum, _calculateAutomaticMinimum, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_CalculateAutomaticMaximum, _calculateAutomaticMaximum, false);
			// Minimum and maximum are written as object, pairing with ReadBasicElement<object> on
			// the read side.
			XmlWriterExtensions.WriteElement<object>(writer, _xml_element_Minimum, _minimum, false);
			XmlWriterExtensions.WriteElement<object>(writer, _xml_element_Maximum, _maximum, false);
			XmlWriterExtensions.WriteElement<CIMChartTextProperties>(writer, _xml_element_TitleText, _titleText, false);
			XmlWriterExtensions.WriteElement<CIMChartTextProperties>(writer, _xml_element_LabelText, _labelText, false);
			XmlWriterExtensions.WriteElement<CIMChartLineSymbolProperties>(writer, _xml_element_AxisLineSymbolProperties, _axisLineSymbolProperties, false);
			// The array writer pairs with ReadCIMArrayElement for Guides.
			XmlWriterExtensions.WriteArrayElement<CIMChartGuide>(writer, _xml_element_Guides, _guides, false);
			XmlWriterExtensions.WriteElement<int>(writer, _xml_element_LabelCharacterLimit, _labelCharacterLimit, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ZoomStartPosition, _zoomStartPosition, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_ZoomEndPosition, _zoomEndPosition, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Inverted, _inverted, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_LabelAngle, _labelAngle, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_UseAutomaticLabelAngle, _useAutomaticLabelAngle, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_UseAutomaticInterval, _useAutomaticInterval, false);
			XmlWriterExtensions.WriteElement<double>(writer, _xml_element_Interval, _interval, false);
		}
		#endregion Writer

		#region JSON Serialization
		/// <summary>
		/// Serialize the object to its json representation
		/// with the given JSON serialization settings.
		/// </summary>
		/// <param name="jObject">The JSON object to serialize to.</param>
		/// <param name="settings">The JSON serialization settings.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			// Base properties are added first to the same JObject.
			base.Serialize(jObject, settings);

			// Each value property passes the field's initializer as its default argument, true for
			// visible and false for isLogarithmic, and so on, so keep those arguments equal to the
			// initializers when changing either.
			jObject.AddValueProperty(_json_property_visible, _visible, new bool?(true), settings);
			jObject.AddValueProperty(_json_property_isLogarithmic, _isLogarithmic, new bool?(false), settings);
			// Strings use a different overload that takes true in place of a default and settings;
			// valueFormat and dateTimeFormat below do the same.
			jObject.AddValueProperty(_json_property_title, _title, true);
			jObject.AddValueProperty(_json_property_showTitle, _showTitle, new bool?(true), settings);
			jObject.AddValueProperty(_json_property_useAutomaticTitle, _useAutomaticTitle, new bool?(true), settings);
			jObject.AddValueProperty(_json_property_valueFormat, _valueFormat, true);
			jObject.AddCIMObjectProperty(_json_property_valueNumberFormat, _valueNumberFormat, settings);
			jObject.AddValueProperty(_json_property_dateTimeFormat, _dateTimeFormat, true);
			jObject.AddValueProperty(_json_property_calculateAutomaticMinimum, _calculateAutomaticMinimum, new bool?(true), settings);
			jObject.AddValueProperty(_json_property_calculateAutomaticMaximum, _calculateAutomaticMaximum, new bool?(true), settings);
			// Minimum and maximum go through AddObjectProperty, with neither a default nor
			// settings.
			jObject.AddObjectProperty(_json_property_minimum, _minimum);
			jObject.AddObjectProperty(_json_property_maximum, _maximum);
			jObject.AddCIMObjectProperty(_json_property_titleText, _titleText, settings);
			jObject.AddCIMObjectProperty(_json_property_labelText, _labelText, settings);
			jObject.AddCIMObjectProperty(_json_property_axisLineSymbolProperties, _axisLineSymbolProperties, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_guides, _guides, settings);
			// new int?(11) matches the _labelCharacterLimit initializer, and the zoom defaults 0
			// and 1.0 below match theirs.
			jObject.AddValueProperty(_json_property_labelCharacterLimit, _labelCharacterLimit, new int?(11), settings);
			jObject.AddValueProperty(_json_property_zoomStartPosition, _zoomStartPosition, new double?(0), settings);
			jObject.AddValueProperty(_json_property_zoomEndPosition, _zoomEndPosition, new double?(1.0), settings);
			jObject.AddValueProperty(_json_property_inverted, _inverted, new bool?(false), settings);
			jObject.AddValueProperty(_json_property_labelAngle, _labelAngle, new double?(0), settings);
			jObject.AddValueProperty(_json_property_useAutomaticLabelAngle, _useAutomaticLabelAngle, new bool?(true), settings);
			jObject.AddValueProperty(_json_property_useAutomaticInterval, _useAutomaticInterval, new bool?(true), settings);
			jObject.AddValueProperty(_json_property_interval, _interval, new double?(0), settings);
		}

		/// <summary>
		/// Deserialize the given json into this instance
		/// with the given JSON deserialization settings.
		/// </summary>
		/// <param name="jObject">The JSON object to deserialize from.</param>
		/// <param name="settings">The JSON deserialization settings.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Base state is applied first; each field is then passed by ref to a TrySet helper
			// keyed by its JSON name, so a field the helper does not assign keeps its current
			// value, which for a new instance is its initializer.
			base.Deserialize(jObject, settings);

			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_visible, ref _visible);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_isLogarithmic, ref _isLogarithmic);
			JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_title, ref _title);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_showTitle, ref _showTitle);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_useAutomaticTitle, ref _useAutomaticTitle);
			JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_valueFormat, ref _valueFormat);
			// CIM object members receive the settings; simple members do not.
			JsonUtils.TrySetCIMObjectMember<CIMNumberFormat>(jObject, _json_property_valueNumberFormat, ref _valueNumberFormat, settings);
			JsonUtils.TrySetSimpleMember<string>(jObject, _json_property_dateTimeFormat, ref _dateTimeFormat);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_calculateAutomaticMinimum, ref _calculateAutomaticMinimum);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_calculateAutomaticMaximum, ref _calculateAutomaticMaximum);
			// Minimum and maximum use TrySetObjectMember, pairing with AddObjectProperty on the
			// write side.
			JsonUtils.TrySetObjectMember(jObject, _json_property_minimum, ref _minimum);
			JsonUtils.TrySetObjectMember(jObject, _json_property_maximum, ref _maximum);
			JsonUtils.TrySetCIMObjectMember<CIMChartTextProperties>(jObject, _json_property_titleText, ref _titleText, settings);
			JsonUtils.TrySetCIMObjectMember<CIMChartTextProperties>(jObject, _json_property_labelText, ref _labelText, settings);
			JsonUtils.TrySetCIMObjectMember<CIMChartLineSymbolProperties>(jObject, _json_property_axisLineSymbolProperties, ref _axisLineSymbolProperties, settings);
			// The array helper pairs with AddCIMObjectArrayProperty used for guides in Serialize.
			JsonUtils.TrySetCIMObjectArrayMember<CIMChartGuide>(jObject, _json_property_guides, ref _guides, settings);
			JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_labelCharacterLimit, ref _labelCharacterLimit);
			JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_zoomStartPosition, ref _zoomStartPosition);
			JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_zoomEndPosition, ref _zoomEndPosition);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_inverted, ref _inverted);
			JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_labelAngle, ref _labelAngle);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_useAutomaticLabelAngle, ref _useAutomaticLabelAngle);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_useAutomaticInterval, ref _useAutomaticInterval);
			JsonUtils.TrySetSimpleMember<double>(jObject, _json_property_interval, ref _interval);
		}

		/// <summary>
		/// Create an instance of the object from its json representation
		/// with the given JSON deserialization settings.
		/// </summary>
		/// <param name="json">The JSON string to deserialize from.</param>
		/// <param name="settings">The JSON deserialization settings.</param>
		public new static CIMChartAxis FromJson(string json, JsonDeserializationSettings settings = default(JsonDeserializationSettings))
		{
			// Declared new static to hide the base FromJson and give a result typed as
			// CIMChartAxis; the settings are passed through unchanged.
			return JsonUtils.FromJson<CIMChartAxis>(json, settings);
		}

		/// <summary>
		/// Convert this instance into its json representation
		/// with the given JSON serialization settings.
		/// </summary>
		/// <param name="settings">The JSON serialization settings.
		/// Passing null for settings will use the default settings.</param>
		public override string ToJson(JsonSerializationSettings settings = default(JsonSerializationSettings))
		{
			// Hands this instance and the settings straight to JsonUtils.ToJson.
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Create a clone of this instance through JSON serialization and desserialization.
		/// The cloned instance is a deep copy of this instance.
		/// </summary>
		public new CIMChartAxis Clone()
		{
			// Hides the base Clone so callers get a CIMChartAxis without casting; the copy is
			// produced by ProJsonUtils.Clone and no setter on this instance runs.
			return ProJsonUtils.Clone<CIMChartAxis>(this);
		}
		#endregion JSON Serialization

		#region Binary Serialization
		/// <summary>
		/// Deserialize the given binary stream into this instance.
		/// </summary>
		/// <param name="reader">The binary reader from which the object state is read.</param>
		internal override void Deserialize(BinaryReader reader)
		{
			// Fields are read strictly by position, in the order Serialize writes them; inserting,
			// removing or reordering one here without the same change in Serialize shifts every
			// later field.
			base.Deserialize(reader);

			// Bools use the variant form, pairing with WriteVariantBool, and every bool field here
			// passes true as the second argument.
			_visible = BinaryUtil.ReadVariantBool(reader, true);
			_isLogarithmic = BinaryUtil.ReadVariantBool(reader, true);
			// Strings are read with a character-count size, matching the CharacterCount used by
			// WriteString.
			_title = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_showTitle = BinaryUtil.ReadVariantBool(reader, true);
			_useAutomaticTitle = BinaryUtil.ReadVariantBool(reader, true);
			_valueFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			// The as cast yields null if the stored object is of another type, instead of
			// throwing.
			_valueNumberFormat = BinaryUtil.ReadCIMObject(reader) as CIMNumberFormat;
			_dateTimeFormat = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_calculateAutomaticMinimum = BinaryUtil.ReadVariantBool(reader, true);
			_calculateAutomaticMaximum = BinaryUtil.ReadVariantBool(reader, true);
			// Minimum and maximum are read as variants with default flags, matching WriteVariant
			// in Serialize.
			_minimum = BinaryUtil.ReadVariant(reader, BinaryUtil.VariantFlags.Default);
			_maximum = BinaryUtil.ReadVariant(reader, BinaryUtil.VariantFlags.Default);
			_titleText = BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
			_labelText = BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
			_axisLineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
			// The guides array is filled through a ref parameter rather than a return value.
			BinaryUtil.ReadCIMObjectArray<CIMChartGuide>(ref _guides, reader);
			// Int and double fields use the plain BinaryReader methods, four and eight bytes,
			// pairing with the writer.Write overloads in Serialize.
			_labelCharacterLimit = reader.ReadInt32();
			_zoomStartPosition = reader.ReadDouble();
			_zoomEndPosition = reader.ReadDouble();
			_inverted = BinaryUtil.ReadVariantBool(reader, true);
			_labelAngle = reader.ReadDouble();
			_useAutomaticLabelAngle = BinaryUtil.ReadVariantBool(reader, true);
			_useAutomaticInterval = BinaryUtil.ReadVariantBool(reader, true);
			_interval = reader.ReadDouble();
		}

		/// <summary>
		/// Serialize this instance into the given binary output stream.
		/// </summary>
		/// <param name="writer">The binary writer to which the object state is serialized.</param>
		/// <param name="writeCLSID">Optional flag indicating if CLSID bytes are emitted.</param>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The identifier is emitted only when requested.
			if (writeCLSID)
			{
				BinaryUtil.WriteGuid(CLSID, writer);
			}

			// The base is told not to write its own identifier, so at most this class's CLSID
			// precedes the data.
			base.Serialize(writer, false);

			// The write order below has to mirror Deserialize field for field; for example the two
			// variants for minimum and maximum sit between the automatic-limit flags and the three
			// CIM objects for text and line properties.
			BinaryUtil.WriteVariantBool(_visible, writer);
			BinaryUtil.WriteVariantBool(_isLogarithmic, writer);
			BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_showTitle, writer);
			BinaryUtil.WriteVariantBool(_useAutomaticTitle, writer);
			BinaryUtil.WriteString(_valueFormat, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteCIMObject(_valueNumberFormat, writer);
			BinaryUtil.WriteString(_dateTimeFormat, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteVariantBool(_calculateAutomaticMinimum, writer);
			BinaryUtil.WriteVariantBool(_calculateAutomaticMaximum, writer);
			BinaryUtil.WriteVariant(_minimum, writer, BinaryUtil.VariantFlags.Default);
			BinaryUtil.WriteVariant(_maximum, writer, BinaryUtil.VariantFlags.Default);
			BinaryUtil.WriteCIMObject(_titleText, writer);
			BinaryUtil.WriteCIMObject(_labelText, writer);
			BinaryUtil.WriteCIMObject(_axisLineSymbolProperties, writer);
			// The generic array writer pairs with ReadCIMObjectArray for guides.
			BinaryUtil.WriteCIMObjectArray<CIMChartGuide>(_guides, writer);
			// writer.Write picks its overload from the field type, int here and double next, so
			// changing a field's type changes its byte width and the matching read call.
			writer.Write(_labelCharacterLimit);
			writer.Write(_zoomStartPosition);
			writer.Write(_zoomEndPosition);
			BinaryUtil.WriteVariantBool(_inverted, writer);
			writer.Write(_labelAngle);
			BinaryUtil.WriteVariantBool(_useAutomaticLabelAngle, writer);
			BinaryUtil.WriteVariantBool(_useAutomaticInterval, writer);
			// Interval is the last value this class adds to the stream, matching the last read in
			// Deserialize.
			writer.Write(_interval);
		}
		#endregion Binary Serialization
	}
}
