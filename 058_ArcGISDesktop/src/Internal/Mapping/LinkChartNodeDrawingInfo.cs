/*
 * Holds how the nodes of one link chart entity are drawn and keeps these settings in step with the
 * engine. A CIM node drawing definition, an engine property set passed to Initialize, or single
 * UpdateProperty calls can fill the six settings. GetProperty reads them back by the same
 * LinkChartEntityProperty DrawingInfo keys. Colors and the override symbol are read from CIM
 * objects or their serialized text through the Util conversions.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// How the nodes of a link chart entity are drawn: duplicates collapsed, node frames, the source
/// of their symbols, the override symbol and the overview color.
/// </summary>
public sealed class LinkChartNodeDrawingInfo : LinkChartEntityBase
{
	/// <summary>
	/// This field starts true, unlike the other flags. It stays true when the CIM source is null,
	/// and UpdateProperty also falls back to true for a missing value.
	/// </summary>
	private bool _collapseDuplicates = true;
	private bool _showNodeFrames;
	private bool _overrideOverviewSymbolColor;
	private CIMColor _overviewSymbolColor;
	private LinkChartSymbolizationSource _nodeSymbology;
	private CIMSymbolReference _overrideSymbol;

	internal LinkChartNodeDrawingInfo() { }

	internal LinkChartNodeDrawingInfo(CIMLinkChartNodeDrawingInfo source)
	{
		// With no CIM definition, the fields keep their initial values: duplicates collapsed,
		// frames off, no override color, no symbol and the default symbology source.
		if (source == null)
			return;
		_collapseDuplicates = source.CollapseDuplicates;
		_showNodeFrames = source.ShowNodeFrames;
		_overrideOverviewSymbolColor = source.OverrideOverviewSymbolColor;
		_overviewSymbolColor = source.OverviewSymbolColor;
		_nodeSymbology = source.NodeSymbology;
		_overrideSymbol = source.OverrideSymbol;
	}

	public bool CollapseDuplicates
	{
		get => _collapseDuplicates;
		private set => SetProperty(ref _collapseDuplicates, value);
	}

	public bool ShowNodeFrames
	{
		get => _showNodeFrames;
		private set => SetProperty(ref _showNodeFrames, value);
	}

	public bool OverrideOverviewSymbolColor
	{
		get => _overrideOverviewSymbolColor;
		private set => SetProperty(ref _overrideOverviewSymbolColor, value);
	}

	public CIMColor OverviewSymbolColor
	{
		get => _overviewSymbolColor;
		private set => SetProperty(ref _overviewSymbolColor, value);
	}

	public LinkChartSymbolizationSource NodeSymbology
	{
		get => _nodeSymbology;
		private set => SetProperty(ref _nodeSymbology, value);
	}

	public CIMSymbolReference OverrideSymbol
	{
		get => _overrideSymbol;
		private set => SetProperty(ref _overrideSymbol, value);
	}

	/// <summary>
	/// All six keys are read into their fields by reference, bypassing the setters. Each call gets
	/// the same inverted creating flag.
	/// </summary>
	internal void Initialize(ILinkChartEntityPropertySet properties, bool creating = true)
	{
		TrySetProperty(properties, LinkChartEntityProperty.DrawingInfo_CollapseDuplicates, ref _collapseDuplicates, !creating, nameof(CollapseDuplicates));
		TrySetProperty(properties, LinkChartEntityProperty.DrawingInfo_ShowNodeFrames, ref _showNodeFrames, !creating, nameof(ShowNodeFrames));
		TrySetProperty(properties, LinkChartEntityProperty.DrawingInfo_OverrideOverviewSymbolColor, ref _overrideOverviewSymbolColor, !creating, nameof(OverrideOverviewSymbolColor));
		TrySetProperty(properties, LinkChartEntityProperty.DrawingInfo_OverviewSymbolColor, ref _overviewSymbolColor, !creating, nameof(OverviewSymbolColor));
		TrySetProperty(properties, LinkChartEntityProperty.DrawingInfo_NodeSymbology, ref _nodeSymbology, !creating, nameof(NodeSymbology));
		TrySetProperty(properties, LinkChartEntityProperty.DrawingInfo_OverrideSymbol, ref _overrideSymbol, !creating, nameof(OverrideSymbol));
	}

	internal void UpdateProperty(LinkChartEntityProperty prop, object value)
	{
		switch (prop)
		{
			case LinkChartEntityProperty.DrawingInfo_CollapseDuplicates:
				// A null or unreadable value yields true here, while the other two flags fall back
				// to false. For example, "0" gives false and "yes" gives true.
				CollapseDuplicates = value.ValueAsBool(true);
				break;
			case LinkChartEntityProperty.DrawingInfo_ShowNodeFrames:
				ShowNodeFrames = value.ValueAsBool(false);
				break;
			case LinkChartEntityProperty.DrawingInfo_OverrideOverviewSymbolColor:
				OverrideOverviewSymbolColor = value.ValueAsBool(false);
				break;
			case LinkChartEntityProperty.DrawingInfo_OverviewSymbolColor:
				OverviewSymbolColor = value.ValueAsCimColor();
				break;
			case LinkChartEntityProperty.DrawingInfo_NodeSymbology:
				NodeSymbology = value.ValueAsEnum<LinkChartSymbolizationSource>(default);
				break;
			case LinkChartEntityProperty.DrawingInfo_OverrideSymbol:
				// The converter turns a CIM object, or its XML or JSON, into an object. The cast
				// then yields null for anything that is not a symbol reference, so any other CIM
				// type clears the override symbol.
				OverrideSymbol = Util.ConvertPropertyValueToCorrectType(prop, value) as CIMSymbolReference;
				break;
		}
	}

	/// <summary>
	/// The result is null for keys this class does not handle and also for an unset color or
	/// symbol.
	/// </summary>
	internal object GetProperty(LinkChartEntityProperty prop)
	{
		switch (prop)
		{
			case LinkChartEntityProperty.DrawingInfo_CollapseDuplicates:
				return CollapseDuplicates;
			case LinkChartEntityProperty.DrawingInfo_ShowNodeFrames:
				return ShowNodeFrames;
			case LinkChartEntityProperty.DrawingInfo_OverrideOverviewSymbolColor:
				return OverrideOverviewSymbolColor;
			case LinkChartEntityProperty.DrawingInfo_OverviewSymbolColor:
				return OverviewSymbolColor;
			case LinkChartEntityProperty.DrawingInfo_NodeSymbology:
				return NodeSymbology;
			case LinkChartEntityProperty.DrawingInfo_OverrideSymbol:
				return OverrideSymbol;
		}
		return null;
	}
}
