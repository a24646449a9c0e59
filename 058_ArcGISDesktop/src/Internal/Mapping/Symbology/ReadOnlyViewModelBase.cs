using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A symbol editing view model that can be read only: by default it is as read only as the view
  /// model it is part of (a color of a ramp follows its ramp), and editable without one.
  /// </summary>
  public abstract class ReadOnlyViewModelBase : ViewModelBase
  {
    private ReadOnlyViewModelBase _readOnlyParent;

    public ReadOnlyViewModelBase ReadOnlyParent
    {
      get => _readOnlyParent;
      set
      {
        if (SetProperty(ref _readOnlyParent, value))
        {
          NotifyPropertyChanged(nameof(IsReadOnly));
          NotifyPropertyChanged(nameof(IsReadWrite));
        }
      }
    }

    public void SetReadOnlyParent(ReadOnlyViewModelBase readOnlyParent)
    {
      ReadOnlyParent = readOnlyParent;
    }

    public virtual bool IsReadOnly => ReadOnlyParent?.IsReadOnly ?? false;

    public virtual bool IsReadWrite => !IsReadOnly;
  }
}
