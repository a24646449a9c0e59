namespace ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels
{
  /// <summary>
  /// A view model that a root view takes as its data context.
  /// </summary>
  public interface IViewModel
  {
  }
}
