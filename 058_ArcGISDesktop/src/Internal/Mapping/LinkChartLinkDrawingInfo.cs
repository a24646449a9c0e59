using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// Represents a Link Chart Link Drawing Info class.
/// </summary>
public sealed class LinkChartLinkDrawingInfo : LinkChartRelationshipBase
{
	#region Values

	// private hidden values
	private CIMColor _linkColor;
	private LinkChartLinkDashStyle _linkDashStyle;
	private int _linkWidth;
	private bool _showDirection;

	#endregion Values

	#region Constructors

	/// <summary>
	/// Fields stay at their defaults: a null colour, width 0, the default dash style and direction
	/// off.
	/// </summary>
	internal LinkChartLinkDrawingInfo() { }

	internal LinkChartLinkDrawingInfo(CIMLinkChartLinkDrawingInfo source)
	{
		// The CIMColor reference is shared with the source, and no change notices are raised.
		_linkColor = source.LinkColor;
		_linkDashStyle = source.LinkDashStyle;
		_linkWidth = source.LinkWidth;
		_showDirection = source.ShowDirection;
	}

	#endregion Constructors

	#region Properties
	/// <summary>
	/// Gets the link color.
	/// </summary>
	public CIMColor LinkColor
	{
		get => _linkColor;
		private set => SetProperty(ref _linkColor, value);
	}

	/// <summary>
	/// Gets the <see cref="LinkChartLinkDashStyle"/> for the drawn link.
	/// </summary>
	public LinkChartLinkDashStyle LinkDashStyle
	{
		get => _linkDashStyle;
		private set => SetProperty(ref _linkDashStyle, value);
	}

	/// <summary>
	/// Gets the link width.
	/// </summary>
	public int LinkWidth
	{
		get => _linkWidth;
		private set => SetProperty(ref _linkWidth, value);
	}

	/// <summary>
	/// Gets whether or not to show direction.
	/// </summary>
	public bool ShowDirection
	{
		get => _showDirection;
		private set => SetProperty(ref _showDirection, value);
	}

	#endregion Properties

	#region Methods

	/// <summary>
	/// initializes the drawing info
	/// </summary>
	internal void Initialize(ILinkChartRelationshipPropertySet properties, bool creating = true)
	{
		// The flag passed is the inverse of creating, the same convention used by the filter
		// group's Initialize.
		TrySetProperty(properties, LinkChartRelationshipProperty.DrawingInfo_ShowDirection, ref _showDirection, !creating, nameof(ShowDirection));
		TrySetProperty(properties, LinkChartRelationshipProperty.DrawingInfo_LinkWidth, ref _linkWidth, !creating, nameof(LinkWidth));
		TrySetProperty(properties, LinkChartRelationshipProperty.DrawingInfo_LinkDashStyle, ref _linkDashStyle, !creating, nameof(LinkDashStyle));
		TrySetProperty(properties, LinkChartRelationshipProperty.DrawingInfo_LinkColor, ref _linkColor, !creating, nameof(LinkColor));
	}

	/// <summary>
	/// Sets the value of the specified property.
	/// </summary>
	internal void UpdateProperty(LinkChartRelationshipProperty prop, object value)
	{
		// Properties without a case are ignored. Each conversion supplies its own fallback.
		switch (prop)
		{
			case LinkChartRelationshipProperty.DrawingInfo_ShowDirection:
				ShowDirection = value.ValueAsBool(false);
				break;
			case LinkChartRelationshipProperty.DrawingInfo_LinkColor:
				LinkColor = value.ValueAsCimColor();
				break;
			case LinkChartRelationshipProperty.DrawingInfo_LinkWidth:
				// The fallback width of 4 differs from the width of 0 left by the parameterless
				// constructor.
				LinkWidth = value.ValueAsInt(4);
				break;
			case LinkChartRelationshipProperty.DrawingInfo_LinkDashStyle:
				// Falls back to the enum's default value.
				LinkDashStyle = value.ValueAsEnum<LinkChartLinkDashStyle>(default);
				break;
		}
	}

	/// <summary>
	/// Gets the value of the specified property.
	/// </summary>
	internal object GetProperty(LinkChartRelationshipProperty prop)
	{
		// Returns null for properties without a case.
		switch (prop)
		{
			case LinkChartRelationshipProperty.DrawingInfo_ShowDirection:
				return ShowDirection;
			case LinkChartRelationshipProperty.DrawingInfo_LinkColor:
				return LinkColor;
			case LinkChartRelationshipProperty.DrawingInfo_LinkWidth:
				return LinkWidth;
			case LinkChartRelationshipProperty.DrawingInfo_LinkDashStyle:
				return LinkDashStyle;
		}
		return null;
	}

	#endregion Methods
}
