using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  /// <summary>
  /// The plain view model: property change notification only.
  /// </summary>
  internal abstract class DefaultViewModelBase : PropertyChangedBase, IViewModel
  {
  }
}
