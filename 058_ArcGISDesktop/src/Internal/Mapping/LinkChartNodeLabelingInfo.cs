/*
 * Holds the label settings of one link chart entity: visibility, font family, style, type, size
 * and the two colors. The same data can arrive three ways: copied from a CIM node labeling
 * definition, pulled from an engine property set by Initialize, or changed one key at a time by
 * UpdateProperty. GetProperty answers by the same LinkChartEntityProperty LabelingInfo keys.
 * Unlike the relationship labeling settings, this class has no placement and no default label.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// How the labels of a link chart entity are shown: whether they are, their font and colors.
/// </summary>
public sealed class LinkChartNodeLabelingInfo : LinkChartEntityBase
{
	/// <summary>
	/// The constructor and Initialize assign these fields directly. UpdateProperty uses the private
	/// setters, so only its changes pass through SetProperty.
	/// </summary>
	private bool _showLabels;
	private string _fontFamilyName;
	private string _fontStyleName;
	private FontType _fontType;
	private double _fontSize;
	private CIMColor _fontColor;
	private CIMColor _backgroundColor;

	internal LinkChartNodeLabelingInfo() { }

	internal LinkChartNodeLabelingInfo(CIMLinkChartNodeLabelingInfo source)
	{
		// A null CIM definition leaves labels hidden, font names and colors null, and size 0.
		if (source == null)
			return;
		_showLabels = source.ShowLabels;
		_fontFamilyName = source.LabelFontFamilyName;
		_fontStyleName = source.LabelFontStyleName;
		_fontType = source.LabelFontType;
		_fontSize = source.LabelFontSize;
		_fontColor = source.LabelFontColor;
		_backgroundColor = source.LabelBackgroundColor;
	}

	public bool ShowLabels
	{
		get => _showLabels;
		private set => SetProperty(ref _showLabels, value);
	}

	public string FontFamilyName
	{
		get => _fontFamilyName;
		private set => SetProperty(ref _fontFamilyName, value);
	}

	public string FontStyleName
	{
		get => _fontStyleName;
		private set => SetProperty(ref _fontStyleName, value);
	}

	public FontType FontType
	{
		get => _fontType;
		private set => SetProperty(ref _fontType, value);
	}

	public double FontSize
	{
		get => _fontSize;
		private set => SetProperty(ref _fontSize, value);
	}

	public CIMColor FontColor
	{
		get => _fontColor;
		private set => SetProperty(ref _fontColor, value);
	}

	public CIMColor BackgroundColor
	{
		get => _backgroundColor;
		private set => SetProperty(ref _backgroundColor, value);
	}

	/// <summary>
	/// All seven keys pass their field by reference with the same inverted creating flag.
	/// </summary>
	internal void Initialize(ILinkChartEntityPropertySet properties, bool creating = true)
	{
		TrySetProperty(properties, LinkChartEntityProperty.LabelingInfo_ShowLabels, ref _showLabels, !creating, nameof(ShowLabels));
		TrySetProperty(properties, LinkChartEntityProperty.LabelingInfo_FontFamilyName, ref _fontFamilyName, !creating, nameof(FontFamilyName));
		TrySetProperty(properties, LinkChartEntityProperty.LabelingInfo_FontStyleName, ref _fontStyleName, !creating, nameof(FontStyleName));
		TrySetProperty(properties, LinkChartEntityProperty.LabelingInfo_FontType, ref _fontType, !creating, nameof(FontType));
		TrySetProperty(properties, LinkChartEntityProperty.LabelingInfo_FontSize, ref _fontSize, !creating, nameof(FontSize));
		TrySetProperty(properties, LinkChartEntityProperty.LabelingInfo_FontColor, ref _fontColor, !creating, nameof(FontColor));
		TrySetProperty(properties, LinkChartEntityProperty.LabelingInfo_BackgroundColor, ref _backgroundColor, !creating, nameof(BackgroundColor));
	}

	/// <summary>
	/// Keys other than the seven labeling keys are ignored. A null value clears the names and
	/// colors but leaves the font size unchanged.
	/// </summary>
	internal void UpdateProperty(LinkChartEntityProperty prop, object value)
	{
		switch (prop)
		{
			case LinkChartEntityProperty.LabelingInfo_ShowLabels:
				ShowLabels = value.ValueAsBool(false);
				break;
			case LinkChartEntityProperty.LabelingInfo_FontFamilyName:
				FontFamilyName = value.ValueAsString();
				break;
			case LinkChartEntityProperty.LabelingInfo_FontStyleName:
				FontStyleName = value.ValueAsString();
				break;
			case LinkChartEntityProperty.LabelingInfo_FontType:
				FontType = value.ValueAsEnum<FontType>(default);
				break;
			case LinkChartEntityProperty.LabelingInfo_FontSize:
				// A size that is null or will not parse keeps the current size rather than
				// resetting it to 0. For example, "9" becomes 9.0.
				FontSize = Util.ConvertPropertyValueToCorrectType(prop, value) is double size ? size : FontSize;
				break;
			case LinkChartEntityProperty.LabelingInfo_FontColor:
				FontColor = value.ValueAsCimColor();
				break;
			case LinkChartEntityProperty.LabelingInfo_BackgroundColor:
				BackgroundColor = value.ValueAsCimColor();
				break;
		}
	}

	/// <summary>
	/// Value types come back boxed. The result is null for unhandled keys and for a null name or
	/// color.
	/// </summary>
	internal object GetProperty(LinkChartEntityProperty prop)
	{
		switch (prop)
		{
			case LinkChartEntityProperty.LabelingInfo_ShowLabels:
				return ShowLabels;
			case LinkChartEntityProperty.LabelingInfo_FontFamilyName:
				return FontFamilyName;
			case LinkChartEntityProperty.LabelingInfo_FontStyleName:
				return FontStyleName;
			case LinkChartEntityProperty.LabelingInfo_FontType:
				return FontType;
			case LinkChartEntityProperty.LabelingInfo_FontSize:
				return FontSize;
			case LinkChartEntityProperty.LabelingInfo_FontColor:
				return FontColor;
			case LinkChartEntityProperty.LabelingInfo_BackgroundColor:
				return BackgroundColor;
		}
		return null;
	}
}
