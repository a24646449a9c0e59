using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;

namespace ArcGIS.Desktop.GeoProcessing;

/// <summary>
/// The application's environments dialog: one control an environment of the engine's environment service, in the
/// categories' order.
/// </summary>
internal partial class EnvironmentsViewModel : ViewModelBase
{
  List<filteredItem> _items = new List<filteredItem>();

  /// <summary>The environments' controls; empty until they are read.</summary>
  public IReadOnlyList<filteredItem> Items => _items;

  bool _isReadOnly;
  public bool IsReadOnly
  {
    get => _isReadOnly;
    set => SetProperty(ref _isReadOnly, value);
  }

  /// <summary>Reads the environments and makes their controls (read only where asked).</summary>
  internal async Task initAsync(Environments envs, bool readOnly)
  {
    IsReadOnly = readOnly;
    await envs.InitializeAsync();
    _items = Environments.CreateControls(envs)
      .OrderBy(it => Environments.category_order.TryGetValue((it as ValueControlBase)?.Category ?? string.Empty, out int n) ? n : 99)
      .Select(it => new filteredItem(it)).ToList();
    for (int i = 0; i < _items.Count; i++)
      _items[i].score = i;
    NotifyPropertyChanged(nameof(Items));
  }
}
