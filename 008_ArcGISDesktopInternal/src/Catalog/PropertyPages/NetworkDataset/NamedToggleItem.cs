/*
 * Holds a named toggle with a committed state, IsActive, and a pending edit state, IsEditActive,
 * both raising change notifications; the two start equal, and Reset discards a pending edit by
 * copying the committed state back.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
  public class NamedToggleItem : ViewModelBase {
    public NamedToggleItem(string name, bool isActive) {
      Name = name;
      IsActive = isActive;
      IsEditActive = IsActive;
    }

    public string Name { get; }

    private bool _isActive;
    public bool IsActive {
      get => _isActive;
      set => SetProperty(ref _isActive, value, "IsActive");
    }

    private bool _isEditActive;
    public bool IsEditActive {
      get => _isEditActive;
      set => SetProperty(ref _isEditActive, value, "IsEditActive");
    }

    internal void Reset() {
      IsEditActive = IsActive;
    }
  }
}
