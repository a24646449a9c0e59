using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// One field of the new database connection dialog. Each platform model lists the fields it
  /// needs as <see cref="ConnectionPropertyInfoBase"/> objects; the dialog builds one of these
  /// for each and reads back whether the field holds what the connection needs.
  /// </summary>
  public abstract class ConnectionPropertyBase : PropertyChangedBase
  {
    private bool _isRequired = true;
    private bool _isVisible = true;

    /// <summary>True when the field holds a value, or when it need not hold one.</summary>
    public abstract bool HasValue { get; }

    public abstract bool IsEnabled { get; set; }

    /// <summary>Whether the field is the connection file's name, or the optional properties' grid.</summary>
    public bool IsConnFileName => this is ConnFileNameProperty;

    public bool IsOptional => this is OptionalProperty;

    public bool IsRequired
    {
      get { return _isRequired; }
      set
      {
        if (_isRequired == value) return;
        _isRequired = value;
        NotifyPropertyChanged(() => IsRequired);
        NotifyPropertyChanged(() => HasValue);
      }
    }

    public bool IsVisible
    {
      get { return _isVisible; }
      set
      {
        if (_isVisible == value) return;
        _isVisible = value;
        NotifyPropertyChanged(() => IsVisible);
      }
    }
  }
}
