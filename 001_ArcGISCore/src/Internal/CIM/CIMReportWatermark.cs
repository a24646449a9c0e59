/*
 * Describes a report watermark: one element, a string of excluded pages and a background flag,
 * converted to and from XML. Setters raise a change notification named after the element; reading
 * assigns fields directly.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMReportWatermark : CIMObject
	{
		private const string _xml_element_Element = "Element";
		private const string _xml_element_ExcludePageNumbers = "ExcludePageNumbers";
		private const string _xml_element_IsBackground = "IsBackground";
		private CIMElement _element;
		private string _excludePageNumbers;
		/// <summary>
		/// Starts as true, so a fresh instance whose XML lacks an IsBackground element stays true;
		/// false must appear in the XML to change it.
		/// </summary>
		private bool _isBackground = true;
		public CIMElement Element { get { return _element; } set { _element = value; RaisePropertyChanged(_xml_element_Element); } }
		public string ExcludePageNumbers { get { return _excludePageNumbers; } set { _excludePageNumbers = value; RaisePropertyChanged(_xml_element_ExcludePageNumbers); } }
		public bool IsBackground { get { return _isBackground; } set { _isBackground = value; RaisePropertyChanged(_xml_element_IsBackground); } }
		#region XMLReader
		/// <summary>
		/// Element is read as a nested CIM object, the page string as is and the flag as a bool. A
		/// repeated name overwrites the earlier value.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Element)
			{
				_element = reader.ReadCIMElement<CIMElement>();
				return true;
			}
			if (reader.Name == _xml_element_ExcludePageNumbers)
			{
				_excludePageNumbers = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_IsBackground)
			{
				_isBackground = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}
		#endregion XMLReader
		#region XMLWriter
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMElement>(_xml_element_Element, _element, false);
			writer.WriteElement<string>(_xml_element_ExcludePageNumbers, _excludePageNumbers, false);
			writer.WriteElement<bool>(_xml_element_IsBackground, _isBackground, false);
		}
		#endregion XMLWriter
		#region XMLStatic
		public static new CIMReportWatermark FromXml(string xml) { return xml.FromXml<CIMReportWatermark>(); }
		public override string ToXml() { return this.ToXml<CIMReportWatermark>(); }
		#endregion XMLStatic
	}
}
