using System.Collections.ObjectModel;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  /// <summary>
  /// Marks the argument editors whose value is a proxy the host opened (raster, table or layer input).
  /// </summary>
  internal interface IRFxArgumentProxyValueHelper
  {
  }

  /// <summary>
  /// Base of the dataset argument editors: the typed or browsed input (stored as the argument value),
  /// the active map's layers offered by URI, and the browse command.
  /// </summary>
  internal class RFxArgTypeItem : RFxUniValueEditorBase
  {
    private bool _hasURIs;
    private ReadOnlyObservableCollection<string> _uris;
    private object _selectedURI;

    /// <summary>The editor's input; it is the argument value.</summary>
    public virtual object Input
    {
      get { return ArgumentValue; }
      set
      {
        ArgumentValue = value;
        NotifyPropertyChanged(nameof(Input));
      }
    }

    public bool HasCustomDragDropHandlers { get; protected set; }

    public bool HasURIs
    {
      get { return _hasURIs; }
      protected set { SetProperty(ref _hasURIs, value, () => HasURIs); }
    }

    /// <summary>The URIs of the active map's layers the editor offers.</summary>
    public ReadOnlyObservableCollection<string> URIs
    {
      get { return _uris; }
      protected set { SetProperty(ref _uris, value, () => URIs); }
    }

    /// <summary>The layer URI picked from <see cref="URIs"/>; read when the input is set next.</summary>
    public object SelectedURI
    {
      get { return _selectedURI; }
      set { SetProperty(ref _selectedURI, value, () => SelectedURI); }
    }

    private ICommand _browseInputCommand;

    public ICommand BrowseInputCommand => _browseInputCommand ??= new RelayCommand(OnBrowseInput, () => !IsReadOnly);

    protected virtual void OnBrowseInput(object o)
    {
    }
  }
}
