/*
 * Describes a building layer by the strings naming its discipline layers and exterior layer, its
 * building identifier and a data connection, and maps these to XML elements layered over the base
 * layer's own. Property setters store the value and raise a notification named after the element.
 * ReadXmlElement assigns fields without notifying, and WriteXmlElements emits the base elements
 * first and then these four.
 */
using ArcGIS.Core.CIM;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public  class CIMBuildingLayer : CIMBaseLayer
  {
		#region XmlNodeConstants
		const string _xml_element_BuildingDisciplineLayers = "BuildingDisciplineLayers";
		const string _xml_element_ExteriorLayer = "ExteriorLayer";
		const string _xml_element_BuildingID = "BuildingID";
		const string _xml_element_DataConnection = "DataConnection";
		#endregion
		/// <summary>
		/// The layers are referred to by strings here rather than held as layer objects; the setter
		/// keeps the array reference it is given, so a null array stays null.
		/// </summary>
		private string[] _buildingDisciplineLayers;
		public string[] BuildingDisciplineLayers
		{
			get { return _buildingDisciplineLayers; }
			set
			{
				_buildingDisciplineLayers = value;
				RaisePropertyChanged(_xml_element_BuildingDisciplineLayers);
			}
		}
		private string _exteriorLayer;
		public string ExteriorLayer
		{
			get { return _exteriorLayer; }
			set
			{
				_exteriorLayer = value;
				RaisePropertyChanged(_xml_element_ExteriorLayer);
			}
		}
		private string _buildingID;
		public string BuildingID
		{
			get { return _buildingID; }
			set
			{
				_buildingID = value;
				RaisePropertyChanged(_xml_element_BuildingID);
			}
		}
		private CIMDataConnection _dataConnection;
		public CIMDataConnection DataConnection
		{
			get { return _dataConnection; }
			set
			{
				_dataConnection = value;
				RaisePropertyChanged(_xml_element_DataConnection);
			}
		}
		#region Xml Deserialization
		/// <summary>
		/// The data connection is read as a nested element through ReadCIMElement, while the other
		/// three use the basic and simple-array readers; a name handled neither here nor in the
		/// base returns false.
		/// </summary>
		protected  override bool ReadXmlElement(XmlReader reader)
		{
      if (base.ReadXmlElement(reader))
        return true;

			if (reader.Name == _xml_element_BuildingDisciplineLayers)
			{
				_buildingDisciplineLayers = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ExteriorLayer)
			{
				_exteriorLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_BuildingID)
			{
				_buildingID = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DataConnection)
			{
				_dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			return false;
		}
		#endregion
		#region Xml Serialization
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteArrayElement(_xml_element_BuildingDisciplineLayers, _buildingDisciplineLayers);
			writer.WriteElement(_xml_element_ExteriorLayer, _exteriorLayer);
			writer.WriteElement(_xml_element_BuildingID, _buildingID);
			writer.WriteElement(_xml_element_DataConnection, _dataConnection);
		}
		public static new CIMBuildingLayer FromXml(string xml)
		{
			return xml.FromXml<CIMBuildingLayer>();
		}
		public override string ToXml()
		{
			return this.ToXml<CIMBuildingLayer>();
		}
		#endregion
	}
}
