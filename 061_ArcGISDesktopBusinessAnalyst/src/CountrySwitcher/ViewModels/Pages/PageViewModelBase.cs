namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Pages
{
  /// <summary>
  /// A page of the country switcher: a data browser page under the country switcher's root view model.
  /// </summary>
  internal abstract class PageViewModelBase : DataBrowser.ViewModels.Pages.PageViewModelBase
  {
    protected PageViewModelBase(CountrySwitcherViewModel rootViewModel, string name)
      : base(rootViewModel, name)
    {
    }

    protected PageViewModelBase(PageViewModelBase parent, string name)
      : base(parent, name)
    {
    }

    public new CountrySwitcherViewModel RootViewModel => (CountrySwitcherViewModel)base.RootViewModel;

    protected override bool CanWriteDetailedEUEILog => false;

    protected override string PageName => DisplayName;
  }
}
