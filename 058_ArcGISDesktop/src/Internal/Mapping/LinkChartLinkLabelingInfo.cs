/*
 * Holds the labeling settings of one link chart relationship and keeps them in step with the
 * engine's property values. The settings are filled in one of two ways: the constructor copies
 * them from a CIM labeling definition, and Initialize pulls them from an engine property set.
 * After that, UpdateProperty applies single changes through the private setters, and GetProperty
 * reads a value back by the same keys. Every key handled here belongs to the
 * LinkChartRelationshipProperty LabelingInfo group, and each of the nine keys maps to exactly one
 * field.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LinkCharting;

namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// How the labels of a link chart relationship are shown: whether they are, their font and colors, where they are placed and the label shown by default.
/// </summary>
public sealed class LinkChartLinkLabelingInfo : LinkChartRelationshipBase
{
	/// <summary>
	/// The constructor and Initialize write these backing fields directly and bypass the setters.
	/// Only UpdateProperty goes through the private setters and so through SetProperty.
	/// </summary>
	private bool _showLabels;
	private string _fontFamilyName;
	private string _fontStyleName;
	private FontType _fontType;
	private double _fontSize;
	private CIMColor _fontColor;
	private CIMColor _backgroundColor;
	private LinkChartLinkLabelPlacement _labelPlacement;
	private string _defaultLabel;

	internal LinkChartLinkLabelingInfo() { }

	internal LinkChartLinkLabelingInfo(CIMLinkChartLinkLabelingInfo source)
	{
		// A null CIM definition leaves every field at its type default: labels hidden, no font
		// names, size 0, default enum values and no colors.
		if (source == null)
			return;
		_showLabels = source.ShowLabels;
		_fontFamilyName = source.LabelFontFamilyName;
		_fontStyleName = source.LabelFontStyleName;
		_fontType = source.LabelFontType;
		_fontSize = source.LabelFontSize;
		_fontColor = source.LabelFontColor;
		_backgroundColor = source.LabelBackgroundColor;
		_labelPlacement = source.LabelPlacement;
		_defaultLabel = source.DefaultLabel;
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

	public LinkChartLinkLabelPlacement LabelPlacement
	{
		get => _labelPlacement;
		private set => SetProperty(ref _labelPlacement, value);
	}

	public string DefaultLabel
	{
		get => _defaultLabel;
		private set => SetProperty(ref _defaultLabel, value);
	}

	/// <summary>
	/// Each call passes its field by reference, so TrySetProperty can write it without the setter.
	/// All nine calls receive the same inverted creating flag, so the default call with creating
	/// true passes false to each of them.
	/// </summary>
	internal void Initialize(ILinkChartRelationshipPropertySet properties, bool creating = true)
	{
		TrySetProperty(properties, LinkChartRelationshipProperty.LabelingInfo_ShowLabels, ref _showLabels, !creating, nameof(ShowLabels));
		TrySetProperty(properties, LinkChartRelationshipProperty.LabelingInfo_FontFamilyName, ref _fontFamilyName, !creating, nameof(FontFamilyName));
		TrySetProperty(properties, LinkChartRelationshipProperty.LabelingInfo_FontStyleName, ref _fontStyleName, !creating, nameof(FontStyleName));
		TrySetProperty(properties, LinkChartRelationshipProperty.LabelingInfo_FontType, ref _fontType, !creating, nameof(FontType));
		TrySetProperty(properties, LinkChartRelationshipProperty.LabelingInfo_FontSize, ref _fontSize, !creating, nameof(FontSize));
		TrySetProperty(properties, LinkChartRelationshipProperty.LabelingInfo_FontColor, ref _fontColor, !creating, nameof(FontColor));
		TrySetProperty(properties, LinkChartRelationshipProperty.LabelingInfo_BackgroundColor, ref _backgroundColor, !creating, nameof(BackgroundColor));
		TrySetProperty(properties, LinkChartRelationshipProperty.LabelingInfo_LabelPlacement, ref _labelPlacement, !creating, nameof(LabelPlacement));
		TrySetProperty(properties, LinkChartRelationshipProperty.LabelingInfo_DefaultLabel, ref _defaultLabel, !creating, nameof(DefaultLabel));
	}

	/// <summary>
	/// Keys outside the nine labeling keys fall through the switch and change nothing. A null value
	/// clears the strings and colors, sets ShowLabels to false and sets the enums to their default
	/// members.
	/// </summary>
	internal void UpdateProperty(LinkChartRelationshipProperty prop, object value)
	{
		switch (prop)
		{
			case LinkChartRelationshipProperty.LabelingInfo_ShowLabels:
				ShowLabels = value.ValueAsBool(false);
				break;
			case LinkChartRelationshipProperty.LabelingInfo_FontFamilyName:
				FontFamilyName = value.ValueAsString();
				break;
			case LinkChartRelationshipProperty.LabelingInfo_FontStyleName:
				FontStyleName = value.ValueAsString();
				break;
			case LinkChartRelationshipProperty.LabelingInfo_FontType:
				FontType = value.ValueAsEnum<FontType>(default);
				break;
			case LinkChartRelationshipProperty.LabelingInfo_FontSize:
				// The converter returns null for a null or unreadable size, and the property then
				// keeps its current size. For example, "12.5" becomes 12.5, while "abc" leaves the
				// old size in place.
				FontSize = Util.ConvertPropertyValueToCorrectType(prop, value) is double size ? size : FontSize;
				break;
			case LinkChartRelationshipProperty.LabelingInfo_FontColor:
				FontColor = value.ValueAsCimColor();
				break;
			case LinkChartRelationshipProperty.LabelingInfo_BackgroundColor:
				BackgroundColor = value.ValueAsCimColor();
				break;
			case LinkChartRelationshipProperty.LabelingInfo_LabelPlacement:
				LabelPlacement = value.ValueAsEnum<LinkChartLinkLabelPlacement>(default);
				break;
			case LinkChartRelationshipProperty.LabelingInfo_DefaultLabel:
				DefaultLabel = value.ValueAsString();
				break;
		}
	}

	/// <summary>
	/// A value type comes back boxed. A null result can mean either a key this class does not
	/// handle or a stored string or color that is null.
	/// </summary>
	internal object GetProperty(LinkChartRelationshipProperty prop)
	{
		switch (prop)
		{
			case LinkChartRelationshipProperty.LabelingInfo_ShowLabels:
				return ShowLabels;
			case LinkChartRelationshipProperty.LabelingInfo_FontFamilyName:
				return FontFamilyName;
			case LinkChartRelationshipProperty.LabelingInfo_FontStyleName:
				return FontStyleName;
			case LinkChartRelationshipProperty.LabelingInfo_FontType:
				return FontType;
			case LinkChartRelationshipProperty.LabelingInfo_FontSize:
				return FontSize;
			case LinkChartRelationshipProperty.LabelingInfo_FontColor:
				return FontColor;
			case LinkChartRelationshipProperty.LabelingInfo_BackgroundColor:
				return BackgroundColor;
			case LinkChartRelationshipProperty.LabelingInfo_LabelPlacement:
				return LabelPlacement;
			case LinkChartRelationshipProperty.LabelingInfo_DefaultLabel:
				return DefaultLabel;
		}
		return null;
	}
}
