/*
 * Button that pauses graphics on click and runs ExecuteInternal inside RAII.Using with
 * SuppressElevationComputation; ExecuteInternal reads the map and active view and completes at
 * once.
 */
using ArcGIS.Desktop.Internal.Editing;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Editing
{
  internal sealed class TwoPointLineOptionsCommand : SketchingButton
  {
    internal TwoPointLineOptionsCommand()
    {
      PauseGraphicsOnClick = true;
    }

    protected override Task OnClickAsync()
    {
      return Execute();
    }

    //DO NOT CALL DIRECTLY - Call Execute() instead.
    public static Task ExecuteInternal()
    {
      var map = EditingModule.TheMap;
      var view = EditingModule.ActiveMapView;
      return Task.CompletedTask;
    }

    public static Task Execute()
    {
      return RAII.Using<SuppressElevationComputation>(ExecuteInternal);
    }
  }
}
