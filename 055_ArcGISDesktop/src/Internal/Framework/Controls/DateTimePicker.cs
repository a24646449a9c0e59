/*
 * A date-time editor built in code from a WPF DatePicker and two text boxes in one horizontal row.
 * The Date and Offset dependency properties hold the value. When either changes, OnDateChanged
 * rewrites all three parts through ShowDateValue. When the user picks a day or leaves a text box,
 * TakeInput parses the parts back into Offset and Date. The _updating flag stops the parts' own
 * change events from being read back as input while ShowDateValue fills them.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  /// <summary>
  /// The framework's date and time picker: a calendar drop-down for the date and a text box for the
  /// time (with milliseconds) and the offset from UTC, each shown as asked. It tells when the date
  /// changes and when its calendar opens and closes.
  /// </summary>
  public class DateTimePicker : UserControl
  {
    private readonly DatePicker _datePicker = new DatePicker { MinWidth = 110 };
    private readonly TextBox _timeBox = new TextBox { MinWidth = 70, Margin = new Thickness(4, 0, 0, 0) };
    private readonly TextBox _offsetBox = new TextBox { MinWidth = 50, Margin = new Thickness(4, 0, 0, 0) };
    /// <summary>
    /// True only while ShowDateValue writes to the parts, so the SelectedDateChanged handler
    /// ignores the programmatic write to SelectedDate.
    /// </summary>
    private bool _updating;

    /// <summary>
    /// Date and Offset both bind two way by default and both run OnDateChanged, so a change of
    /// either re-renders the parts and raises DateChanged.
    /// </summary>
    public static readonly DependencyProperty DateProperty = DependencyProperty.Register("Date", typeof(DateTime?), typeof(DateTimePicker),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).OnDateChanged()));
    public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset", typeof(TimeSpan?), typeof(DateTimePicker),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).OnDateChanged()));
    /// <summary>
    /// Each Show* property and NullDateText runs OnPartsChanged, which reapplies visibility and
    /// rewrites the text; IsNullAllowed has no callback and is read only in TakeInput.
    /// </summary>
    public static readonly DependencyProperty ShowDateProperty = DependencyProperty.Register("ShowDate", typeof(bool), typeof(DateTimePicker), new PropertyMetadata(true, OnPartsChanged));
    public static readonly DependencyProperty ShowTimeProperty = DependencyProperty.Register("ShowTime", typeof(bool), typeof(DateTimePicker), new PropertyMetadata(true, OnPartsChanged));
    public static readonly DependencyProperty ShowMillisecondsProperty = DependencyProperty.Register("ShowMilliseconds", typeof(bool), typeof(DateTimePicker), new PropertyMetadata(false, OnPartsChanged));
    public static readonly DependencyProperty ShowOffSetProperty = DependencyProperty.Register("ShowOffset", typeof(bool), typeof(DateTimePicker), new PropertyMetadata(false, OnPartsChanged));
    public static readonly DependencyProperty ShowTextBoxProperty = DependencyProperty.Register("ShowTextBox", typeof(bool), typeof(DateTimePicker), new PropertyMetadata(true, OnPartsChanged));
    public static readonly DependencyProperty IsNullAllowedProperty = DependencyProperty.Register("IsNullAllowed", typeof(bool), typeof(DateTimePicker), new PropertyMetadata(true));
    /// <summary>Whether a clear button is asked for beside the date (pages that edit a value turn it off); the picker draws none.</summary>
    public static readonly DependencyProperty ClearButtonVisibilityProperty = DependencyProperty.Register("ClearButtonVisibility", typeof(bool), typeof(DateTimePicker), new PropertyMetadata(true));
    public static readonly DependencyProperty NullDateTextProperty = DependencyProperty.Register("NullDateText", typeof(string), typeof(DateTimePicker), new PropertyMetadata(string.Empty, OnPartsChanged));

    public DateTimePicker()
    {
      var panel = new StackPanel { Orientation = Orientation.Horizontal };
      panel.Children.Add(_datePicker);
      panel.Children.Add(_timeBox);
      panel.Children.Add(_offsetBox);
      Content = panel;
      // The date part is read as soon as a day is picked, but the text boxes only on LostFocus, so
      // typing changes Date only once focus leaves the box.
      _datePicker.SelectedDateChanged += (s, e) => { if (!_updating) TakeInput(); };
      _datePicker.CalendarOpened += (s, e) => PopupOpened?.Invoke(this, EventArgs.Empty);
      _datePicker.CalendarClosed += (s, e) => PopupClosed?.Invoke(this, EventArgs.Empty);
      _timeBox.LostFocus += (s, e) => TakeInput();
      _offsetBox.LostFocus += (s, e) => TakeInput();
      // Renders the defaults: the offset box is hidden (ShowOffset starts false), the time box
      // shows NullDateText for the null Date, and the offset box holds "+00:00".
      ShowParts();
    }

    /// <summary>Raised when the date (or offset) changes.</summary>
    public event EventHandler DateChanged;
    public event EventHandler PopupOpened;
    public event EventHandler PopupClosed;

    public DateTime? Date { get => (DateTime?)GetValue(DateProperty); set => SetValue(DateProperty, value); }
    public TimeSpan? Offset { get => (TimeSpan?)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
    public bool ShowDate { get => (bool)GetValue(ShowDateProperty); set => SetValue(ShowDateProperty, value); }
    public bool ShowTime { get => (bool)GetValue(ShowTimeProperty); set => SetValue(ShowTimeProperty, value); }
    public bool ShowMilliseconds { get => (bool)GetValue(ShowMillisecondsProperty); set => SetValue(ShowMillisecondsProperty, value); }
    public bool ShowOffset { get => (bool)GetValue(ShowOffSetProperty); set => SetValue(ShowOffSetProperty, value); }
    public bool ShowTextBox { get => (bool)GetValue(ShowTextBoxProperty); set => SetValue(ShowTextBoxProperty, value); }
    public bool IsNullAllowed { get => (bool)GetValue(IsNullAllowedProperty); set => SetValue(IsNullAllowedProperty, value); }
    public bool ClearButtonVisibility { get => (bool)GetValue(ClearButtonVisibilityProperty); set => SetValue(ClearButtonVisibilityProperty, value); }
    public string NullDateText { get => (string)GetValue(NullDateTextProperty); set => SetValue(NullDateTextProperty, value); }

    /// <summary>
    /// Passes straight through to the DatePicker's drop-down; it is not a dependency property, so
    /// it raises no change notification.
    /// </summary>
    public bool PopupIsOpen { get => _datePicker.IsDropDownOpen; set => _datePicker.IsDropDownOpen = value; }

    /// <summary>
    /// An unset DisplayDateStart or DisplayDateEnd reads as DateTime.MinValue or DateTime.MaxValue.
    /// </summary>
    public DateTime CalendarMinDate { get => _datePicker.DisplayDateStart ?? DateTime.MinValue; set => _datePicker.DisplayDateStart = value; }
    public DateTime CalendarMaxDate { get => _datePicker.DisplayDateEnd ?? DateTime.MaxValue; set => _datePicker.DisplayDateEnd = value; }

    /// <summary>The time zone the date is in (its id and its name as shown).</summary>
    public string TimeZoneId { get; set; }
    public string TimeZoneName { get; set; }

    /// <summary>Which calendar the drop-down uses: the culture's default or the Hijri calendar.</summary>
    public bool UseDefaultCalendar { get; set; } = true;
    public bool UseHijriCalendar { get; set; }

    /// <summary>
    /// 24-hour format, e.g. "14:05:09.250" with milliseconds; TakeInput tries it first, so the
    /// shown text can be read back.
    /// </summary>
    private string TimeFormat => ShowMilliseconds ? "HH:mm:ss.fff" : "HH:mm:ss";

    private static void OnPartsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((DateTimePicker)d).ShowParts();

    private void ShowParts()
    {
      _datePicker.Visibility = ShowDate ? Visibility.Visible : Visibility.Collapsed;
      // The time and offset boxes also need ShowTextBox; the date picker depends on ShowDate
      // alone.
      _timeBox.Visibility = ShowTime && ShowTextBox ? Visibility.Visible : Visibility.Collapsed;
      _offsetBox.Visibility = ShowOffset && ShowTextBox ? Visibility.Visible : Visibility.Collapsed;
      ShowDateValue();
    }

    private void ShowDateValue()
    {
      _updating = true;
      // The finally clears _updating even if formatting throws, or later picks would be ignored
      // for good.
      try
      {
        DateTime? date = Date;
        _datePicker.SelectedDate = date?.Date;
        _timeBox.Text = date.HasValue ? date.Value.ToString(TimeFormat, CultureInfo.CurrentCulture) : NullDateText;
        TimeSpan offset = Offset ?? TimeSpan.Zero;
        // "hh\:mm" writes no sign, so the sign is added by hand from the offset's absolute value:
        // -05:30 becomes "-05:30"; a null Offset shows "+00:00".
        _offsetBox.Text = (offset < TimeSpan.Zero ? "-" : "+") + offset.Duration().ToString(@"hh\:mm");
      }
      finally
      {
        _updating = false;
      }
    }

    private void OnDateChanged()
    {
      // Skipped only while ShowDateValue runs; DateChanged is raised in either case, once for each
      // Offset or Date change, so one TakeInput can raise it twice.
      if (!_updating)
        ShowDateValue();
      DateChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Reads the date, time and offset the user typed; what cannot be read keeps the value there was.</summary>
    private void TakeInput()
    {
      // With the date part hidden, the day is the current Date's or today's, so a typed time alone
      // still yields a full value.
      DateTime? day = ShowDate ? _datePicker.SelectedDate : (Date ?? DateTime.Today).Date;
      if (!day.HasValue)
      {
        // No day only happens when the picker is shown and cleared; if null is not allowed,
        // re-rendering puts the previous value back.
        if (IsNullAllowed)
          Date = null;
        else
          ShowDateValue();
        return;
      }
      // The time starts as the current Date's time (midnight when there is none), so text that
      // cannot be parsed keeps it.
      TimeSpan time = Date?.TimeOfDay ?? TimeSpan.Zero;
      if (ShowTime && DateTime.TryParseExact(_timeBox.Text.Trim(), new[] { TimeFormat, "HH:mm:ss", "HH:mm" }, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime typed))
        time = typed.TimeOfDay;
      // The '+' that ShowDateValue writes is stripped before parsing; text that cannot be parsed
      // leaves Offset as it was.
      if (ShowOffset && TimeSpan.TryParse(_offsetBox.Text.Trim().TrimStart('+'), CultureInfo.InvariantCulture, out TimeSpan offset))
        Offset = offset;
      // Setting a new Date re-renders the parts, so typed text is normalized, e.g. "14:30" shows
      // as "14:30:00".
      Date = day.Value.Date + time;
    }
  }
}
