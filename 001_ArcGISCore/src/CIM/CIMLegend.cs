using System;
using System.IO;
using System.Xml;
using Newtonsoft.Json.Linq;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Shared;
using ArcGIS.Shared.Internal.CIM;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.CIM
{
	///<summary>A legend adds information to a map allowing users to understand the content in the map.</summary>
    ///<remarks>
    /// <para>The extent indicators should be adjusted to fit different symbol sizes by changing the symbol sizes similar to how it is done in CybeRix with the size property.</para>
    /// <para>See <see cref="ArcGIS.Core.CIM.CIMMapFrame.ExtentIndicator"/> for more information</para>
    /// <para>The extent indicator label is the map frame name of the associated map frame.</para>
    /// <para>The layers, tables and any other item will not show up as extent indicators if their extent is the same as the main or other map frame extents.</para>
    ///</remarks>
    /// <example>
    /// This example demonstrates modifying the legend based on the current mapframe.
    /// <code language="C#">
    /// QueuedTask.Run(() =>
    /// {
    ///    var mf = MapView.Active.Map.GetMapFrame("lgndTest");//a map frame called lgndTest 
    ///    foreach (var m in mf.GetMapSurrounds().OfType<Legend>())
    ///    {
    ///        var cim = m.GetDefinition() as CIMLegend;
    ///        var mapname = MapView.Active.Map.Name;
    ///        cim.Title = $"Legend~{mapname}";
    ///        cim.AutoAdd = true;
    ///        cim.AutoVisibility = true;
    ///        cim.ShowTitle = true;
    ///        cim.MakeColumnsSameWidth = false;
    ///        cim.ColumnWidth = 0.0;
    ///        m.SetDefinition(cim);
    ///    }
    /// });
    /// </code>
    /// </example>
	public class CIMLegend : CIMMapSurround
	{
		internal static global::System.Guid CLSID { get; } = new global::System.Guid(0x6A0547CD, 0xA928, 0x4C2F, 0xA4, 0xAA, 0x8C, 0x1E, 0xC4, 0x02, 0xC1, 0x78);

		#region Private fields
		private const string _xml_element_AutoAdd = "AutoAdd";
		private const string _xml_element_AutoFonts = "AutoFonts";
		private const string _xml_element_AutoReorder = "AutoReorder";
		private const string _xml_element_AutoVisibility = "AutoVisibility";
		private const string _xml_element_DefaultPatchHeight = "DefaultPatchHeight";
		private const string _xml_element_DefaultPatchWidth = "DefaultPatchWidth";
		private const string _xml_element_DescriptionWidth = "DescriptionWidth";
		private const string _xml_element_GroupGap = "GroupGap";
		private const string _xml_element_HeadingGap = "HeadingGap";
		private const string _xml_element_HorizontalItemGap = "HorizontalItemGap";
		private const string _xml_element_PatchGap = "PatchGap";
		private const string _xml_element_Items = "Items";
		private const string _xml_element_LabelWidth = "LabelWidth";
		private const string _xml_element_MinFontSize = "MinFontSize";
		private const string _xml_element_RightToLeft = "RightToLeft";
		private const string _xml_element_ScaleSymbols = "ScaleSymbols";
		private const string _xml_element_ShowTitle = "ShowTitle";
		private const string _xml_element_TextGap = "TextGap";
		private const string _xml_element_Title = "Title";
		private const string _xml_element_TitleGap = "TitleGap";
		private const string _xml_element_TitleSymbol = "TitleSymbol";
		private const string _xml_element_ItemGap = "ItemGap";
		private const string _xml_element_ClassGap = "ClassGap";
		private const string _xml_element_LayerNameGap = "LayerNameGap";
		private const string _xml_element_FeatureCountPrefix = "FeatureCountPrefix";
		private const string _xml_element_FeatureCountSuffix = "FeatureCountSuffix";
		private const string _xml_element_FittingStrategy = "FittingStrategy";
		private const string _xml_element_GroupLayerNameGap = "GroupLayerNameGap";
		private const string _xml_element_Columns = "Columns";
		private const string _xml_element_MakeColumnsSameWidth = "MakeColumnsSameWidth";
		private const string _xml_element_DefaultLegendItem = "DefaultLegendItem";
		private const string _xml_element_ExcludedLayers = "ExcludedLayers";
		private const string _xml_element_BalanceColumns = "BalanceColumns";
		private const string _json_property_autoAdd = "autoAdd";
		private const string _json_property_autoFonts = "autoFonts";
		private const string _json_property_autoReorder = "autoReorder";
		private const string _json_property_autoVisibility = "autoVisibility";
		private const string _json_property_defaultPatchHeight = "defaultPatchHeight";
		private const string _json_property_defaultPatchWidth = "defaultPatchWidth";
		private const string _json_property_descriptionWidth = "descriptionWidth";
		private const string _json_property_groupGap = "groupGap";
		private const string _json_property_headingGap = "headingGap";
		private const string _json_property_horizontalItemGap = "horizontalItemGap";
		private const string _json_property_patchGap = "patchGap";
		private const string _json_property_items = "items";
		private const string _json_property_labelWidth = "labelWidth";
		private const string _json_property_minFontSize = "minFontSize";
		private const string _json_property_rightToLeft = "rightToLeft";
		private const string _json_property_scaleSymbols = "scaleSymbols";
		private const string _json_property_showTitle = "showTitle";
		private const string _json_property_textGap = "textGap";
		private const string _json_property_title = "title";
		private const string _json_property_titleGap = "titleGap";
		private const string _json_property_titleSymbol = "titleSymbol";
		private const string _json_property_itemGap = "itemGap";
		private const string _json_property_classGap = "classGap";
		private const string _json_property_layerNameGap = "layerNameGap";
		private const string _json_property_featureCountPrefix = "featureCountPrefix";
		private const string _json_property_featureCountSuffix = "featureCountSuffix";
		private const string _json_property_fittingStrategy = "fittingStrategy";
		private const string _json_property_groupLayerNameGap = "groupLayerNameGap";
		private const string _json_property_columns = "columns";
		private const string _json_property_makeColumnsSameWidth = "makeColumnsSameWidth";
		private const string _json_property_defaultLegendItem = "defaultLegendItem";
		private const string _json_property_excludedLayers = "excludedLayers";
		private const string _json_property_balanceColumns = "balanceColumns";
		private bool _autoAdd = true;
		private bool _autoFonts;
		private bool _autoReorder = true;
		private bool _autoVisibility = true;
		private double _defaultPatchHeight = 12D;
		private double _defaultPatchWidth = 24D;
		private double _descriptionWidth;
		private double _groupGap = 5D;
		private double _headingGap = 5D;
		private double _horizontalItemGap = 5D;
		private double _patchGap = 5D;
		private CIMLegendItem[] _items;
		private double _labelWidth;
		private double _minFontSize = 4D;
		private bool _rightToLeft;
		private bool _scaleSymbols;
		private bool _showTitle = true;
		private double _textGap = 5D;
		private string _title;
		private double _titleGap = 8D;
		private CIMSymbolReference _titleSymbol;
		private double _itemGap = 5D;
		private double _classGap = 5D;
		private double _layerNameGap = 5D;
		private string _featureCountPrefix;
		private string _featureCountSuffix;
		private LegendFittingStrategy _fittingStrategy = LegendFittingStrategy.AdjustColumnsAndSize;
		private double _groupLayerNameGap = 5D;
		private int _columns = 1;
		private bool _makeColumnsSameWidth;
		private CIMLegendItem _defaultLegendItem;
		private string[] _excludedLayers;
		private bool _balanceColumns = true;
		#endregion

		///<summary>When set, new layers added to the map will be added to the legend.</summary>
		public bool AutoAdd
		{
			get => _autoAdd;
			set
			{
				_autoAdd = value;
				RaisePropertyChanged(_xml_element_AutoAdd);
			}
		}

		///<summary>Toggles the automatic adjustment of fonts based on other legend properties.</summary>
		public bool AutoFonts
		{
			get => _autoFonts;
			set
			{
				_autoFonts = value;
				RaisePropertyChanged(_xml_element_AutoFonts);
			}
		}

		///<summary>When set, legend reordering is automatically done based on map changes.</summary>
		public bool AutoReorder
		{
			get => _autoReorder;
			set
			{
				_autoReorder = value;
				RaisePropertyChanged(_xml_element_AutoReorder);
			}
		}

		///<summary> True to have the legend visibility reflect the layer visibilities.</summary>
		public bool AutoVisibility
		{
			get => _autoVisibility;
			set
			{
				_autoVisibility = value;
				RaisePropertyChanged(_xml_element_AutoVisibility);
			}
		}

		///<summary> Default patch height that will be used for legend items that have a height of 0 on the layer's legend item. </summary>
		public double DefaultPatchHeight
		{
			get => _defaultPatchHeight;
			set
			{
				_defaultPatchHeight = value;
				RaisePropertyChanged(_xml_element_DefaultPatchHeight);
			}
		}

		///<summary> Default patch width that will be used for legend items that have a width of 0 on the layer's legend item. </summary>
		public double DefaultPatchWidth
		{
			get => _defaultPatchWidth;
			set
			{
				_defaultPatchWidth = value;
				RaisePropertyChanged(_xml_element_DefaultPatchWidth);
			}
		}

		///<summary> The description width. </summary>
		public double DescriptionWidth
		{
			get => _descriptionWidth;
			set
			{
				_descriptionWidth = value;
				RaisePropertyChanged(_xml_element_DescriptionWidth);
			}
		}

		///<summary> The group gap. </summary>
		public double GroupGap
		{
			get => _groupGap;
			set
			{
				_groupGap = value;
				RaisePropertyChanged(_xml_element_GroupGap);
			}
		}

		///<summary>The heading gap.</summary>
		public double HeadingGap
		{
			get => _headingGap;
			set
			{
				_headingGap = value;
				RaisePropertyChanged(_xml_element_HeadingGap);
			}
		}

		///<summary>The horizontal gap between legend items.</summary>
		public double HorizontalItemGap
		{
			get => _horizontalItemGap;
			set
			{
				_horizontalItemGap = value;
				RaisePropertyChanged(_xml_element_HorizontalItemGap);
			}
		}

		///<summary> The patch gap. </summary>
		public double PatchGap
		{
			get => _patchGap;
			set
			{
				_patchGap = value;
				RaisePropertyChanged(_xml_element_PatchGap);
			}
		}

		///<summary> The layers legend items that form the body of the legend. </summary>
		public CIMLegendItem[] Items
		{
			get => _items;
			set
			{
				_items = value;
				RaisePropertyChanged(_xml_element_Items);
			}
		}

		///<summary>The label width for the default classes, patch, label, and description (pre visibility.) If this is 0, there is no forced width. </summary>
		public double LabelWidth
		{
			get => _labelWidth;
			set
			{
				_labelWidth = value;
				RaisePropertyChanged(_xml_element_LabelWidth);
			}
		}

		///<summary>The minimum font size that can exist once sizing is taken care of. This would be overriden by a symbol in a group if that symbol has a font size smaller than this.
		///<para>This will not matter if no font size readjustment is performed due to the LegendFittingStrategy.</para>
		/// </summary>
		public double MinFontSize
		{
			get => _minFontSize;
			set
			{
				_minFontSize = value;
				RaisePropertyChanged(_xml_element_MinFontSize);
			}
		}

		///<summary> True to have the Legend flow from right to left. </summary>
		public bool RightToLeft
		{
			get => _rightToLeft;
			set
			{
				_rightToLeft = value;
				RaisePropertyChanged(_xml_element_RightToLeft);
			}
		}

		///<summary> This property controls whether the legend symbology scales with map reference scale changes. This will not change symbols set with MapPointGraphics etc. 
		///<para>In the example below a test was done on a polygon symbol.</para>
		///<para>With the Legend Symbol Ref Scale set to 1:1000, Frame @1:1000, Catalog preview <img src="CIMLegend_1to1000.jpg" />; Frame @ 1:2000 size, with scaling turned off <img src="CIMLegend_1to2000_Noscale.jpg"/>; with scaling turned on <img src="CIMLegend_1to2000_yesscale.jpg"/></para>
		///</summary>
		public bool ScaleSymbols
		{
			get => _scaleSymbols;
			set
			{
				_scaleSymbols = value;
				RaisePropertyChanged(_xml_element_ScaleSymbols);
			}
		}

		///<summary> True to show the title </summary>
		public bool ShowTitle
		{
			get => _showTitle;
			set
			{
				_showTitle = value;
				RaisePropertyChanged(_xml_element_ShowTitle);
			}
		}

		///<summary> The general text gap. </summary>
		public double TextGap
		{
			get => _textGap;
			set
			{
				_textGap = value;
				RaisePropertyChanged(_xml_element_TextGap);
			}
		}

		///<summary> The title </summary>
		public string Title
		{
			get => _title;
			set
			{
				_title = value;
				RaisePropertyChanged(_xml_element_Title);
			}
		}

		///<summary> The title gap. </summary>
		public double TitleGap
		{
			get => _titleGap;
			set
			{
				_titleGap = value;
				RaisePropertyChanged(_xml_element_TitleGap);
			}
		}

		///<summary> The symbol used for the legend title </summary>
		public CIMSymbolReference TitleSymbol
		{
			get => _titleSymbol;
			set
			{
				_titleSymbol = value;
				RaisePropertyChanged(_xml_element_TitleSymbol);
			}
		}

		///<summary> The vertical gap between legend items </summary>
		public double ItemGap
		{
			get => _itemGap;
			set
			{
				_itemGap = value;
				RaisePropertyChanged(_xml_element_ItemGap);
			}
		}

		///<summary> The vertical gap between classes </summary>
		public double ClassGap
		{
			get => _classGap;
			set
			{
				_classGap = value;
				RaisePropertyChanged(_xml_element_ClassGap);
			}
		}

		///<summary> The gap between layer items and their names </summary>
		public double LayerNameGap
		{
			get => _layerNameGap;
			set
			{
				_layerNameGap = value;
				RaisePropertyChanged(_xml_element_LayerNameGap);
			}
		}

		///<summary> The prefix to prepend to the feature count. </summary>
		public string FeatureCountPrefix
		{
			get => _featureCountPrefix;
			set
			{
				_featureCountPrefix = value;
				RaisePropertyChanged(_xml_element_FeatureCountPrefix);
			}
		}

		///<summary> The suffix to append to the feature count. </summary>
		public string FeatureCountSuffix
		{
			get => _featureCountSuffix;
			set
			{
				_featureCountSuffix = value;
				RaisePropertyChanged(_xml_element_FeatureCountSuffix);
			}
		}

		///<summary> The fitting strategy used when a legend doesn't fit in its frame </summary>
		public LegendFittingStrategy FittingStrategy
		{
			get => _fittingStrategy;
			set
			{
				_fittingStrategy = value;
				RaisePropertyChanged(_xml_element_FittingStrategy);
			}
		}

		///<summary> The group layer name gap. </summary>
		public double GroupLayerNameGap
		{
			get => _groupLayerNameGap;
			set
			{
				_groupLayerNameGap = value;
				RaisePropertyChanged(_xml_element_GroupLayerNameGap);
			}
		}

		///<summary> The number of columns the legend should make. </summary>
		public int Columns
		{
			get => _columns;
			set
			{
				_columns = value;
				RaisePropertyChanged(_xml_element_Columns);
			}
		}

		///<summary> Adjust the legend items to be the same width. </summary>
		public bool MakeColumnsSameWidth
		{
			get => _makeColumnsSameWidth;
			set
			{
				_makeColumnsSameWidth = value;
				RaisePropertyChanged(_xml_element_MakeColumnsSameWidth);
			}
		}

		///<summary> The default legend item. </summary>
		public CIMLegendItem DefaultLegendItem
		{
			get => _defaultLegendItem;
			set
			{
				_defaultLegendItem = value;
				RaisePropertyChanged(_xml_element_DefaultLegendItem);
			}
		}

		///<summary> The name of excluded layers. </summary>
		public string[] ExcludedLayers
		{
			get => _excludedLayers;
			set
			{
				_excludedLayers = value;
				RaisePropertyChanged(_xml_element_ExcludedLayers);
			}
		}

		///<summary> True to balance columns. </summary>
		public bool BalanceColumns
		{
			get => _balanceColumns;
			set
			{
				_balanceColumns = value;
				RaisePropertyChanged(_xml_element_BalanceColumns);
			}
		}


		#region Override of CIMObject

		#region XML Serialization Support
		/// <summary>
		/// Reads the current element from the <see cref="T:System.Xml.XmlReader" />. 
		/// </summary>
		/// <param name="reader">XML reader to read data from.</param>
		/// <returns>
		///   <c>true</c> if the element was read; <c>false</c> otherwise.
		/// </returns>
		protected override bool ReadXmlElement(XmlReader reader)
		{
			if (base.ReadXmlElement(reader))
				return true;
			if (reader.Name == _xml_element_AutoAdd)
			{
				_autoAdd = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_AutoFonts)
			{
				_autoFonts = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_AutoReorder)
			{
				_autoReorder = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_AutoVisibility)
			{
				_autoVisibility = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultPatchHeight)
			{
				_defaultPatchHeight = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultPatchWidth)
			{
				_defaultPatchWidth = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_DescriptionWidth)
			{
				_descriptionWidth = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_GroupGap)
			{
				_groupGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_HeadingGap)
			{
				_headingGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_HorizontalItemGap)
			{
				_horizontalItemGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_PatchGap)
			{
				_patchGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Items)
			{
				_items = reader.ReadCIMArrayElement<CIMLegendItem>();
				return true;
			}
			if (reader.Name == _xml_element_LabelWidth)
			{
				_labelWidth = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_MinFontSize)
			{
				_minFontSize = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_RightToLeft)
			{
				_rightToLeft = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ScaleSymbols)
			{
				_scaleSymbols = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_ShowTitle)
			{
				_showTitle = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_TextGap)
			{
				_textGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Title)
			{
				_title = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_TitleGap)
			{
				_titleGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_TitleSymbol)
			{
				_titleSymbol = reader.ReadCIMElement<CIMSymbolReference>();
				return true;
			}
			if (reader.Name == _xml_element_ItemGap)
			{
				_itemGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_ClassGap)
			{
				_classGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_LayerNameGap)
			{
				_layerNameGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_FeatureCountPrefix)
			{
				_featureCountPrefix = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_FeatureCountSuffix)
			{
				_featureCountSuffix = reader.ReadBasicElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_FittingStrategy)
			{
				_fittingStrategy = reader.ReadBasicElement<LegendFittingStrategy>();
				return true;
			}
			if (reader.Name == _xml_element_GroupLayerNameGap)
			{
				_groupLayerNameGap = reader.ReadBasicElement<double>();
				return true;
			}
			if (reader.Name == _xml_element_Columns)
			{
				_columns = reader.ReadBasicElement<int>();
				return true;
			}
			if (reader.Name == _xml_element_MakeColumnsSameWidth)
			{
				_makeColumnsSameWidth = reader.ReadBasicElement<bool>();
				return true;
			}
			if (reader.Name == _xml_element_DefaultLegendItem)
			{
				_defaultLegendItem = reader.ReadCIMElement<CIMLegendItem>();
				return true;
			}
			if (reader.Name == _xml_element_ExcludedLayers)
			{
				_excludedLayers = reader.ReadCIMSimpleArrayElement<string>();
				return true;
			}
			if (reader.Name == _xml_element_BalanceColumns)
			{
				_balanceColumns = reader.ReadBasicElement<bool>();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes the elements to the <see cref="T:System.Xml.XmlWriter" />. 
		/// </summary>
		/// <param name="writer">XML writer to write data to.</param>
		protected override void WriteXmlElements(XmlWriter writer)
		{
			base.WriteXmlElements(writer);
			writer.WriteElement(_xml_element_AutoAdd, _autoAdd);
			writer.WriteElement(_xml_element_AutoFonts, _autoFonts);
			writer.WriteElement(_xml_element_AutoReorder, _autoReorder);
			writer.WriteElement(_xml_element_AutoVisibility, _autoVisibility);
			writer.WriteElement(_xml_element_DefaultPatchHeight, _defaultPatchHeight);
			writer.WriteElement(_xml_element_DefaultPatchWidth, _defaultPatchWidth);
			writer.WriteElement(_xml_element_DescriptionWidth, _descriptionWidth);
			writer.WriteElement(_xml_element_GroupGap, _groupGap);
			writer.WriteElement(_xml_element_HeadingGap, _headingGap);
			writer.WriteElement(_xml_element_HorizontalItemGap, _horizontalItemGap);
			writer.WriteElement(_xml_element_PatchGap, _patchGap);
			writer.WriteArrayElement(_xml_element_Items, _items);
			writer.WriteElement(_xml_element_LabelWidth, _labelWidth);
			writer.WriteElement(_xml_element_MinFontSize, _minFontSize);
			writer.WriteElement(_xml_element_RightToLeft, _rightToLeft);
			writer.WriteElement(_xml_element_ScaleSymbols, _scaleSymbols);
			writer.WriteElement(_xml_element_ShowTitle, _showTitle);
			writer.WriteElement(_xml_element_TextGap, _textGap);
			writer.WriteElement(_xml_element_Title, _title);
			writer.WriteElement(_xml_element_TitleGap, _titleGap);
			writer.WriteElement(_xml_element_TitleSymbol, _titleSymbol);
			writer.WriteElement(_xml_element_ItemGap, _itemGap);
			writer.WriteElement(_xml_element_ClassGap, _classGap);
			writer.WriteElement(_xml_element_LayerNameGap, _layerNameGap);
			writer.WriteElement(_xml_element_FeatureCountPrefix, _featureCountPrefix);
			writer.WriteElement(_xml_element_FeatureCountSuffix, _featureCountSuffix);
			writer.WriteElement(_xml_element_FittingStrategy, _fittingStrategy);
			writer.WriteElement(_xml_element_GroupLayerNameGap, _groupLayerNameGap);
			writer.WriteElement(_xml_element_Columns, _columns);
			writer.WriteElement(_xml_element_MakeColumnsSameWidth, _makeColumnsSameWidth);
			writer.WriteElement(_xml_element_DefaultLegendItem, _defaultLegendItem);
			writer.WriteArrayElement(_xml_element_ExcludedLayers, _excludedLayers);
			writer.WriteElement(_xml_element_BalanceColumns, _balanceColumns);
		}
		#endregion

		#region JSON Serialization Support

		internal override void Serialize(JObject jObject, JsonSerializationSettings settings)
		{
			base.Serialize(jObject, settings);
			jObject.AddValueProperty(_json_property_autoAdd, _autoAdd, true, settings);
			jObject.AddValueProperty(_json_property_autoFonts, _autoFonts, false, settings);
			jObject.AddValueProperty(_json_property_autoReorder, _autoReorder, true, settings);
			jObject.AddValueProperty(_json_property_autoVisibility, _autoVisibility, true, settings);
			jObject.AddValueProperty(_json_property_defaultPatchHeight, _defaultPatchHeight, 12D, settings);
			jObject.AddValueProperty(_json_property_defaultPatchWidth, _defaultPatchWidth, 24D, settings);
			jObject.AddValueProperty(_json_property_descriptionWidth, _descriptionWidth, 0D, settings);
			jObject.AddValueProperty(_json_property_groupGap, _groupGap, 5D, settings);
			jObject.AddValueProperty(_json_property_headingGap, _headingGap, 5D, settings);
			jObject.AddValueProperty(_json_property_horizontalItemGap, _horizontalItemGap, 5D, settings);
			jObject.AddValueProperty(_json_property_patchGap, _patchGap, 5D, settings);
			jObject.AddCIMObjectArrayProperty(_json_property_items, _items, settings);
			jObject.AddValueProperty(_json_property_labelWidth, _labelWidth, 0D, settings);
			jObject.AddValueProperty(_json_property_minFontSize, _minFontSize, 4D, settings);
			jObject.AddValueProperty(_json_property_rightToLeft, _rightToLeft, false, settings);
			jObject.AddValueProperty(_json_property_scaleSymbols, _scaleSymbols, false, settings);
			jObject.AddValueProperty(_json_property_showTitle, _showTitle, true, settings);
			jObject.AddValueProperty(_json_property_textGap, _textGap, 5D, settings);
			jObject.AddValueProperty(_json_property_title, _title, true);
			jObject.AddValueProperty(_json_property_titleGap, _titleGap, 8D, settings);
			jObject.AddCIMObjectProperty(_json_property_titleSymbol, _titleSymbol, settings);
			jObject.AddValueProperty(_json_property_itemGap, _itemGap, 5D, settings);
			jObject.AddValueProperty(_json_property_classGap, _classGap, 5D, settings);
			jObject.AddValueProperty(_json_property_layerNameGap, _layerNameGap, 5D, settings);
			jObject.AddValueProperty(_json_property_featureCountPrefix, _featureCountPrefix, true);
			jObject.AddValueProperty(_json_property_featureCountSuffix, _featureCountSuffix, true);
			jObject[_json_property_fittingStrategy] = _fittingStrategy.ToString();
			jObject.AddValueProperty(_json_property_groupLayerNameGap, _groupLayerNameGap, 5D, settings);
			jObject.AddValueProperty(_json_property_columns, _columns, 1, settings);
			jObject.AddValueProperty(_json_property_makeColumnsSameWidth, _makeColumnsSameWidth, false, settings);
			jObject.AddCIMObjectProperty(_json_property_defaultLegendItem, _defaultLegendItem, settings);
			jObject.AddSimpleArrayProperty(_json_property_excludedLayers, _excludedLayers);
			jObject.AddValueProperty(_json_property_balanceColumns, _balanceColumns, true, settings);
		}

		internal override void Deserialize(JObject jObject, JsonDeserializationSettings settings)
		{
			base.Deserialize(jObject, settings);
			jObject.TrySetSimpleMember(_json_property_autoAdd, ref _autoAdd);
			jObject.TrySetSimpleMember(_json_property_autoFonts, ref _autoFonts);
			jObject.TrySetSimpleMember(_json_property_autoReorder, ref _autoReorder);
			jObject.TrySetSimpleMember(_json_property_autoVisibility, ref _autoVisibility);
			jObject.TrySetSimpleMember(_json_property_defaultPatchHeight, ref _defaultPatchHeight);
			jObject.TrySetSimpleMember(_json_property_defaultPatchWidth, ref _defaultPatchWidth);
			jObject.TrySetSimpleMember(_json_property_descriptionWidth, ref _descriptionWidth);
			jObject.TrySetSimpleMember(_json_property_groupGap, ref _groupGap);
			jObject.TrySetSimpleMember(_json_property_headingGap, ref _headingGap);
			jObject.TrySetSimpleMember(_json_property_horizontalItemGap, ref _horizontalItemGap);
			jObject.TrySetSimpleMember(_json_property_patchGap, ref _patchGap);
			jObject.TrySetCIMObjectArrayMember(_json_property_items, ref _items, settings);
			jObject.TrySetSimpleMember(_json_property_labelWidth, ref _labelWidth);
			jObject.TrySetSimpleMember(_json_property_minFontSize, ref _minFontSize);
			jObject.TrySetSimpleMember(_json_property_rightToLeft, ref _rightToLeft);
			jObject.TrySetSimpleMember(_json_property_scaleSymbols, ref _scaleSymbols);
			jObject.TrySetSimpleMember(_json_property_showTitle, ref _showTitle);
			jObject.TrySetSimpleMember(_json_property_textGap, ref _textGap);
			jObject.TrySetSimpleMember(_json_property_title, ref _title);
			jObject.TrySetSimpleMember(_json_property_titleGap, ref _titleGap);
			jObject.TrySetCIMObjectMember(_json_property_titleSymbol, ref _titleSymbol, settings);
			jObject.TrySetSimpleMember(_json_property_itemGap, ref _itemGap);
			jObject.TrySetSimpleMember(_json_property_classGap, ref _classGap);
			jObject.TrySetSimpleMember(_json_property_layerNameGap, ref _layerNameGap);
			jObject.TrySetSimpleMember(_json_property_featureCountPrefix, ref _featureCountPrefix);
			jObject.TrySetSimpleMember(_json_property_featureCountSuffix, ref _featureCountSuffix);
			jObject.TrySetEnumMember(_json_property_fittingStrategy, ref _fittingStrategy);
			jObject.TrySetSimpleMember(_json_property_groupLayerNameGap, ref _groupLayerNameGap);
			jObject.TrySetSimpleMember(_json_property_columns, ref _columns);
			jObject.TrySetSimpleMember(_json_property_makeColumnsSameWidth, ref _makeColumnsSameWidth);
			jObject.TrySetCIMObjectMember(_json_property_defaultLegendItem, ref _defaultLegendItem, settings);
			jObject.TrySetSimpleArrayMember(_json_property_excludedLayers, ref _excludedLayers);
			jObject.TrySetSimpleMember(_json_property_balanceColumns, ref _balanceColumns);
		}
		#endregion

		#region JSON Static Methods
		/// <summary>
		/// Creates a CIM object from the specified JSON string.
		/// </summary>
		/// <param name="json">JSON string.</param>
		/// <param name="settings">The optional settings.</param>
		/// <returns>CIM object.</returns>
		/// <remarks>The caller is responsible for implicit/explicit casting to the correct type</remarks>
		/// <exception cref="T:ArcGIS.Shared.CIM.CIMException">Thrown for problems with InvalidJSONFormat, MissingDependents, DuplicateIdentifiers, and MismatchedMapDimension</exception>
		public static CIMLegend FromJson(string json, JsonDeserializationSettings settings = null)
		{
			return JsonUtils.FromJson<CIMLegend>(json, settings);
		}

		/// <summary>
		/// Generates a JSON string from this instance.
		/// </summary>
		/// <returns>JSON string.</returns>
		public override string ToJson(JsonSerializationSettings settings = null)
		{
			return JsonUtils.ToJson(this, settings);
		}
		#endregion

		#region ICloneable Support
		/// <summary>
		/// Creates a new object that is a deep copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a deep copy of this instance.
		/// </returns>
		public CIMLegend Clone()
		{
			return ProJsonUtils.Clone(this);
		}
		#endregion
		#endregion

		#region Binary methods
		internal override void Deserialize(BinaryReader reader)
		{
			base.Deserialize(reader);
			_autoAdd = BinaryUtil.ReadVariantBool(reader, true);
			_autoFonts = BinaryUtil.ReadVariantBool(reader, true);
			_autoReorder = BinaryUtil.ReadVariantBool(reader, true);
			_autoVisibility = BinaryUtil.ReadVariantBool(reader, true);
			_defaultPatchHeight = reader.ReadDouble();
			_defaultPatchWidth = reader.ReadDouble();
			_descriptionWidth = reader.ReadDouble();
			_groupGap = reader.ReadDouble();
			_headingGap = reader.ReadDouble();
			_horizontalItemGap = reader.ReadDouble();
			_patchGap = reader.ReadDouble();
			BinaryUtil.ReadCIMObjectArray(ref _items, reader);
			_labelWidth = reader.ReadDouble();
			_minFontSize = reader.ReadDouble();
			_rightToLeft = BinaryUtil.ReadVariantBool(reader, true);
			_scaleSymbols = BinaryUtil.ReadVariantBool(reader, true);
			_showTitle = BinaryUtil.ReadVariantBool(reader, true);
			_textGap = reader.ReadDouble();
			_title = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_titleGap = reader.ReadDouble();
			_titleSymbol = BinaryUtil.ReadCIMObject(reader) as CIMSymbolReference;
			_itemGap = reader.ReadDouble();
			_classGap = reader.ReadDouble();
			_layerNameGap = reader.ReadDouble();
			_featureCountPrefix = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_featureCountSuffix = BinaryUtil.ReadString(reader, BinaryUtil.StringSizeType.CharacterCount);
			_fittingStrategy = (LegendFittingStrategy)reader.ReadInt32();
			_groupLayerNameGap = reader.ReadDouble();
			_columns = reader.ReadInt32();
			_makeColumnsSameWidth = BinaryUtil.ReadVariantBool(reader, true);
			_defaultLegendItem = BinaryUtil.ReadCIMObject(reader) as CIMLegendItem;
			_excludedLayers = BinaryUtil.ReadStringArray(reader);
			_balanceColumns = BinaryUtil.ReadVariantBool(reader, true);
		}

		internal override void Serialize(BinaryWriter writer, bool writeCLSID = true)
		{
			if (writeCLSID)
				BinaryUtil.WriteGuid(CLSID, writer);
			base.Serialize(writer, false);
			BinaryUtil.WriteVariantBool(_autoAdd, writer);
			BinaryUtil.WriteVariantBool(_autoFonts, writer);
			BinaryUtil.WriteVariantBool(_autoReorder, writer);
			BinaryUtil.WriteVariantBool(_autoVisibility, writer);
			writer.Write(_defaultPatchHeight);
			writer.Write(_defaultPatchWidth);
			writer.Write(_descriptionWidth);
			writer.Write(_groupGap);
			writer.Write(_headingGap);
			writer.Write(_horizontalItemGap);
			writer.Write(_patchGap);
			BinaryUtil.WriteCIMObjectArray(_items, writer);
			writer.Write(_labelWidth);
			writer.Write(_minFontSize);
			BinaryUtil.WriteVariantBool(_rightToLeft, writer);
			BinaryUtil.WriteVariantBool(_scaleSymbols, writer);
			BinaryUtil.WriteVariantBool(_showTitle, writer);
			writer.Write(_textGap);
			BinaryUtil.WriteString(_title, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(_titleGap);
			BinaryUtil.WriteCIMObject(_titleSymbol, writer);
			writer.Write(_itemGap);
			writer.Write(_classGap);
			writer.Write(_layerNameGap);
			BinaryUtil.WriteString(_featureCountPrefix, writer, BinaryUtil.StringSizeType.CharacterCount);
			BinaryUtil.WriteString(_featureCountSuffix, writer, BinaryUtil.StringSizeType.CharacterCount);
			writer.Write(Convert.ToInt32(_fittingStrategy));
			writer.Write(_groupLayerNameGap);
			writer.Write(_columns);
			BinaryUtil.WriteVariantBool(_makeColumnsSameWidth, writer);
			BinaryUtil.WriteCIMObject(_defaultLegendItem, writer);
			BinaryUtil.WriteSimpleArray(_excludedLayers, writer);
			BinaryUtil.WriteVariantBool(_balanceColumns, writer);
		}
		#endregion
	}
}
