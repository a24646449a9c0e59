/*
 * Drives the north arrow property panel. NorthTypeItem pairs a CIM north type with its caption,
 * tooltip and a shared thumbnail. NorthArrowPanelVM exposes the north type, calibration angle and
 * point symbol, and their setters write the value and commit it as an update operation. Create
 * adds the type items in a fixed Magnetic, GridNorth, True order, and Query maps stored types to
 * those indexes. Query loads stored values with its own PropertyChanged handler detached, so
 * loading starts no extra recalculation. Calibration, map frame and type changes start a
 * one-second timer that computes the displayed angle on the QueuedTask thread.
 */
namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class NorthTypeItem : System.IEquatable<NorthTypeItem>
  {
    /// <summary>
    /// Static, so every item shares one thumbnail. The first item constructed loads it from the
    /// application resources.
    /// </summary>
    static System.Windows.Media.ImageSource _thumbnail = null;

    #region Constructor

    internal NorthTypeItem(ArcGIS.Core.CIM.NorthType type)
    {
      // Later items find the thumbnail already set and reuse it.
      if (Thumbnail == null)
        Thumbnail = System.Windows.Application.Current.Resources["NorthArrow16"] as System.Windows.Media.ImageSource;

      NorthType = type;
      // Grid and GridNorth share one caption. Any other type leaves Caption null.
      switch (type)
      {
        case ArcGIS.Core.CIM.NorthType.Grid:
        case ArcGIS.Core.CIM.NorthType.GridNorth:
          Caption = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.GridNorth;
          break;
        case ArcGIS.Core.CIM.NorthType.True:
          Caption = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.TrueNorth;
          break;
        case ArcGIS.Core.CIM.NorthType.Magnetic:
          Caption = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.MagneticNorth;
          break;
        default:
          break;
      }
    }
    #endregion Constructor

    /// <summary>
    /// Only NorthType is compared, so a Grid item and a GridNorth item are unequal even though
    /// their captions match.
    /// </summary>
    public bool Equals(NorthTypeItem other)
    {
      return NorthType == other.NorthType;
    }

    internal ArcGIS.Core.CIM.NorthType NorthType { get; set; }

    public string Caption { get; set; }

    /// <summary>
    /// Text is an alias for Caption: reads return Caption and writes replace it.
    /// </summary>
    public string Text
    {
      get { return Caption; }
      set { Caption = value; }
    }

    public System.Windows.Media.ImageSource Thumbnail
    {
      get
      {
        return _thumbnail;
      }
      private set
      {
        // Stores the image returned by GetConcurrentReadOnlyImage, not the raw resource passed in.
        _thumbnail = ArcGIS.Desktop.Internal.Models.Utilities.Util.GetConcurrentReadOnlyImage(value);
      }
    }

    /// <summary>
    /// Follows the same grouping as the caption switch; any other type gets an empty tooltip.
    /// </summary>
    public string ToolTip
    {
      get
      {
        switch (NorthType)
        {
          case ArcGIS.Core.CIM.NorthType.Grid:
          case ArcGIS.Core.CIM.NorthType.GridNorth:
            return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.GridNorthTip;
          case ArcGIS.Core.CIM.NorthType.True:
            return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.TrueNorthTip;
          case ArcGIS.Core.CIM.NorthType.Magnetic:
            return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.MagneticNorthTip;
          default:
            return string.Empty;
        }
      }
    }
  }
  internal class NorthArrowPanelVM : MapSurroundPanelVM
  {
    #region variables

    /// <summary>
    /// Index 0 is Magnetic, 1 is GridNorth and 2 is True, and Query depends on these positions.
    /// </summary>
    System.Collections.ObjectModel.ObservableCollection<NorthTypeItem> _typeItems = new System.Collections.ObjectModel.ObservableCollection<NorthTypeItem>();

    NorthTypeItem _typeItem;
    /// <summary>
    /// Query passes NaN as the default to InitialValue, so this can hold NaN rather than null.
    /// </summary>
    double? _calibrationAngle;
    /// <summary>
    /// Holds the angle from CalcNorthAngle. It holds the calibration angle whenever the calculation
    /// is skipped.
    /// </summary>
    double? _calculatedAngle;
    /// <summary>
    /// Debounce timer. OnTimer clears it after firing, so the next request creates a new one.
    /// </summary>
    System.Windows.Threading.DispatcherTimer _timer;
    /// <summary>
    /// _calculatingAngle stops calculations from overlapping. _recalculateAngle records that a
    /// request arrived while one was running.
    /// </summary>
    bool _calculatingAngle;
    bool _recalculateAngle;
    ArcGIS.Core.CIM.CIMSymbolReference _pointSymbol = null;
    ArcGIS.Desktop.Internal.Core.DelayedExecute _deAngle = new ArcGIS.Desktop.Internal.Core.DelayedExecute();
    #endregion variables

    #region Overrides

    internal override void Create()
    {
      base.Create();

      this.PointSymbolCmd = new ArcGIS.Desktop.Framework.RelayCommand(() =>
      {
        this.OnPointSymbol();
      }, true);

      ArcGIS.Desktop.Internal.Core.DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(
         9102, ArcGIS.Desktop.Internal.Core.DisplayUnitType.Angular);

      // Type item order sets the indexes Query uses: Magnetic 0, GridNorth 1, True 2.
      this._typeItems.Add(new NorthTypeItem(ArcGIS.Core.CIM.NorthType.Magnetic));
      this._typeItems.Add(new NorthTypeItem(ArcGIS.Core.CIM.NorthType.GridNorth));
      this._typeItems.Add(new NorthTypeItem(ArcGIS.Core.CIM.NorthType.True));
      this.NotifyPropertyChanged("TypeItems");

      // Magnetic is the default. It is set on the field directly, so nothing is written or
      // committed.
      this._typeItem = this._typeItems[0];
      this.NotifyPropertyChanged("TypeItem");

      // The handler is attached last, so the notifications above do not start an angle
      // calculation.
      this.PropertyChanged += OnPropertyChanged;
    }

    internal override void Dispose()
    {
      // Unhooks the handler and disconnects the command before the base class disposes.
      this.PropertyChanged -= OnPropertyChanged;

      if (this.PointSymbolCmd != null)
      {
        this.PointSymbolCmd.Disconnect();
        this.PointSymbolCmd = null;
      }

      base.Dispose();
    }

    internal override string Caption
    {
      get { return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.NorthArrowOptions; }
    }

    internal override async System.Threading.Tasks.Task Query()
    {
      if (_elements == null || _elements.Length < 1)
        return;

      // The handler is detached so the TypeItem notification below starts no second timer;
      // FireCalculateAngle is called explicitly instead.
      this.PropertyChanged -= OnPropertyChanged;

      // When no type is stored, or the type is not one of the listed ones, the current selection
      // stays.
      ArcGIS.Core.CIM.NorthType? _type = this.InitialValue<ArcGIS.Core.CIM.NorthType?>("NorthType", null);
      if (_type.HasValue)
      {
        switch (_type.Value)
        {
          case ArcGIS.Core.CIM.NorthType.Magnetic:
            this._typeItem = this._typeItems[0];
            break;
          case ArcGIS.Core.CIM.NorthType.Grid:
          // Grid and GridNorth both select the GridNorth item at index 1.
          case ArcGIS.Core.CIM.NorthType.GridNorth:
            this._typeItem = this._typeItems[1];
            break;
          case ArcGIS.Core.CIM.NorthType.True:
            this._typeItem = this._typeItems[2];
            break;
          default:
            break;
        }
      }
      this.NotifyPropertyChanged("TypeItem");

      this._calibrationAngle = this.InitialValue<double>("CalibrationAngle", double.NaN);
      this.NotifyPropertyChanged("CalibrationAngle");
      // Schedules the angle for the calibration just loaded. Outside test mode this returns at
      // once.
      await FireCalculateAngle();

      // When the elements have no stored symbol, the default point symbol for inserts is used.
      this._pointSymbol = this.InitialValue<ArcGIS.Core.CIM.CIMSymbolReference>("PointSymbol", null);
      if (this._pointSymbol == null)
        this._pointSymbol = await ArcGIS.Desktop.Layouts.LayoutsModule.InsertDefaults.GetDefaultPointSymbolAsync();
      this.NotifyPropertyChanged("PointSymbol");
      this.NotifyPropertyChanged("PointSymbolCmd");

      // Reattached before base.Query so later user edits trigger recalculation again.
      this.PropertyChanged += OnPropertyChanged;

      await base.Query();
    }
    #endregion

    //NorthType
    public System.Collections.ObjectModel.ObservableCollection<NorthTypeItem> TypeItems { get { return this._typeItems; } }

    public NorthTypeItem TypeItem
    {
      get { return _typeItem; }
      set
      {
        SetNorthTypeAsync(value);
      }
    }

    internal System.Threading.Tasks.Task SetNorthTypeAsync(NorthTypeItem value)
    {
      // Nothing is written or committed when the value is unchanged. A null selection is stored
      // but not committed, and an already completed task is returned.
      if (SetProperty(ref _typeItem, value, () => TypeItem))
      {
        if (value != null)
        {
          this.WriteValue("NorthType", value.NorthType);
          // TypeToolTip is derived from _typeItem, so it must be refreshed with it.
          this.NotifyPropertyChanged("TypeToolTip");
          return this.CommitAsync(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationUpdateNorthArrows);
        }
      }

      return System.Threading.Tasks.Task.FromResult(0);
    }

    /// <summary>
    /// Same mapping as NorthTypeItem.ToolTip, applied to the selected item. It is empty when
    /// nothing is selected.
    /// </summary>
    public string TypeToolTip
    {
      get
      {
        if (this._typeItem != null)
        {
          switch (_typeItem.NorthType)
          {
            case ArcGIS.Core.CIM.NorthType.Grid:
            case ArcGIS.Core.CIM.NorthType.GridNorth:
              return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.GridNorthTip;
            case ArcGIS.Core.CIM.NorthType.True:
              return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.TrueNorthTip;
            case ArcGIS.Core.CIM.NorthType.Magnetic:
              return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.MagneticNorthTip;
          }
        }

        return string.Empty;
      }
    }

    //CalibrationAngle
    public double? CalibrationAngle
    {
      get { return _calibrationAngle; }
      set
      {
        SetCalibrationAngle(value);
      }
    }
    internal async System.Threading.Tasks.Task SetCalibrationAngle(double? value)
    {
      // On a change, the new angle is committed first and then a recalculation is scheduled, so
      // the calculation reads the new CalibrationAngle.
      if (SetProperty(ref _calibrationAngle, value, () => CalibrationAngle))
      {
        await CommitCalibrationAngleAsync(value);
        await FireCalculateAngle();
      }
    }

    internal System.Threading.Tasks.Task CommitCalibrationAngleAsync(double? angle)
    {
      // A null or NaN angle is not written. The field has already changed, so clearing the box
      // updates the display but nothing is stored.
      if (angle.HasValue && !double.IsNaN(angle.Value))
      {
        this.WriteValue("CalibrationAngle", angle.Value);
        return this.CommitAsync(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationUpdateNorthArrows);
      }

      return System.Threading.Tasks.Task.FromResult(0);
    }

    //Calculated angle
    public double? CalculatedAngle
    {
      get
      {
        return _calculatedAngle;
      }
      set
      {
        // This is a derived display value, so it is only stored and notified, never written or
        // committed.
        SetProperty(ref _calculatedAngle, value, () => CalculatedAngle);
      }
    }

    protected System.Threading.Tasks.Task FireCalculateAngle()
    {
      // Test mode skips the timer and returns the real calculation task so callers can await the
      // result.
      if (ArcGIS.Desktop.Framework.FrameworkApplication.TestMode)
        return CalculateAngleAsync();

      if (this._timer == null)
      {
        this._timer = new System.Windows.Threading.DispatcherTimer();
        this._timer.Tick += OnTimer;
        this._timer.Interval = new System.TimeSpan(0, 0, 1);
        this._timer.Tag = this;
      }
      else
        this._timer.Stop();

      this._timer.Start();
      return System.Threading.Tasks.Task.FromResult(0);
    }

    private async void OnTimer(object sender, System.EventArgs e)
    {
      // Ignores ticks from a timer that is no longer the current one.
      if (!ReferenceEquals(sender as System.Windows.Threading.DispatcherTimer, _timer))
        return;
      // The timer is stopped and dropped so it fires once, and the next FireCalculateAngle builds
      // a new one.
      _timer.Stop();
      _timer = null;
      await CalculateAngleAsync();
    }

    internal async System.Threading.Tasks.Task CalculateAngleAsync()
    {
      // The calculation is skipped when one is already running or when the map frame, type or
      // calibration is missing. A busy skip also sets the rerun flag. In every skip the display
      // falls back to the calibration angle.
      if ((_calculatingAngle == true)
        || string.IsNullOrEmpty(this.MapFrameName)
        || TypeItem == null || !CalibrationAngle.HasValue)
      {
        if (_calculatingAngle)
          _recalculateAngle = true;
        this.CalculatedAngle = this.CalibrationAngle;
        return;
      }

      _calculatingAngle = true;
      _recalculateAngle = false;
      // Set on the field without notification, so bindings keep showing the old value until the
      // result arrives.
      _calculatedAngle = double.NaN;
      // The element service is called on the QueuedTask thread. Any exception is swallowed, and
      // the result becomes null.
      double? angle = await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run<double?>(() =>
      {
        try
        {
          ServiceContracts.IElementService service = ArcGIS.Desktop.Layouts.LayoutsModule.ElementService;
          // The angle is computed from the current project ID, the container URI, the map frame
          // name, the north type and the calibration angle.
          return service.CalcNorthAngle(ArcGIS.Desktop.Internal.Core.InternalProjectExtensions.GetID(ArcGIS.Desktop.Core.Project.Current), (_container as ArcGIS.Desktop.Internal.Mapping.IElementContainerInternal).URI, this.MapFrameName,
            TypeItem.NorthType, CalibrationAngle.Value);
        }
        catch (System.Exception) { }
        return null;
      });
      this.CalculatedAngle = angle;
      this._calculatingAngle = false;
      // A request that arrived during the calculation triggers one more run with the latest
      // values. This repeats for as long as new requests keep arriving.
      if (_recalculateAngle)
        await CalculateAngleAsync();
    }

    #region symbol
    public ArcGIS.Core.CIM.CIMSymbolReference PointSymbol
    {
      get { return _pointSymbol; }
      set
      {
        SetPointSymbolAsync(value);
      }
    }

    internal async System.Threading.Tasks.Task SetPointSymbolAsync(ArcGIS.Core.CIM.CIMSymbolReference value)
    {
      if (SetProperty(ref _pointSymbol, value, () => PointSymbol))
      {
        // Written and committed only when SetProperty reports a change.
        this.WriteValue("PointSymbol", value);
        await this.CommitAsync(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationUpdateNorthArrows);
      }
    }

    public ArcGIS.Desktop.Framework.RelayCommand PointSymbolCmd { get; private set; }

    internal void OnPointSymbol()
    {
      // When the dock pane has a second main tab it is selected, and then the current point symbol
      // is published for symbol editing.
      ElementDockPaneVM dp = ElementDockPaneVM.GetElementDockPane();
      if (dp != null)
      {
        if (dp.MainTabs?.Count > 1)
          dp.SelectedMainTab = dp.MainTabs[1];
      }
      ArcGIS.Desktop.Internal.Layouts.Events.RefreshSymbolEvent.Publish(new ArcGIS.Desktop.Internal.Layouts.Events.RefreshSymbolEventArgs(this.PointSymbol));
    }
    #endregion symbol

    private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // CalibrationAngle is not listed because SetCalibrationAngle schedules its own
      // recalculation.
      if (e.PropertyName == "MapFrame" || e.PropertyName == "TypeItem")
        FireCalculateAngle();
    }
  }
}
