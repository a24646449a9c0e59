/*
 * Holds the settings of one chart axis and moves them to and from XML: visibility, log scale,
 * titles, value and date formats, range limits, text and line styling, and guides. Each property
 * setter stores its field and raises a change notification keyed by the same string constant that
 * names the property's XML element. ReadXmlElement is called once per element with the reader on
 * that element. It first offers the element to the base class, then matches the element name
 * against the constants and assigns the field directly. WriteXmlElements writes the base content
 * first and then every field in a fixed order. FromXml and ToXml wrap the shared reader and writer
 * extensions for whole-string conversion.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{	
	///<summary>Chart axis definition.</summary>
	/// <remarks>
	/// Required properties:
	/// <list type="bullet">
	/// <item>
	/// <term><see cref="P:ArcGIS.Core.CIM.CIMChartAxis.Visible" /></term>
	/// </item>
	/// <item>
	/// <term><see cref="P:ArcGIS.Core.CIM.CIMChartAxis.IsLogarithmic" /></term>
	/// </item>
	/// <item>
	/// <term><see cref="P:ArcGIS.Core.CIM.CIMChartAxis.CalculateAutomaticMinimum" /></term>
	/// </item>
	/// <item>
	/// <term><see cref="P:ArcGIS.Core.CIM.CIMChartAxis.CalculateAutomaticMaximum" /></term>
	/// </item>
	/// </list>
	/// </remarks>
	public class CIMChartAxis : ArcGIS.Core.CIM.CIMObject
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the CIMChartAxis class.
		/// </summary>
		public CIMChartAxis()
		{
		}
		#endregion
		#region XML Equivalents
		/// <summary>
		/// Each constant has two roles. It is the XML element name matched when reading and emitted
		/// when writing, and it is the property name passed to RaisePropertyChanged, so renaming
		/// one changes both the XML format and the notification name.
		/// </summary>
		private const string _xml_element_Visible = "Visible";
		private const string _xml_element_IsLogarithmic = "IsLogarithmic";
		private const string _xml_element_Title = "Title";
		private const string _xml_element_ValueFormat = "ValueFormat";
		private const string _xml_element_ValueNumberFormat = "ValueNumberFormat";
		private const string _xml_element_DateTimeFormat = "DateTimeFormat";
		private const string _xml_element_CalculateAutomaticMinimum = "CalculateAutomaticMinimum";
		private const string _xml_element_CalculateAutomaticMaximum = "CalculateAutomaticMaximum";
		private const string _xml_element_Minimum = "Minimum";
		private const string _xml_element_Maximum = "Maximum";
		private const string _xml_element_TitleText = "TitleText";
		private const string _xml_element_LabelText = "LabelText";
		private const string _xml_element_AxisLineSymbolProperties = "AxisLineSymbolProperties";
		private const string _xml_element_Guides = "Guides";
		#endregion
		#region Fields
		/// <summary>
		/// Visible starts as true, so a new axis is shown, and XML that has no Visible element
		/// leaves it true rather than false.
		/// </summary>
		private bool _visible = true;
		private bool _isLogarithmic = default;
		private string _title = default;
		private string _valueFormat = default;
		private ArcGIS.Core.CIM.CIMNumberFormat _valueNumberFormat = default;
		private string _dateTimeFormat = default;
		/// <summary>
		/// Both automatic range flags start true, so a new axis keeps automatic limits until the
		/// flags are cleared. Minimum and Maximum start null.
		/// </summary>
		private bool _calculateAutomaticMinimum = true;
		private bool _calculateAutomaticMaximum = true;
		/// <summary>
		/// Minimum and Maximum are typed as object and accept any value, so callers must check the
		/// runtime type before using them.
		/// </summary>
		private object _minimum = default;
		private object _maximum = default;
		private CIMChartTextProperties _titleText = default;
		private CIMChartTextProperties _labelText = default;
		private CIMChartLineSymbolProperties _axisLineSymbolProperties = default;
		/// <summary>
		/// Guides stays null until it is set or read; no empty array is created by default.
		/// </summary>
		private CIMChartGuide[] _guides = default;
		#endregion
		#region XML Properties
		/// <summary>
		/// Gets or sets the Visible.
		/// </summary>
		public bool Visible
		{
			get
			{
				return _visible;
			}
			// This setter, like every setter here, assigns and notifies unconditionally, so
			// assigning the value already held still raises a change notification.
			set
			{
				_visible = value;
				RaisePropertyChanged(_xml_element_Visible);
			}
		}
		/// <summary>
		/// Gets or sets the IsLogarithmic.
		/// </summary>
		public bool IsLogarithmic
		{
			get
			{
				return _isLogarithmic;
			}
			set
			{
				_isLogarithmic = value;
				RaisePropertyChanged(_xml_element_IsLogarithmic);
			}
		}
		/// <summary>
		/// Gets or sets the Title.
		/// </summary>
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
				RaisePropertyChanged(_xml_element_Title);
			}
		}
		/// <summary>
		/// Gets or sets the ValueFormat.
		/// </summary>
		public string ValueFormat
		{
			get
			{
				return _valueFormat;
			}
			set
			{
				_valueFormat = value;
				RaisePropertyChanged(_xml_element_ValueFormat);
			}
		}
		/// <summary>
		/// Gets or sets the ValueNumberFormat.
		/// </summary>
		public ArcGIS.Core.CIM.CIMNumberFormat ValueNumberFormat
		{
			get
			{
				return _valueNumberFormat;
			}
			set
			{
				_valueNumberFormat = value;
				RaisePropertyChanged(_xml_element_ValueNumberFormat);
			}
		}
		/// <summary>
		/// Gets or sets the DateTimeFormat.
		/// </summary>
		public string DateTimeFormat
		{
			get
			{
				return _dateTimeFormat;
			}
			set
			{
				_dateTimeFormat = value;
				RaisePropertyChanged(_xml_element_DateTimeFormat);
			}
		}
		/// <summary>
		/// Gets or sets the CalculateAutomaticMinimum.
		/// </summary>
		public bool CalculateAutomaticMinimum
		{
			get
			{
				return _calculateAutomaticMinimum;
			}
			set
			{
				_calculateAutomaticMinimum = value;
				RaisePropertyChanged(_xml_element_CalculateAutomaticMinimum);
			}
		}
		/// <summary>
		/// Gets or sets the CalculateAutomaticMaximum.
		/// </summary>
		public bool CalculateAutomaticMaximum
		{
			get
			{
				return _calculateAutomaticMaximum;
			}
			set
			{
				_calculateAutomaticMaximum = value;
				RaisePropertyChanged(_xml_element_CalculateAutomaticMaximum);
			}
		}
		/// <summary>
		/// Gets or sets the Minimum.
		/// </summary>
		public object Minimum
		{
			get
			{
				return _minimum;
			}
			// Assigning Minimum does not clear CalculateAutomaticMinimum; the two properties are
			// stored and serialized independently of each other.
			set
			{
				_minimum = value;
				RaisePropertyChanged(_xml_element_Minimum);
			}
		}
		/// <summary>
		/// Gets or sets the Maximum.
		/// </summary>
		public object Maximum
		{
			get
			{
				return _maximum;
			}
			// As with Minimum, setting Maximum leaves CalculateAutomaticMaximum unchanged.
			set
			{
				_maximum = value;
				RaisePropertyChanged(_xml_element_Maximum);
			}
		}
		/// <summary>
		/// Gets or sets the TitleText.
		/// </summary>
		public CIMChartTextProperties TitleText
		{
			get
			{
				return _titleText;
			}
			set
			{
				_titleText = value;
				RaisePropertyChanged(_xml_element_TitleText);
			}
		}
		/// <summary>
		/// Gets or sets the LabelText.
		/// </summary>
		public CIMChartTextProperties LabelText
		{
			get
			{
				return _labelText;
			}
			set
			{
				_labelText = value;
				RaisePropertyChanged(_xml_element_LabelText);
			}
		}
		/// <summary>
		/// Gets or sets the AxisLineSymbolProperties.
		/// </summary>
		public CIMChartLineSymbolProperties AxisLineSymbolProperties
		{
			get
			{
				return _axisLineSymbolProperties;
			}
			set
			{
				_axisLineSymbolProperties = value;
				RaisePropertyChanged(_xml_element_AxisLineSymbolProperties);
			}
		}
		/// <summary>
		/// Gets or sets the Guides.
		/// </summary>
		public CIMChartGuide[] Guides
		{
			get
			{
				return _guides;
			}
			// The setter stores the caller's array reference, so later changes to elements of that
			// array raise no notification; only assigning a new array through this setter does.
			set
			{
				_guides = value;
				RaisePropertyChanged(_xml_element_Guides);
			}
		}
		#endregion
		#region XML Serialization
		/// <summary>
		/// Reads the instance from its XML format.
		/// </summary>
		/// <param name="reader">The XML reader.</param>
		/// <returns><c>true</c> if this instance was successfully read; <c>false</c> otherwise.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the first chance at every element, so an element name that the
			// base class handles is never matched against this class's constants.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_Visible)
			{
				// Fields are assigned directly rather than through the properties, so reading XML
				// raises no property change notifications.
				_visible = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_IsLogarithmic)
			{
				_isLogarithmic = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_Title)
			{
				_title = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_ValueFormat)
			{
				_valueFormat = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_ValueNumberFormat)
			{
				_valueNumberFormat = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<ArcGIS.Core.CIM.CIMNumberFormat>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_DateTimeFormat)
			{
				_dateTimeFormat = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_CalculateAutomaticMinimum)
			{
				_calculateAutomaticMinimum = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_CalculateAutomaticMaximum)
			{
				_calculateAutomaticMaximum = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_Minimum)
			{
				// Minimum and Maximum are read with object as the type argument, so the runtime
				// type stored in the field is whatever ReadBasicElement produces for object.
				_minimum = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<object>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_Maximum)
			{
				_maximum = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<object>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_TitleText)
			{
				_titleText = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMChartTextProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_LabelText)
			{
				_labelText = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMChartTextProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_AxisLineSymbolProperties)
			{
				_axisLineSymbolProperties = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMChartLineSymbolProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_Guides)
			{
				// The guides read from the element replace any existing array rather than being
				// appended to it.
				_guides = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<CIMChartGuide>(reader);
				return true;
			}
			// Returning false for an unrecognized element name tells the caller that this class
			// did not consume the element.
			return false;
		}
		/// <summary>
		/// Write this instance to its XML format.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base content is written before this class's elements, and the fields follow the
			// order in which the constants are declared. Reading dispatches by name, so this order
			// shapes the produced XML but does not affect reading it back through ReadXmlElement.
			base.WriteXmlElements(writer);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_Visible, _visible);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_IsLogarithmic, _isLogarithmic);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Title, _title);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_ValueFormat, _valueFormat);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.CIMNumberFormat>(writer, _xml_element_ValueNumberFormat, _valueNumberFormat);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_DateTimeFormat, _dateTimeFormat);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_CalculateAutomaticMinimum, _calculateAutomaticMinimum);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_CalculateAutomaticMaximum, _calculateAutomaticMaximum);
			// Minimum and Maximum are written with object as the type argument, which matches how
			// they are read.
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<object>(writer, _xml_element_Minimum, _minimum);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<object>(writer, _xml_element_Maximum, _maximum);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMChartTextProperties>(writer, _xml_element_TitleText, _titleText);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMChartTextProperties>(writer, _xml_element_LabelText, _labelText);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMChartLineSymbolProperties>(writer, _xml_element_AxisLineSymbolProperties, _axisLineSymbolProperties);
			// Guides goes through WriteArrayElement, the writing counterpart of the
			// ReadCIMArrayElement call used when reading.
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<CIMChartGuide>(writer, _xml_element_Guides, _guides);
		}
		/// <summary> Create an instance of <see cref="CIMChartAxis"/> from its XML string.</summary>
		/// <param name="xml">The XML.</param>
		/// <returns>CIMChartAxis.</returns>
		public static new CIMChartAxis FromXml(string xml)
		{
			// The new modifier hides the base FromXml, so this call returns a CIMChartAxis built
			// by the generic reader.
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMChartAxis>(xml);
		}
		/// <summary> Create the XML string for this instance.</summary>
		/// <returns>System.String.</returns>
		public override string ToXml()
		{
			// The override passes CIMChartAxis as the type argument, so the generic writer
			// receives this concrete type.
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMChartAxis>(this);
		}
		#endregion
    }
}
