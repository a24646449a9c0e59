/*
 * Holds the domains listed in the domains view and tracks the selected one. Selecting a domain
 * recomputes whether codes may be added. Deleting removes only a selected domain that is not
 * read-only.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>The domains view of a workspace: its domains and the selected domain's codes.</summary>
  internal class DomainsPaneViewModel : ViewModelBase
  {
    private DomainViewModel _selectedDomain;
    private bool _canUserAddCodedValues;

    public ObservableCollection<DomainViewModel> Domains { get; } = new ObservableCollection<DomainViewModel>();

    public DomainViewModel SelectedDomain
    {
      get => _selectedDomain;
      set
      {
        SetProperty(ref _selectedDomain, value, () => SelectedDomain);
        // Recomputed on every set, even when SetProperty finds no change; null or a read-only
        // domain turns adding codes off.
        CanUserAddCodedValues = value != null && !value.ReadOnly;
      }
    }

    public bool CanUserAddCodedValues
    {
      get => _canUserAddCodedValues;
      set => SetProperty(ref _canUserAddCodedValues, value, () => CanUserAddCodedValues);
    }

    public bool CanDelete => SelectedDomain != null && !SelectedDomain.ReadOnly;

    /// <summary>Removes the selected domain from the view.</summary>
    public void Delete()
    {
      if (!CanDelete)
        return;
      Domains.Remove(SelectedDomain);
      // Clearing the selection after the removal goes through the setter, so adding codes is also
      // turned off.
      SelectedDomain = null;
    }
  }
}
