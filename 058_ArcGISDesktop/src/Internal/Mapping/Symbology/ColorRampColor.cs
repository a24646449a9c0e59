/*
 * Each swatch or marker in a color-ramp editor's preview is modelled by a bindable object;
 * `ContinuousColor`, `PresetColor` and `StopColor` subclass it and draw their own image in
 * `Update`. A swatch holds its index into the owning ramp view model, its selection state, an X/Y
 * position and a `Preview` image. Everything it shows, including the tooltip, is read back from
 * the owner by index: colors, offsets, counts and preview size. Changing `IsSelected` makes the
 * item redraw itself. The static pens and brush are shared by all subclasses so borders and
 * selection marks look the same.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// Tooltip text and alignment depend on the concrete subclass and on the application's flow
  /// direction, so a base instance has an empty tooltip.
  /// </summary>
  public class ColorRampColor : ReadOnlyViewModelBase
  {
    public ColorRampColor(double xOffset, int idx, ColorRampVM ownerRamp)
      : base()
    {
      // The fixed 6 cancels the half-marker width that `StopColor` passes in. -12 / 2 + 6 gives 0
      // for stops, while the other subclasses pass 0 and get an offset of 6.
      _XOffset = xOffset + 6;
      _X = 0;
      _Idx = idx;
      _OwnerRamp = ownerRamp;
    }

    public int Idx
    {
      get { return _Idx; }
    }

    public bool IsSelected
    {
      get { return _IsSelected; }
      set
      {
        // `Update` runs only when the value actually changes, so setting the same selection twice
        // does not redraw.
        if (SetProperty(ref _IsSelected, value, () => IsSelected))
        {
          // -1 tells every subclass `Update` to keep the current `_Idx` and only redraw.
          Update(-1);
        }
      }
    }

    public string TooltipText
    {
      get
      {
        // The type checks decide the tooltip layout. A stop shows index, count, position and
        // color, a continuous segment shows its two end colors and weight, and a preset block
        // shows index, count and color.
        if (this is StopColor)
        {
          var tt = new StringBuilder();
          // For right-to-left flow the same pieces are emitted in reversed order, with labels
          // after the numbers and the percent sign first.
          if (FrameworkApplication.FlowDirection == System.Windows.FlowDirection.LeftToRight)
          {
            tt.Append(SymbolRes.StopColor + " ");
            tt.Append(_Idx + 1);
            tt.Append(" / ");
            tt.Append(_OwnerRamp.GetStopcolorCount());
            tt.Append("\n" + SymbolRes.Position + " ");
            // Position is the stop offset as a rounded percentage of the preview width. An offset
            // of 150 in a 300-wide preview gives 50.
            tt.Append(Convert.ToInt32(100 * _OwnerRamp.GetStopColorXOffet(_Idx) / _OwnerRamp.GetPreviewSize().Width));
            tt.Append(" %");
            tt.Append("\n");
            tt.Append(ColorHelper.ColorDescription(_OwnerRamp.GetStopColor(_Idx), true));
          }
          else
          {
            tt.Append(_Idx + 1);
            tt.Append(" / ");
            tt.Append(_OwnerRamp.GetStopcolorCount());
            tt.Append(" " + SymbolRes.StopColor + "\n%");
            tt.Append(Convert.ToInt32(100 * _OwnerRamp.GetStopColorXOffet(_Idx) / _OwnerRamp.GetPreviewSize().Width));
            tt.Append(" " + SymbolRes.Position + "\n");
            tt.Append(ColorHelper.ColorDescription(_OwnerRamp.GetStopColor(_Idx), true));
          }
          return tt.ToString();
        }
        else if (this is ContinuousColor)
        {
          // The casts rely on a `ContinuousColor` always being owned by a `ContinuousColorRampVM`,
          // which its constructor enforces.
          CIMContinuousColorRamp ramp = (_OwnerRamp as ContinuousColorRampVM).GetRamp(_Idx);
          double weight = (_OwnerRamp as ContinuousColorRampVM).GetRampWidth(_Idx) / _OwnerRamp.GetPreviewSize().Width;
          // The weight keeps one decimal of a percentage. A segment 100 wide in a 300-wide preview
          // gives 0.3333, then 333, then 33.3.
          weight = 0.1 * Convert.ToDouble(Convert.ToInt32(weight * 1000));

          var tt = new StringBuilder();
          tt.Append(SymbolRes.FromColor + ":\n");
          tt.Append(ColorHelper.ColorDescription(ramp.FromColor, true));
          tt.Append("\n" + SymbolRes.ToColor + ":\n");
          tt.Append(ColorHelper.ColorDescription(ramp.ToColor, true));
          if (FrameworkApplication.FlowDirection == System.Windows.FlowDirection.LeftToRight)
          {
            tt.Append("\n" + SymbolRes.Weight + ": ");
            tt.Append(weight);
            tt.Append(" %");
          }
          else
          {
            tt.Append("\n% ");
            tt.Append(weight);
            tt.Append(" :" + SymbolRes.Weight);
          }
          return tt.ToString();
        }
        else if (this is PresetColor)
        {
          var tt = new StringBuilder();
          if (FrameworkApplication.FlowDirection == System.Windows.FlowDirection.LeftToRight)
          {
            tt.Append(SymbolRes.Block + " ");
            tt.Append(_Idx + 1);
            tt.Append(" / ");
            tt.Append(_OwnerRamp.GetStopcolorCount());
          }
          else
          {
            tt.Append(_Idx + 1);
            tt.Append(" / ");
            tt.Append(_OwnerRamp.GetStopcolorCount());
            tt.Append(" " + SymbolRes.Block);
          }
          tt.Append("\n");
          tt.Append(ColorHelper.ColorDescription(_OwnerRamp.GetStopColor(_Idx), true));
          return tt.ToString();
        }
        // This empty result is reached by any instance that is none of the three known subclasses.
        return "";
      }
    }

    public TextAlignment Alignment
    {
      get
      {
        if (FrameworkApplication.FlowDirection == System.Windows.FlowDirection.LeftToRight)
          return System.Windows.TextAlignment.Left;
        else
          return System.Windows.TextAlignment.Right;
      }
    }
    public ColorRampVM OwnerRamp
    {
      get { return _OwnerRamp; }
    }

    /// <summary>
    /// The getter returns the stored value, which already includes `_XOffset`. Reading X and
    /// writing it back therefore shifts the item by the offset again.
    /// </summary>
    public double X
    {
      get { return _X; }
      set
      {
        // The comparison is against the offset-adjusted value, so re-assigning the same input
        // raises no change notification.
        if (_X == value + _XOffset)
          return;
        _X = value + _XOffset;
        NotifyPropertyChanged("X");
      }
    }

    public double Y
    {
      get { return _Y; }
      set
      {
        if (_Y == value)
          return;
        _Y = value;
        NotifyPropertyChanged("Y");
      }
    }

    public System.Windows.Media.ImageSource Preview
    {
      get { return _Preview; }
      // Unlike X and Y, this setter notifies on every assignment, even the same image.
      set
      {
        _Preview = value;
        NotifyPropertyChanged("Preview");
      }
    }

    /// <summary>
    /// The base draws nothing. Subclasses rebuild `Preview` and, if `idx` is not -1, take it as
    /// their new index.
    /// </summary>
    public virtual void Update(int idx)
    {
    }

    /// <summary>
    /// The selection pens below share one color and differ only in thickness (3, 1 and 2). The
    /// border pen is 1 thick in a different color.
    /// </summary>
    public static System.Windows.Media.Pen _BorderPen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color() { A = (byte)255, R = (byte)146, G = (byte)148, B = (byte)151 }), 1);
    public static System.Windows.Media.Pen _SelectionPen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color() { A = (byte)255, R = (byte)87, G = (byte)88, B = (byte)90 }), 3);
    public static System.Windows.Media.Brush _SelectionBrush = new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color() { A = (byte)255, R = (byte)87, G = (byte)88, B = (byte)90 });
    public static System.Windows.Media.Pen _ThinSelectionPen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color() { A = (byte)255, R = (byte)87, G = (byte)88, B = (byte)90 }), 1);
    public static System.Windows.Media.Pen _MediumSelectionPen = new System.Windows.Media.Pen(new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color() { A = (byte)255, R = (byte)87, G = (byte)88, B = (byte)90 }), 2);

    protected ColorRampVM _OwnerRamp;

    protected double _XOffset;

    /// <summary>
    /// This field is public and writable alongside the read-only `Idx`, and `Update` may reassign
    /// it when items are renumbered.
    /// </summary>
    public int _Idx;

    protected bool _IsSelected;

    protected double _X;

    protected double _Y;

    private ImageSource _Preview;
  }
}
