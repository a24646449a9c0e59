/*
 * Backs a dialog that adds guides to a layout page: the user picks a task (single, interval,
 * center or border), a direction (horizontal, vertical or both) and a measurement. OnOK starts
 * ApplyAsync, which copies the page's current guides into a list and lets one Apply method, chosen
 * by TaskIndex, append to it. It then clones the page, puts the combined list on the clone and
 * sets it back on the layout with a guides update hint. TaskIndex also sets the measurement
 * field's minimum, label and visibility. When the view has a last ruler click, the constructor
 * takes its direction and position from it.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal class NewGuideDialogViewModel : ViewModelBase
  {

    #region Private Fields
    /// <summary>
    /// Stays null when the layout has no page, and Layout then returns null.
    /// </summary>
    private ILayoutViewInternal _layoutViewInternal;
    private AlignTask _taskIndex = AlignTask.Interval;
    private Align _alignDirection = Align.BothGuides;
    private bool? dialogResult;
    private double _rulerMeasurement = 0.1;
    private DoubleEditAttributes _measurementAttributes;
    #endregion

    public NewGuideDialogViewModel(ILayoutViewInternal layoutViewInternal)
    {
      // With no layout or page, the constructor returns early and the fields keep their initial
      // values, Interval and BothGuides.
      if (layoutViewInternal.Layout?.Page == null)
        return;

      _layoutViewInternal = layoutViewInternal;

      // The TaskIndex setter reads MeasurementAttributes, whose first read takes the display unit
      // from Layout, so _layoutViewInternal must be assigned before this line.
      TaskIndex = AlignTask.Single;
      AlignDirection = Align.VerticalGuide;

      NotifyPropertyChanged(() => MeasurementAttributes);

      if (_layoutViewInternal != null && _layoutViewInternal.LastRulerClick != null)
      {
        // Set Alignment
        AlignDirection = (_layoutViewInternal.LastRulerClick.Orientation == Orientation.Horizontal) ? Align.HorizontalGuide : Align.VerticalGuide;
        // Measurement writes the shared backing field without raising a change notification.
        Measurement = _layoutViewInternal.LastRulerClick.Position;
      }
    }

    #region Properties

    private ILayout Layout => _layoutViewInternal?.Layout;

    public bool? DialogResult
    {
      get => dialogResult;
      set => SetProperty(ref dialogResult, value, () => DialogResult);
    }

    public AlignTask TaskIndex
    {
      get => _taskIndex;
      set
      {
        SetProperty(ref _taskIndex, value, () => TaskIndex);

        // Interval needs a positive step, so its minimum is 0.01; the other tasks accept any
        // value, including negatives.
        switch (value)
        {
          case AlignTask.Single:
          case AlignTask.Center:
          case AlignTask.Border:
            MeasurementAttributes.Minimum = double.MinValue;
            break;
          case AlignTask.Interval:
            MeasurementAttributes.Minimum = 0.01;
            break;
        }

        // Adjust position/borders field
        NotifyPropertyChanged(() => ShowMeasurement);
        NotifyPropertyChanged(() => MeasurementText);
        NotifyPropertyChanged(() => IsMeasurementEnabled);
        NotifyPropertyChanged(() => RulerMeasurement);
      }
    }

    public enum Align
    {
      VerticalGuide,
      HorizontalGuide,
      BothGuides
    }

    public Align AlignDirection
    {
      get => _alignDirection;
      set => SetProperty(ref _alignDirection, value, () => AlignDirection);
    }

    private bool IsVerticalGuide
    {
      get => AlignDirection == Align.VerticalGuide;
    }

    private bool IsHorizontalGuide
    {
      get => AlignDirection == Align.HorizontalGuide;
    }

    private bool IsBothGuides
    {
      get => AlignDirection == Align.BothGuides;
    }

    public bool ShowMeasurement
    {
      get => TaskIndex != AlignTask.Center;
    }

    public bool IsMeasurementEnabled
    {
      get => TaskIndex != AlignTask.Center;
    }

    /// <summary>
    /// Interval shows the interval label, Border shows margin, and Single and Center fall through
    /// to position.
    /// </summary>
    public string MeasurementText
    {
      get
      {
        switch (TaskIndex)
        {
          case AlignTask.Interval:
            return Resources.Interval;
          case AlignTask.Border:
            return Resources.Margin;
          default:
            return Resources.Position;
        }
      }
    }

    /// <summary>
    /// Measurement and RulerMeasurement share _rulerMeasurement; only RulerMeasurement notifies
    /// bindings through SetProperty.
    /// </summary>
    internal double Measurement
    {
      get => _rulerMeasurement;
      set => _rulerMeasurement = value;
    }
    public double RulerMeasurement
    {
      get => _rulerMeasurement;
      set => SetProperty(ref _rulerMeasurement, value, () => RulerMeasurement);
    }

    /// <summary>
    /// Built on first read and then reused, so later TaskIndex changes only move Minimum, while
    /// Units keeps the display unit read at creation.
    /// </summary>
    public DoubleEditAttributes MeasurementAttributes
    {
      get
      {
        if (_measurementAttributes == null)
        {
          _measurementAttributes = new DoubleEditAttributes();
          _measurementAttributes.Type = DoubleEditType.Millimeters;
          _measurementAttributes.Units = Layout?.DisplayUnit;
          _measurementAttributes.Minimum = TaskIndex == AlignTask.Interval ? 0.01 : double.MinValue;
          _measurementAttributes.DelayedUpdate = false;
        }

        return _measurementAttributes;
      }
    }

    #endregion

    #region Methods
    public enum AlignTask
    {
      Single,
      Interval,
      Center,
      Border
    }

    /// <summary>
    /// The task from ApplyAsync is discarded, so OnOK returns before the guides are applied.
    /// </summary>
    public void OnOK()
    {
      _ = ApplyAsync();
    }

    internal async Task ApplyAsync()
    {
      DialogResult = true;

      // Existing guides are copied first so new ones are added alongside them; a null Guides array
      // gives an empty starting list.
      List<CIMGuide> guides = new List<CIMGuide>();
      if (Layout.Page.Guides != null)
        guides.AddRange(Layout.Page.Guides);

      switch (TaskIndex)
      {
        case AlignTask.Single:
          ApplySingle(guides);
          break;

        case AlignTask.Interval:
          ApplyInterval(guides);
          break;

        case AlignTask.Center:
          ApplyCenter(guides);
          break;

        case AlignTask.Border:
          ApplyBorder(guides);
          break;
      }
      // The page is cloned rather than changed in place, and the clone receives the whole list.
      var newPage = await Util.CloneCIMObjectAsync<CIMPage>( Layout.Page);
      newPage.Guides = guides.ToArray();
      await Layout.SetPageAsync(newPage, ServiceContracts.PageUpdateHint.Guides);
    }

    private void ApplySingle(List<CIMGuide> guides)
    {
      // Add single guide
      if (IsHorizontalGuide || IsBothGuides)
        guides.Add(new CIMGuide() { Orientation = Orientation.Horizontal, Position = Measurement });
      // With BothGuides, both branches run, giving a horizontal and a vertical guide at the same
      // position.
      if (IsVerticalGuide || IsBothGuides)
        guides.Add(new CIMGuide() { Orientation = Orientation.Vertical, Position = Measurement });
    }

    private void ApplyInterval(List<CIMGuide> guides)
    {
      // Add equidistant guides
      if (Measurement <= 0)
        return;

      if (IsHorizontalGuide || IsBothGuides)
      {
        // The bound is inclusive: with height 11 and step 2.75, guides land at 0, 2.75, 5.5, 8.25
        // and 11.
        for (double i = 0; i <= Layout.Page.Height; i += Measurement)
          guides.Add(new CIMGuide() { Orientation = Orientation.Horizontal, Position = i });
      }
      if (IsVerticalGuide || IsBothGuides)
      {
        for (double i = 0; i <= Layout.Page.Width; i += Measurement)
          guides.Add(new CIMGuide() { Orientation = Orientation.Vertical, Position = i });
      }
    }

    private void ApplyCenter(List<CIMGuide> guides)
    {
      // Set guides at center of page
      if (IsHorizontalGuide || IsBothGuides)
        guides.Add(new CIMGuide() { Orientation = Orientation.Horizontal, Position = Layout.Page.Height / 2 });
      if (IsVerticalGuide || IsBothGuides)
        guides.Add(new CIMGuide() { Orientation = Orientation.Vertical, Position = Layout.Page.Width / 2 });
    }

    private void ApplyBorder(List<CIMGuide> guides)
    {
      // Add guides for Borders
      if (IsHorizontalGuide || IsBothGuides)
      {
        // Each border gives two guides inset from opposite edges: with height 11 and measurement
        // 1, they land at 1 and 10.
        guides.Add(new CIMGuide() { Orientation = Orientation.Horizontal, Position = Measurement });
        guides.Add(new CIMGuide() { Orientation = Orientation.Horizontal, Position = Layout.Page.Height - Measurement });
      }
      if (IsVerticalGuide || IsBothGuides)
      {
        guides.Add(new CIMGuide() { Orientation = Orientation.Vertical, Position = Measurement });
        guides.Add(new CIMGuide() { Orientation = Orientation.Vertical, Position = Layout.Page.Width - Measurement });
      }
    }
    #endregion
  }
}
