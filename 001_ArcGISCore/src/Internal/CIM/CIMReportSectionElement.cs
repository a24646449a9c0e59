/*
 * Serves as the base for report headers, footers, page headers, page footers, details and
 * sections, adding page and sizing settings on top of a group element. Derived classes call its
 * ReadXmlElement before their own checks and its WriteXmlElements before writing their own
 * elements, so these five settings come before theirs in output. Setters raise a change
 * notification named after the element, while reading assigns fields directly.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMReportSectionElement : CIMGroupElement
	{
		private const string _xml_element_AutoSize = "AutoSize";
		private const string _xml_element_ElementFieldProperties = "ElementFieldProperties";
		private const string _xml_element_ExcludePageNumberPages = "ExcludePageNumberPages";
		private const string _xml_element_ExcludeSectionPages = "ExcludeSectionPages";
		private const string _xml_element_StartOnNewPage = "StartOnNewPage";
		private bool _autoSize;
		/// <summary>
		/// Holds per-element field bindings, read and written as a nested array element. The setter
		/// keeps the caller's array rather than a copy.
		/// </summary>
		private CIMReportElementFieldProperties[] _elementFieldProperties;
		/// <summary>
		/// Kept as raw strings; no parsing or validation of the excluded pages happens in this
		/// class.
		/// </summary>
		private string _excludePageNumberPages;
		private string _excludeSectionPages;
		private bool _startOnNewPage;
		public bool AutoSize { get { return _autoSize; } set { _autoSize = value; RaisePropertyChanged(_xml_element_AutoSize); } }
		public CIMReportElementFieldProperties[] ElementFieldProperties { get { return _elementFieldProperties; } set { _elementFieldProperties = value; RaisePropertyChanged(_xml_element_ElementFieldProperties); } }
		public string ExcludePageNumberPages { get { return _excludePageNumberPages; } set { _excludePageNumberPages = value; RaisePropertyChanged(_xml_element_ExcludePageNumberPages); } }
		public string ExcludeSectionPages { get { return _excludeSectionPages; } set { _excludeSectionPages = value; RaisePropertyChanged(_xml_element_ExcludeSectionPages); } }
		public bool StartOnNewPage { get { return _startOnNewPage; } set { _startOnNewPage = value; RaisePropertyChanged(_xml_element_StartOnNewPage); } }
		#region XMLReader
		/// <summary>
		/// The group element base gets first claim on each element. A repeated name overwrites the
		/// earlier value, and an unmatched name returns false so a derived class can test its own
		/// names.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_AutoSize)
			{
				_autoSize = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ElementFieldProperties)
			{
				_elementFieldProperties = reader.ReadCIMArrayElement<CIMReportElementFieldProperties>();
				return true;
			}
			if (reader.Name == _xml_element_ExcludePageNumberPages)
			{
				_excludePageNumberPages = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ExcludeSectionPages)
			{
				_excludeSectionPages = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_StartOnNewPage)
			{
				_startOnNewPage = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}
		#endregion XMLReader
		#region XMLWriter
		/// <summary>
		/// Writes the group element's output first and this class's five settings after it, in the
		/// order a derived class's own elements then follow.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<bool>(_xml_element_AutoSize, _autoSize, false);
			writer.WriteArrayElement<CIMReportElementFieldProperties>(_xml_element_ElementFieldProperties, _elementFieldProperties, false);
			writer.WriteElement<string>(_xml_element_ExcludePageNumberPages, _excludePageNumberPages, false);
			writer.WriteElement<string>(_xml_element_ExcludeSectionPages, _excludeSectionPages, false);
			writer.WriteElement<bool>(_xml_element_StartOnNewPage, _startOnNewPage, false);
		}
		#endregion XMLWriter
		#region XMLStatic
		public static new CIMReportSectionElement FromXml(string xml) { return xml.FromXml<CIMReportSectionElement>(); }
		public override string ToXml() { return this.ToXml<CIMReportSectionElement>(); }
		#endregion XMLStatic
	}
}
