/*
 * A WPF user control for picking a time zone from one of three mutually exclusive lists: IANA
 * zones with short names, IANA zones with long names, or Windows zones. It keeps TimeZoneId
 * (normally the IANA id) and TimeZoneWindowsId in step with the selection and with the
 * daylight-saving toggle. The zone lists are loaded once into static fields by InitializeZoneInfo
 * on a QueuedTask. Each Loaded event then runs InitializeState, which copies the right list, adds
 * the optional empty, unknown and system entries, and picks the item that matches the current ids.
 * The flags _internalChange, _initializingState and _initialized keep the property-changed
 * callbacks from feeding back into each other while the control writes its own properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using static ArcGIS.Desktop.Core.ProApp;
using IANATimeZoneManager = ArcGIS.Desktop.Framework.IANATimeZoneManager;
using TimeZoneManager = ArcGIS.Desktop.Framework.TimeZoneManager;

namespace ArcGIS.Desktop.Internal.Core.CommonControls;

/// <summary>
/// Interaction logic for TimeZoneControl.xaml
/// </summary>
public partial class TimeZoneControl : UserControl, System.ComponentModel.INotifyPropertyChanged
{
  /// <summary>
  /// IANA zones wrapped as TimeZoneControlData, shared by every instance and filled once by
  /// InitializeZoneInfo. InitializeState copies the list before adding special entries, so the
  /// static list itself never gains them, though the entry objects are shared.
  /// </summary>
  private static List<TimeZoneControlData> _timeZoneList;
  /// <summary>
  /// Windows zones, each stored as an IANATimeZoneData whose TimeZoneId holds the Windows id, so
  /// both lists can be searched by TimeZoneId the same way.
  /// </summary>
  private static List<TimeZoneControlData> _windowsTimeZoneList;
  /// <summary>
  /// Non-null only while a load is running. The finally block in InitializeZoneInfo resets it, so
  /// once loading ends, callers rely on the _timeZoneList null check instead.
  /// </summary>
  static Task _initializingTask; // ensures we only initialize strings one time per pro session

  public TimeZoneControl()
  {
    InitializeComponent();
    Loaded += TimeZoneControl_Loaded;
    SetValue(CloneService.CanCloneToQuickAccessToolBarProperty, false);

    // The persisted settings choose the starting mode. iana and long gives IanaLongTimeZones, iana
    // alone gives IanaShortTimeZones, and neither gives WindowsTimeZones, so exactly one flag is
    // true. Their change callbacks only raise notifications here because _initialized is still
    // false.
    bool iana = TimeZoneSettings.DisplayIanaTimeZones;
    bool isLong = TimeZoneSettings.DisplayLongTimeZones;

    IanaLongTimeZones = (iana && isLong);
    IanaShortTimeZones = (iana && !isLong);
    WindowsTimeZones = !iana;

    // Handled only to scroll the popup to the current selection once the items exist.
    _ComboBox.DropDownOpened += ComboBox_DropDownOpened;
  }

  private void TimeZoneControl_Loaded(object sender, RoutedEventArgs e)
  {
    // Initialize is started without awaiting, so the Loaded handler returns at once. Each Loaded
    // event runs it again, and after the shared load has finished that means only another
    // InitializeState rebuild.
    Util.NonAwaitCall(() => Initialize());
  }

  #region  Localized Strings

  public bool IsToolTipOnNonRibbonCheckBox
  {
    get => (bool)GetValue(IsToolTipOnNonRibbonCheckBoxProperty);
    set => SetValue(IsToolTipOnNonRibbonCheckBoxProperty, value);
  }
  public static readonly DependencyProperty IsToolTipOnNonRibbonCheckBoxProperty =
      DependencyProperty.Register("IsToolTipOnNonRibbonCheckBox", typeof(bool), typeof(TimeZoneControl), new PropertyMetadata(false));

  /// <summary>
  /// Turns on the custom arrow and Enter handling in ComboBox_PreviewKeyDown, which does nothing
  /// when this is false.
  /// </summary>
  public bool IsRibbonControl
  {
    get => (bool)GetValue(IsRibbonControlProperty);
    set => SetValue(IsRibbonControlProperty, value);
  }
  public static readonly DependencyProperty IsRibbonControlProperty =
      DependencyProperty.Register("IsRibbonControl", typeof(bool), typeof(TimeZoneControl), new PropertyMetadata(false));

  /// <summary>
  /// When true, InitializeState puts the empty entry at the top of the list and can fall back to
  /// it. SetScrollPosition also subtracts one row for it.
  /// </summary>
  public bool AllowEmptyTimeZone
  {
    get => (bool)GetValue(AllowEmptyTimeZoneProperty);
    set => SetValue(AllowEmptyTimeZoneProperty, value);
  }
  public static readonly DependencyProperty AllowEmptyTimeZoneProperty =
      DependencyProperty.Register("AllowEmptyTimeZone", typeof(bool), typeof(TimeZoneControl), new PropertyMetadata(false));

  public string EmptyTimeZoneName
  {
    get => (string)GetValue(EmptyTimeZoneNameProperty);
    set => SetValue(EmptyTimeZoneNameProperty, value);
  }

  /// <summary>
  /// The default text is the localized resource wrapped in angle brackets. InitializeState copies
  /// it into both display names of the empty entry.
  /// </summary>
  public static readonly DependencyProperty EmptyTimeZoneNameProperty =
      DependencyProperty.Register("EmptyTimeZoneName", typeof(string), typeof(TimeZoneControl),
          new PropertyMetadata("<" + ArcGIS.Desktop.Internal.Core.Properties.Resources.TZCNoTimeZone + ">", OnEmptyTimeZoneNameChanged));

  /// <summary>
  /// TimeZones stays null until the first InitializeState, so a name set before the lists load is
  /// picked up by that first build and triggers no early rebuild.
  /// </summary>
  private static void OnEmptyTimeZoneNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var tz = d as TimeZoneControl;
    if (tz?.TimeZones != null)
      tz.UpdateState();
  }

  public bool AllowUnknownTimeZone
  {
    get => (bool)GetValue(AllowUnknownTimeZoneProperty);
    set => SetValue(AllowUnknownTimeZoneProperty, value);
  }

  public static readonly DependencyProperty AllowUnknownTimeZoneProperty =
      DependencyProperty.Register("AllowUnknownTimeZone", typeof(bool), typeof(TimeZoneControl),
          new PropertyMetadata(false, OnAllowUnknownTimeZoneChanged));
    
  private static void OnAllowUnknownTimeZoneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    if (d is not TimeZoneControl tz || tz.TimeZones == null)
      return;
    // _internalChange is cleared first, because UpdateState skips the rebuild while it is set.
    // Changing this option must always rebuild the list so the unknown entry is added or removed.
    tz._internalChange = false;
    tz.UpdateState();
  }

  public string UnknownTimeZoneName
  {
    get => (string)GetValue(UnknownTimeZoneNameProperty);
    set => SetValue(UnknownTimeZoneNameProperty, value);
  }

  public static readonly DependencyProperty UnknownTimeZoneNameProperty =
      DependencyProperty.Register("UnknownTimeZoneName", typeof(string), typeof(TimeZoneControl),
          new PropertyMetadata(ArcGIS.Desktop.Internal.Core.Properties.Resources.TZCUnknownTimeZone, OnUnknownTimeZoneNameChanged));

  private static void OnUnknownTimeZoneNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var tz = d as TimeZoneControl;
    if (tz?.TimeZones != null)
      tz.UpdateState();
  }

  public bool AllowSystemTimeZone
  {
    get => (bool)GetValue(AllowSystemTimeZoneProperty);
    set => SetValue(AllowSystemTimeZoneProperty, value);
  }

  public static readonly DependencyProperty AllowSystemTimeZoneProperty =
      DependencyProperty.Register("AllowSystemTimeZone", typeof(bool), typeof(TimeZoneControl),
          new PropertyMetadata(false, OnAllowSystemTimeZoneChanged));

  private static void OnAllowSystemTimeZoneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    if (d is not TimeZoneControl tz || tz.TimeZones == null)
      return;
    // Cleared for the same reason as in OnAllowUnknownTimeZoneChanged: the system entry must be
    // added or removed even if an internal change flag was left set.
    tz._internalChange = false;
    tz.UpdateState();
  }

  public string SystemTimeZoneName
  {
    get => (string)GetValue(SystemTimeZoneNameProperty);
    set => SetValue(SystemTimeZoneNameProperty, value);
  }

  public static readonly DependencyProperty SystemTimeZoneNameProperty =
      DependencyProperty.Register("SystemTimeZoneName", typeof(string), typeof(TimeZoneControl), 
          new PropertyMetadata("<" + ArcGIS.Desktop.Internal.Core.Properties.Resources.TZCSystemTimeZone + ">", OnSystemTimeZoneNameChanged));

  private static void OnSystemTimeZoneNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var tz = d as TimeZoneControl;
    if (tz?.TimeZones != null)
      tz.UpdateState();
  }

  public string TimeZoneId
  {
    get => (string)GetValue(TimeZoneIdProperty);
    set => SetValue(TimeZoneIdProperty, value);
  }

  public static readonly DependencyProperty TimeZoneIdProperty =
      DependencyProperty.Register("TimeZoneId", typeof(string), typeof(TimeZoneControl), 
          new PropertyMetadata(OnTimeZoneIdChanged));

  /// <summary>
  /// Shared by TimeZoneId and TimeZoneWindowsId, and skipped while the control writes them itself.
  /// It sorts the new value into an IANA or Windows id and derives the other one. A null value
  /// keeps the current pair but passes hasNewValue as false. For a Windows id, newtz is its IANA id
  /// for the current DST choice. If the selection already equals the IANA id for the opposite DST
  /// choice, nothing changes.
  /// </summary>
  private static void OnTimeZoneIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    if (d is not TimeZoneControl tz || tz._internalChange)
      return;

    string oldtz = tz.SelectedZoneId;
    string newtz = tz.TimeZoneId;
    string winid = tz.TimeZoneWindowsId;

    if (e.NewValue != null)
    {
      var newvalue = e.NewValue.ToString();

      if (IANATimeZoneManager.IsIanaID(newvalue))
      {
        newtz = newvalue;
        winid = IANATimeZoneManager.GetWindowsIDFromIanaID(newvalue);
      }
      else if (IANATimeZoneManager.IsWindowsID(newvalue))
      {
        winid = newvalue;
        newtz = IANATimeZoneManager.GetIanaIDFromWindowsID(newvalue, tz.HonorDaylightSavings);
        var ianaid = IANATimeZoneManager.GetIanaIDFromWindowsID(newvalue, !tz.HonorDaylightSavings);
        if (oldtz == ianaid)
          return;
        // An existing TimeZoneId is kept when it is the alternate-DST IANA id, or when it already
        // maps back to the same Windows id. This stops a Windows id from replacing a more specific
        // IANA id the caller chose.
        if (tz.TimeZoneId == ianaid || IANATimeZoneManager.GetWindowsIDFromIanaID(tz.TimeZoneId) == winid)
          newtz = tz.TimeZoneId;
      }
    }
    tz.UpdateIdState(newtz, winid, e.NewValue != null);
  }

  /// <summary>
  /// Pending arguments for UpdateIdState. Each call overwrites them, so after the delay only the
  /// most recent ids are applied.
  /// </summary>
  private string _updateIdStateIanaId = String.Empty;
  private string _updateIdStateWindowsId = String.Empty;
  private bool _updateIdStateNewValue = false;
  /// <summary>
  /// Created with 200. UpdateIdState awaits its Invoke to merge two closely spaced id updates into
  /// one pass.
  /// </summary>
  private DelayedInvoker _invokerUpdateIdState = new DelayedInvoker(200);
  private bool _updateIdStateDelay = false;

  // ComboBoxEdit will change TimeZoneId & TimeZoneWindowsId in two steps
  // do a delayed update so we only go through this logic one time
  private async void UpdateIdState(string ianaId, string windowsId, bool hasNewValue)
  {
    // The arguments are stored in fields before any await. A second call arriving during the wait
    // overwrites them, and the resumed call then reads the newer values. The wait happens when a
    // delay is already pending or when either id is still empty, which is the gap between the two
    // steps of an edit.
    _updateIdStateIanaId = ianaId;
    _updateIdStateWindowsId = windowsId;
    _updateIdStateNewValue = hasNewValue;
    if (_updateIdStateDelay || String.IsNullOrEmpty(TimeZoneId) || String.IsNullOrEmpty(TimeZoneWindowsId))
    {
      _updateIdStateDelay = true;
      await _invokerUpdateIdState.Invoke(() => { _updateIdStateDelay = false; });
    }
    var oldtz = SelectedZoneId;
    // The ids are applied when neither pending id equals the selected zone id. They are also
    // applied when nothing is selected yet, a non-null value arrived and at least one pending id
    // is non-null.
    if ((_updateIdStateIanaId != oldtz && _updateIdStateWindowsId != oldtz) || (oldtz == null && _updateIdStateNewValue && (_updateIdStateIanaId != null || _updateIdStateWindowsId != null)))
    {
      // Only one property is written per pass. Writing a different value raises
      // OnTimeZoneIdChanged again, which comes back here for the other id. When both ids already
      // match, the list is rebuilt instead.
      if (TimeZoneId != _updateIdStateIanaId)
        TimeZoneId = _updateIdStateIanaId;
      else
      if (TimeZoneWindowsId != _updateIdStateWindowsId)
        TimeZoneWindowsId = _updateIdStateWindowsId;
      else
        UpdateState();
    }
  }

  public string TimeZoneWindowsId
  {
    get => (string)GetValue(TimeZoneWindowsIdProperty);
    set => SetValue(TimeZoneWindowsIdProperty, value);
  }
  public static readonly DependencyProperty TimeZoneWindowsIdProperty =
      DependencyProperty.Register("TimeZoneWindowsId", typeof(string), typeof(TimeZoneControl),
          new PropertyMetadata(OnTimeZoneIdChanged));

  public string TimeZoneIdTooltipHeader
  {
    get => (string)GetValue(TimeZoneIdTooltipHeaderProperty);
    set => SetValue(TimeZoneIdTooltipHeaderProperty, value);
  }
  public static readonly DependencyProperty TimeZoneIdTooltipHeaderProperty =
      DependencyProperty.Register("TimeZoneIdTooltipHeader", typeof(string), typeof(TimeZoneControl),
    new PropertyMetadata(ArcGIS.Desktop.Internal.Core.Properties.Resources.TZCComboTooltipHeader));

  public string TimeZoneIdTooltip
  {
    get => (string)GetValue(TimeZoneIdTooltipProperty);
    set => SetValue(TimeZoneIdTooltipProperty, value);
  }
  public static readonly DependencyProperty TimeZoneIdTooltipProperty =
      DependencyProperty.Register("TimeZoneIdTooltip", typeof(string), typeof(TimeZoneControl),
      new PropertyMetadata(ArcGIS.Desktop.Internal.Core.Properties.Resources.TZCComboTooltip));

  public string TimeZoneIdKeyTipAccessText
  {
    get => (string)GetValue(TimeZoneIdKeyTipAccessTextProperty);
    set => SetValue(TimeZoneIdKeyTipAccessTextProperty, value);
  }
  public static readonly DependencyProperty TimeZoneIdKeyTipAccessTextProperty =
      DependencyProperty.Register("TimeZoneIdKeyTipAccessText", typeof(string), typeof(TimeZoneControl),
      new PropertyMetadata("ZZ"));
      
  #endregion

  #region Dependency properties
  /// <summary>
  /// The selected list item, registered under the name "SelectedZone". OnSelectedZoneChanged turns
  /// every non-null assignment into new TimeZoneId and TimeZoneWindowsId values.
  /// </summary>
  internal TimeZoneControlData SelectedZoneData
  {
    get => (TimeZoneControlData)GetValue(SelectedZoneProperty);
    set => SetValue(SelectedZoneProperty, value);
  }

  static internal readonly DependencyProperty SelectedZoneProperty =
      DependencyProperty.Register("SelectedZone", typeof(TimeZoneControlData), typeof(TimeZoneControl),
      new PropertyMetadata(OnSelectedZoneChanged));

  /// <summary>
  /// The empty entry carries the id "EMPTY_ID", which is reported as null, as is having no
  /// selection.
  /// </summary>
  string SelectedZoneId => (SelectedZone == null || SelectedZone.TimeZoneId == "EMPTY_ID") ? null : SelectedZone.TimeZoneId;

  public IANATimeZoneData SelectedZone
  {
    get => SelectedZoneData?.TimeZone;
    // The incoming zone is converted to the id kind of the current list before lookup. For
    // example, in Windows mode an IANA id becomes its Windows id. In IANA mode a Windows id
    // becomes the IANA id that matches HonorDaylightSavings.
    set
    {
      if (value == null)
      {
        SelectedZoneData = null;
        return;
      }
      var zoneid = value.TimeZoneId;
      if (!WindowsTimeZones && IANATimeZoneManager.IsWindowsID(zoneid))
      {
        zoneid = IANATimeZoneManager.GetIanaIDFromWindowsID(zoneid, HonorDaylightSavings);
      }
      else if (WindowsTimeZones && IANATimeZoneManager.IsIanaID(zoneid))
      {
        zoneid = IANATimeZoneManager.GetWindowsIDFromIanaID(zoneid);
      }
      var newdata = TimeZones.Where(tz => tz.TimeZone.TimeZoneId == zoneid).FirstOrDefault();
      // A missing zone becomes a fresh TimeZoneControlData rather than null, because
      // OnSelectedZoneChanged ignores null values.
      SelectedZoneData = (newdata?.TimeZone == null) ? new TimeZoneControlData() : newdata;
    }
  }

  /// <summary>
  /// Runs only for non-null values and not during InitializeState, whose selection already follows
  /// the ids. _internalChange is held for the whole method, so the id and DST writes here do not
  /// re-enter OnTimeZoneIdChanged or OnHonorDaylightSavingsChanged.
  /// </summary>
  private static void OnSelectedZoneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var tz = d as TimeZoneControl;

    if (tz != null && e.NewValue != null && !tz._initializingState)
    {
      var zonedata = e.NewValue as TimeZoneControlData;
      tz._internalChange = true;

      string zoneid = ((zonedata?.TimeZone != null) && (zonedata.TimeZone.TimeZoneId != "EMPTY_ID")) ? zonedata.TimeZone.TimeZoneId : null;
      if (IANATimeZoneManager.IsWindowsID(zoneid))
      {
        // If the DST toggle was disabled and the new Windows zone has a default DST offset, the
        // user's last DST choice is restored before the IANA id is derived.
        if (!tz.IsHonorDaylightSavingEnabled && IANATimeZoneManager.HasDefaultDstOffset(zoneid))
          tz.HonorDaylightSavings = tz._userDSTOption;
        tz.TimeZoneWindowsId = zoneid;
        tz._latestWindowsId = zoneid;
        // The current IANA id is kept if it maps to this Windows id and its DST flag matches.
        // Otherwise the IANA id is derived from the Windows id and HonorDaylightSavings.
        if (IANATimeZoneManager.GetWindowsIDFromIanaID(tz.TimeZoneId) == zoneid &&
          IANATimeZoneManager.HasDefaultDstOffset(tz.TimeZoneId) == tz.HonorDaylightSavings)
          zoneid = tz.TimeZoneId;
        else
          zoneid = IANATimeZoneManager.GetIanaIDFromWindowsID(zoneid, tz.HonorDaylightSavings);
      }
      else if (IANATimeZoneManager.IsIanaID(zoneid))
      {
        // For an IANA zone the DST flag follows the zone itself. The Windows id is rewritten only
        // when the current one would not map back to this IANA id.
        tz.HonorDaylightSavings = IANATimeZoneManager.HasDefaultDstOffset(zoneid);
        if (zoneid != IANATimeZoneManager.GetIanaIDFromWindowsID(tz.TimeZoneWindowsId, tz.HonorDaylightSavings))
        {
          tz.TimeZoneWindowsId = IANATimeZoneManager.GetWindowsIDFromIanaID(zoneid);
        }
      }
      else
      {
        // Empty, unknown, system or missing zones write the same value to both ids and forget the
        // remembered Windows id.
        tz._latestWindowsId = string.Empty;
        tz.TimeZoneWindowsId = zoneid;
      }
      tz.TimeZoneId = zoneid;

      // The DST toggle is enabled only when the resulting Windows zone has a default DST offset.
      tz.IsHonorDaylightSavingEnabled = IANATimeZoneManager.HasDefaultDstOffset(tz.TimeZoneWindowsId);

      tz._internalChange = false;
      // Notifications are raised after _internalChange is cleared, so listeners that write back
      // are handled normally.
      tz.NotifyPropertyChanged("SelectedZone");
      tz.NotifyPropertyChanged("TimeZoneId");
    }
  }

  /// <summary>
  /// The per-instance list shown in the drop-down, special entries included. Callbacks treat a null
  /// value as meaning the first InitializeState has not run yet.
  /// </summary>
  internal List<TimeZoneControlData> TimeZones
  {
    get => (List<TimeZoneControlData>)GetValue(TimeZonesProperty);
    set => SetValue(TimeZonesProperty, value);
  }

  static internal readonly DependencyProperty TimeZonesProperty =
      DependencyProperty.Register("TimeZones", typeof(List<TimeZoneControlData>), typeof(TimeZoneControl),
      new PropertyMetadata(OnTimeZonesChanged));


  private static void OnTimeZonesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
  }

  public bool SupportDaylightSavings
  {
    get => (bool)GetValue(SupportDaylightSavingsProperty);
    set => SetValue(SupportDaylightSavingsProperty, value);
  }

  public static readonly DependencyProperty SupportDaylightSavingsProperty =
      DependencyProperty.Register("SupportDaylightSavings", typeof(bool), typeof(TimeZoneControl),
      new PropertyMetadata(true, OnSupportDaylightSavingsChanged));

  private static void OnSupportDaylightSavingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
  }

  public bool HonorDaylightSavings
  {
    get => (bool)GetValue(HonorDaylightSavingsProperty);
    set => SetValue(HonorDaylightSavingsProperty, value);
  }

  public static readonly DependencyProperty HonorDaylightSavingsProperty =
      DependencyProperty.Register("HonorDaylightSavings", typeof(bool), typeof(TimeZoneControl),
      new PropertyMetadata(true, OnHonorDaylightSavingsChanged));

  /// <summary>
  /// Every change raises a notification. The ids are rewritten only when a zone is selected, the
  /// control is initialized, the toggle is enabled and the change came from outside the control.
  /// </summary>
  private static void OnHonorDaylightSavingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var tz = d as TimeZoneControl;
    if (tz == null)
      return;

    tz.NotifyPropertyChanged("HonorDaylightSavings");

    if (tz.SelectedZone != null && tz._initialized  && !tz._internalChange && tz.IsHonorDaylightSavingEnabled)
    {
      // Recorded so OnSelectedZoneChanged can restore this choice when switching back to a zone
      // whose toggle had been disabled.
      tz._userDSTOption = (bool)e.NewValue;

      tz._internalChange = true;

      // In Windows mode the IANA id is derived again from the selected Windows id with the new DST
      // choice. In IANA mode, turning DST off on a zone with a DST offset swaps it for the no-DST
      // IANA zone of the same Windows zone. OnTimeZoneIdChanged ignores these writes because
      // _internalChange is set.
      if (tz.WindowsTimeZones && IANATimeZoneManager.IsWindowsID(tz.SelectedZone.TimeZoneId))
      {
        tz.TimeZoneId = IANATimeZoneManager.GetIanaIDFromWindowsID(tz.SelectedZone.TimeZoneId, tz.HonorDaylightSavings);
      }
      else
      if (IANATimeZoneManager.IsIanaID(tz.SelectedZone.TimeZoneId) && !tz.HonorDaylightSavings && IANATimeZoneManager.HasDefaultDstOffset(tz.SelectedZone.TimeZoneId))
      {
        tz.TimeZoneId = IANATimeZoneManager.GetIanaIDFromWindowsID(IANATimeZoneManager.GetWindowsIDFromIanaID(tz.SelectedZone.TimeZoneId), tz.HonorDaylightSavings);
      }

      tz._internalChange = false;
    }
  }

  // temp DST truth before final update
  private bool _userDSTOption = true;
  /// <summary>
  /// The Windows id the user last had. InitializeState uses it when converting an IANA id back to
  /// Windows, keeping that id when it still maps to the same IANA zone instead of taking
  /// GetWindowsIDFromIanaID's answer.
  /// </summary>
  private string _latestWindowsId = String.Empty;

  public string HonorDaylightSavingsTooltipHeader
  {
    get => (string)GetValue(HonorDaylightSavingsTooltipHeaderProperty);
    set => SetValue(HonorDaylightSavingsTooltipHeaderProperty, value);
  }
  public static readonly DependencyProperty HonorDaylightSavingsTooltipHeaderProperty =
      DependencyProperty.Register("HonorDaylightSavingsTooltipHeader", typeof(string), typeof(TimeZoneControl),
    new PropertyMetadata(ArcGIS.Desktop.Internal.Core.Properties.Resources.TZCDaylightSavingsTooltipHeader));

  public string HonorDaylightSavingsTooltip
  {
    get => (string)GetValue(HonorDaylightSavingsTooltipProperty);
    set => SetValue(HonorDaylightSavingsTooltipProperty, value);
  }
  public static readonly DependencyProperty HonorDaylightSavingsTooltipProperty =
      DependencyProperty.Register("HonorDaylightSavingsTooltip", typeof(string), typeof(TimeZoneControl),
      new PropertyMetadata(ArcGIS.Desktop.Internal.Core.Properties.Resources.TZCDaylightSavingsTooltip));

  public string HonorDaylightSavingsKeyTipAccessText
  {
    get => (string)GetValue(HonorDaylightSavingsKeyTipAccessTextProperty);
    set => SetValue(HonorDaylightSavingsKeyTipAccessTextProperty, value);
  }
  public static readonly DependencyProperty HonorDaylightSavingsKeyTipAccessTextProperty =
      DependencyProperty.Register("HonorDaylightSavingsKeyTipAccessText", typeof(string), typeof(TimeZoneControl),
      new PropertyMetadata("ZD"));

  public bool IsHonorDaylightSavingEnabled
  {
    get => (bool)GetValue(IsHonorDaylightSavingEnabledProperty);
    set => SetValue(IsHonorDaylightSavingEnabledProperty, value);
  }
  public static readonly DependencyProperty IsHonorDaylightSavingEnabledProperty =
      DependencyProperty.Register("IsHonorDaylightSavingEnabled", typeof(bool), typeof(TimeZoneControl),
      new PropertyMetadata(true, OnIsHonorDaylightSavingEnabledChanged));

  private static void OnIsHonorDaylightSavingEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var tz = d as TimeZoneControl;
    tz?.NotifyPropertyChanged("IsHonorDaylightSavingEnabled");
  }

  /// <summary>
  /// When true and no item matches the ids, InitializeState selects the local time zone instead of
  /// the first allowed special entry or the first item.
  /// </summary>
  public bool LocalTimeZoneIsDefault
  {
    get => (bool)GetValue(LocalTimeZoneIsDefaultProperty);
    set => SetValue(LocalTimeZoneIsDefaultProperty, value);
  }
  public static readonly DependencyProperty LocalTimeZoneIsDefaultProperty =
      DependencyProperty.Register("LocalTimeZoneIsDefault", typeof(bool), typeof(TimeZoneControl),
    new PropertyMetadata(new PropertyChangedCallback(OnLocalTimeZoneIsDefaultChanged)));

  private static void OnLocalTimeZoneIsDefaultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
  }

  public bool IanaShortTimeZones
  {
    get => (bool)GetValue(IanaShortTimeZonesProperty);
    set => SetValue(IanaShortTimeZonesProperty, value);
  }

  public static readonly DependencyProperty IanaShortTimeZonesProperty =
      DependencyProperty.Register("IanaShortTimeZones", typeof(bool), typeof(TimeZoneControl),
          new PropertyMetadata(false, OnIanaShortTimeZonesChanged));

  /// <summary>
  /// Acts only when the mode turns on after initialization. It records the scroll offset and
  /// whether the previous mode was Windows, then clears the other two flags, whose callbacks act
  /// only on true.
  /// </summary>
  private static void OnIanaShortTimeZonesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var tz = d as TimeZoneControl;
    if (tz == null)
      return;

    tz.NotifyPropertyChanged("IanaShortTimeZones");

    // trigger a table rebuild
    if ((bool)e.NewValue && tz._initialized)
    {
      var windowsTimeZones = tz.WindowsTimeZones;
      double pos = tz.FindScrollPosition();

      tz._ComboBox.DisplayMemberPath = "TimeZone.DisplayName";
      tz._PopupListBox.DisplayMemberPath = "TimeZone.DisplayName";
      // keep mutually exclusive
      tz.IanaLongTimeZones = false;
      tz.WindowsTimeZones = false;
      // The list is rebuilt only when coming from Windows mode, because both IANA modes use the
      // same items and differ only in DisplayMemberPath.
      if (windowsTimeZones)
        tz.InitializeState();
      // Reset so ListBox_SizeChanged can fit the popup to the new name widths.
      tz._PopupListBox.MinWidth = 0;

      // An open drop-down is reopened when it next closes, through the one-shot DropDownClosed
      // handler. A closed one is opened so the switch is visible.
      if (tz._ComboBox.IsDropDownOpen)
        tz._ComboBox.DropDownClosed += tz.ComboBox_DropDownClosed;
      else
        tz._ComboBox.IsDropDownOpen = true;

      // The offset is remapped between lists only when the item list itself changed, that is, when
      // the previous mode was Windows.
      tz.SetScrollPosition(pos, windowsTimeZones);
    }
  }

  public bool IanaLongTimeZones
  {
    get => (bool)GetValue(IanaLongTimeZonesProperty);
    set => SetValue(IanaLongTimeZonesProperty, value);
  }

  public static readonly DependencyProperty IanaLongTimeZonesProperty =
      DependencyProperty.Register("IanaLongTimeZones", typeof(bool), typeof(TimeZoneControl),
          new PropertyMetadata(false, OnIanaLongTimeZonesChanged));

  private static void OnIanaLongTimeZonesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var tz = d as TimeZoneControl;
    if (tz == null)
      return;

    tz.NotifyPropertyChanged("IanaLongTimeZones");
    // trigger a table rebuild
    if ((bool)e.NewValue && tz._initialized)
    {
      // Same sequence as OnIanaShortTimeZonesChanged, but showing LongDisplayName.
      var oldTZType = tz.WindowsTimeZones;
      double oldPosition = tz.FindScrollPosition();

      tz._ComboBox.DisplayMemberPath = "TimeZone.LongDisplayName";
      tz._PopupListBox.DisplayMemberPath = "TimeZone.LongDisplayName";
      tz.IanaShortTimeZones = false;
      tz.WindowsTimeZones = false;
      if (oldTZType)
        tz.InitializeState();
      tz._PopupListBox.MinWidth = 0;

      if (tz._ComboBox.IsDropDownOpen)
        tz._ComboBox.DropDownClosed += tz.ComboBox_DropDownClosed;
      else
        tz._ComboBox.IsDropDownOpen = true;

      tz.SetScrollPosition(oldPosition, oldTZType);
    }
  }

  public bool WindowsTimeZones
  {
    get => (bool)GetValue(WindowsTimeZonesProperty);
    set => SetValue(WindowsTimeZonesProperty, value);
  }

  public static readonly DependencyProperty WindowsTimeZonesProperty =
      DependencyProperty.Register("WindowsTimeZones", typeof(bool), typeof(TimeZoneControl),
          new PropertyMetadata(false, OnWindowsTimeZonesChanged));

  private static void OnWindowsTimeZonesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
  {
    var tz = d as TimeZoneControl;
    if (tz == null)
      return;

    tz.NotifyPropertyChanged("WindowsTimeZones");

    // A change to true means the previous mode was an IANA one, so the list is always rebuilt and
    // the scroll offset is always remapped.
    if ((bool)e.NewValue && tz._initialized)
    {
      double oldPosition = tz.FindScrollPosition();

      tz._ComboBox.DisplayMemberPath = "TimeZone.DisplayName";
      tz._PopupListBox.DisplayMemberPath = "TimeZone.DisplayName";
      tz.IanaShortTimeZones = false;
      tz.IanaLongTimeZones = false;
      tz.InitializeState();
      tz._PopupListBox.MinWidth = 0;

      if (tz._ComboBox.IsDropDownOpen)
        tz._ComboBox.DropDownClosed += tz.ComboBox_DropDownClosed;
      else
        tz._ComboBox.IsDropDownOpen = true;

      tz.SetScrollPosition(oldPosition, true);
    }
  }
  #endregion

  /// <summary>
  /// Loads both zone lists once per session. A caller arriving while a load runs awaits the same
  /// task. Exceptions are swallowed. If the load throws before _timeZoneList is set, _timeZoneList
  /// stays null, Initialize skips the rebuild, and the next call starts the load again.
  /// </summary>
  internal static async Task InitializeZoneInfo()
  {
    if (_timeZoneList != null)
      return;

    try
    {
      if (_initializingTask != null)
      {
        await _initializingTask;
        return;
      }

      _initializingTask = QueuedTask.Run(async () =>
      {
        _timeZoneList = (await ArcGIS.Desktop.Core.ProApp.IANATimeZoneManager.GetTimeZonesAsync(true))
          .Select(tz => new TimeZoneControlData { TimeZone = tz }).ToList();

        _windowsTimeZoneList = (await TimeZoneManager.GetTimeZonesAsync(true))
          .Select(tz => new TimeZoneControlData { TimeZone = new IANATimeZoneData { TimeZoneId = tz.WindowsId, DisplayName = tz.DisplayName }, MapsFromWindowsID = false }).ToList();

        // Each Windows zone's display name is copied onto the IANA entries that match its
        // DST-honoring IANA id. The first Windows zone to reach an entry sets MapsFromWindowsID
        // and claims it. A later one replaces the name only if the IANA id maps back to that later
        // Windows id. Example: Windows zones A then B both map to IANA X, so X gets A's name and
        // switches to B's only if X maps back to B.
        foreach (var winTz in _windowsTimeZoneList)
        {
          var ianaID = IANATimeZoneManager.GetIanaIDFromWindowsID(winTz.TimeZone.TimeZoneId, true);

          if (string.IsNullOrEmpty(ianaID))
            continue;

          foreach (var ianaTz in _timeZoneList.Where(tz => tz.TimeZone.TimeZoneId == ianaID))
          {
            if (ianaTz.TimeZone == null)
              continue;

            if (ianaTz.MapsFromWindowsID)
            {
              if (IANATimeZoneManager.GetWindowsIDFromIanaID(ianaTz.TimeZone.TimeZoneId) == winTz.TimeZone.TimeZoneId)
              {
                ianaTz.MappedDisplayName = winTz.TimeZone.DisplayName;
              }
            }
            else
            {
              ianaTz.MapsFromWindowsID = true;
              ianaTz.MappedDisplayName = winTz.TimeZone.DisplayName;
            }
          }
        }
      });

      await _initializingTask;
    }
    catch
    {
    }
    finally
    {
      _initializingTask = null;
    }
  }

  /// <summary>
  /// Awaits the shared load, then builds this instance's list and selection. It does nothing if the
  /// load failed.
  /// </summary>
  internal async Task Initialize()
  {
    await InitializeZoneInfo();

    if (_timeZoneList != null)
      InitializeState();
  }

  /// <summary>
  /// Rebuilds are skipped while the control is writing its own ids, so a change callback cannot
  /// replace the list during OnSelectedZoneChanged.
  /// </summary>
  private void UpdateState()
  {
    if (!_internalChange)
      InitializeState();
  }

  /// <summary>
  /// Set while the control writes TimeZoneId, TimeZoneWindowsId or HonorDaylightSavings itself. It
  /// suppresses their callbacks and UpdateState.
  /// </summary>
  private bool _internalChange = false;
  /// <summary>
  /// Set once the first InitializeState has finished. Until then the mode-switch and DST callbacks
  /// only raise notifications.
  /// </summary>
  private bool _initialized = false;
  /// <summary>
  /// Set during InitializeState so that assigning SelectedZoneData does not rewrite the ids the
  /// selection was chosen from.
  /// </summary>
  private bool _initializingState = false;
  
  /// <summary>
  /// Builds the item list for the current mode and chooses the item that matches the current ids.
  /// It does nothing until both static lists are loaded.
  /// </summary>
  private void InitializeState()
  {
    if (_timeZoneList == null || _timeZoneList.Count < 1 || _windowsTimeZoneList == null)
      return;

    _initializingState = true;

    // The special entries are created on every call, and each has its display names replaced by
    // the matching name property when they differ.
    var emptytz = new TimeZoneControlData()
    {
      TimeZone = ArcGIS.Desktop.Core.ProApp.IANATimeZoneManager.GetEmptyTimeZone(),
      MapsFromWindowsID = false
    };

    var unknowntz = new TimeZoneControlData()
    {
      TimeZone = ArcGIS.Desktop.Core.ProApp.IANATimeZoneManager.GetUnknownTimeZone(),
      MapsFromWindowsID = false
    };

    var systemtz = new TimeZoneControlData()
    {
      TimeZone = ArcGIS.Desktop.Core.ProApp.IANATimeZoneManager.GetSystemTimeZone(),
      MapsFromWindowsID = false
    };

    var useIanaZones = IanaLongTimeZones || IanaShortTimeZones;
    List<TimeZoneControlData> items;
    if (useIanaZones)
      items = new List<TimeZoneControlData>(_timeZoneList);
    else
      items = new List<TimeZoneControlData>(_windowsTimeZoneList);

    if (AllowEmptyTimeZone)
    {
      if (emptytz.TimeZone.DisplayName != EmptyTimeZoneName)
      {
        if (items.Contains(emptytz))
          items.Remove(emptytz);
        emptytz.TimeZone.DisplayName = EmptyTimeZoneName;
        emptytz.TimeZone.LongDisplayName = EmptyTimeZoneName;
      }
      if (!items.Contains(emptytz))
        items.Insert(0, emptytz);
    }

    if (AllowUnknownTimeZone)
    {
      if (unknowntz.TimeZone.DisplayName != UnknownTimeZoneName)
      {
        if (items.Contains(unknowntz))
          items.Remove(unknowntz);
        unknowntz.TimeZone.DisplayName = UnknownTimeZoneName;
        unknowntz.TimeZone.LongDisplayName = UnknownTimeZoneName;
      }
      if (!items.Contains(unknowntz))
        items.Insert(AllowEmptyTimeZone ? 1 : 0, unknowntz);
    }

    if (AllowSystemTimeZone)
    {
      if (systemtz.TimeZone.DisplayName != SystemTimeZoneName)
      {
        if (items.Contains(systemtz))
          items.Remove(systemtz);
        systemtz.TimeZone.DisplayName = SystemTimeZoneName;
        systemtz.TimeZone.LongDisplayName = SystemTimeZoneName;
      }
      if (!items.Contains(systemtz))
        items.Insert(AllowEmptyTimeZone ? 1 : 0, systemtz);
    }

    // Seeds the remembered Windows id from whichever property holds a Windows id, on the first
    // build or after it was cleared.
    if (String.IsNullOrEmpty(_latestWindowsId))
    {
      if (IANATimeZoneManager.IsWindowsID(TimeZoneWindowsId))
        _latestWindowsId = TimeZoneWindowsId;
      else if (IANATimeZoneManager.IsWindowsID(TimeZoneId))
        _latestWindowsId = TimeZoneId;
    }

    TimeZoneControlData newitem = null;

    // The Windows id is used when in Windows mode or when TimeZoneId is empty, provided the
    // Windows id is not empty. Otherwise TimeZoneId is used. Example: IANA mode with TimeZoneId
    // empty and a Windows id set starts from the Windows id, which is then converted to IANA at
    // the next step.
    var initialTimeZoneId = ((WindowsTimeZones || String.IsNullOrEmpty(TimeZoneId)) && !String.IsNullOrEmpty(TimeZoneWindowsId)) ?
      TimeZoneWindowsId : TimeZoneId;

    // The ids "UNKNOWN" and "system" are not converted. Below they select the unknown and system
    // entries even when those entries are not in the list.
    if (initialTimeZoneId != "UNKNOWN" && initialTimeZoneId != "system")
    {
      if (useIanaZones && IANATimeZoneManager.IsWindowsID(initialTimeZoneId))
      {
        initialTimeZoneId = IANATimeZoneManager.GetIanaIDFromWindowsID(initialTimeZoneId, HonorDaylightSavings);
      }
      else if (WindowsTimeZones && IANATimeZoneManager.IsIanaID(initialTimeZoneId))
      {
        if (!string.IsNullOrEmpty(_latestWindowsId) && IANATimeZoneManager.GetIanaIDFromWindowsID(_latestWindowsId, HonorDaylightSavings) == initialTimeZoneId)
        {
          initialTimeZoneId = _latestWindowsId;
        }
        else
        {
          initialTimeZoneId = IANATimeZoneManager.GetWindowsIDFromIanaID(initialTimeZoneId);
          _latestWindowsId = initialTimeZoneId;
        }
      }
    }

    if (!String.IsNullOrWhiteSpace(initialTimeZoneId))
    {
      if (initialTimeZoneId == "UNKNOWN")
      {
        newitem = unknowntz;
      }
      else if (initialTimeZoneId == "system")
      {
        newitem = systemtz;
      }
      else
      {
        newitem = items.Where(tzd => tzd.TimeZone.TimeZoneId == initialTimeZoneId).FirstOrDefault();
        // An IANA id missing from the list still gets a selected item built from GetTimeZoneByID,
        // so the control can show a zone it does not list.
        if (newitem == null && IANATimeZoneManager.IsIanaID(initialTimeZoneId))
        {
          newitem = new TimeZoneControlData()
          {
            TimeZone = ArcGIS.Desktop.Core.ProApp.IANATimeZoneManager.GetTimeZoneByID(initialTimeZoneId),
            MapsFromWindowsID = false
          };
        }
      }
    }

    // When nothing matched: if LocalTimeZoneIsDefault is set, the local zone is used in the
    // current mode's id kind. Otherwise the first allowed special entry in the order empty,
    // unknown, system is used, and failing that the first list item.
    if (newitem == null)
    {
      if (LocalTimeZoneIsDefault)
      {
        ArcGIS.Desktop.Framework.IANATimeZoneData localTZ = null;
        if (useIanaZones)
        {
          localTZ = IANATimeZoneManager.GetLocalTimeZoneInternal();
        }
        else
        {
          var localWinTZ = TimeZoneManager.GetLocalTimeZoneInternal();
          localTZ = new ArcGIS.Desktop.Framework.IANATimeZoneData { TimeZoneId = localWinTZ.WindowsId, DisplayName = localWinTZ.DisplayName };
        }
        newitem = items.Where(tzd => tzd.TimeZone.TimeZoneId == localTZ.TimeZoneId).FirstOrDefault();
        if (newitem == null)
        {
          newitem = new TimeZoneControlData()
          {
            TimeZone = localTZ,
            MapsFromWindowsID = false
          };
        }
      }
      else
      {
        if (AllowEmptyTimeZone)
          newitem = emptytz;
        else if (AllowUnknownTimeZone)
          newitem = unknowntz;
        else if (AllowSystemTimeZone)
          newitem = systemtz;
        else
          newitem = items[0];
      }
    }

    // The display path is set here only on the first build. Later mode switches set it in their
    // own callbacks.
    if (!_initialized)
    {
      if (IanaLongTimeZones)
      {
        _ComboBox.DisplayMemberPath = "TimeZone.LongDisplayName";
        _PopupListBox.DisplayMemberPath = "TimeZone.LongDisplayName";
      }
      else
      {
        _ComboBox.DisplayMemberPath = "TimeZone.DisplayName";
        _PopupListBox.DisplayMemberPath = "TimeZone.DisplayName";
      }
    }

    // The list is assigned before the selection so the selected item can be found among the items.
    // OnSelectedZoneChanged skips this assignment because _initializingState is set.
    TimeZones = items;
    SelectedZoneData = newitem;

    IsHonorDaylightSavingEnabled = IANATimeZoneManager.HasDefaultDstOffset(TimeZoneWindowsId);

    _initializingState = false;
    _initialized = true;
  }

  /// <summary>
  /// Returns the popup list's vertical scroll offset, or 0 when no ScrollViewer exists yet, for
  /// example before the popup has ever been shown.
  /// </summary>
  private double FindScrollPosition()
  {
    var scrollViewer = FrameworkApplication.FindChild<ScrollViewer>(_PopupListBox, "");
    if (scrollViewer == null)
      return 0;

    return scrollViewer.VerticalOffset;
  }

  /// <summary>
  /// countChanged means the list switched between IANA and Windows. The offset is treated as an
  /// item index, with the special rows at the top taken off first. Example: leaving IANA mode with
  /// AllowEmptyTimeZone and offset 10.4 gives row 10, then 9, which is IANA entry 9. Its Windows id
  /// is then looked up in the new TimeZones, and the view scrolls to that index, or to 0 if the id
  /// is not found.
  /// </summary>
  private void SetScrollPosition(double position, bool countChanged)
  {
    var scrollViewer = FrameworkApplication.FindChild<ScrollViewer>(_PopupListBox, "");
    if (scrollViewer == null)
      return;

    if (countChanged)
    {
      int x = (int)(position + 0.5);
      if (AllowEmptyTimeZone)
        x--;
      if (AllowUnknownTimeZone)
        x--;
      if (AllowSystemTimeZone)
        x--;

      if (x < 0)
      {
        scrollViewer.ScrollToTop();
      }
      else if (WindowsTimeZones)
      {
        // In Windows mode the old list was the IANA one, so _timeZoneList is indexed here. The
        // else branch indexes _windowsTimeZoneList for the reverse switch.
        if (x >= _timeZoneList.Count)
        {
          scrollViewer.ScrollToBottom();
          return;
        }

        var id = IANATimeZoneManager.GetWindowsIDFromIanaID(_timeZoneList[x].TimeZone.TimeZoneId);
        x = Math.Max(0, TimeZones.FindIndex(tz => tz.TimeZone.TimeZoneId == id));
        scrollViewer.ScrollToVerticalOffset(x);
      }
      else
      {
        if (x >= _windowsTimeZoneList.Count)
        {
          scrollViewer.ScrollToBottom();
          return;
        }

        var id = IANATimeZoneManager.GetIanaIDFromWindowsID(_windowsTimeZoneList[x].TimeZone.TimeZoneId, HonorDaylightSavings);
        x = Math.Max(0, TimeZones.FindIndex(tz => tz.TimeZone.TimeZoneId == id));
        scrollViewer.ScrollToVerticalOffset(x);
      }
    }
    else
    {
      // Switching between the two IANA modes keeps the items, so the raw offset is restored
      // unchanged.
      scrollViewer.ScrollToVerticalOffset(position);
    }
  }

  /// <summary>
  /// Cleared on the first drop-down open, so the scroll to the selected zone runs on that open.
  /// </summary>
  private bool _scrollToSelectedZone = true;

  private void NotifyPropertyChanged(string propName)
  {
    if (PropertyChanged != null)
      PropertyChanged.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
  }

  public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

  private void ListBox_SizeChanged(object sender, SizeChangedEventArgs e)
  {
    // MinWidth grows to the widest width reached, so the popup does not shrink as rows of
    // different widths come into view. Mode switches reset it to 0.
    var listbox = sender as ListBox;
    if (listbox != null)
      listbox.MinWidth = listbox.ActualWidth;
  }


  private int _lastFocusedItem = -1;

  /// <summary>
  /// In ribbon mode with the drop-down open, Up, Down and Enter are handled here instead of by the
  /// default list behavior. The start position is the focused container, or else the last position
  /// moved to, or else the selected index.
  /// </summary>
  private void ComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
  {
    if (!IsRibbonControl || !_ComboBox.IsDropDownOpen)
      return;

    var isEnter = e.Key == Key.Enter || e.Key == Key.Return;

    if ((e.Key == Key.Down || e.Key == Key.Up) || isEnter)
    {
      e.Handled = true;
      int pos = _lastFocusedItem < 0 ? _ComboBox.SelectedIndex : _lastFocusedItem;
      for (int f = 0; f < _PopupListBox.Items.Count; f++)
      {
        var item = _PopupListBox.ItemContainerGenerator.ContainerFromItem(_PopupListBox.Items[f]) as FrameworkElement;
        if (item != null && item.IsFocused)
        {
          pos = f;
          break;
        }
      }

      if (isEnter)
      {
        // Enter commits the highlighted position as the combo box selection.
        _ComboBox.SelectedIndex = pos;
        return;
      }
      else
      if (e.Key == Key.Down && pos + 1 < _ComboBox.Items.Count)
        pos++;
      else if (e.Key == Key.Up && pos > 0)
        pos--;
      else
        return;

      _lastFocusedItem = pos;
      // A container that has not been generated gives null and the key press does nothing. The
      // combo box takes focus before the item so that focus lands inside the open popup.
      var selecteditem = _PopupListBox.ItemContainerGenerator.ContainerFromItem(_PopupListBox.Items[pos]) as FrameworkElement;
      if (selecteditem == null)
        return;

      selecteditem.BringIntoView();
      _ComboBox.Focus();
      selecteditem.Focus();
    }
  }

  private void ComboBox_DropDownOpened(object sender, EventArgs e)
  {
    // Resets key navigation so it starts from the selected index again.
    _lastFocusedItem = -1;
    if (!_scrollToSelectedZone)
      return;

    _scrollToSelectedZone = false;
    // use Dispatcher.BeginInvoke to allow time for binding to refresh the items collection size
    Application.Current?.Dispatcher.BeginInvoke(() =>
    {
      var scrollViewer = FrameworkApplication.FindChild<ScrollViewer>(_PopupListBox, "");
      if (scrollViewer == null || SelectedZone == null)
        return;
      // The selected zone's index in TimeZones is used directly as the vertical offset, falling
      // back to 0 if it is not found.
      int x = Math.Max(0, TimeZones.FindIndex(tz => tz.TimeZone.TimeZoneId == SelectedZone.TimeZoneId));

      scrollViewer.ScrollToVerticalOffset(x);
    });
  }

  /// <summary>
  /// A one-shot handler attached by the mode switches. It detaches itself, then reopens the
  /// drop-down through the dispatcher after the close has finished.
  /// </summary>
  private void ComboBox_DropDownClosed(object sender, EventArgs e)
  {
    _ComboBox.DropDownClosed -= ComboBox_DropDownClosed;
    Application.Current?.Dispatcher.BeginInvoke(() =>
    {
      _ComboBox.IsDropDownOpen = true;
    });
  }
}
