/*
 * Extends a report section element with a data source, which is read and written as a nested XML
 * object after the base class's elements.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMReportSection : CIMReportSectionElement
	{
		private const string _xml_element_DataSource = "DataSource";
		private CIMReportDataSource _dataSource;
		/// <summary>
		/// The setter keeps the given object and raises a notification named DataSource; changes
		/// made inside that object do not pass through this setter.
		/// </summary>
		public CIMReportDataSource DataSource { get { return _dataSource; } set { _dataSource = value; RaisePropertyChanged(_xml_element_DataSource); } }
		#region XMLReader
		/// <summary>
		/// A DataSource element replaces any earlier one. Anything else the base does not consume
		/// returns false.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_DataSource)
			{
				_dataSource = reader.ReadCIMElement<CIMReportDataSource>();
				return true;
			}
			return false;
		}
		#endregion XMLReader
		#region XMLWriter
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMReportDataSource>(_xml_element_DataSource, _dataSource, false);
		}
		#endregion XMLWriter
		#region XMLStatic
		public static new CIMReportSection FromXml(string xml) { return xml.FromXml<CIMReportSection>(); }
		public override string ToXml() { return this.ToXml<CIMReportSection>(); }
		#endregion XMLStatic
	}
}
