using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{	
	///<summary>Represents the content of a chart.</summary>
	/// <remarks>
	/// Required properties:
	/// <list type="bullet">
	/// <item>
	/// <term><see cref="P:ArcGIS.Core.CIM.CIMChart.MapSelectionHandling" /></term>
	/// </item>
	/// </list>
	/// </remarks>
	public class CIMChart : ArcGIS.Core.CIM.CIMObject
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the CIMChart class.
		/// </summary>
		public CIMChart()
		{
		}
		#endregion
		#region XML Equivalents
		private const string _xml_element_Name = "Name";
		private const string _xml_element_Series = "Series";
		private const string _xml_element_GeneralProperties = "GeneralProperties";
		private const string _xml_element_Legend = "Legend";
		private const string _xml_element_Axes = "Axes";
		private const string _xml_element_MapSelectionHandling = "MapSelectionHandling";
		private const string _xml_element_MetaData = "MetaData";
		#endregion
		#region Fields
		/// <summary>
		/// Every reference field starts null, so Series, Axes, Legend and GeneralProperties may all
		/// be absent on a chart loaded from XML.
		/// </summary>
		private string _name = default;
		/// <summary>
		/// The array is typed on the base CIMChartSeries, so it can hold bar, box-plot and other
		/// series side by side; ReadCIMArrayElement must produce the right subtype for each item.
		/// </summary>
		private CIMChartSeries[] _series = default;
		private CIMChartGeneralProperties _generalProperties = default;
		private CIMChartLegend _legend = default;
		private CIMChartAxis[] _axes = default;
		/// <summary>
		/// MapSelectionHandling is the required property and defaults to Highlight, so a chart read
		/// without it still has a defined value.
		/// </summary>
		private ArcGIS.Core.CIM.ChartMapSelectionHandling _mapSelectionHandling = ArcGIS.Core.CIM.ChartMapSelectionHandling.Highlight;
		private string _metaData = default;
		#endregion
		#region XML Properties
		/// <summary>
		/// Gets or sets the Name.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
				RaisePropertyChanged(_xml_element_Name);
			}
		}
		/// <summary>
		/// Gets or sets the Series.
		/// </summary>
		public CIMChartSeries[] Series
		{
			get
			{
				return _series;
			}
			// Assigning a new array raises Series; changing entries in the existing array raises
			// nothing.
			set
			{
				_series = value;
				RaisePropertyChanged(_xml_element_Series);
			}
		}
		/// <summary>
		/// Gets or sets the GeneralProperties.
		/// </summary>
		public CIMChartGeneralProperties GeneralProperties
		{
			get
			{
				return _generalProperties;
			}
			set
			{
				_generalProperties = value;
				RaisePropertyChanged(_xml_element_GeneralProperties);
			}
		}
		/// <summary>
		/// Gets or sets the Legend.
		/// </summary>
		public CIMChartLegend Legend
		{
			get
			{
				return _legend;
			}
			set
			{
				_legend = value;
				RaisePropertyChanged(_xml_element_Legend);
			}
		}
		/// <summary>
		/// Gets or sets the Axes.
		/// </summary>
		public CIMChartAxis[] Axes
		{
			get
			{
				return _axes;
			}
			set
			{
				_axes = value;
				RaisePropertyChanged(_xml_element_Axes);
			}
		}
		/// <summary>
		/// Gets or sets the MapSelectionHandling.
		/// </summary>
		public ArcGIS.Core.CIM.ChartMapSelectionHandling MapSelectionHandling
		{
			get
			{
				return _mapSelectionHandling;
			}
			set
			{
				_mapSelectionHandling = value;
				RaisePropertyChanged(_xml_element_MapSelectionHandling);
			}
		}
		/// <summary>
		/// Gets or sets the MetaData.
		/// </summary>
		public string MetaData
		{
			get
			{
				return _metaData;
			}
			set
			{
				_metaData = value;
				RaisePropertyChanged(_xml_element_MetaData);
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
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_Name)
			{
				_name = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_Series)
			{
				// The series array is read in one call, so a later Series element in the same XML
				// replaces the earlier one rather than adding to it.
				_series = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<CIMChartSeries>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_GeneralProperties)
			{
				_generalProperties = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMChartGeneralProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_Legend)
			{
				_legend = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMElement<CIMChartLegend>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_Axes)
			{
				// Axes is read as a single array and replaces any axes set before loading.
				_axes = ArcGIS.Core.CIM.XmlReaderExtensions.ReadCIMArrayElement<CIMChartAxis>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_MapSelectionHandling)
			{
				_mapSelectionHandling = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<ArcGIS.Core.CIM.ChartMapSelectionHandling>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_MetaData)
			{
				_metaData = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<string>(reader);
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
			// The base object's elements are written before the chart's own elements, the same
			// order the base-first reading in ReadXmlElement uses.
			base.WriteXmlElements(writer);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_Name, _name);
			// Series goes through the array helper, which must record each item's concrete type so
			// that bar and box-plot series come back as the same types when read.
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<CIMChartSeries>(writer, _xml_element_Series, _series);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMChartGeneralProperties>(writer, _xml_element_GeneralProperties, _generalProperties);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMChartLegend>(writer, _xml_element_Legend, _legend);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteArrayElement<CIMChartAxis>(writer, _xml_element_Axes, _axes);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<ArcGIS.Core.CIM.ChartMapSelectionHandling>(writer, _xml_element_MapSelectionHandling, _mapSelectionHandling);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<string>(writer, _xml_element_MetaData, _metaData);
		}
		/// <summary> Create an instance of <see cref="CIMChart"/> from its XML string.</summary>
		/// <param name="xml">The XML.</param>
		/// <returns>CIMChart.</returns>
		public static new CIMChart FromXml(string xml)
		{
			// Returns CIMChart through the generic helper; if the XML root holds another type, the
			// result depends on how FromXml<T> handles that.
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMChart>(xml);
		}
		/// <summary> Create the XML string for this instance.</summary>
		/// <returns>System.String.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMChart>(this);
		}
		#endregion
    }
}
