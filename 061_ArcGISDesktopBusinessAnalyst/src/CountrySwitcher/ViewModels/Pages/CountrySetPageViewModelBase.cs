using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Variables;

namespace ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.ViewModels.Pages
{
  /// <summary>
  /// A page that lists a set of countries; the set is read when the page is loaded.
  /// </summary>
  internal abstract class CountrySetPageViewModelBase : PageViewModelBase
  {
    private ObservableCollection<VariableViewModelBase> _variables = new ObservableCollection<VariableViewModelBase>();

    protected CountrySetPageViewModelBase(PageViewModelBase parentPage, string displayName)
      : base(parentPage, displayName)
    {
    }

    public ObservableCollection<VariableViewModelBase> Variables
    {
      get => _variables;
      private set => SetProperty(ref _variables, value, nameof(Variables));
    }

    protected abstract Task<ObservableCollection<VariableViewModelBase>> GetVariables();

    internal override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      Variables = await GetVariables();
    }
  }
}
