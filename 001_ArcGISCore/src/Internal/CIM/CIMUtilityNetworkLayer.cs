using System;
using System.Xml;

using ArcGIS.Core.CIM;

namespace ArcGIS.Core.Internal.CIM
{
	/// <summary>
	/// A utility network layer description that adds a data connection, the names of its error and
	/// dirty area layers and three association symbols to what CIMBaseLayer already holds, and
	/// round-trips them through XML.
	/// </summary>
	public class CIMUtilityNetworkLayer : CIMBaseLayer
	{
		#region Private Constants

		// Property element name constants for this class
		private const string _xml_element_DataConnection = "DataConnection";
		/// <summary>
		/// These names serve twice: as XML element names, and as the property name passed to
		/// RaisePropertyChanged. Renaming one changes the stored XML format and the change
		/// notification together.
		/// </summary>
		private const string _xml_element_PointErrorLayer = "PointErrorLayer";
		private const string _xml_element_LineErrorLayer = "LineErrorLayer";
		private const string _xml_element_PolygonErrorLayer = "PolygonErrorLayer";
		private const string _xml_element_DirtyAreaLayer = "DirtyAreaLayer";
		private const string _xml_element_ConnectivityAssociationSymbol = "ConnectivityAssociationSymbol";
		private const string _xml_element_StructuralAttachmentAssociationSymbol = "StructuralAttachmentAssociationSymbol";
		private const string _xml_element_ContainerAssociationSymbol = "ContainerAssociationSymbol";

		#endregion
		#region Private Fields

		private CIMDataConnection _dataConnection;
		/// <summary>
		/// The error and dirty area layers are held as strings, not as layer objects, so this layer
		/// stores only what identifies them.
		/// </summary>
		private string _pointErrorLayer;
		private string _lineErrorLayer;
		private string _polygonErrorLayer;
		private string _dirtyAreaLayer;
		private CIMSymbolReference _connectivityAssociationSymbol;
		private CIMSymbolReference _structuralAttachmentAssociationSymbol;
		private CIMSymbolReference _containerAssociationSymbol;

		#endregion
		#region Public Properties

		/// <summary>
		/// Member Of: CIMUtilityNetworkLayer
		/// </summary>
		public CIMDataConnection DataConnection
		{
			get
			{
				return _dataConnection;
			}
			set
			{
				_dataConnection = value;
				// Each setter assigns and then always raises a change, even when the new value
				// equals the old one.
				RaisePropertyChanged(_xml_element_DataConnection);
			}
		}

		/// <summary>
		/// Member Of: CIMUtilityNetworkLayer
		/// </summary>
		public string PointErrorLayer
		{
			get
			{
				return _pointErrorLayer;
			}
			set
			{
				_pointErrorLayer = value;
				RaisePropertyChanged(_xml_element_PointErrorLayer);
			}
		}

		/// <summary>
		/// Member Of: CIMUtilityNetworkLayer
		/// </summary>
		public string LineErrorLayer
		{
			get
			{
				return _lineErrorLayer;
			}
			set
			{
				_lineErrorLayer = value;
				RaisePropertyChanged(_xml_element_LineErrorLayer);
			}
		}

		/// <summary>
		/// Member Of: CIMUtilityNetworkLayer
		/// </summary>
		public string PolygonErrorLayer
		{
			get
			{
				return _polygonErrorLayer;
			}
			set
			{
				_polygonErrorLayer = value;
				RaisePropertyChanged(_xml_element_PolygonErrorLayer);
			}
		}

		/// <summary>
		/// Member Of: CIMUtilityNetworkLayer
		/// </summary>
		public string DirtyAreaLayer
		{
			get
			{
				return _dirtyAreaLayer;
			}
			set
			{
				_dirtyAreaLayer = value;
				RaisePropertyChanged(_xml_element_DirtyAreaLayer);
			}
		}

		/// <summary>
		/// Member Of: CIMUtilityNetworkLayer
		/// </summary>
		public CIMSymbolReference ConnectivityAssociationSymbol
		{
			get
			{
				return _connectivityAssociationSymbol;
			}
			set
			{
				_connectivityAssociationSymbol = value;
				RaisePropertyChanged(_xml_element_ConnectivityAssociationSymbol);
			}
		}

		/// <summary>
		/// Member Of: CIMUtilityNetworkLayer
		/// </summary>
		public CIMSymbolReference StructuralAttachmentAssociationSymbol
		{
			get
			{
				return _structuralAttachmentAssociationSymbol;
			}
			set
			{
				_structuralAttachmentAssociationSymbol = value;
				RaisePropertyChanged(_xml_element_StructuralAttachmentAssociationSymbol);
			}
		}

		/// <summary>
		/// Member Of: CIMUtilityNetworkLayer
		/// </summary>
		public CIMSymbolReference ContainerAssociationSymbol
		{
			get
			{
				return _containerAssociationSymbol;
			}
			set
			{
				_containerAssociationSymbol = value;
				RaisePropertyChanged(_xml_element_ContainerAssociationSymbol);
			}
		}

		#endregion

		#region XML Serialization

		#region Reading

		/// <summary>
		/// Called once per child element. The base class gets the first chance so that inherited
		/// elements are consumed before these names are tested. Returning false means the element
		/// was not recognised here, and the caller decides what to do with it.
		/// </summary>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// Read XML element contents into properties

			if (base.ReadXmlElement(reader))
				return true;

			if (reader.Name == _xml_element_DataConnection)
			{
				// Type CIMDataConnection for property with name DataConnection.
				_dataConnection = reader.ReadCIMElement<CIMDataConnection>();
				return true;
			}
			if (reader.Name == _xml_element_PointErrorLayer)
			{
				// Type string for property with name PointErrorLayer.
				_pointErrorLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_LineErrorLayer)
			{
				// Type string for property with name LineErrorLayer.
				_lineErrorLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_PolygonErrorLayer)
			{
				// Type string for property with name PolygonErrorLayer.
				_polygonErrorLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_DirtyAreaLayer)
			{
				// Type string for property with name DirtyAreaLayer.
				_dirtyAreaLayer = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_ConnectivityAssociationSymbol)
			{
				// Type CIMSymbolReference for property with name ConnectivityAssociationSymbol.
				_connectivityAssociationSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_StructuralAttachmentAssociationSymbol)
			{
				// Type CIMSymbolReference for property with name StructuralAttachmentAssociationSymbol.
				_structuralAttachmentAssociationSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_ContainerAssociationSymbol)
			{
				// Type CIMSymbolReference for property with name ContainerAssociationSymbol.
				_containerAssociationSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			// Unknown element names fall through to this point, so XML written by a schema with
			// extra elements reaches the caller instead of being silently absorbed.
			return false;
		}

		#endregion

		#region Writing

		/// <summary>
		/// Base elements are written first, and then these in a fixed order. Every element is
		/// passed with the same false flag, so null fields are handled by WriteElement according to
		/// that flag.
		/// </summary>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Write base type elements
			base.WriteXmlElements(writer);

			// Write this class's elements

			// CIMDataConnection DataConnection
			writer.WriteElement(_xml_element_DataConnection, _dataConnection, false);

			// String PointErrorLayer
			writer.WriteElement(_xml_element_PointErrorLayer, _pointErrorLayer, false);

			// String LineErrorLayer
			writer.WriteElement(_xml_element_LineErrorLayer, _lineErrorLayer, false);

			// String PolygonErrorLayer
			writer.WriteElement(_xml_element_PolygonErrorLayer, _polygonErrorLayer, false);

			// String DirtyAreaLayer
			writer.WriteElement(_xml_element_DirtyAreaLayer, _dirtyAreaLayer, false);

			// CIMSymbolReference ConnectivityAssociationSymbol
			writer.WriteElement(_xml_element_ConnectivityAssociationSymbol, _connectivityAssociationSymbol, false);

			// CIMSymbolReference StructuralAttachmentAssociationSymbol
			writer.WriteElement(_xml_element_StructuralAttachmentAssociationSymbol, _structuralAttachmentAssociationSymbol, false);

			// CIMSymbolReference ContainerAssociationSymbol
			writer.WriteElement(_xml_element_ContainerAssociationSymbol, _containerAssociationSymbol, false);
		}

		#endregion

		#region Static Conversion Methods

		/// <summary>
		/// Parses a complete XML document into a new instance, using the ReadXmlElement dispatch
		/// above for each child.
		/// </summary>
		public static CIMUtilityNetworkLayer FromXml(string xml)
		{
			return XmlReaderExtensions.FromXml<CIMUtilityNetworkLayer>(xml);
		}

		/// <summary>
		/// The type argument keeps the root element typed as this class rather than as the base
		/// layer.
		/// </summary>
		public override string ToXml()
		{
			return this.ToXml<CIMUtilityNetworkLayer>();
		}

		#endregion

		#endregion
	}
}
