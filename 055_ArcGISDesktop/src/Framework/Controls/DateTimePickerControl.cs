using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Framework.Controls
{
  public partial class DateTimePickerControl : UserControl
  {
    /// <summary>
    /// The Dependency property for ShowTextBox
    /// </summary>
    public static readonly DependencyProperty ShowTextBoxProperty = DependencyProperty.Register("ShowTextBox", typeof(bool), typeof(DateTimePickerControl), new FrameworkPropertyMetadata(true, OnShowTextBoxChanged));
    /// <summary>
    /// Handles changes to the <see cref="ShowTextBox"/> property.
    /// </summary>
    private static void OnShowTextBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Every changed-callback here only pushes the new value into the inner picker. Nothing here
      // reads values back from it except the date and offset in DtPicker_DateChanged.
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      dtc.dtPicker.ShowTextBox = dtc.ShowTextBox;
    }
    /// <summary>
    /// Get or sets the ShowTextBox.  Bindable dependency property.
    /// </summary>
    public bool ShowTextBox
    {
      get => (bool)GetValue(ShowTextBoxProperty);
      set => SetValue(ShowTextBoxProperty, value);
    }
    /// <summary>
    /// The Dependency property for SelectedDate
    /// </summary>
    public static readonly DependencyProperty SelectedDateProperty =
        DependencyProperty.Register("SelectedDate", typeof(DateTime?), typeof(DateTimePickerControl),
                                    new FrameworkPropertyMetadata(null, OnDateChanged)
                                    { BindsTwoWayByDefault = true });
    /// <summary>
    /// Handles changes to the <see cref="SelectedDateProperty"/> property.
    /// </summary>
    private static void OnDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      // This pushes the getter's result, not the stored value. When IsNullAllowed is false and
      // nothing is stored, the picker receives the current time instead of null.
      dtc.dtPicker.Date = dtc.SelectedDate;
    }
    /// <summary>
    /// Get or sets the SelectedDate.  Bindable dependency property.
    /// </summary>
    public DateTime? SelectedDate
    {
      get
      {
        // The fallback current time is never stored, so each read returns a fresh time while the
        // stored value stays null.
        var date = (DateTime?)GetValue(SelectedDateProperty);
        if (IsNullAllowed)
          return date;

        if (date.HasValue)
          return date;
        // Kind is Unspecified so the value can later be combined with any Offset without the
        // DateTimeOffset constructor rejecting a Local kind.
        return DateTime.SpecifyKind(DateTime.Now.ToLocalTime(), DateTimeKind.Unspecified);
      }
      set
      {
        // This compares against the getter's result, so with nulls disallowed an empty store
        // compares as the current time, not null.
        var oldVal = SelectedDate;
        if (oldVal != value)
        {
          // Stored dates are always Unspecified. DateTimeOffset(DateTime, TimeSpan) throws for a
          // Utc kind with a non-zero offset, or for a Local kind whose offset differs from the
          // given one.
          if (value != null)
            value = DateTime.SpecifyKind(value.Value, DateTimeKind.Unspecified);
          SetValue(SelectedDateProperty, value);
        }
        else
        {
          // DateTime equality ignores Kind, so an equal value with a Local or Utc kind still needs
          // re-storing to keep stored dates Unspecified.
          if (oldVal != null && oldVal.Value.Kind != DateTimeKind.Unspecified)
            SetValue(SelectedDateProperty, DateTime.SpecifyKind(oldVal.Value, DateTimeKind.Unspecified));
        }
      }
    }

    /// <summary>
    /// The empty handler means SelectedDateChanged, PopupOpened and PopupClosed can be raised
    /// without a null check.
    /// </summary>
    public event DateChangedEventHandler SelectedDateChanged = (a, b) => { /*Nothing*/};
    protected internal virtual void OnDateChanged()
    {
      SelectedDateChanged(this, new DateChangedEventArgs(SelectedDate));
    }

    public event EventHandler PopupOpened = (a, b) => { };
    public event EventHandler PopupClosed = (a, b) => { };

    private void DtPicker_PopupOpened(object sender, EventArgs e)
    {
      OnPopupOpened(e);
    }

    private void DtPicker_PopupClosed(object sender, EventArgs e)
    {
      OnPopupClosed(e);
    }

    protected internal virtual void OnPopupOpened(EventArgs e)
    {
      this.PopupOpened(this, e);
    }

    protected internal virtual void OnPopupClosed(EventArgs e)
    {
      this.PopupClosed(this, e);
    }

    private void DtPicker_DateChanged(object sender, EventArgs e)
    {
      var picker = sender as DateTimePicker;
      if (picker == null)
        return;
      // SelectedDate must be updated before either notification so the event carries the picker's
      // new date.
      SelectedDate = picker.Date;

      // In offset mode, Offset is synced first so the combined DateTimeOffset uses the picker's
      // offset, not the previous one.
      if (Mode == DateTimeMode.DateTimeOffset)
      {
        // The guard skips a redundant SetValue, which would otherwise push the same offset back
        // into the picker.
        if (Offset != picker.Offset)
          Offset = picker.Offset;
        OnDateOffsetChanged();
      }
      else
        OnDateChanged();
    }

    /// <summary>
    /// The Dependency property for Offset
    /// </summary>
    public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(TimeSpan?), typeof(DateTimePickerControl), new PropertyMetadata(null, OnOffsetChanged));
    /// <summary>
    /// Handles changes to the <see cref="Offset"/> property.
    /// </summary>
    private static void OnOffsetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      dtc.dtPicker.Offset = dtc.Offset;
    }
    /// <summary>
    /// Get or sets the Offset.  Bindable dependency property.
    /// </summary>
    public TimeSpan? Offset
    {
      get => (TimeSpan?)GetValue(OffsetProperty);
      set => SetValue(OffsetProperty, value);
    }

    protected internal virtual void OnDateOffsetChanged()
    {
      // A missing Offset counts as zero. For example, 10:00 with offset +02:00 is reported as
      // 10:00+02:00, which is 08:00 UTC. With no SelectedDate, no event is raised in this mode.
      if (Mode == DateTimeMode.DateTimeOffset)
      {
        var dto = Offset.GetValueOrDefault();
        if (SelectedDate.HasValue)
        {
          var dt = SelectedDate.Value;
          var value = new DateTimeOffset(dt, dto);
          this.SelectedDateChanged(this, new DateChangedEventArgs(value));
        }
      }
      else
      {
        this.SelectedDateChanged(this, new DateChangedEventArgs(SelectedDate));
      }
    }


    /// <summary>
    /// The Dependency property for IsNullAllowed
    /// </summary>
    public static readonly DependencyProperty IsNullAllowedProperty = DependencyProperty.Register("IsNullAllowed", typeof(bool), typeof(DateTimePickerControl), new FrameworkPropertyMetadata(true, OnIsNullAllowedChanged));
    /// <summary>
    /// Handles changes to the <see cref="IsNullAllowed"/> property.
    /// </summary>
    private static void OnIsNullAllowedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      dtc.dtPicker.IsNullAllowed = dtc.IsNullAllowed;
    }
    /// <summary>
    /// Get or sets the IsNullAllowed.  Bindable dependency property.
    /// </summary>
    public bool IsNullAllowed
    {
      get => (bool)GetValue(IsNullAllowedProperty);
      set => SetValue(IsNullAllowedProperty, value);
    }

    /// <summary>
    /// The Dependency property for NullDateText
    /// </summary>
    public static readonly DependencyProperty NullDateTextProperty = DependencyProperty.Register("NullDateText", typeof(string), typeof(DateTimePickerControl), new FrameworkPropertyMetadata(string.Empty, OnNullDateTextChanged));
    /// <summary>
    /// Handles changes to the <see cref="NullDateTextProperty"/> property.
    /// </summary>
    private static void OnNullDateTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      dtc.dtPicker.NullDateText = dtc.NullDateText;
    }
    /// <summary>
    /// Get or sets the NullDateText.  Bindable dependency property.
    /// </summary>
    public string NullDateText
    {
      get { return (string)GetValue(NullDateTextProperty); }
      set { SetValue(NullDateTextProperty, value); }
    }

    /// <summary>
    /// The Dependency property for ShowDate
    /// </summary>
    [Obsolete("This property is obsolete. Use the Mode property instead.")]
    public static readonly DependencyProperty ShowDateProperty = DependencyProperty.Register("ShowDate", typeof(bool), typeof(DateTimePickerControl), new FrameworkPropertyMetadata(true, OnShowDateChanged));
    /// <summary>
    /// Handles changes to the <see cref="ShowDate"/> property.
    /// </summary>
    private static void OnShowDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      // False switches Mode to TimeOnly, and OnModeChanged then resets all picker flags. True only
      // sets the picker flag and leaves Mode unchanged.
      if (!dtc.ShowDate)
        dtc.Mode = DateTimeMode.TimeOnly;
      else
        dtc.dtPicker.ShowDate = dtc.ShowDate;
    }
    /// <summary>
    /// Get or sets the ShowDate.  Bindable dependency property.
    /// </summary>
    [Obsolete("This property is obsolete. Use the Mode property instead.")]
    public bool ShowDate
    {
      get => (bool)GetValue(ShowDateProperty);
      set => SetValue(ShowDateProperty, value);
    }
    /// <summary>
    /// The Dependency property for ShowTime
    /// </summary>
    [Obsolete("This property is obsolete. Use the Mode property instead.", false)]
    public static readonly DependencyProperty ShowTimeProperty = DependencyProperty.Register("ShowTime", typeof(bool), typeof(DateTimePickerControl), new FrameworkPropertyMetadata(true, OnShowTimeChanged));
    /// <summary>
    /// Handles changes to the <see cref="ShowTime"/> property.
    /// </summary>
    private static void OnShowTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      // False switches Mode to DateOnly. True sets only the picker's ShowTime and leaves Mode as
      // it was.
      if (!dtc.ShowTime)
        dtc.Mode = DateTimeMode.DateOnly;
      else
        dtc.dtPicker.ShowTime = dtc.ShowTime;
    }
    /// <summary>
    /// Get or sets the ShowTime.  Bindable dependency property.
    /// </summary>
    [Obsolete("This property is obsolete. Use the Mode property instead.", false)]
    public bool ShowTime
    {
      get => (bool)GetValue(ShowTimeProperty);
      set => SetValue(ShowTimeProperty, value);
    }

    /// <summary>
    /// The Dependency property for Mode
    /// </summary>
    public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(DateTimeMode), typeof(DateTimePickerControl), new FrameworkPropertyMetadata(DateTimeMode.DateTime, OnModeChanged));
    /// <summary>
    /// Handles changes to the <see cref="Mode"/> property.
    /// </summary>
    private static void OnModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      // Mode overrides any earlier ShowDate/ShowTime settings. DateTimeOffset shows date, time,
      // offset and milliseconds. DateTimeMS shows milliseconds but no offset.
      var showDate = dtc.Mode != DateTimeMode.TimeOnly;
      var showTime = dtc.Mode != DateTimeMode.DateOnly;
      var showOffset = dtc.Mode == DateTimeMode.DateTimeOffset;
      var showMs = dtc.Mode == DateTimeMode.DateTimeMS || dtc.Mode == DateTimeMode.DateTimeOffset;
      dtc.dtPicker.ShowTime = showTime;
      dtc.dtPicker.ShowDate = showDate;
      dtc.dtPicker.ShowOffset = showOffset;
      dtc.dtPicker.ShowMilliseconds = showMs;
    }
    /// <summary>
    /// Get or sets the Mode.  Bindable dependency property.
    /// </summary>
    public DateTimeMode Mode
    {
      get => (DateTimeMode)GetValue(ModeProperty);
      set => SetValue(ModeProperty, value);
    }

    /// <summary>
    /// The Dependency property for TimeZoneID
    /// </summary>
    public static readonly DependencyProperty TimeZoneIDProperty = DependencyProperty.Register("TimeZoneID", typeof(string), typeof(DateTimePickerControl), new PropertyMetadata(null, OnTimeZoneIDChanged));
    /// <summary>
    /// Handles changes to the <see cref="TimeZoneID"/> property.
    /// </summary>
    private static void OnTimeZoneIDChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      dtc.dtPicker.TimeZoneId = dtc.TimeZoneID;
      // The name defaults to the ID only while empty. Once set, including from an earlier ID,
      // later ID changes leave the name unchanged.
      if (string.IsNullOrEmpty(dtc.TimeZoneName))
        dtc.TimeZoneName = dtc.TimeZoneID;
    }
    /// <summary>
    /// Get or sets the TimeZoneID.  Bindable dependency property.
    /// </summary>
    public string TimeZoneID
    {
      get => (string)GetValue(TimeZoneIDProperty);
      set => SetValue(TimeZoneIDProperty, value);
    }

    /// <summary>
    /// The Dependency property for TimeZoneName
    /// </summary>
    public static readonly DependencyProperty TimeZoneNameProperty = DependencyProperty.Register("TimeZoneName", typeof(string), typeof(DateTimePickerControl), new PropertyMetadata(null, OnTimeZoneNameChanged));
    /// <summary>
    /// Handles changes to the <see cref="TimeZoneName"/> property.
    /// </summary>
    private static void OnTimeZoneNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      dtc.dtPicker.TimeZoneName = dtc.TimeZoneName;
    }
    /// <summary>
    /// Get or sets the TimeZoneName.  Bindable dependency property.
    /// </summary>
    public string TimeZoneName
    {
      get => (string)GetValue(TimeZoneNameProperty);
      set => SetValue(TimeZoneNameProperty, value);
    }

    /// <summary>
    /// Binds two-way by default, but the shown code only pushes this value into the picker. Popup
    /// open and close are reported through PopupOpened and PopupClosed.
    /// </summary>
    public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(DateTimePickerControl), new FrameworkPropertyMetadata(false, OnIsPopupOpenChanged) { BindsTwoWayByDefault = true});

    private static void OnIsPopupOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var dtc = d as DateTimePickerControl;
      if (dtc == null)
        return;

      dtc.dtPicker.PopupIsOpen = dtc.IsPopupOpen;
    }

    public bool IsPopupOpen
    {
      get => (bool)GetValue(IsPopupOpenProperty);
      set => SetValue(IsPopupOpenProperty, value);
    }

    /// <summary>
    /// These read-only pass-throughs to the picker are not dependency properties and raise no
    /// change notification.
    /// </summary>
    public bool UseDefaultCalendar => dtPicker.UseDefaultCalendar;

    public bool UseHijriCalendar => dtPicker.UseHijriCalendar;

    public DateTime CalendarMaxDate => dtPicker.CalendarMaxDate;
    public DateTime CalendarMinDate => dtPicker.CalendarMinDate;

    private bool IsDesignMode => System.ComponentModel.DesignerProperties.GetIsInDesignMode(this);
  }
}
