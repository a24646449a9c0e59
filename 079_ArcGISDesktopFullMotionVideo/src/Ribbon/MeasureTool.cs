/*
 * These tools measure distance, area or height; each subclass only fixes Type. On activation the
 * tool loads the measure cursor once and leaves it null if reading the resource throws
 * IOException. It mirrors the activation state into IsChecked only when the active pane is an
 * initialized video pane, then defers to the base.
 */
using ArcGIS.Desktop.Framework;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.FullMotionVideo.Ribbon
{
  internal abstract class MeasureTool : Tool
  {
    public MeasureTool()
    {
      _cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/Measure.cur";
    }

    public abstract MeasureType Type { get; }

    protected override Task OnActivateAsync(bool isActive)
    {
      // Loading happens only while the cursor is still null, so later activations reuse it.
      if (VideoCursor == null)
      {
        try
        {
          VideoCursor = new Cursor(Application.GetResourceStream(new Uri(_cursorFile, UriKind.Relative)).Stream);
        }
        catch (IOException) { }
      }

      VideoPaneViewModel videlet = FrameworkApplication.Panes.ActivePane as VideoPaneViewModel;
      if (videlet != null && videlet.Initialized)
      {
        IsChecked = isActive;
      }

      return base.OnActivateAsync(isActive);
    }
  }

  internal class MeasureDistanceTool : MeasureTool
  {
    public override MeasureType Type => MeasureType.Distance;
  }

  internal class MeasureAreaTool : MeasureTool
  {
    public override MeasureType Type => MeasureType.Area;
  }

  internal class MeasureHeightTool : MeasureTool
  {
    public override MeasureType Type => MeasureType.Height;
  }
}
