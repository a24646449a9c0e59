using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.DataReviewer.VisualReview
{
  /// <summary>The error inspector of flag missing features: the layers it flags on and the error types it offers.</summary>
  internal interface IFlagMissingErrorInspector
  {
    bool IsVisible { get; }
    bool CanCommit { get; }
    (esriVisualReviewErrorType errorType, bool isAdd, string description)[] ErrorDescriptions { get; set; }
    void UpdateLayers(IEnumerable<FlagMissingSourceLayer> layers);
  }

  /// <summary>
  /// What the flag missing features tools share: the open split button view model, the error
  /// inspector and its button, and the last point clicked on the map.
  /// </summary>
  internal static class FlagMissingFeaturesHelper
  {
    internal static FlagMissingFeaturesSplitViewModel FlagMissingViewModel { get; set; }
    internal static IFlagMissingErrorInspector FlagMissingErrorInspectorDockPane { get; set; }
    internal static Button FlagMissingErrorInspectorButton { get; set; }
    internal static MapPoint LastPointClicked { get; set; }

    /// <summary>The error inspector is shown, so the map clicks are its.</summary>
    internal static bool IsFlagMissingFeaturesErrorInspectorActive => FlagMissingErrorInspectorDockPane?.IsVisible == true;
  }
}
