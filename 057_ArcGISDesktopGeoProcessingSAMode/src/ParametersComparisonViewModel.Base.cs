using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
  /// <summary>
  /// Base of the compare parameters panel's tabs (overview, criteria, transform, suitability, locate): each names its tab
  /// (Title, which the panel's tab header shows) and carries a short tag that tells the tabs apart.
  /// </summary>
  internal abstract class ParametersComparisonViewModel : PropertyChangedBase
  {
    public abstract string Tag { get; }

    public abstract string Title { get; }
  }
}
