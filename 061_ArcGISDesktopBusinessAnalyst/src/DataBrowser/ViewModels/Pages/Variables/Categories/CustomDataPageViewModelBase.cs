namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.Categories
{
  /// <summary>
  /// A category page of custom data (the group id names which: "MyData", "SharedData").
  /// </summary>
  internal abstract class CustomDataPageViewModelBase : CategoryPageViewModel
  {
    protected CustomDataPageViewModelBase(PageViewModelBase parent, string name, string groupId)
      : base(parent, name, groupId)
    {
    }
  }
}
