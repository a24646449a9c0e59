/*
 * Ties one report element to a field, a number format and a statistic flag, and converts these to
 * and from XML. Setters raise change notifications; reading sets fields directly and so raises
 * none.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMReportElementFieldProperties : CIMObject
	{
		private const string _xml_element_Element = "Element";
		private const string _xml_element_Field = "Field";
		private const string _xml_element_Format = "Format";
		private const string _xml_element_Statistic = "Statistic";
		private string _element;
		private string _field;
		private CIMNumberFormat _format;
		/// <summary>
		/// Left at the enum's zero value until set or read, since no initializer is given.
		/// </summary>
		private FieldStatisticsFlag _statistic;
		/// <summary>
		/// Refers to the element by a string value, not by holding the element object itself.
		/// </summary>
		public string Element { get { return _element; } set { _element = value; RaisePropertyChanged(_xml_element_Element); } }
		public string Field { get { return _field; } set { _field = value; RaisePropertyChanged(_xml_element_Field); } }
		public CIMNumberFormat Format { get { return _format; } set { _format = value; RaisePropertyChanged(_xml_element_Format); } }
		public FieldStatisticsFlag Statistic { get { return _statistic; } set { _statistic = value; RaisePropertyChanged(_xml_element_Statistic); } }
		#region XMLReader
		/// <summary>
		/// Element and Field are read as plain strings, Format as a nested CIM object and Statistic
		/// as an enum through the basic element reader. A name not listed here returns false.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Element)
			{
				_element = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Field)
			{
				_field = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Format)
			{
				_format = reader.ReadCIMElement<CIMNumberFormat>();
				return true;
			}
			if (reader.Name == _xml_element_Statistic)
			{
				_statistic = reader.ReadBasicElement<FieldStatisticsFlag>();
				return true;
			}
			return false;
		}
		#endregion XMLReader
		#region XMLWriter
		/// <summary>
		/// The base elements go first, then the four fields in declaration order.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<string>(_xml_element_Element, _element, false);
			writer.WriteElement<string>(_xml_element_Field, _field, false);
			writer.WriteElement<CIMNumberFormat>(_xml_element_Format, _format, false);
			writer.WriteElement<FieldStatisticsFlag>(_xml_element_Statistic, _statistic, false);
		}
		#endregion XMLWriter
		#region XMLStatic
		public static new CIMReportElementFieldProperties FromXml(string xml) { return xml.FromXml<CIMReportElementFieldProperties>(); }
		public override string ToXml() { return this.ToXml<CIMReportElementFieldProperties>(); }
		#endregion XMLStatic
	}
}
