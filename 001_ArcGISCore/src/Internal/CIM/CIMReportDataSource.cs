/*
 * Holds the settings for where a report's rows come from: a data connection, a query string, a
 * field list, a map member reference and a selection flag. It moves them to and from XML. Each
 * property setter stores its value and raises a change notification named after the matching XML
 * element. Reading assigns the fields directly, so loading XML raises no notifications. Reading
 * and writing both defer to the base class first, then handle this type's five elements.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMReportDataSource : CIMObject
	{
		/// <summary>
		/// Each name serves twice: as the XML element name for reading and writing, and as the
		/// property name passed to RaisePropertyChanged.
		/// </summary>
		private const string _xml_element_DataConnection = "DataConnection";
		private const string _xml_element_DefinitionQuery = "DefinitionQuery";
		private const string _xml_element_Fields = "Fields";
		private const string _xml_element_MapMemberURI = "MapMemberURI";
		private const string _xml_element_UseSelectionSet = "UseSelectionSet";
		private CIMDataConnection _dataConnection;
		private string _definitionQuery;
		private CIMReportField[] _fields;
		private string _mapMemberURI;
		private bool _useSelectionSet;
		public CIMDataConnection DataConnection { get { return _dataConnection; } set { _dataConnection = value; RaisePropertyChanged(_xml_element_DataConnection); } }
		public string DefinitionQuery { get { return _definitionQuery; } set { _definitionQuery = value; RaisePropertyChanged(_xml_element_DefinitionQuery); } }
		public CIMReportField[] Fields { get { return _fields; } set { _fields = value; RaisePropertyChanged(_xml_element_Fields); } }
		public string MapMemberURI { get { return _mapMemberURI; } set { _mapMemberURI = value; RaisePropertyChanged(_xml_element_MapMemberURI); } }
		public bool UseSelectionSet { get { return _useSelectionSet; } set { _useSelectionSet = value; RaisePropertyChanged(_xml_element_UseSelectionSet); } }
		#region XMLReader
		/// <summary>
		/// Returns true when the current element was consumed. A later element with the same name
		/// overwrites the earlier value, and an unknown name returns false for the caller to
		/// handle.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_DataConnection)
			{
				_dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_DefinitionQuery)
			{
				_definitionQuery = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_Fields)
			{
				_fields = reader.ReadCIMArrayElement<CIMReportField>();
				return true;
			}
			if (reader.Name == _xml_element_MapMemberURI)
			{
				_mapMemberURI = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_UseSelectionSet)
			{
				_useSelectionSet = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}
		#endregion XMLReader
		#region XMLWriter
		/// <summary>
		/// The base class writes its elements first; this type's own follow in a fixed order.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement<CIMDataConnection>(_xml_element_DataConnection, _dataConnection, false);
			writer.WriteElement<string>(_xml_element_DefinitionQuery, _definitionQuery, false);
			writer.WriteArrayElement<CIMReportField>(_xml_element_Fields, _fields, false);
			writer.WriteElement<string>(_xml_element_MapMemberURI, _mapMemberURI, false);
			writer.WriteElement<bool>(_xml_element_UseSelectionSet, _useSelectionSet, false);
		}
		#endregion XMLWriter
		#region XMLStatic
		public static new CIMReportDataSource FromXml(string xml) { return xml.FromXml<CIMReportDataSource>(); }
		public override string ToXml() { return this.ToXml<CIMReportDataSource>(); }
		#endregion XMLStatic
	}
}
