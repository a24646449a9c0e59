using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// The dialog that chooses which network sources the network dataset uses: it edits each row's
  /// IsActiveEdit; the page takes the edits over when the dialog closes with OK.
  /// </summary>
  public sealed class AddRemoveNetworkSourcesViewModel : ViewModelBase
  {
    private bool? _dialogResult;

    public void Initialize(IEnumerable<NetworkSourceViewModel> networkSources)
    {
      var sources = networkSources?.Where(source => source != null).ToArray() ?? new NetworkSourceViewModel[0];
      // The dialog works on the edit values only, starting from the stored ones.
      foreach (var source in sources)
        source.ResetIsActiveEdit();

      if (!FrameworkApplication.TestMode)
      {
        ItemsView = new CollectionViewSource { Source = sources }.View;
        ItemsView.InitializeSortGroupDescriptions(NetworkSourceViewModel.OrderedSortPropertyNames, NetworkSourceViewModel.OrderedGroupPropertyNames, false);
      }

      DialogResult = null;
    }

    public void Uninitialize()
    {
      ItemsView = null;
    }

    public ICollectionView ItemsView { get; set; }

    public bool? DialogResult
    {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value);
    }

    public Task OnCancel()
    {
      DialogResult = false;
      return Task.FromResult(0);
    }

    public Task OnOk()
    {
      DialogResult = true;
      return Task.FromResult(0);
    }

    /// <summary>
    /// Shows the dialog over the rows; true when it closed with OK.
    /// </summary>
    internal static bool ShowDefaultDialog(IEnumerable<NetworkSourceViewModel> networkSources)
    {
      var dialogViewModel = new AddRemoveNetworkSourcesViewModel();
      dialogViewModel.Initialize(networkSources);

      DialogManager.ShowDialog(dialogViewModel, null, null);

      // Read before Uninitialize; a dialog closed without OK or Cancel counts as no updates.
      bool hasUpdates = dialogViewModel.DialogResult.GetValueOrDefault();
      dialogViewModel.Uninitialize();
      return hasUpdates;
    }
  }
}
