using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>A domain of the workspace in the domains view; a coded value domain lists its codes.</summary>
  internal class DomainViewModel : ViewModelBase
  {
    private bool _hasError;

    public DomainViewModel(string name) => Name = name;

    /// <summary>Reads the domain's name and, for a coded value domain, its codes.</summary>
    public DomainViewModel(Domain domain) : this(domain.GetName())
    {
      if (domain is CodedValueDomain coded)
      {
        foreach (var pair in coded.GetCodedValuePairs())
          CodedValues.Add(new CodedDomainValueViewModel(pair.Key, pair.Value));
      }
    }

    public string Name { get; set; }

    public bool ReadOnly { get; set; }

    public ObservableCollection<CodedDomainValueViewModel> CodedValues { get; } = new ObservableCollection<CodedDomainValueViewModel>();

    public bool HasError
    {
      get => _hasError;
      private set => SetProperty(ref _hasError, value, () => HasError);
    }

    /// <summary>A domain needs a name, and its codes must be given and differ from each other.</summary>
    public void ValidateDomain()
    {
      HasError = string.IsNullOrWhiteSpace(Name)
                 || CodedValues.Any(v => v.Code == null || string.IsNullOrEmpty(v.Code.ToString()))
                 || CodedValues.GroupBy(v => v.Code?.ToString()).Any(g => g.Count() > 1);
    }
  }
}
