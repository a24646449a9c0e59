/*
 * Extends a report section element with a column count and alternating row background settings,
 * read from and written to XML. Properties raise change notifications on set, while reading
 * assigns fields directly.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMReportDetails : CIMReportSectionElement
	{
		private const string _xml_element_Columns = "Columns";
		private const string _xml_element_RowBackgroundColors = "RowBackgroundColors";
		private const string _xml_element_RowBackgroundCount = "RowBackgroundCount";
		/// <summary>
		/// Starts at 1, so a freshly constructed instance whose XML has no Columns element keeps 1
		/// rather than 0.
		/// </summary>
		private int _columns = 1;
		private CIMColor[] _rowBackgroundColors;
		private int _rowBackgroundCount;
		public int Columns { get { return _columns; } set { _columns = value; RaisePropertyChanged(_xml_element_Columns); } }
		/// <summary>
		/// The setter keeps the caller's array reference, so later in-place changes to its items
		/// raise no notification.
		/// </summary>
		public CIMColor[] RowBackgroundColors { get { return _rowBackgroundColors; } set { _rowBackgroundColors = value; RaisePropertyChanged(_xml_element_RowBackgroundColors); } }
		public int RowBackgroundCount { get { return _rowBackgroundCount; } set { _rowBackgroundCount = value; RaisePropertyChanged(_xml_element_RowBackgroundCount); } }
		#region XMLReader
		/// <summary>
		/// Base elements are tried first, so any name the base class consumes never reaches the
		/// checks below. RowBackgroundCount and RowBackgroundColors are read separately and not
		/// checked against each other.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_Columns)
			{
				_columns = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_RowBackgroundColors)
			{
				_rowBackgroundColors = reader.ReadCIMArrayElement<CIMColor>();
				return true;
			}
			if (reader.Name == _xml_element_RowBackgroundCount)
			{
				_rowBackgroundCount = reader.ReadBasicElement<int>();
				return true;
			}
			return false;
		}
		#endregion XMLReader
		#region XMLWriter
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<int>(_xml_element_Columns, _columns, false);
			writer.WriteArrayElement<CIMColor>(_xml_element_RowBackgroundColors, _rowBackgroundColors, false);
			writer.WriteElement<int>(_xml_element_RowBackgroundCount, _rowBackgroundCount, false);
		}
		#endregion XMLWriter
		#region XMLStatic
		public static new CIMReportDetails FromXml(string xml) { return xml.FromXml<CIMReportDetails>(); }
		public override string ToXml() { return this.ToXml<CIMReportDetails>(); }
		#endregion XMLStatic
	}
}
