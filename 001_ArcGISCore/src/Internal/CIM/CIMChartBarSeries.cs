using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{	
	///<summary>CIMChartBarSeries.</summary>
	public class CIMChartBarSeries : CIMChartSeries
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the CIMChartBarSeries class.
		/// </summary>
		public CIMChartBarSeries()
		{
		}
		#endregion
		#region XML Equivalents
		/// <summary>
		/// The names FillSymbolProperties and VerticalOrientation are also used in
		/// CIMChartBoxPlotSeries, but each class keeps its own constants and fields.
		/// </summary>
		private const string _xml_element_MultipleBarType = "MultipleBarType";
		private const string _xml_element_BarSize = "BarSize";
		private const string _xml_element_FillSymbolProperties = "FillSymbolProperties";
		private const string _xml_element_VerticalOrientation = "VerticalOrientation";
		#endregion
		#region Fields
		/// <summary>
		/// Defaults apply whenever the XML has no element for a field: bars side by side, size 90,
		/// vertical.
		/// </summary>
		private ArcGIS.Core.CIM.ChartMultiBarType _multipleBarType = ArcGIS.Core.CIM.ChartMultiBarType.SideBySide;
		/// <summary>
		/// BarSize has no range check; zero, negative or very large values are stored and saved
		/// unchanged.
		/// </summary>
		private int _barSize = 90;
		private CIMChartFillSymbolProperties _fillSymbolProperties = default;
		private bool _verticalOrientation = true;
		#endregion
		#region XML Properties
		/// <summary>
		/// Gets or sets the MultipleBarType.
		/// </summary>
		public ArcGIS.Core.CIM.ChartMultiBarType MultipleBarType
		{
			get
			{
				return _multipleBarType;
			}
			set
			{
				_multipleBarType = value;
				RaisePropertyChanged(_xml_element_MultipleBarType);
			}
		}
		/// <summary>
		/// Gets or sets the BarSize.
		/// </summary>
		public int BarSize
		{
			get
			{
				return _barSize;
			}
			set
			{
				_barSize = value;
				RaisePropertyChanged(_xml_element_BarSize);
			}
		}
		/// <summary>
		/// Gets or sets the FillSymbolProperties.
		/// </summary>
		public CIMChartFillSymbolProperties FillSymbolProperties
		{
			get
			{
				return _fillSymbolProperties;
			}
			set
			{
				_fillSymbolProperties = value;
				RaisePropertyChanged(_xml_element_FillSymbolProperties);
			}
		}
		/// <summary>
		/// Gets or sets the VerticalOrientation.
		/// </summary>
		public bool VerticalOrientation
		{
			get
			{
				return _verticalOrientation;
			}
			set
			{
				_verticalOrientation = value;
				RaisePropertyChanged(_xml_element_VerticalOrientation);
			}
		}
		#endregion
		#region XML Serialization
		/// <summary>
		/// Reads the instance from its XML format.
		/// </summary>
		/// <param name="reader">The XML reader.</param>
		/// <returns><c>true</c> if this instance was successfully read; <c>false</c> otherwise.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base series elements are tried first, so element names defined by CIMChartSeries
			// take priority over the ones listed here.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_MultipleBarType)
			{
				_multipleBarType = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.ChartMultiBarType>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_BarSize)
			{
				_barSize = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_FillSymbolProperties)
			{
				_fillSymbolProperties = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMChartFillSymbolProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_VerticalOrientation)
			{
				_verticalOrientation = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Write this instance to its XML format.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The base series is written before the bar settings, so the base elements come first
			// in the output.
			base.WriteXmlElements(writer);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.ChartMultiBarType>(writer, _xml_element_MultipleBarType, _multipleBarType);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<int>(writer, _xml_element_BarSize, _barSize);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMChartFillSymbolProperties>(writer, _xml_element_FillSymbolProperties, _fillSymbolProperties);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_VerticalOrientation, _verticalOrientation);
		}
		/// <summary> Create an instance of <see cref="CIMChartBarSeries"/> from its XML string.</summary>
		/// <param name="xml">The XML.</param>
		/// <returns>CIMChartBarSeries.</returns>
		public static new CIMChartBarSeries FromXml(string xml)
		{
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMChartBarSeries>(xml);
		}
		/// <summary> Create the XML string for this instance.</summary>
		/// <returns>System.String.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMChartBarSeries>(this);
		}
		#endregion
    }
}
