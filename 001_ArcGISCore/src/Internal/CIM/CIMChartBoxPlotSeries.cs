using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace ArcGIS.Core.Internal.CIM
{	
	///<summary>CIMChartBoxPlotSeries.</summary>
	public class CIMChartBoxPlotSeries : CIMChartSeries
	{
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the CIMChartBoxPlotSeries class.
		/// </summary>
		public CIMChartBoxPlotSeries()
		{
		}
		#endregion
		#region XML Equivalents
		private const string _xml_element_FillSymbolProperties = "FillSymbolProperties";
		private const string _xml_element_VerticalOrientation = "VerticalOrientation";
		private const string _xml_element_ShowOutliers = "ShowOutliers";
		private const string _xml_element_ShowInnerPoints = "ShowInnerPoints";
		private const string _xml_element_ShowMean = "ShowMean";
		private const string _xml_element_StandardizeValues = "StandardizeValues";
		#endregion
		#region Fields
		/// <summary>
		/// Only VerticalOrientation starts true; the show and standardize flags start false and
		/// stay false unless XML or a setter turns them on.
		/// </summary>
		private CIMChartFillSymbolProperties _fillSymbolProperties = default;
		private bool _verticalOrientation = true;
		/// <summary>
		/// ShowOutliers, ShowInnerPoints, ShowMean and StandardizeValues are separate settings; the
		/// setters neither check nor change one another.
		/// </summary>
		private bool _showOutliers = default;
		private bool _showInnerPoints = default;
		private bool _showMean = default;
		private bool _standardizeValues = default;
		#endregion
		#region XML Properties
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
		/// <summary>
		/// Gets or sets the ShowOutliers.
		/// </summary>
		public bool ShowOutliers
		{
			get
			{
				return _showOutliers;
			}
			set
			{
				_showOutliers = value;
				RaisePropertyChanged(_xml_element_ShowOutliers);
			}
		}
		/// <summary>
		/// Gets or sets the ShowInnerPoints.
		/// </summary>
		public bool ShowInnerPoints
		{
			get
			{
				return _showInnerPoints;
			}
			set
			{
				_showInnerPoints = value;
				RaisePropertyChanged(_xml_element_ShowInnerPoints);
			}
		}
		/// <summary>
		/// Gets or sets the ShowMean.
		/// </summary>
		public bool ShowMean
		{
			get
			{
				return _showMean;
			}
			set
			{
				_showMean = value;
				RaisePropertyChanged(_xml_element_ShowMean);
			}
		}
		/// <summary>
		/// Gets or sets the StandardizeValues.
		/// </summary>
		public bool StandardizeValues
		{
			get
			{
				return _standardizeValues;
			}
			set
			{
				_standardizeValues = value;
				RaisePropertyChanged(_xml_element_StandardizeValues);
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
			// Elements defined by CIMChartSeries are handled by the base before the box-plot names
			// are compared.
			if (base.ReadXmlElement(reader))
			{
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
			else if (reader.Name == _xml_element_ShowOutliers)
			{
				_showOutliers = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_ShowInnerPoints)
			{
				_showInnerPoints = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_ShowMean)
			{
				_showMean = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_StandardizeValues)
			{
				_standardizeValues = ArcGIS.Core.CIM.XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			// An element name that matches neither the base nor this class falls through to false,
			// and the caller decides what to do with it.
			return false;
		}
		/// <summary>
		/// Write this instance to its XML format.
		/// </summary>
		/// <param name="writer">The XML writer.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// The write order here should stay in line with ReadXmlElement; if it is changed,
			// output from older and newer code will differ.
			base.WriteXmlElements(writer);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<CIMChartFillSymbolProperties>(writer, _xml_element_FillSymbolProperties, _fillSymbolProperties);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_VerticalOrientation, _verticalOrientation);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowOutliers, _showOutliers);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowInnerPoints, _showInnerPoints);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowMean, _showMean);
			ArcGIS.Core.CIM.XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_StandardizeValues, _standardizeValues);
		}
		/// <summary> Create an instance of <see cref="CIMChartBoxPlotSeries"/> from its XML string.</summary>
		/// <param name="xml">The XML.</param>
		/// <returns>CIMChartBoxPlotSeries.</returns>
		public static new CIMChartBoxPlotSeries FromXml(string xml)
		{
			return ArcGIS.Core.CIM.XmlReaderExtensions.FromXml<CIMChartBoxPlotSeries>(xml);
		}
		/// <summary> Create the XML string for this instance.</summary>
		/// <returns>System.String.</returns>
		public override string ToXml()
		{
			return ArcGIS.Core.CIM.XmlWriterExtensions.ToXml<CIMChartBoxPlotSeries>(this);
		}
		#endregion
    }
}
