using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps
{
  /// <summary>
  /// The active map view as the project helper hands it on: the callers that keep a MapViewInternal take it as one,
  /// and the define location step reads whether the view's edit sketch can finish a part as a property.
  /// </summary>
  internal sealed class ActiveMapView
  {
    internal ActiveMapView(MapViewInternal view)
    {
      View = view;
    }

    internal MapViewInternal View { get; }

    public bool CanFinishEditSketchPart => View?.CanFinishEditSketchPart() ?? false;

    public static implicit operator MapViewInternal(ActiveMapView activeMapView) => activeMapView?.View;
  }
}
