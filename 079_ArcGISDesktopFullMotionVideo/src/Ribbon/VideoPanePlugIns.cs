using ArcGIS.Desktop.Framework;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
  /// <summary>
  /// Ribbon button that acts on the active video pane; VideoPaneVM is null when the active pane is
  /// not a video pane.
  /// </summary>
  internal abstract class Button : ArcGIS.Desktop.Framework.Contracts.Button
  {
    protected VideoPaneViewModel VideoPaneVM => FrameworkApplication.Panes.ActivePane as VideoPaneViewModel;
  }

  /// <summary>
  /// Ribbon toggle whose checked state lives on the video pane (IsCheckedImpl): a click flips it,
  /// an update shows it.
  /// </summary>
  internal abstract class ToggleButton : Button
  {
    public abstract bool IsCheckedImpl { get; protected set; }

    protected override void OnClick()
    {
      IsCheckedImpl = !IsCheckedImpl;
      IsChecked = IsCheckedImpl;
    }

    protected override void OnUpdate()
    {
      IsChecked = IsCheckedImpl;
    }
  }

  /// <summary>
  /// Tool used over the video pane; VideoCursor is the cursor the pane shows while it is current.
  /// </summary>
  internal abstract class Tool : ArcGIS.Desktop.Framework.Contracts.Tool
  {
    protected string _cursorFile;

    internal Cursor VideoCursor { get; set; }

    protected VideoPaneViewModel VideoPaneVM => FrameworkApplication.Panes.ActivePane as VideoPaneViewModel;
  }

  /// <summary>
  /// Ribbon slider over a float value of the active video pane, with a default that it can be reset
  /// to; the subclass gives the value and its range.
  /// </summary>
  internal abstract class ResetableSlider : ArcGIS.Desktop.Framework.Contracts.CustomControl
  {
    protected ResetableSlider(string imageKey)
    {
      ImageKey = imageKey;
    }

    /// <summary>The key of the slider's image in the application resources.</summary>
    public string ImageKey { get; }

    public abstract float Value { get; set; }

    public abstract int Precision { get; }

    public abstract float Default { get; }

    public abstract float Minimum { get; }

    public abstract float Maximum { get; }

    public abstract float Increment { get; }

    public abstract float TickFrequency { get; }

    /// <summary>Puts the value back to its default.</summary>
    public void Reset()
    {
      Value = Default;
    }

    protected VideoPaneViewModel VideoPaneVM => FrameworkApplication.Panes.ActivePane as VideoPaneViewModel;
  }
}
