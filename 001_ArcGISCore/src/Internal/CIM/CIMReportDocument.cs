/*
 * Bundles a report definition with map, layer and table definitions and binary references, and
 * converts the whole bundle to and from XML. It derives from CIMVersion rather than CIMObject, so
 * CIMVersion's reading and writing steps run before its own. Three of the arrays share the
 * CIMDefinition element type and are told apart only by their element names.
 */
using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	public class CIMReportDocument : CIMVersion
	{
		private const string _xml_element_BinaryReferences = "BinaryReferences";
		private const string _xml_element_LayerDefinitions = "LayerDefinitions";
		private const string _xml_element_MapDefinitions = "MapDefinitions";
		private const string _xml_element_ReportDefinition = "ReportDefinition";
		private const string _xml_element_TableDefinitions = "TableDefinitions";
		private CIMBinaryReference[] _binaryReferences;
		private CIMDefinition[] _layerDefinitions;
		private CIMDefinition[] _mapDefinitions;
		private CIMReport _reportDefinition;
		private CIMDefinition[] _tableDefinitions;
		public CIMBinaryReference[] BinaryReferences { get { return _binaryReferences; } set { _binaryReferences = value; RaisePropertyChanged(_xml_element_BinaryReferences); } }
		public CIMDefinition[] LayerDefinitions { get { return _layerDefinitions; } set { _layerDefinitions = value; RaisePropertyChanged(_xml_element_LayerDefinitions); } }
		public CIMDefinition[] MapDefinitions { get { return _mapDefinitions; } set { _mapDefinitions = value; RaisePropertyChanged(_xml_element_MapDefinitions); } }
		public CIMReport ReportDefinition { get { return _reportDefinition; } set { _reportDefinition = value; RaisePropertyChanged(_xml_element_ReportDefinition); } }
		public CIMDefinition[] TableDefinitions { get { return _tableDefinitions; } set { _tableDefinitions = value; RaisePropertyChanged(_xml_element_TableDefinitions); } }
		#region XMLReader
		/// <summary>
		/// Layer, map and table definitions all go through the same CIMDefinition array call, so
		/// the element name alone decides which field receives them; swapping two constants would
		/// swap the arrays without any error.
		/// </summary>
		protected override bool ReadXmlElement(System.Xml.XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_BinaryReferences)
			{
				_binaryReferences = reader.ReadCIMArrayElement<CIMBinaryReference>();
				return true;
			}
			if (reader.Name == _xml_element_LayerDefinitions)
			{
				_layerDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_MapDefinitions)
			{
				_mapDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
				return true;
			}
			if (reader.Name == _xml_element_ReportDefinition)
			{
				_reportDefinition = reader.ReadCIMElement<CIMReport>();
				return true;
			}
			if (reader.Name == _xml_element_TableDefinitions)
			{
				_tableDefinitions = reader.ReadCIMArrayElement<CIMDefinition>();
				return true;
			}
			return false;
		}
		#endregion XMLReader
		#region XMLWriter
		/// <summary>
		/// Elements are written after the base elements in the same order the reader checks them.
		/// The reader matches by name on each call, so reading does not depend on this order.
		/// </summary>
		protected override void WriteXmlElements(System.Xml.XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement<CIMBinaryReference>(_xml_element_BinaryReferences, _binaryReferences, false);
			writer.WriteArrayElement<CIMDefinition>(_xml_element_LayerDefinitions, _layerDefinitions, false);
			writer.WriteArrayElement<CIMDefinition>(_xml_element_MapDefinitions, _mapDefinitions, false);
			writer.WriteElement<CIMReport>(_xml_element_ReportDefinition, _reportDefinition, false);
			writer.WriteArrayElement<CIMDefinition>(_xml_element_TableDefinitions, _tableDefinitions, false);
		}
		#endregion XMLWriter
		#region XMLStatic
		/// <summary>
		/// Declared new because a static method cannot override; each class hides its base FromXml
		/// with one typed to itself.
		/// </summary>
		public static new CIMReportDocument FromXml(string xml) { return xml.FromXml<CIMReportDocument>(); }
		public override string ToXml() { return this.ToXml<CIMReportDocument>(); }
		#endregion XMLStatic
	}
}
