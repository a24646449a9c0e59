/*
 * Shows a single latitude or longitude as editable text in a masked text box, kept in step with a
 * two-way bound decimal-degree value (DDValue). Changes to DDValue, DisplayType, CoordType or
 * ShowCardinalDirection rebuild the text and the input mask through RefreshCoordinateDisplay and
 * GetEditMask. Text typed by the user flows back when Enter is pressed or focus leaves the box:
 * CoordinateString is set, CoordinateUpdated parses it into DDValue, and the text is rebuilt from
 * that value. While typing, TextChanged repairs degree-minute-second tokens and the space key
 * inserts the next symbol. Initialize runs once, on the first Loaded event.
 */
using QuaneniaSoftware.Windows.Controls.Editors;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Internal.Core.Properties;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Interaction logic for LatLongEdit.xaml
  /// </summary>
  public partial class LatLongEdit : UserControl, IComponentConnector
  {
    public LatLongEdit()
    {
      InitializeComponent();
      // The rest of the setup waits for the first Loaded event, where OnLoaded unsubscribes itself
      // and calls Initialize.
      this.Loaded += OnLoaded;
    }

    #region Load Event
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      this.Loaded -= OnLoaded; //We need it executed only the first time. This event can be fired every time the control is visible on screen.

      // Coordinate text is kept left-to-right in every culture so the degree, minute and second
      // parts keep their order, while alignment follows the reading direction of the UI culture.
      this.FlowDirection = FlowDirection.LeftToRight;
      this.HorizontalContentAlignment = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? HorizontalAlignment.Right : HorizontalAlignment.Left;
      _textBox.IsEnabled = this.IsEnabled;
      // Subscribed after the initial copy, so each later change updates both IsEnabled and
      // IsReadOnly on the inner box.
      this.IsEnabledChanged += LatLongEdit_IsEnabledChanged;
      Initialize();
    }
    private void LatLongEdit_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      //Keep in sync IsReadOnly and IsEnabled
      _textBox.IsEnabled = this.IsEnabled;
      _textBox.IsReadOnly = !this.IsEnabled;
    }
    #endregion

    #region Dependency properties
    /// <summary>
    /// Decimal degrees; a negative value is shown with the south or west direction when
    /// ShowCardinalDirection is set, or with a sign otherwise. Every change re-renders the text
    /// through OnDDValueChanged.
    /// </summary>
    public static readonly DependencyProperty DDValueProperty = DependencyProperty.Register("DDValue", typeof(double), typeof(LatLongEdit),
        new FrameworkPropertyMetadata(OnDDValueChanged) { BindsTwoWayByDefault = true });
    public double DDValue
    {
      get { return (double)GetValue(DDValueProperty); }
      // SetCurrentValue changes the value without replacing a binding on the property, so two-way
      // bindings keep working when the control writes DDValue itself.
      set { SetCurrentValue(DDValueProperty, value); }
    }

    private static void OnDDValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is LatLongEdit latlongedit))
        return; //for designer

      latlongedit.RefreshCoordinateDisplay();
    }

    /// <summary>
    /// Used as the registered default of DisplayTypeProperty; the metadata takes the value at
    /// registration, so later writes to this field do not change that default.
    /// </summary>
    private static DegreeDisplayType _displayType = DegreeDisplayType.DMS;
    public static readonly DependencyProperty DisplayTypeProperty = DependencyProperty.Register("DisplayType", typeof(DegreeDisplayType), typeof(LatLongEdit),
        new FrameworkPropertyMetadata(_displayType, OnDisplayTypeChanged) { BindsTwoWayByDefault = true });
    public DegreeDisplayType DisplayType
    {
      get { return (DegreeDisplayType)GetValue(DisplayTypeProperty); }
      set { SetCurrentValue(DisplayTypeProperty, value); }
    }

    private static void OnDisplayTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is LatLongEdit latlongedit))
        return; //for designer

      // The display type is also kept in a static field; IsDMS, IsDD and IsDDM read this
      // instance's DisplayType instead.
      _displayType = (DegreeDisplayType)e.NewValue;
      latlongedit.UpdateDisplaySettings();
      latlongedit.RefreshCoordinateDisplay();
    }

    public static readonly DependencyProperty ShowCardinalDirectionProperty = DependencyProperty.Register("ShowCardinalDirection", typeof(bool),
        typeof(LatLongEdit), new PropertyMetadata(OnShowCardinalDirectionChanged));

    public bool ShowCardinalDirection
    {
      get { return (bool)GetValue(ShowCardinalDirectionProperty); }
      set { SetCurrentValue(ShowCardinalDirectionProperty, value); }
    }
    private static void OnShowCardinalDirectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is LatLongEdit latlongedit))
        return; //for designer

      // Skips re-masking and re-rendering when the flag did not actually change.
      if ((bool)e.NewValue == (bool)e.OldValue)
        return;

      latlongedit.UpdateDisplaySettings();
      latlongedit.RefreshCoordinateDisplay();
    }

    /// <summary>
    /// Defaults to true and has no change callback, so a change reaches the mask only through the
    /// CLR setter below.
    /// </summary>
    public static readonly DependencyProperty IsIntervalProperty = DependencyProperty.Register("IsInterval", typeof(bool), typeof(LatLongEdit),
new FrameworkPropertyMetadata(true));

    public bool IsInterval
    {
      get { return (bool)GetValue(IsIntervalProperty); }
      set
      {
        SetCurrentValue(IsIntervalProperty, value);
        // GetEditMask reads _isInterval, while the Create*String calls in RefreshCoordinateDisplay
        // read the IsInterval property; a binding that writes the dependency property directly
        // does not run this setter.
        _isInterval = value;
        UpdateDisplaySettings();
      }
    }

    /// <summary>
    /// Registered default of CoordTypeProperty, taken once at registration.
    /// </summary>
    private static LatLongCoordinateType _coordType = LatLongCoordinateType.Latitude;
    public static readonly DependencyProperty CoordTypeProperty = DependencyProperty.Register("CoordType", typeof(LatLongCoordinateType), typeof(LatLongEdit), new FrameworkPropertyMetadata(_coordType, OnCoordTypeChanged) { BindsTwoWayByDefault = true });
    public LatLongCoordinateType CoordType
    {
      get { return (LatLongCoordinateType)GetValue(CoordTypeProperty); }
      set { SetCurrentValue(CoordTypeProperty, value); }
    }
    private static void OnCoordTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is LatLongEdit latlongedit))
        return; //for designer

      latlongedit.UpdateDisplaySettings();
      latlongedit.RefreshCoordinateDisplay();
    }
    #endregion

    #region Fields
    /// <summary>
    /// Generic DMS mask that needs a direction letter; it stays in _editMask until Initialize picks
    /// the mask for the actual display type and coordinate.
    /// </summary>
    private const string c_dmsEditMask = "(1[0-7][0-9]|0?[0-9]?[0-9]|[1][8][0])°[0-5]?[0-9]?\'[0-5]?[0-9]?\"[EWNS]";

    #region Edit Mask strings
    /// <summary>
    /// In these masks latitude degrees are limited to 0–90 and longitude degrees to 0–180; minutes
    /// and seconds take up to two digits, and every part is optional so partly typed input still
    /// matches.
    /// </summary>
    private const string c_dmsLatitudeEditMask = "([0-8][0-9]?|[9][0]?)?°[0-5]?[0-9]?\'([0-5]?[0-9]?\"|[0-5]?[0-9]?\\.[0-9]*\")";
    private const string c_dmsLongitudeEditMask = "(1[0-7][0-9]|0?[0-9]?[0-9]|[1][8][0])?°[0-5]?[0-9]?\'([0-5]?[0-9]?\"|[0-5]?[0-9]?\\.[0-9]*\")";

    /// <summary>
    /// Variants for cardinal display end with a direction letter instead of allowing a sign;
    /// GetEditMask adds the optional minus only to the non-cardinal masks.
    /// </summary>
    private const string c_dmsLatitudeEditMaskCard = "([0-8][0-9]?|[9][0]?)?°[0-5]?[0-9]?\'[0-5]?[0-9]?\\.?[0-9]*?\"?[NS]";
    private const string c_dmsLongitudeEditMaskCard = "(1[0-7][0-9]|0?[0-9]?[0-9]|[1][8][0])?°[0-5]?[0-9]?\'[0-5]?[0-9]?\\.?[0-9]*?\"?[EW]";

    private const string c_ddLatitudeEditMask = "([0-8][0-9]?|[9][0]?)?\\.?[0-9]*°";
    private const string c_ddLongitudeEditMask = "(1[0-7][0-9]|0?[0-9]?[0-9]|[1][8][0])?\\.?[0-9]*°";

    private const string c_ddLatitudeEditMaskCard = "([0-8][0-9]?|[9][0]?)?\\.?[0-9]*°[NS]";
    private const string c_ddLongitudeEditMaskCard = "(1[0-7][0-9]|0?[0-9]?[0-9]|[1][8][0])?\\.?[0-9]*°[EW]";

    private const string c_ddmLatitudeEditMask = "([0-8][0-9]?|[9][0]?)?°[0-5]?[0-9]?\\.?[0-9]*\'";
    private const string c_ddmLongitudeEditMask = "(1[0-7][0-9]|0?[0-9]?[0-9]|[1][8][0])?°[0-5]?[0-9]?\\.?[0-9]*\'";
    private const string c_ddmLatitudeEditMaskCard = "([0-8][0-9]?|[9][0]|[0-9]?)?°([0-5][0-9]|[0-9]?)?\\.?[0-9]*\'[NS]";
    private const string c_ddmLongitudeEditMaskCard = "(1[0-7][0-9]|0?[0-9]?[0-9]|[1][8][0])?°[0-5]?[0-9]?\\.?[0-9]*\'[EW]";
    #endregion

    /// <summary>
    /// Decimal counts behind DMSSecondsFormat and DDValueFormat, giving "F2" and "F5" by default.
    /// </summary>
    private int _numDecimalsDMS = 2;
    private int _numDecimalsDD = 5;

    private bool _readOnly = false;

    private bool _isInterval = false;
    private double _ddEditValue = 0.0;
    private int _dmsDegrees = 0;
    private int _dmsMinutes = 0;
    private double _dmsSeconds = 0.0;
    private double _ddmValue = 0.0;
    private string _dmsString = "";
    private string _ddString = "";
    private string _ddmString = "";
    private string _previewString = "";
    private string _coordinateString = "";
    /// <summary>
    /// Re-entry guard for CoordinateUpdated while it writes DDValue and the text box.
    /// </summary>
    private bool _updatingValue = false;
    private string _editMask = c_dmsEditMask;
    /// <summary>
    /// Last text seen by MaskedTextBox_TextChanged, compared with the new text to find which token
    /// the user edited.
    /// </summary>
    private string _oldText = "";
    /// <summary>
    /// Localized direction names; GetEditMask puts them in place of the N, S, E and W letters in
    /// the masks, and RefreshCoordinateDisplay appends them as the direction suffix.
    /// </summary>
    private string c_North = ArcGIS.Desktop.Internal.Core.Properties.Resources.DirectionNorth;
    private string c_South = ArcGIS.Desktop.Internal.Core.Properties.Resources.DirectionSouth;
    private string c_East = ArcGIS.Desktop.Internal.Core.Properties.Resources.DirectionEast;
    private string c_West = ArcGIS.Desktop.Internal.Core.Properties.Resources.DirectionWest;

    private string _selectedCardinalDirection = "";
    private bool _isEnabled = true;
    private string _selectedDisplayType = ArcGIS.Desktop.Internal.Core.Properties.Resources.DegreeMinutesSeconds;
    private List<string> _displayTypeStrings = new List<string>();

    /// <summary>
    /// Result of GetPart; None means the caret is past the last symbol it found.
    /// </summary>
    private enum DMSPart
    {
      Degrees,
      Minutes,
      Seconds,
      None
    }
    #endregion

    #region Properties
    /// <summary>
    /// Chooses the mask from display type, coordinate kind and cardinal display, then localizes it.
    /// For example, DD latitude without cardinal on a non-interval control under a comma-separator
    /// culture turns the escaped dot into an escaped comma and gets a leading "-?".
    /// </summary>
    private string GetEditMask(DegreeDisplayType type, bool isLat, bool showCard)
    {
      string mask = c_dmsEditMask; //Default/design time
      switch (type)
      {
        case DegreeDisplayType.DD:
          mask = isLat ? (showCard ? c_ddLatitudeEditMaskCard : c_ddLatitudeEditMask) : (showCard ? c_ddLongitudeEditMaskCard : c_ddLongitudeEditMask);
          break;
        case DegreeDisplayType.DDM:
          mask = isLat ? (showCard ? c_ddmLatitudeEditMaskCard : c_ddmLatitudeEditMask) : (showCard ? c_ddmLongitudeEditMaskCard : c_ddmLongitudeEditMask);
          break;
        case DegreeDisplayType.DMS:
          mask = isLat ? (showCard ? c_dmsLatitudeEditMaskCard : c_dmsLatitudeEditMask) : (showCard ? c_dmsLongitudeEditMaskCard : c_dmsLongitudeEditMask);
          break;
      }

      // Decimal points in the masks become the current culture's separator, so typed values match
      // what the user's culture writes.
      var sep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      if (sep != ".")
        mask = mask.Replace(".", sep);

      // Every N, S, E and W letter in the mask string is replaced; the masks contain those letters
      // only in their direction parts.
      mask = mask.Replace("N", c_North);
      mask = mask.Replace("S", c_South);
      mask = mask.Replace("E", c_East);
      mask = mask.Replace("W", c_West);
      if (!_isInterval && !showCard)
        mask = "-?" + mask; //Insert optional negative symbol for non-interval coordinates
      return mask;
    }

    public bool IsDMS { get { return DisplayType == DegreeDisplayType.DMS; } }
    public bool IsDD { get { return DisplayType == DegreeDisplayType.DD; } }
    public bool IsDDM { get { return DisplayType == DegreeDisplayType.DDM; } }
    public string SelectedDisplayType
    {
      get { return _selectedDisplayType; }
      set { _selectedDisplayType = value; RefreshCoordinateDisplay(); }
    }
    public ObservableCollection<string> DisplayTypeStrings { get { return _displayTypeStrings.ToObservableCollection(); } }

    public int NumDecimalsDMS
    {
      get { return _numDecimalsDMS; }
      set { _numDecimalsDMS = value; }
    }
    /// <summary>
    /// Standard numeric format for seconds, "F2" with the default two decimals.
    /// </summary>
    public string DMSSecondsFormat
    {
      get { return "F" + _numDecimalsDMS.ToString(); }
    }

    public int NumDecimalsDD
    {
      get { return _numDecimalsDD; }
      set { _numDecimalsDD = value; }
    }
    public string DDValueFormat
    {
      get { return "F" + _numDecimalsDD.ToString(); }
    }

    public double DDEditValue
    {
      get { return _ddEditValue; }
      set { _ddEditValue = value; }
    }
    public int DMSDegrees
    {
      get { return _dmsDegrees; }
      set { _dmsDegrees = value; }
    }
    public int DMSMinutes
    {
      get { return _dmsMinutes; }
      set { _dmsMinutes = value; }
    }
    public double DMSSeconds
    {
      get { return _dmsSeconds; }
      set { _dmsSeconds = value; }
    }
    public string DMSString
    {
      get { return _dmsString; }
      set { _dmsString = value; }
    }
    public string DDString
    {
      get { return _ddString; }
      set { _ddString = value; }
    }
    public double DDMValue
    {
      get { return _ddmValue; }
      set { _ddmValue = value; }
    }
    public string DDMString
    {
      get { return _ddmString; }
      set { _ddmString = value; }
    }
    public string PreviewString
    {
      get { return _previewString; }
      set { _previewString = value; }
    }
    /// <summary>
    /// Setting this property parses the text into DDValue through CoordinateUpdated; code that only
    /// rebuilds the display writes _coordinateString directly so no parse starts.
    /// </summary>
    public string CoordinateString
    {
      get { return _coordinateString; }
      set
      {
        _coordinateString = value;
        CoordinateUpdated();
      }
    }
    /// <summary>
    /// Filled with two direction names in Initialize, north and south for latitude or east and west
    /// for longitude; left unset when DDValue is NaN at load.
    /// </summary>
    public ObservableCollection<string> CardinalDirections { get; set; }

    public string SelectedCardinalDirection
    {
      get { return _selectedCardinalDirection; }
      set { _selectedCardinalDirection = value; RefreshCoordinateDisplay(); }
    }
    public bool ReadOnly
    {
      get { return _readOnly; }
      set { _readOnly = value; }
    }
    public bool IsLatitude
    {
      get { return CoordType == LatLongCoordinateType.Latitude; }
    }
    public bool IsLongitude
    {
      get { return CoordType == LatLongCoordinateType.Longitude; }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Called once from OnLoaded: sets defaults, picks the mask, fills the display-type and
    /// direction lists, splits DDValue into DMS parts and renders the text.
    /// </summary>
    internal void Initialize()
    {
      ReadOnly = !this.IsEnabled;

      NumDecimalsDMS = 2;
      NumDecimalsDD = 5;

      _editMask = GetEditMask(DisplayType, IsLatitude, ShowCardinalDirection);

      _displayTypeStrings.Add(ArcGIS.Desktop.Internal.Core.Properties.Resources.DegreeMinutesSeconds);
      _displayTypeStrings.Add(ArcGIS.Desktop.Internal.Core.Properties.Resources.DecimalDegrees);
      _displayTypeStrings.Add(ArcGIS.Desktop.Internal.Core.Properties.Resources.DegreeDecimalMinutes);
      // Index 0 is the degrees-minutes-seconds entry, matching the DMS default of DisplayType.
      _selectedDisplayType = _displayTypeStrings[0];

      List<string> cardinalDirectionStrings = new List<string>();
      if (IsLatitude)
      {
        cardinalDirectionStrings.Add(ArcGIS.Desktop.Internal.Core.Properties.Resources.DirectionNorth);
        cardinalDirectionStrings.Add(ArcGIS.Desktop.Internal.Core.Properties.Resources.DirectionSouth);
      }
      else
      {
        cardinalDirectionStrings.Add(ArcGIS.Desktop.Internal.Core.Properties.Resources.DirectionEast);
        cardinalDirectionStrings.Add(ArcGIS.Desktop.Internal.Core.Properties.Resources.DirectionWest);
      }

      // A NaN value is kept as NaN and rendered before returning, so the direction list, DMS parts
      // and text box settings below are skipped.
      if (double.IsNaN(this.DDValue))
      {
        this.DDEditValue = DDValue = double.NaN;
        RefreshCoordinateDisplay();
        return;
      }
      CardinalDirections = cardinalDirectionStrings.ToObservableCollection();
      if (cardinalDirectionStrings.Count > 0)
      {
        int index = 0;
        // Index 1 holds south or west, so a negative value such as -12.3 on a latitude selects the
        // south name.
        if (this.DDValue < 0)
          index = 1;
        _selectedCardinalDirection = cardinalDirectionStrings[index];
      }

      // With cardinal display the sign is carried by the direction, so the edit value keeps only
      // the magnitude.
      this.DDEditValue = ShowCardinalDirection ? Math.Abs(DDValue) : DDValue;
      DMS dms = DegreeFormatUtil.CalcDMS(DDValue);
      DMSDegrees = dms.degrees;
      DMSMinutes = dms.minutes;
      DMSSeconds = dms.seconds;

      _textBox.IsEnabled = _isEnabled;
      _textBox.IsReadOnly = !this.IsEnabled;
      _textBox.Mask = this._editMask;

      RefreshCoordinateDisplay();
    }

    private string EmptyCoordinateString()
    {
      return "";
    }

    /// <summary>
    /// Turns user text into DDValue. Empty or null text sets DDValue to 0 and clears the box; text
    /// that fails to parse also resets to 0 with an empty box.
    /// </summary>
    private void CoordinateUpdated()
    {
      if (_updatingValue)
        return;
      _updatingValue = true;
      if (String.IsNullOrEmpty(this.CoordinateString))
      {
        this.DDValue = 0;
        _coordinateString = _textBox.Text = EmptyCoordinateString();
        _updatingValue = false;
        return;
      }

      try
      {
        // The parser needs the display type and coordinate kind to read the text; any exception it
        // throws is handled by the catch below.
        double newValue = DegreeFormatUtil.ParseCoordinateString(CoordinateString, DisplayType, CoordType);

        this.DDValue = newValue;
        // OnDDValueChanged already re-renders when the value changes; this explicit call also
        // rebuilds the text when the parsed value equals the old one, so the typed text is
        // normalized either way.
        this.RefreshCoordinateDisplay();
      }
      catch
      {
        this.DDValue = DDEditValue = 0;
        _coordinateString = _textBox.Text = EmptyCoordinateString();
      }
      _updatingValue = false;
    }

    /// <summary>
    /// Copies the string for the current display type into PreviewString and then CoordinateString,
    /// which runs the parse in CoordinateUpdated.
    /// </summary>
    private void SetPreviewString()
    {
      if (DisplayType == DegreeDisplayType.DMS)
        this.PreviewString = DMSString;
      else if (DisplayType == DegreeDisplayType.DD)
        this.PreviewString = DDString;
      else if (DisplayType == DegreeDisplayType.DDM)
        this.PreviewString = DDMString;

      CoordinateString = PreviewString;
    }

    /// <summary>
    /// Reapplies the mask only; callers follow it with RefreshCoordinateDisplay to rebuild the
    /// text.
    /// </summary>
    internal void UpdateDisplaySettings()
    {
      _textBox.Mask = GetEditMask(DisplayType, IsLatitude, ShowCardinalDirection);
    }

    /// <summary>
    /// Rebuilds _coordinateString from DDValue in the current format and writes it to the text box.
    /// Any exception during formatting resets DDValue to 0 and empties the text.
    /// </summary>
    internal void RefreshCoordinateDisplay()
    {
      try
      {
        this.DDEditValue = this.DDValue;
        string cardinal = "";

        // For example, DDValue -33.5 on a latitude with cardinal display gives the south name
        // here, and 33.5 is passed on to CalcDMS.
        if (this.ShowCardinalDirection && IsLatitude)
        {
          cardinal = DDValue < 0 ? c_South : c_North;
        }

        if (this.ShowCardinalDirection && IsLongitude)
        {
          cardinal = DDValue < 0 ? c_West : c_East;
        }

        if (DisplayType == DegreeDisplayType.DMS)
        {
          DMS dms;
          // With cardinal display the magnitude is formatted and the direction appended; without
          // it the signed value is formatted with no suffix.
          if (this.ShowCardinalDirection)
          {
            dms = DegreeFormatUtil.CalcDMS(Math.Abs(this.DDValue));
            this._coordinateString = DegreeFormatUtil.CreateDMSString(dms.degrees, dms.minutes, dms.seconds, cardinal, IsInterval);
          }
          else
          {
            dms = DegreeFormatUtil.CalcDMS(this.DDValue);
            this._coordinateString = DegreeFormatUtil.CreateDMSString(dms.degrees, dms.minutes, dms.seconds, "", IsInterval);
          }
        }
        else if (DisplayType == DegreeDisplayType.DD)
        {
          if (this.ShowCardinalDirection)
            this._coordinateString = DegreeFormatUtil.CreateDDString(Math.Abs(this.DDValue), cardinal, IsInterval);
          else
            this._coordinateString = DegreeFormatUtil.CreateDDString(this.DDValue, "", IsInterval);
        }
        else if (DisplayType == DegreeDisplayType.DDM)
        {
          DDM ddm;
          if (this.ShowCardinalDirection)
          {
            ddm = DegreeFormatUtil.CalcDDM(Math.Abs(this.DDValue));
            this._coordinateString = DegreeFormatUtil.CreateDDMString(ddm.degrees, ddm.minutes, cardinal, IsInterval);
          }
          else
          {
            ddm = DegreeFormatUtil.CalcDDM(this.DDValue);
            this._coordinateString = DegreeFormatUtil.CreateDDMString(ddm.degrees, ddm.minutes, "", IsInterval);
          }
        }
      }
      catch
      {
        this.DDValue = DDEditValue = 0;
        this._coordinateString = EmptyCoordinateString();
      }

      // The mask is cleared before the new text is assigned and applied again after it, so the
      // previous mask's rules do not act on the text as it is written.
      _textBox.Mask = "";
      this._textBox.Text = CoordinateString;
      _textBox.Mask = GetEditMask(DisplayType, IsLatitude, ShowCardinalDirection);
      if (_textBox.Text != CoordinateString) //If setting the Mask causes the string to be changed then keep what the user entered
        _coordinateString = _textBox.Text;
    }

    /// <summary>
    /// True only when the degree, minutes and seconds symbols of DegreeFormatUtil all appear in the
    /// mask; TextChanged uses it to limit token repair to DMS masks.
    /// </summary>
    private bool IsMaskDMS(string mask)
    {
      return mask.Contains(DegreeFormatUtil.c_degreeChar) && mask.Contains(DegreeFormatUtil.c_minutesChar) && mask.Contains(DegreeFormatUtil.c_secondsChar);
    }

    /// <summary>
    /// Maps a caret position to the part it falls in by comparing it with the first index of each
    /// symbol. For example, with the degree symbol at index 2 and the minutes symbol at 5, caret 3
    /// gives Minutes; a missing symbol has index -1 and never matches.
    /// </summary>
    private DMSPart GetPart(int caretIndex, string coordinateString)
    {
      DMSPart part = DMSPart.None;
      var deg = coordinateString.IndexOf(DegreeFormatUtil.c_degreeChar);
      var min = coordinateString.IndexOf(DegreeFormatUtil.c_minutesChar);
      var sec = coordinateString.IndexOf(DegreeFormatUtil.c_secondsChar);
      if (caretIndex <= deg)
        part = DMSPart.Degrees;
      else if (caretIndex <= min)
        part = DMSPart.Minutes;
      else if (caretIndex <= sec)
        part = DMSPart.Seconds;
      return part;
    }
    #endregion

    #region Event Handlers
    private void MaskedTextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
      var tb = (TextBox)sender;

      //Determine what changed at the token level
      var oldVal = _oldText;
      var newVal = tb.Text;
      // _oldText is updated before any early return, so it always holds the latest text even when
      // no repair is made.
      _oldText = newVal;

      var maskedTextBox = sender as MaskedTextBox;
      if (maskedTextBox == null || maskedTextBox?.Mask == null) return;
      if (!IsMaskDMS(maskedTextBox.Mask)) return;

      var oldTokens = DegreeFormatUtil.ParseDMSString(oldVal);
      // Both texts must split into at least four tokens, degrees, minutes, seconds and direction;
      // otherwise the text is left as typed.
      if (oldTokens.Length < 4)
        return;

      var newTokens = DegreeFormatUtil.ParseDMSString(newVal);
      if (newTokens.Length < 4)
        return;

      string newText = "";
      bool tokenFound = false;

      //Only care about the first 3 tokens (degrees, minutes, seconds), the last (fourth) token is the N->S, E->W direction
      for (int tokenIndex = 0; tokenIndex < Math.Min(3, newTokens.Length); tokenIndex++)
      {
        // Only the first of the first three tokens that differs takes its new value; the others
        // keep their old value. For example, old tokens 12, 34, 56, N and new tokens 12, 39, 50, N
        // give 12, 39 and 56 with the symbols between them, followed by N.
        if (oldTokens[tokenIndex] != newTokens[tokenIndex] && !tokenFound)
        {
          //Since the expectation is that a token can't be split, we take the new value and don't need to see if the old token value has anything to concatted 
          newText += newTokens[tokenIndex];
          tokenFound = true;
        }
        else
          newText += oldTokens[tokenIndex];

        //Reinsert the degree/minutes/seconds symbols
        if (tokenIndex == 0)
          newText += DegreeFormatUtil.c_degreeChar;
        else if (tokenIndex == 1)
          newText += DegreeFormatUtil.c_minutesChar;
        else if (tokenIndex == 2)
          newText += DegreeFormatUtil.c_secondsChar;
      }
      //Add on the cardinal direction character
      for (int tokenIndex = 3; tokenIndex < newTokens.Length; tokenIndex++)
        newText += newTokens[tokenIndex];

      // Writing the rebuilt text raises TextChanged again; _oldText then matches it token for
      // token, so no further change is made.
      tb.Text = newText;
      e.Handled = true;
    }
    /// <summary>
    /// Space acts as a shortcut for the next symbol. For example, "12" becomes "12°"; then, when
    /// the mask has minutes, "12°0'"; then, when the mask has seconds, "12°0'0\"".
    /// </summary>
    private void Preview_KeyDown(object sender, KeyEventArgs e)
    {
      //Apply the quick keys for applying the various symbols when space is pressed
      if (e.Key == Key.Space)
      {
        char degree = '\u00b0';
        char minute = '\'';
        char second = '\"';

        MaskedTextBox tb = sender as MaskedTextBox;
        // Empty text, or text that is entirely selected, is replaced with "0°".
        if (tb.Text.Length == 0 || tb.SelectionLength == tb.Text.Length)
        {
          tb.Text = "0";
          tb.Text += '\u00b0';
          tb.CaretIndex = tb.Text.Length;
        }
        else if (!tb.Text.Contains(degree))
        {
          tb.Text += '\u00b0';
          tb.CaretIndex = tb.Text.Length;
        }
        else if (!tb.Text.Contains(minute) && tb.Mask.Contains(minute))
        {
          // A zero is added when the text ends with the previous symbol, so the new part is never
          // empty.
          if (tb.Text.Last() == degree)
            tb.Text += "0";
          tb.Text += '\'';
          tb.CaretIndex = tb.Text.Length;
        }
        else if (!tb.Text.Contains(second) && tb.Mask.Contains(second))
        {
          if (tb.Text.Last() == minute)
            tb.Text += "0";
          tb.Text += '\"';
          tb.CaretIndex = tb.Text.Length;
        }
        // Space is marked handled even when nothing is added, so it is never typed into the box.
        e.Handled = true;
      }
    }

    /// <summary>
    /// Called to check if this event was for a pressing of the enter key only. If so, move focus away from the textbox.
    /// </summary>
    /// <param name="sender"> Sender object</param>
    /// <param name="e"> Arguments from invoking the event</param>
    /// <remarks> NOTE: Not an event of the dependency object, but of the textbox.</remarks>
    private void MaskedTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // Enter commits the text right away instead of waiting for the focus change to be handled,
      // and moves focus to the next element.
      if (e.Key == Key.Enter)
      {
        MaskedTextBox tb = sender as MaskedTextBox;
        tb.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));

        //Apply this user clicking off of the textbox so we dont have to wait
        CoordinateString = tb.Text;
        CoordinateUpdated();
      }
    }

    /// <summary>
    /// Called when this textbox has lost focus (which includes mouse focus lost).
    /// </summary>
    /// <param name="sender"> Sender object</param>
    /// <param name="e"> Arguments from invoking the event</param>
    /// <remarks> NOTE: Not an event of the dependency object, but of the textbox.</remarks>
    private void MaskedTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      // If the sender is not a MaskedTextBox the text is null, which CoordinateUpdated handles as
      // empty and so sets DDValue to 0.
      MaskedTextBox tb = sender as MaskedTextBox;

      //Take the masked text as updated and push it into our coordinate string
      CoordinateString = tb?.Text;
    }
    #endregion
  }
}
