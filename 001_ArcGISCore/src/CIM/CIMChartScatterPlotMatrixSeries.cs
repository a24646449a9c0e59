using System;
using Newtonsoft.Json.Linq;
using System.Xml;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Shared.Internal.CIM;
using System.IO;

namespace ArcGIS.Core.CIM
{
	/// <summary>
	/// Describes a scatter plot matrix series in a chart.
	/// </summary>
	public class CIMChartScatterPlotMatrixSeries : CIMChartSeries
	{
		/// <summary>
		/// Identifies this type in the binary form. Serialize writes it ahead of the fields, so
		/// changing it would leave earlier binary data unreadable as this type.
		/// </summary>
		internal static readonly Guid CLSID = new Guid(0xaf94acae, 0x8c66, 0x43a2, 0x9f, 0x2a, 0xe4, 0xc7, 0xc0, 0x7e, 0x46, 0xc1);

		#region Private Constants
		//XML element names
		private const string _xml_element_ShowHistograms = "ShowHistograms";
		private const string _xml_element_ShowTrendLine = "ShowTrendLine";
		private const string _xml_element_ShowAsRSquared = "ShowAsRSquared";
		private const string _xml_element_FieldLabels = "FieldLabels";
		private const string _xml_element_ScatterMarkerSymbolProperties = "ScatterMarkerSymbolProperties";
		private const string _xml_element_TrendLineSymbolProperties = "TrendLineSymbolProperties";
		private const string _xml_element_HistogramFillSymbolProperties = "HistogramFillSymbolProperties";
		private const string _xml_element_SelectedMiniPlot = "SelectedMiniPlot";
		private const string _xml_element_RSquareText = "RSquareText";
		private const string _xml_element_SelectionLineSymbolProperties = "SelectionLineSymbolProperties";
		private const string _xml_element_DisplayOption = "DisplayOption";
		private const string _xml_element_LowerLeftDisplayOption = "LowerLeftDisplayOption";
		private const string _xml_element_LowerLeftColorRamp = "LowerLeftColorRamp";
		private const string _xml_element_LowerLeftBreakColors = "LowerLeftBreakColors";
		private const string _xml_element_UpperRightColorRamp = "UpperRightColorRamp";
		private const string _xml_element_UpperRightBreakColors = "UpperRightBreakColors";
		private const string _xml_element_DiagonalOption = "DiagonalOption";
		private const string _xml_element_SortByType = "SortByType";
		private const string _xml_element_SortDirection = "SortDirection";
		private const string _xml_element_TrendLineFitType = "TrendLineFitType";
		private const string _xml_element_TrendOrder = "TrendOrder";
		private const string _xml_element_ShowPValue = "ShowPValue";

		//JSON property names
		private const string _json_property_showHistograms = "showHistograms";
		private const string _json_property_showTrendLine = "showTrendLine";
		private const string _json_property_showAsRSquared = "showAsRSquared";
		private const string _json_property_fieldLabels = "fieldLabels";
		private const string _json_property_scatterMarkerSymbolProperties = "scatterMarkerSymbolProperties";
		private const string _json_property_trendLineSymbolProperties = "trendLineSymbolProperties";
		private const string _json_property_histogramFillSymbolProperties = "histogramFillSymbolProperties";
		private const string _json_property_selectedMiniPlot = "selectedMiniPlot";
		private const string _json_property_rSquareText = "rSquareText";
		private const string _json_property_selectionLineSymbolProperties = "selectionLineSymbolProperties";
		private const string _json_property_displayOption = "displayOption";
		private const string _json_property_lowerLeftDisplayOption = "lowerLeftDisplayOption";
		private const string _json_property_lowerLeftColorRamp = "lowerLeftColorRamp";
		private const string _json_property_lowerLeftBreakColors = "lowerLeftBreakColors";
		private const string _json_property_upperRightColorRamp = "upperRightColorRamp";
		private const string _json_property_upperRightBreakColors = "upperRightBreakColors";
		private const string _json_property_diagonalOption = "diagonalOption";
		private const string _json_property_sortByType = "sortByType";
		private const string _json_property_sortDirection = "sortDirection";
		private const string _json_property_trendLineFitType = "trendLineFitType";
		private const string _json_property_trendOrder = "trendOrder";
		private const string _json_property_showPValue = "showPValue";
		#endregion

		#region Private Members
		private bool _showHistograms;
		private bool _showTrendLine;
		private bool _showAsRSquared;
		private string[] _fieldLabels;
		private CIMChartMarkerSymbolProperties _scatterMarkerSymbolProperties;
		private CIMChartLineSymbolProperties _trendLineSymbolProperties;
		private CIMChartFillSymbolProperties _histogramFillSymbolProperties;
		/// <summary>
		/// The initial value -2 is repeated as the JSON default in Serialize. Changing one without
		/// the other makes the two disagree about which value counts as the default.
		/// </summary>
		private int _selectedMiniPlot = -2;
		private CIMChartTextProperties _rSquareText;
		private CIMChartLineSymbolProperties _selectionLineSymbolProperties;
		/// <summary>
		/// The initial values of the display options are not zero, so a new instance starts with
		/// those options rather than the first member of each enum.
		/// </summary>
		private ChartSPMDisplayOption _displayOption = ChartSPMDisplayOption.PreviewPlot;
		private ChartSPMDisplayOption _lowerLeftDisplayOption = ChartSPMDisplayOption.ScatterPlots;
		private CIMColorRamp _lowerLeftColorRamp;
		private CIMColor[] _lowerLeftBreakColors;
		private CIMColorRamp _upperRightColorRamp;
		private CIMColor[] _upperRightBreakColors;
		private ChartSPMDiagonalOption _diagonalOption;
		private ChartSPMSortByType _sortByType;
		private ChartSortDirection _sortDirection;
		private ChartTrendLineFitType _trendLineFitType;
		/// <summary>
		/// The initial value 2 is repeated as the JSON default in Serialize, so both must change
		/// together.
		/// </summary>
		private int _trendOrder = 2;
		private bool _showPValue;
		#endregion

		#region CIMChartScatterPlotMatrixSeries Members
		/// <summary>
		/// Gets and sets the ShowHistograms property.
		/// </summary>
		[Obsolete("ShowHistograms is deprecated at 2.8. ")]
		public bool ShowHistograms
		{
			get
			{
				return _showHistograms;
			}
			set
			{
				_showHistograms = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_ShowHistograms);
			}
		}

		/// <summary>
		/// Gets and sets the ShowTrendLine property.
		/// </summary>
		public bool ShowTrendLine
		{
			get
			{
				return _showTrendLine;
			}
			set
			{
				_showTrendLine = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_ShowTrendLine);
			}
		}

		/// <summary>
		/// Gets and sets the ShowAsRSquared property.
		/// </summary>
		[Obsolete("ShowAsRSquared is deprecated at 2.8. ")]
		public bool ShowAsRSquared
		{
			get
			{
				return _showAsRSquared;
			}
			set
			{
				_showAsRSquared = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_ShowAsRSquared);
			}
		}

		/// <summary>
		/// Gets and sets the FieldLabels property.
		/// </summary>
		public string[] FieldLabels
		{
			get
			{
				return _fieldLabels;
			}
			set
			{
				// The array is stored by reference. Changing its items afterwards raises no change
				// notification; only assigning a new array does.
				_fieldLabels = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_FieldLabels);
			}
		}

		/// <summary>
		/// Gets and sets the ScatterMarkerSymbolProperties property.
		/// </summary>
		public CIMChartMarkerSymbolProperties ScatterMarkerSymbolProperties
		{
			get
			{
				return _scatterMarkerSymbolProperties;
			}
			set
			{
				_scatterMarkerSymbolProperties = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_ScatterMarkerSymbolProperties);
			}
		}

		/// <summary>
		/// Gets and sets the TrendLineSymbolProperties property.
		/// </summary>
		public CIMChartLineSymbolProperties TrendLineSymbolProperties
		{
			get
			{
				return _trendLineSymbolProperties;
			}
			set
			{
				_trendLineSymbolProperties = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_TrendLineSymbolProperties);
			}
		}

		/// <summary>
		/// Gets and sets the HistogramFillSymbolProperties property.
		/// </summary>
		public CIMChartFillSymbolProperties HistogramFillSymbolProperties
		{
			get
			{
				return _histogramFillSymbolProperties;
			}
			set
			{
				_histogramFillSymbolProperties = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_HistogramFillSymbolProperties);
			}
		}

		/// <summary>
		/// Gets and sets the SelectedMiniPlot property.
		/// </summary>
		public int SelectedMiniPlot
		{
			get
			{
				return _selectedMiniPlot;
			}
			// No range check is made here. Any int is kept and serialized as it is, including the
			// initial -2.
			set
			{
				_selectedMiniPlot = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_SelectedMiniPlot);
			}
		}

		/// <summary>
		/// Gets and sets the RSquareText property.
		/// </summary>
		public CIMChartTextProperties RSquareText
		{
			get
			{
				return _rSquareText;
			}
			set
			{
				_rSquareText = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_RSquareText);
			}
		}

		/// <summary>
		/// Gets and sets the SelectionLineSymbolProperties property.
		/// </summary>
		public CIMChartLineSymbolProperties SelectionLineSymbolProperties
		{
			get
			{
				return _selectionLineSymbolProperties;
			}
			set
			{
				_selectionLineSymbolProperties = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_SelectionLineSymbolProperties);
			}
		}

		/// <summary>
		/// Gets and sets the DisplayOption property.
		/// </summary>
		public ChartSPMDisplayOption DisplayOption
		{
			get
			{
				return _displayOption;
			}
			set
			{
				_displayOption = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_DisplayOption);
			}
		}

		/// <summary>
		/// Gets and sets the LowerLeftDisplayOption property.
		/// </summary>
		public ChartSPMDisplayOption LowerLeftDisplayOption
		{
			get
			{
				return _lowerLeftDisplayOption;
			}
			set
			{
				_lowerLeftDisplayOption = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_LowerLeftDisplayOption);
			}
		}

		/// <summary>
		/// Gets and sets the LowerLeftColorRamp property.
		/// </summary>
		public CIMColorRamp LowerLeftColorRamp
		{
			get
			{
				return _lowerLeftColorRamp;
			}
			set
			{
				_lowerLeftColorRamp = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_LowerLeftColorRamp);
			}
		}

		/// <summary>
		/// Gets and sets the LowerLeftBreakColors property.
		/// </summary>
		public CIMColor[] LowerLeftBreakColors
		{
			get
			{
				return _lowerLeftBreakColors;
			}
			set
			{
				// The array is stored by reference, so editing its items raises no notification.
				_lowerLeftBreakColors = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_LowerLeftBreakColors);
			}
		}

		/// <summary>
		/// Gets and sets the UpperRightColorRamp property.
		/// </summary>
		public CIMColorRamp UpperRightColorRamp
		{
			get
			{
				return _upperRightColorRamp;
			}
			set
			{
				_upperRightColorRamp = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_UpperRightColorRamp);
			}
		}

		/// <summary>
		/// Gets and sets the UpperRightBreakColors property.
		/// </summary>
		public CIMColor[] UpperRightBreakColors
		{
			get
			{
				return _upperRightBreakColors;
			}
			set
			{
				// The array is stored by reference, so editing its items raises no notification.
				_upperRightBreakColors = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_UpperRightBreakColors);
			}
		}

		/// <summary>
		/// Gets and sets the DiagonalOption property.
		/// </summary>
		public ChartSPMDiagonalOption DiagonalOption
		{
			get
			{
				return _diagonalOption;
			}
			set
			{
				_diagonalOption = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_DiagonalOption);
			}
		}

		/// <summary>
		/// Gets and sets the SortByType property.
		/// </summary>
		public ChartSPMSortByType SortByType
		{
			get
			{
				return _sortByType;
			}
			set
			{
				_sortByType = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_SortByType);
			}
		}

		/// <summary>
		/// Gets and sets the SortDirection property.
		/// </summary>
		public ChartSortDirection SortDirection
		{
			get
			{
				return _sortDirection;
			}
			set
			{
				_sortDirection = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_SortDirection);
			}
		}

		/// <summary>
		/// Gets and sets the TrendLineFitType property.
		/// </summary>
		public ChartTrendLineFitType TrendLineFitType
		{
			get
			{
				return _trendLineFitType;
			}
			set
			{
				_trendLineFitType = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_TrendLineFitType);
			}
		}

		/// <summary>
		/// Gets and sets the TrendOrder property.
		/// </summary>
		public int TrendOrder
		{
			get
			{
				return _trendOrder;
			}
			// No range check is made. The value is stored and serialized unchanged, including zero
			// or a negative number.
			set
			{
				_trendOrder = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_TrendOrder);
			}
		}

		/// <summary>
		/// Gets and sets the ShowPValue property.
		/// </summary>
		public bool ShowPValue
		{
			get
			{
				return _showPValue;
			}
			set
			{
				_showPValue = value;
				// Notify of change.
				RaisePropertyChanged(_xml_element_ShowPValue);
			}
		}


		#endregion

		#region CIMChartScatterPlotMatrixSeries XML Methods
		/// <summary>
		/// Reads the members from xml (in the dialect defined by this object) and populates/deserializes its properties.
		/// </summary>
		/// <param name="reader">Represents a reader that provides fast, non-cached, forward-only access to XML data.</param>
		/// <returns>Returns true if the reader's current element was read into this object; otherwise false.</returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			// The base class gets the element first, so an element name it knows is never handled
			// by the branches below.
			if (base.ReadXmlElement(reader))
			{
				return true;
			}
			else if (reader.Name == _xml_element_ShowHistograms)
			{
				_showHistograms = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_ShowTrendLine)
			{
				_showTrendLine = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_ShowAsRSquared)
			{
				_showAsRSquared = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_FieldLabels)
			{
				_fieldLabels = XmlReaderExtensions.ReadCIMSimpleArrayElement<string>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_ScatterMarkerSymbolProperties)
			{
				_scatterMarkerSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartMarkerSymbolProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_TrendLineSymbolProperties)
			{
				_trendLineSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartLineSymbolProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_HistogramFillSymbolProperties)
			{
				_histogramFillSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartFillSymbolProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_SelectedMiniPlot)
			{
				_selectedMiniPlot = XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_RSquareText)
			{
				_rSquareText = XmlReaderExtensions.ReadCIMElement<CIMChartTextProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_SelectionLineSymbolProperties)
			{
				_selectionLineSymbolProperties = XmlReaderExtensions.ReadCIMElement<CIMChartLineSymbolProperties>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_DisplayOption)
			{
				_displayOption = XmlReaderExtensions.ReadBasicElement<ChartSPMDisplayOption>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_LowerLeftDisplayOption)
			{
				_lowerLeftDisplayOption = XmlReaderExtensions.ReadBasicElement<ChartSPMDisplayOption>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_LowerLeftColorRamp)
			{
				_lowerLeftColorRamp = XmlReaderExtensions.ReadCIMElement<CIMColorRamp>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_LowerLeftBreakColors)
			{
				_lowerLeftBreakColors = XmlReaderExtensions.ReadCIMArrayElement<CIMColor>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_UpperRightColorRamp)
			{
				_upperRightColorRamp = XmlReaderExtensions.ReadCIMElement<CIMColorRamp>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_UpperRightBreakColors)
			{
				_upperRightBreakColors = XmlReaderExtensions.ReadCIMArrayElement<CIMColor>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_DiagonalOption)
			{
				_diagonalOption = XmlReaderExtensions.ReadBasicElement<ChartSPMDiagonalOption>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_SortByType)
			{
				_sortByType = XmlReaderExtensions.ReadBasicElement<ChartSPMSortByType>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_SortDirection)
			{
				_sortDirection = XmlReaderExtensions.ReadBasicElement<ChartSortDirection>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_TrendLineFitType)
			{
				_trendLineFitType = XmlReaderExtensions.ReadBasicElement<ChartTrendLineFitType>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_TrendOrder)
			{
				_trendOrder = XmlReaderExtensions.ReadBasicElement<int>(reader);
				return true;
			}
			else if (reader.Name == _xml_element_ShowPValue)
			{
				_showPValue = XmlReaderExtensions.ReadBasicElement<bool>(reader);
				return true;
			}

			// Returning false tells the caller this element belongs to neither this class nor its
			// base, so the caller decides what to do with it.
			return false;
		}

		/// <summary>
		/// Serializes the public properties of an object into the specified XmlWriter in the dialect defined by the object.
		/// </summary>
		/// <param name="writer">The XmlWriter to which XML can be written.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			// Base elements are written first, ahead of this class's elements. ReadXmlElement
			// matches by name, so the order here does not affect reading.
			base.WriteXmlElements(writer);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowHistograms, _showHistograms, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowTrendLine, _showTrendLine, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowAsRSquared, _showAsRSquared, false);
			XmlWriterExtensions.WriteArrayElement<string>(writer, _xml_element_FieldLabels, _fieldLabels, false);
			XmlWriterExtensions.WriteElement<CIMChartMarkerSymbolProperties>(writer, _xml_element_ScatterMarkerSymbolProperties, _scatterMarkerSymbolProperties, false);
			XmlWriterExtensions.WriteElement<CIMChartLineSymbolProperties>(writer, _xml_element_TrendLineSymbolProperties, _trendLineSymbolProperties, false);
			XmlWriterExtensions.WriteElement<CIMChartFillSymbolProperties>(writer, _xml_element_HistogramFillSymbolProperties, _histogramFillSymbolProperties, false);
			XmlWriterExtensions.WriteElement<int>(writer, _xml_element_SelectedMiniPlot, _selectedMiniPlot, false);
			XmlWriterExtensions.WriteElement<CIMChartTextProperties>(writer, _xml_element_RSquareText, _rSquareText, false);
			XmlWriterExtensions.WriteElement<CIMChartLineSymbolProperties>(writer, _xml_element_SelectionLineSymbolProperties, _selectionLineSymbolProperties, false);
			XmlWriterExtensions.WriteElement<ChartSPMDisplayOption>(writer, _xml_element_DisplayOption, _displayOption, false);
			XmlWriterExtensions.WriteElement<ChartSPMDisplayOption>(writer, _xml_element_LowerLeftDisplayOption, _lowerLeftDisplayOption, false);
			XmlWriterExtensions.WriteElement<CIMColorRamp>(writer, _xml_element_LowerLeftColorRamp, _lowerLeftColorRamp, false);
			XmlWriterExtensions.WriteArrayElement<CIMColor>(writer, _xml_element_LowerLeftBreakColors, _lowerLeftBreakColors, false);
			XmlWriterExtensions.WriteElement<CIMColorRamp>(writer, _xml_element_UpperRightColorRamp, _upperRightColorRamp, false);
			XmlWriterExtensions.WriteArrayElement<CIMColor>(writer, _xml_element_UpperRightBreakColors, _upperRightBreakColors, false);
			XmlWriterExtensions.WriteElement<ChartSPMDiagonalOption>(writer, _xml_element_DiagonalOption, _diagonalOption, false);
			XmlWriterExtensions.WriteElement<ChartSPMSortByType>(writer, _xml_element_SortByType, _sortByType, false);
			XmlWriterExtensions.WriteElement<ChartSortDirection>(writer, _xml_element_SortDirection, _sortDirection, false);
			XmlWriterExtensions.WriteElement<ChartTrendLineFitType>(writer, _xml_element_TrendLineFitType, _trendLineFitType, false);
			XmlWriterExtensions.WriteElement<int>(writer, _xml_element_TrendOrder, _trendOrder, false);
			XmlWriterExtensions.WriteElement<bool>(writer, _xml_element_ShowPValue, _showPValue, false);
		}
		#endregion

		#region CIMChartScatterPlotMatrixSeries JSON Methods
		/// <summary>
		/// Serializes the public properties of an object into the specified JSON object in the dialect defined by the object.
		/// </summary>
		/// <param name="jObject">The JSON object to which JSON can be added.</param>
		/// <param name="settings">The settings to use when serializing CIM/JSON - see <see cref="JsonSerializationSettings"/> for more information. May be null.</param>
		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			// The last value before settings is the default handed to the helper. It matches each
			// field's initial value: false here, -2 for SelectedMiniPlot, and 2 for TrendOrder.
			SharedJObjectExtensions.AddValueProperty(jObject, _json_property_showHistograms, _showHistograms, (bool?)false, settings);
			SharedJObjectExtensions.AddValueProperty(jObject, _json_property_showTrendLine, _showTrendLine, (bool?)false, settings);
			SharedJObjectExtensions.AddValueProperty(jObject, _json_property_showAsRSquared, _showAsRSquared, (bool?)false, settings);
			// Only this array call takes no settings, unlike the CIM object and object array
			// calls.
			SharedJObjectExtensions.AddSimpleArrayProperty<string>(jObject, _json_property_fieldLabels, _fieldLabels);
			SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_scatterMarkerSymbolProperties, _scatterMarkerSymbolProperties, settings);
			SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_trendLineSymbolProperties, _trendLineSymbolProperties, settings);
			SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_histogramFillSymbolProperties, _histogramFillSymbolProperties, settings);
			SharedJObjectExtensions.AddValueProperty(jObject, _json_property_selectedMiniPlot, _selectedMiniPlot, (int?)-2, settings);
			SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_rSquareText, _rSquareText, settings);
			SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_selectionLineSymbolProperties, _selectionLineSymbolProperties, settings);
			// Enums are stored in JSON by member name, unlike the binary form, which stores the
			// integer. Renaming a member breaks JSON already written, and renumbering one breaks
			// binary already written.
			jObject[_json_property_displayOption] = _displayOption.ToString();
			jObject[_json_property_lowerLeftDisplayOption] = _lowerLeftDisplayOption.ToString();
			SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_lowerLeftColorRamp, _lowerLeftColorRamp, settings);
			SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_lowerLeftBreakColors, _lowerLeftBreakColors, settings);
			SharedJObjectExtensions.AddCIMObjectProperty(jObject, _json_property_upperRightColorRamp, _upperRightColorRamp, settings);
			SharedJObjectExtensions.AddCIMObjectArrayProperty(jObject, _json_property_upperRightBreakColors, _upperRightBreakColors, settings);
			jObject[_json_property_diagonalOption] = _diagonalOption.ToString();
			jObject[_json_property_sortByType] = _sortByType.ToString();
			jObject[_json_property_sortDirection] = _sortDirection.ToString();
			jObject[_json_property_trendLineFitType] = _trendLineFitType.ToString();
			SharedJObjectExtensions.AddValueProperty(jObject, _json_property_trendOrder, _trendOrder, (int?)2, settings);
			SharedJObjectExtensions.AddValueProperty(jObject, _json_property_showPValue, _showPValue, (bool?)false, settings);
		}

		/// <summary>
		/// Populates the object's properties from the specified JSON object.
		/// </summary>
		/// <param name="jObject">The JSON to deserialize. May be null.</param>
		/// <param name="settings">The settings to use when deserializing CIM/JSON - see <see cref="JsonDeserializationSettings"/> for more information. May be null.</param>
		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			// Base members are read first, mirroring the order in Serialize. Each property is
			// looked up by name, so the order in the JSON text does not matter.
			base.Deserialize(jObject, settings);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_showHistograms, ref _showHistograms);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_showTrendLine, ref _showTrendLine);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_showAsRSquared, ref _showAsRSquared);
			JsonUtils.TrySetSimpleArrayMember<string>(jObject, _json_property_fieldLabels, ref _fieldLabels);
			JsonUtils.TrySetCIMObjectMember<CIMChartMarkerSymbolProperties>(jObject, _json_property_scatterMarkerSymbolProperties, ref _scatterMarkerSymbolProperties, settings);
			JsonUtils.TrySetCIMObjectMember<CIMChartLineSymbolProperties>(jObject, _json_property_trendLineSymbolProperties, ref _trendLineSymbolProperties, settings);
			JsonUtils.TrySetCIMObjectMember<CIMChartFillSymbolProperties>(jObject, _json_property_histogramFillSymbolProperties, ref _histogramFillSymbolProperties, settings);
			JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_selectedMiniPlot, ref _selectedMiniPlot);
			JsonUtils.TrySetCIMObjectMember<CIMChartTextProperties>(jObject, _json_property_rSquareText, ref _rSquareText, settings);
			JsonUtils.TrySetCIMObjectMember<CIMChartLineSymbolProperties>(jObject, _json_property_selectionLineSymbolProperties, ref _selectionLineSymbolProperties, settings);
			// The enum is read from the member name that Serialize writes with ToString.
			JsonUtils.TrySetEnumMember<ChartSPMDisplayOption>(jObject, _json_property_displayOption, ref _displayOption);
			JsonUtils.TrySetEnumMember<ChartSPMDisplayOption>(jObject, _json_property_lowerLeftDisplayOption, ref _lowerLeftDisplayOption);
			JsonUtils.TrySetCIMObjectMember<CIMColorRamp>(jObject, _json_property_lowerLeftColorRamp, ref _lowerLeftColorRamp, settings);
			JsonUtils.TrySetCIMObjectArrayMember<CIMColor>(jObject, _json_property_lowerLeftBreakColors, ref _lowerLeftBreakColors, settings);
			JsonUtils.TrySetCIMObjectMember<CIMColorRamp>(jObject, _json_property_upperRightColorRamp, ref _upperRightColorRamp, settings);
			JsonUtils.TrySetCIMObjectArrayMember<CIMColor>(jObject, _json_property_upperRightBreakColors, ref _upperRightBreakColors, settings);
			JsonUtils.TrySetEnumMember<ChartSPMDiagonalOption>(jObject, _json_property_diagonalOption, ref _diagonalOption);
			JsonUtils.TrySetEnumMember<ChartSPMSortByType>(jObject, _json_property_sortByType, ref _sortByType);
			JsonUtils.TrySetEnumMember<ChartSortDirection>(jObject, _json_property_sortDirection, ref _sortDirection);
			JsonUtils.TrySetEnumMember<ChartTrendLineFitType>(jObject, _json_property_trendLineFitType, ref _trendLineFitType);
			JsonUtils.TrySetSimpleMember<int>(jObject, _json_property_trendOrder, ref _trendOrder);
			JsonUtils.TrySetSimpleMember<bool>(jObject, _json_property_showPValue, ref _showPValue);
		}

		/// <summary>
		/// Creates a new instance of <see cref="CIMChartScatterPlotMatrixSeries"/> from a JSON string.
		/// </summary>
		/// <returns>An instance of <see cref="CIMChartScatterPlotMatrixSeries"/> if the deserialization succeeds, otherwise null.</returns>
		/// <param name="json">The JSON to deserialize. May be null.</param>
		/// <param name="settings">The settings to use when deserializing CIM/JSON - see <see cref="JsonDeserializationSettings"/> for more information. May be null.</param>
		public static CIMChartScatterPlotMatrixSeries FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMChartScatterPlotMatrixSeries>(json, settings);
		}

		/// <summary>
		/// Serializes this object instance's public properties into a string in the CIM/JSON dialect defined by this object.
		/// </summary>
		/// <returns>The JSON string.</returns>
		/// <param name="settings">The settings to use when serializing CIM/JSON - see <see cref="JsonSerializationSettings"/> for more information. May be null.</param>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}

		/// <summary>
		/// Returns a deep copy of the object instance on which it was called.
		/// </summary>
		/// <returns>Returns a new object instance with the same property values as the object on which it was called.</returns>
		public CIMChartScatterPlotMatrixSeries Clone()
		{
			// The copy is made through a serializer helper, so a member left out of serialization
			// would also be left out of the copy.
			return ProJsonUtils.Clone(this);
		}
		#endregion

		#region CIMChartScatterPlotMatrixSeries Objects Methods
		/// <summary>
		/// Populates the object with the data from the specified BinaryReader instance.
		/// </summary>
		/// <param name="reader">The BinaryReader instance to read from in order to populate the object.</param>
		/// <remarks>To be called by <see cref="M:CIMObject.ReadObject(System.IO.BinaryReader)"/> only.</remarks>
		internal override void Deserialize(BinaryReader reader)
		{
			// The binary form has no names. Each field is read by position, so this sequence must
			// match Serialize exactly, and a new field must be added at the same place in both
			// methods.
			base.Deserialize(reader);
			// Each boolean is read with the same helper that Serialize uses to write it, so the
			// two calls stay paired.
			_showHistograms = BinaryUtil.ReadVariantBool(reader, true);
			_showTrendLine = BinaryUtil.ReadVariantBool(reader, true);
			_showAsRSquared = BinaryUtil.ReadVariantBool(reader, true);
			_fieldLabels = BinaryUtil.ReadStringArray(reader);
			// The as cast gives null when the object read is of some other type, so a mismatch
			// shows up as a missing value rather than an exception.
			_scatterMarkerSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartMarkerSymbolProperties;
			_trendLineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
			_histogramFillSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartFillSymbolProperties;
			// ReadInt32 throws EndOfStreamException when the stream runs out, for example with
			// data that holds fewer fields than this sequence expects.
			_selectedMiniPlot = reader.ReadInt32();
			_rSquareText = BinaryUtil.ReadCIMObject(reader) as CIMChartTextProperties;
			_selectionLineSymbolProperties = BinaryUtil.ReadCIMObject(reader) as CIMChartLineSymbolProperties;
			// The cast from int does not check the value, so a number with no matching enum member
			// is kept as it is.
			_displayOption = (ChartSPMDisplayOption)reader.ReadInt32();
			_lowerLeftDisplayOption = (ChartSPMDisplayOption)reader.ReadInt32();
			_lowerLeftColorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			// The array is filled through a ref parameter rather than a return value. Its position
			// in the sequence must still match WriteCIMObjectArray in Serialize.
			BinaryUtil.ReadCIMObjectArray(ref _lowerLeftBreakColors, reader);
			_upperRightColorRamp = BinaryUtil.ReadCIMObject(reader) as CIMColorRamp;
			BinaryUtil.ReadCIMObjectArray(ref _upperRightBreakColors, reader);
			_diagonalOption = (ChartSPMDiagonalOption)reader.ReadInt32();
			_sortByType = (ChartSPMSortByType)reader.ReadInt32();
			_sortDirection = (ChartSortDirection)reader.ReadInt32();
			_trendLineFitType = (ChartTrendLineFitType)reader.ReadInt32();
			_trendOrder = reader.ReadInt32();
			// This is the last field. Any field added later must come after it in both binary
			// methods, or earlier fields will be read from the wrong position.
			_showPValue = BinaryUtil.ReadVariantBool(reader, true);
		}

		/// <summary>
		/// Serializes the specified BinaryWriter instance using the object.
		/// </summary>
		/// <param name="writer">The BinaryWriter instance to write to based on the object.</param>
		/// <param name="writeCLSID">Indicates whether or not to write the object's CLSID to the BinaryWriter.</param>
		/// <remarks>To be called by <see cref="M:CIMObjectExtension.WriteObject(ICIMObject, System.IO.BinaryWriter)"/> only.</remarks>
		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			// The type id is written only at the outermost level. The base call passes false, so
			// one id appears in the stream no matter how many classes sit above this one.
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			// Base fields go before this class's fields, matching the order in which Deserialize
			// reads them.
			base.Serialize(writer, false);
			BinaryUtil.WriteVariantBool(_showHistograms, writer);
			BinaryUtil.WriteVariantBool(_showTrendLine, writer);
			BinaryUtil.WriteVariantBool(_showAsRSquared, writer);
			BinaryUtil.WriteSimpleArray(_fieldLabels, writer);
			BinaryUtil.WriteCIMObject(_scatterMarkerSymbolProperties, writer);
			BinaryUtil.WriteCIMObject(_trendLineSymbolProperties, writer);
			BinaryUtil.WriteCIMObject(_histogramFillSymbolProperties, writer);
			writer.Write(_selectedMiniPlot);
			BinaryUtil.WriteCIMObject(_rSquareText, writer);
			BinaryUtil.WriteCIMObject(_selectionLineSymbolProperties, writer);
			// Enums are written as 32-bit integers, matching the ReadInt32 casts in Deserialize.
			// Renumbering enum members changes how binary data already written is read.
			writer.Write(Convert.ToInt32(_displayOption));
			writer.Write(Convert.ToInt32(_lowerLeftDisplayOption));
			BinaryUtil.WriteCIMObject(_lowerLeftColorRamp, writer);
			BinaryUtil.WriteCIMObjectArray(_lowerLeftBreakColors, writer);
			BinaryUtil.WriteCIMObject(_upperRightColorRamp, writer);
			BinaryUtil.WriteCIMObjectArray(_upperRightBreakColors, writer);
			writer.Write(Convert.ToInt32(_diagonalOption));
			writer.Write(Convert.ToInt32(_sortByType));
			writer.Write(Convert.ToInt32(_sortDirection));
			writer.Write(Convert.ToInt32(_trendLineFitType));
			// Written as a plain int with no range check, so zero or a negative number is written
			// and read back unchanged.
			writer.Write(_trendOrder);
			BinaryUtil.WriteVariantBool(_showPValue, writer);
		}
		#endregion
	}
}
