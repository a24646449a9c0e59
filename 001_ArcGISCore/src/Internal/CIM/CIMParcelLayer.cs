/*
 * Ties a parcel layer to five other layers named by strings, for records, dirty areas and point,
 * line and polygon errors, plus a data connection for the parcel data. These are written as XML
 * elements after those of the base layer. Each property setter stores the value and raises a
 * notification whose name is the element constant, so bindings and XML share one naming. Loading
 * through ReadXmlElement writes the fields directly and raises nothing.
 */
using ArcGIS.Core.CIM;
using System.Xml;

namespace ArcGIS.Core.Internal.CIM
{
  public  class CIMParcelLayer : CIMBaseLayer
  {
		#region XmlNodeConstants
		/// <summary>
		/// These names are both the XML tags and the property-change names, so changing one changes
		/// the file format as well.
		/// </summary>
		const string _xml_element_RecordsLayer = "RecordsLayer";
		const string _xml_element_DirtyAreaLayer = "DirtyAreaLayer";
		const string _xml_element_PointErrorLayer = "PointErrorLayer";
		const string _xml_element_LineErrorLayer = "LineErrorLayer";
		const string _xml_element_PolygonErrorLayer = "PolygonErrorLayer";
		const string _xml_element_ParcelConnection = "ParcelConnection";
		#endregion
		private string _recordsLayer;
		public string RecordsLayer
		{
			get { return _recordsLayer; }
			set
			{
				_recordsLayer = value;
				RaisePropertyChanged(_xml_element_RecordsLayer);
			}
		}
		private string _dirtyAreaLayer;
		public string DirtyAreaLayer
		{
			get { return _dirtyAreaLayer; }
			set
			{
				_dirtyAreaLayer = value;
				RaisePropertyChanged(_xml_element_DirtyAreaLayer);
			}
		}
		private string _pointErrorLayer;
		public string PointErrorLayer
		{
			get { return _pointErrorLayer; }
			set
			{
				_pointErrorLayer = value;
				RaisePropertyChanged(_xml_element_PointErrorLayer);
			}
		}
		private string _lineErrorLayer;
		public string LineErrorLayer
		{
			get { return _lineErrorLayer; }
			set
			{
				_lineErrorLayer = value;
				RaisePropertyChanged(_xml_element_LineErrorLayer);
			}
		}
		private string _polygonErrorLayer;
		public string PolygonErrorLayer
		{
			get { return _polygonErrorLayer; }
			set
			{
				_polygonErrorLayer = value;
				RaisePropertyChanged(_xml_element_PolygonErrorLayer);
			}
		}
		/// <summary>
		/// Unlike the string references above, the parcel connection is a nested object, read with
		/// ReadCIMElement and written as a child element.
		/// </summary>
		private CIMDataConnection _parcelConnection;
		public CIMDataConnection ParcelConnection
		{
			get { return _parcelConnection; }
			set
			{
				_parcelConnection = value;
				RaisePropertyChanged(_xml_element_ParcelConnection);
			}
		}
		#region Xml Deserialization
		/// <summary>
		/// The base class gets first refusal on every element; the six checks here are tried in
		/// turn, and a name matching none of them yields false.
		/// </summary>
		protected  override bool ReadXmlElement(XmlReader reader)
		{
      if (base.ReadXmlElement(reader))
        return true;

			if (reader.Name == _xml_element_RecordsLayer)
			{
				_recordsLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DirtyAreaLayer)
			{
				_dirtyAreaLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_PointErrorLayer)
			{
				_pointErrorLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_LineErrorLayer)
			{
				_lineErrorLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_PolygonErrorLayer)
			{
				_polygonErrorLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ParcelConnection)
			{
				_parcelConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			return false;
		}
		#endregion
		#region Xml Serialization
		/// <summary>
		/// The reader matches elements by name, so reordering these calls changes the output but
		/// not what is loaded back.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_RecordsLayer, _recordsLayer);
			writer.WriteElement(_xml_element_DirtyAreaLayer, _dirtyAreaLayer);
			writer.WriteElement(_xml_element_PointErrorLayer, _pointErrorLayer);
			writer.WriteElement(_xml_element_LineErrorLayer, _lineErrorLayer);
			writer.WriteElement(_xml_element_PolygonErrorLayer, _polygonErrorLayer);
			writer.WriteElement(_xml_element_ParcelConnection, _parcelConnection);
		}
		public static new CIMParcelLayer FromXml(string xml)
		{
			return xml.FromXml<CIMParcelLayer>();
		}
		public override string ToXml()
		{
			return this.ToXml<CIMParcelLayer>();
		}
		#endregion
	}
}
