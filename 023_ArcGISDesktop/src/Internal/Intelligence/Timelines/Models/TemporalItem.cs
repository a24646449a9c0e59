/*
 * Holds one dated item shown on a timeline: its start and end times, its map member source and
 * object ID, its selection and filter state, its preview images and its swimlane and
 * timeline-layer span styles, and it raises change notifications for binding. Setting either date
 * rebuilds ItemTimeRange, and the equality and reversal flags read from that range. Selection is
 * driven from outside by URI and OID sets through SetSelectable, SetSelected and Intersects. The
 * creation-properties constructor fills every field from one bag, and the copy constructor
 * round-trips through BuildCreationProperties.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Internal.Intelligence.Models;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Intelligence.Common.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models
{
  internal class TemporalItem : PropertyChangedBase
  {
    /// <summary>
    /// The default of 32 only lasts for the parameterless constructor, because the
    /// creation-properties constructor always assigns both sizes.
    /// </summary>
    public int ViewboxWidth { get; set; } = 32;
    public int ViewboxHeight { get; set; } = 32;

    #region Internal Properties
    internal TimelineTemporalItemIdentity ItemIdentity { get; private protected set; }
    internal TimelineLaneMapMemberDataSourceProperties MapMemberDataSourceProperties { get; private set; }
    #endregion

    #region Public Properties
    public string Name
    {
      get => MapMemberDataSourceProperties.DisplayFieldValue;
      set
      {
        // The properties are read into a local, changed and assigned back through the private
        // setter, because changing a member in place on a property's returned value would not
        // stick if the type is a value type.
        var props = MapMemberDataSourceProperties;
        props.DisplayFieldValue = value;
        MapMemberDataSourceProperties = props;
      }
    }

    public string CategoryFieldValue => MapMemberDataSourceProperties.CategoryFieldValue?.ToString();

    public string DisplayFieldValue => MapMemberDataSourceProperties.DisplayFieldValue;

    public DateTime ItemStartDateTime
    {
      get => _itemStartDateTime;
      set
      {
        // SetProperty stores the value and raises its own change event; the range is then rebuilt
        // from both dates so ItemTimeRange, and the flags derived from it, stay consistent.
        _ = SetProperty(ref _itemStartDateTime, value);
        ItemTimeRange = new TimeRange(ItemStartDateTime, ItemEndDateTime);
        NotifyPropertyChanged(nameof(IsStartAndEndDateTimeEqual));
      }
    }

    public DateTime ItemEndDateTime
    {
      get => _itemEndDateTime;
      set
      {
        _ = SetProperty(ref _itemEndDateTime, value);
        ItemTimeRange = new TimeRange(ItemStartDateTime, ItemEndDateTime);
        NotifyPropertyChanged(nameof(IsStartAndEndDateTimeEqual));
      }
    }

    public string ItemStartDateTimeStr
    {
      // Falls back to the localized InvalidDate text when IsValidForCulture reports the date can't
      // be shown in the current culture; otherwise formats with the current culture.
      get => _itemStartDateTime.IsValidForCulture(CultureInfo.CurrentCulture)
        ? _itemStartDateTime.ToString(CultureInfo.CurrentCulture)
        : TimelineRes.InvalidDate;
    }

    public string ItemEndDateTimeStr
    {
      get => _itemEndDateTime.IsValidForCulture(CultureInfo.CurrentCulture)
        ? _itemEndDateTime.ToString(CultureInfo.CurrentCulture)
        : TimelineRes.InvalidDate;
    }

    public virtual bool HasSelectableItems => MapMemberDataSourceProperties.MapMemberIsSelectable;

    /// <summary>
    /// Only the two date setters and the constructor replace this range, so it always reflects the
    /// current start and end.
    /// </summary>
    public TimeRange ItemTimeRange { get => _itemTimeRange; private set => SetProperty(ref _itemTimeRange, value); }

    public bool IsStartAndEndDateTimeEqual => ItemTimeRange.IsStartAndEndDateTimeEqual;

    public long OID => ItemIdentity.OID;
    #endregion

    #region Internal and Public Prooperties
    internal long ExpandedCascadeRowPosition { get; set; }

    internal long CollapsedCascadeRowPosition { get; set; }

    internal CascadeRowSetting CascadeRowSetting { get; set; }

    public bool IsSelected
    {
      get => _isSelected;
      internal set
      {
        _ = SetProperty(ref _isSelected, value);
        // PreviewImage depends on IsSelected, so bound images swap between default and highlighted
        // when selection changes.
        NotifyPropertyChanged(nameof(PreviewImage));
      }
    }

    public TimelineFilteredByEnum IsFilteredBy
    {
      get => _isFilteredBy;
      internal set => SetProperty(ref _isFilteredBy, value);
    }

    /// <summary>
    /// PreviewImages is a struct, so with no images set PreviewImage is null and this is false.
    /// </summary>
    public bool HasPreviewImage => PreviewImage is not null;

	/// <summary>
	/// Selected items show the highlighted image and others the default; with no images set this
	/// is null.
	/// </summary>
	public ImageSource PreviewImage
	{
		get
		{
			if(!IsSelected)
			{
				return PreviewImages.DefaultImageSource;
			}

			return PreviewImages.HighlightedImageSource;
		}
	}

	public Color AverageSymbolColor
	{
		get
		{
			// In test mode a fixed white is returned without reading the active view's color
			// management settings.
			if(FrameworkApplication.TestMode)
			{
				return Color.FromRgb(255, 255, 255);
			}

			// The cached average color is adjusted with the active view's color management
			// settings before being converted to a UI color.
			return ColorHelper.UIColor(ColorHelper.TransformColorForWPF(PreviewImages.AverageColor, Mapping.Utilities.GetColorManagementSettingsFromActiveView(false)));
		}
	}

    public ImageSourceCacheItem PreviewImages
    {
      get => _previewImages;
      set
      {
        _ = SetProperty(ref _previewImages, value);
        // PreviewImage and both viewbox sizes are announced so bindings refresh after the image
        // set changes, even though the sizes themselves are not changed here.
        NotifyPropertyChanged(nameof(PreviewImage));
        NotifyPropertyChanged(nameof(ViewboxHeight));
        NotifyPropertyChanged(nameof(ViewboxWidth));
      }
    }

    public bool IsStartEndDateReversed => ItemTimeRange.IsStartAndEndDateTimeReversed;

    public object FilterValue { get; set; }

    public TimespanStyle SwimlaneDefaultTimespanStyle
    {
      get => _swimlaneDefaultTimespanStyle;
      internal set => SetProperty(ref _swimlaneDefaultTimespanStyle, value);
    }

    public TimespanStyle TimelineLayerDefaultTimespanStyle
    {
      get => _timelineLayerDefaultTimespanStyle;
      internal set => SetProperty(ref _timelineLayerDefaultTimespanStyle, value);
    }

    public TimespanStyle SwimlaneSelectedTimespanStyle
    {
      get => _swimlaneSelectedTimespanStyle;
      set => SetProperty(ref _swimlaneSelectedTimespanStyle, value);
    }

    public TimespanStyle TimelineLayerSelectedTimespanStyle
    {
      get => _timelineLayerSelectedTimespanStyle;
      set => SetProperty(ref _timelineLayerSelectedTimespanStyle, value);
    }
    #endregion

    #region Interacting with Select APIs
    public virtual void SetSelectable(string mapMemberUri, bool isSelectable)
    {
      var props = MapMemberDataSourceProperties;
      // The URI comparison ignores case; an item whose map member doesn't match is left untouched.
      if (string.Equals(props.MapMemberUri, mapMemberUri, StringComparison.OrdinalIgnoreCase) is false)
      {
        return;
      }

      props = MapMemberDataSourceProperties;
      props.MapMemberIsSelectable = isSelectable;
      MapMemberDataSourceProperties = props;
    }

    public virtual void SetSelected(MapMemberUriOidSet selectionSetItem)
    {
      if (string.Equals(MapMemberDataSourceProperties.MapMemberUri, selectionSetItem.MapMemberUri, StringComparison.OrdinalIgnoreCase) is false)
      {
        return;
      }

      // A set for this map member that lacks this OID deselects the item, e.g. URI "a" with OIDs
      // {1, 2} makes an item with OID 3 unselected, while a set for another URI leaves selection
      // as it is.
      IsSelected = selectionSetItem.OIDs.Contains(OID);
    }

    public virtual Dictionary<string, HashSet<long>> GetSelectableAsDictionary()
    {
      var selectableDictionary = new Dictionary<string, HashSet<long>>();

      // A non-selectable item yields an empty dictionary; otherwise one entry maps its map member
      // URI to a set holding only its OID.
      if (MapMemberDataSourceProperties.MapMemberIsSelectable)
      {
        selectableDictionary.Add(MapMemberDataSourceProperties.MapMemberUri, [OID]);
      }

      return selectableDictionary;
    }

    public virtual bool Intersects(MapMemberUriOidSet mapMemberUriOidSet)
    {
      // True only when the URIs match ignoring case and the set contains this item's OID.
      return string.Equals(mapMemberUriOidSet.MapMemberUri, MapMemberDataSourceProperties.MapMemberUri, StringComparison.OrdinalIgnoreCase)
             && mapMemberUriOidSet.OIDs.Contains(OID);
    }
    #endregion

    #region Internal methods
    internal TemporalItem() { }

    /// <summary>
    /// Copies by building a creation-properties bag from this item and passing it to the main
    /// constructor; IsFilteredBy is not part of that bag, so a copy starts with its default value.
    /// </summary>
    public TemporalItem(TemporalItem item) : this(item.BuildCreationProperties()) { }

    public TemporalItem(TimelineTemporalItemCreationProperties props)
    {
      MapMemberDataSourceProperties = props.MapMemberDataSourceProperties;
      // Dates, range, selection and images go straight to the backing fields, so construction
      // raises no notifications for them and the range is built once.
      _itemStartDateTime = props.StartDateTime;
      _itemEndDateTime = props.EndDateTime;
      _itemTimeRange = new TimeRange(props.StartDateTime, props.EndDateTime);
      FilterValue = props.FilterValue;
      _isSelected = props.IsSelected;
      _previewImages = props.ImageSource;
      ViewboxHeight = props.ViewboxHeight;
      ViewboxWidth = props.ViewboxWidth;
      ItemIdentity = props.ItemIdentity;
      ExpandedCascadeRowPosition = props.ExpandedCascadeRowPosition;
      CollapsedCascadeRowPosition = props.CollapsedCascadeRowPosition;
      CascadeRowSetting = props.CascadeRowSetting;
      // Field initializers have already set default styles, but these assignments replace them,
      // giving null when the style pair is absent.
      SwimlaneDefaultTimespanStyle = props.SwimlaneStyles?.DefaultStyle;
      SwimlaneSelectedTimespanStyle = props.SwimlaneStyles?.SelectedStyle;
      TimelineLayerDefaultTimespanStyle = props.TimelineLayerStyles?.DefaultStyle;
      TimelineLayerSelectedTimespanStyle = props.TimelineLayerStyles?.SelectedStyle;
    }

    /// <summary>
    /// DisplayFieldValue is taken from Name, which reads the same value as
    /// MapMemberDataSourceProperties, and each default/selected style pair is packed into a tuple
    /// and converted by cast to TimespanStylePair.
    /// </summary>
    private TimelineTemporalItemCreationProperties BuildCreationProperties()
      => new()
      {
        ItemIdentity = this.ItemIdentity,
        StartDateTime = this.ItemStartDateTime,
        EndDateTime = this.ItemEndDateTime,
        FilterValue = this.FilterValue,
        ImageSource = this.PreviewImages,
        ViewboxWidth = this.ViewboxWidth,
        ViewboxHeight = this.ViewboxHeight,
        IsSelected = this.IsSelected,
        MapMemberDataSourceProperties = this.MapMemberDataSourceProperties,
        DisplayFieldValue = this.Name,
        ExpandedCascadeRowPosition = this.ExpandedCascadeRowPosition,
        CollapsedCascadeRowPosition = this.CollapsedCascadeRowPosition,
        CascadeRowSetting = this.CascadeRowSetting,
        SwimlaneStyles = (TimespanStylePair)(this.SwimlaneDefaultTimespanStyle, this.SwimlaneSelectedTimespanStyle),
        TimelineLayerStyles = (TimespanStylePair)(this.TimelineLayerDefaultTimespanStyle, this.TimelineLayerSelectedTimespanStyle)
      };

    public virtual Dictionary<string, HashSet<TimeRange>> GetTimeRanges()
    {
      var dictionary = new Dictionary<string, HashSet<TimeRange>>();
      var props = MapMemberDataSourceProperties;
      // Always returns exactly one entry; Dictionary.Add throws if MapMemberUri is null.
      dictionary.Add(props.MapMemberUri, [ItemTimeRange]);
      return dictionary;
    }

    #endregion

    #region Private Fields
    private DateTime _itemStartDateTime;
    private DateTime _itemEndDateTime;

    private TimeRange _itemTimeRange;
    private bool _isSelected;
    private TimelineFilteredByEnum _isFilteredBy;
    private ImageSourceCacheItem _previewImages;

    /// <summary>
    /// These defaults apply to items made with the parameterless constructor, since the
    /// creation-properties constructor overwrites all four styles.
    /// </summary>
    private TimespanStyle _swimlaneDefaultTimespanStyle = TimespanStyle.DefaultStyle();
    private TimespanStyle _timelineLayerDefaultTimespanStyle = TimespanStyle.DefaultStyle();

    private TimespanStyle _swimlaneSelectedTimespanStyle = TimespanStyle.DefaultSelectedStyle();
    private TimespanStyle _timelineLayerSelectedTimespanStyle = TimespanStyle.DefaultSelectedStyle();
    #endregion
  }
}
