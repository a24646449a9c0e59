using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels.Common
{
  /// <summary>
  /// A target of the target group that the mapping and reporting pages offer.
  /// </summary>
  internal class TargetViewModel : PropertyChangedBase
  {
    public TargetViewModel(string name)
    {
      Name = name;
    }

    public string Name { get; }
  }
}
