using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.MotionImagery
{
  /// <summary>
  /// The model that a metadata selector view (Controls.MetadataSelectorView) is given; the view's
  /// markup binds none of its members.
  /// </summary>
  internal class MetadataSelectorViewModel : PropertyChangedBase
  {
  }
}
