/*
 * View model behind the image support data property page. Loading fetches the XML for a data
 * connection and stores it in XmlString. Its setter builds a fresh ImageSupportDataModel, whose
 * setter in turn rebuilds the top-level Children. Search either replaces Children with matches
 * from the model or, when the text is empty, restores the top-level nodes. DataSourceIsLoaded and
 * DataSourceStatus drive what the page shows. Export commands write the raw XML or a JSON
 * rendering of the whole tree to a file the user chooses. Copy commands put text on the clipboard.
 * Uninitialize must be called to disconnect the commands.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using System.IO;
using System.Windows;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  // View model for the ImageSupportDataPropertyPage
  internal class ImageSupportDataViewModel : ViewModelBase
  {
    private ImageSupportDataModel _imageSupportDataModel = null;
    private bool _dataSourceIsLoaded = false;
    private string _dataSourceStatus = ImageSupportDataResources.NoLayerSelectedMessage;
    private string _xmlString = "";
    /// <summary>
    /// A counter that is incremented on every load request, so that a result arriving after a newer
    /// request can be recognised and dropped.
    /// </summary>
    private int _loadVersion;

    private string _searchText = ""; // tracks incremental changes to the search box

    private RelayCommand _exportXmlCmd;
    private RelayCommand _exportJsonCmd;
    private RelayCommand _copyValueCommand;
    private RelayCommand _copyPathCommand;


    /// <summary>
    /// When a model is passed in, the top-level children are built at once. Otherwise Children
    /// stays empty until a load succeeds. Every command can always execute.
    /// </summary>
    public ImageSupportDataViewModel(ImageSupportDataModel imageSupportDataModel = null)
    {
      _imageSupportDataModel = imageSupportDataModel;
      Children = new ObservableCollection<ImageSupportDataNodeViewModel>();

      IsSearchActive = false;

      if (imageSupportDataModel != null)
        InitializeChildren();

      _exportXmlCmd = new RelayCommand(
       (object obj) => ExportXml(obj),
       () => true);

      _exportJsonCmd = new RelayCommand(
       (object obj) => ExportJson(obj),
       () => true);

      _copyValueCommand = new RelayCommand(
        (object obj) => CopyToClipboard(obj),
        () => true);
      // The copy-path and copy-value commands share one handler, because both copy the text of
      // whatever parameter the view binds.
      _copyPathCommand = new RelayCommand(
        (object obj) => CopyToClipboard(obj),
        () => true);
    }

    public async Task InitializeImageSupportDataAsync(string dataConnectionXml)
    {
      // Trace: a first load sets the counter to 1, and a second load sets it to 2. When the first
      // fetch returns, 1 differs from 2, so its result is discarded. An empty or null XML string
      // also bumps the counter, which cancels any fetch still pending.
      int loadVersion = ++_loadVersion;
      try
      {
        DataSourceIsLoaded = false;
        if (dataConnectionXml == null || dataConnectionXml.Length == 0)
          return;

        DataSourceStatus = ImageSupportDataResources.Loading;
        var xmlString = await ((IInternalDataSourcesRasterModule)DataSourcesRasterModule.Current).GetImageSupportDataAsync(dataConnectionXml);
        // A later load has started meanwhile, so this older result is dropped.
        if (loadVersion != _loadVersion)
          return;
        XmlString = xmlString;
        // This must follow the XmlString assignment, because that setter replaces the model and a
        // connection set earlier would be lost. The children are then rebuilt so that nodes are
        // created once the connection is known.
        this.ImageSupportDataModel.DataConnectionXml = dataConnectionXml;
        InitializeChildren();
      }
      catch (Exception e) 
      {
        // Any failure in fetching or parsing is shown in the status text together with the
        // exception message. DataSourceIsLoaded stays false.
        DataSourceStatus = $"{ImageSupportDataResources.LoadIsdErrorMessage}\n\n{ImageSupportDataResources.Detail}: {e.Message}";
      }
    }

    public void Uninitialize()
    {
      _exportXmlCmd?.Disconnect();
      _exportJsonCmd?.Disconnect();
      _copyValueCommand?.Disconnect();
      _copyPathCommand?.Disconnect();
    }

    public bool DataSourceIsLoaded
    {
      get { return _dataSourceIsLoaded; }
      set
      {
        SetProperty(ref _dataSourceIsLoaded, value, () => DataSourceIsLoaded);
      }
    }

    public string DataSourceStatus
    {
      get { return _dataSourceStatus; }
      set
      {
        SetProperty(ref _dataSourceStatus, value, () => DataSourceStatus);
      }
    }

    public string XmlString
    {
      get { return _xmlString; }
      set
      {
        // The new XML is always parsed into a new model, and the tree is hidden until the parse is
        // known to have succeeded. If parsing fails, the model's error message goes into the
        // status text.
        DataSourceIsLoaded = false;
        SetProperty(ref _xmlString, value, () => XmlString);
        ImageSupportDataModel = new ImageSupportDataModel(_xmlString);
        if (ImageSupportDataModel.SuccessfullyLoaded)
          DataSourceIsLoaded = true;
        else
          DataSourceStatus = $"{ImageSupportDataResources.LoadIsdErrorMessage}\n\n{ImageSupportDataResources.Detail}: {ImageSupportDataModel.ErrorMessage}";
      }
    }

    // Search text
    public string SearchText
    {
      get { return _searchText; }
      set
      {
        SetProperty(ref _searchText, value, () => SearchText);
      }
    }

    // Property to track whether we are in search mode.
    public bool IsSearchActive { get; set; }

    // Tree model for display on the UI
    public ImageSupportDataModel ImageSupportDataModel
    {
      get { return _imageSupportDataModel; }
      set
      {
        SetProperty(ref _imageSupportDataModel, value, () => ImageSupportDataModel);
        // Rebuilding here keeps Children in step with whichever model is current, including when
        // the model is replaced from XmlString.
        InitializeChildren();
      }
    }


    // The element node converted into view model elements for display in the app.

    public ObservableCollection<ImageSupportDataNodeViewModel> Children { get; set; }

    #region Search Methods & Commands
    /// <summary>
    /// Shows a searching or loading message while the search runs. Zero results hide the tree and
    /// show the no-results message. Any other count shows the tree again.
    /// </summary>
    public async Task Search()
    {
      DataSourceIsLoaded = false;
      DataSourceStatus = SearchText.Length > 0 ? ImageSupportDataResources.Searching : ImageSupportDataResources.Loading;
      var cnt = await Search(SearchText); //Search should only override the default loading/searching message
      if (cnt == 0)
      {
        DataSourceIsLoaded = false;
        DataSourceStatus = ImageSupportDataResources.NoResultsFound;
      }
      else
      {
        DataSourceIsLoaded = true;
        DataSourceStatus = ImageSupportDataResources.Loading;
      }
    }

    public async Task<int> Search(string searchText)
    {
      if (_imageSupportDataModel == null)
        return 0;
      // The trimmed text only decides whether a search happens. The untrimmed text is what gets
      // passed to the model. Whitespace-only text counts as no search and restores the top-level
      // nodes.
      var trimmedSearchText = searchText.Trim();
      IsSearchActive = trimmedSearchText.Length > 0;

      // When there is no search text we need to re-initialize the model
      if (trimmedSearchText.Length == 0)
        return this.InitializeChildren();

      return await SearchChildren(searchText);
    }

    // Recursive method allows us to search the full view model for all expanded tree nodes.

    private async Task<int> SearchChildren(string searchText, object node = null)
    {
      // A null node means a search from the top, so the current top-level children are cleared
      // first. The result is the number of nodes added.
      int numberOfSearchResults = 0;
      if (node == null)
        Children.Clear();
      var childrenToAdd = await _imageSupportDataModel.SearchChildrenAsync(searchText, node);

      foreach (var child in childrenToAdd)
      {
        numberOfSearchResults++;
        Children.Add((ImageSupportDataNodeViewModel)child);
      }
      return numberOfSearchResults;
    }
    #endregion
    /// <summary>
    /// Returns -1 when there is no model, and otherwise the number of top-level nodes. Search
    /// treats that number as its result count when the search text is empty.
    /// </summary>
    private int InitializeChildren()
    {
      if (_imageSupportDataModel == null)
        return -1;

      Children.Clear();
      foreach (var child in _imageSupportDataModel.GetChildren(null))
        this.Children.Add(child as ImageSupportDataNodeViewModel);
      return Children.Count;
    }

    public string GetNodeValue(string nodePath)
    {
      return ImageSupportDataModel?.GetNodeValue(nodePath);
    }


    public ICommand ExportXmlCommand => _exportXmlCmd;
    public ICommand ExportJsonCommand => _exportJsonCmd;
    #region Commands to Save XML and JSON to file
    public void ExportXml(object templateObj, string exportPath = "")
    {
      // Nothing is written when no XML has been loaded, or when the save dialog returns no path.
      // The file gets the XML exactly as it was fetched.
      if (this.XmlString.Length > 0)
      {
        // browse for a file to save this to
        var fileSavePath = RFxEditorUtils.ShowSaveDialog(ImageSupportDataResources.SaveXml, "esri_browseDialogFilters_xmlFiles", "", ".xml");
        if (!string.IsNullOrEmpty(fileSavePath))
        {
          File.WriteAllText(fileSavePath, XmlString);
        }
      }
    }


    /// <summary>
    /// Requires a model, because the request uses the model's data connection XML. A null or empty
    /// reply skips the save dialog entirely.
    /// </summary>
    public async void ExportJson(object templateObj, string exportPath = "")
    {
      if (this.ImageSupportDataModel == null)
        return;
      // load entire tree from top
      var json = await ((IInternalDataSourcesRasterModule)DataSourcesRasterModule.Current).GetImageSupportDataByPathAsync(this.ImageSupportDataModel.DataConnectionXml, "/?JSON");

      if (!string.IsNullOrEmpty(json))
      {
        // browse for a file to save this to
        var fileSavePath = RFxEditorUtils.ShowSaveDialog(ImageSupportDataResources.SaveJson, "esri_browseDialogFilters_json_file", "", ".json");
        if (!string.IsNullOrEmpty(fileSavePath))
        {
          File.WriteAllText(fileSavePath, json);
        }
      }
    }

    public ICommand CopyValueCommand => _copyValueCommand;
    public ICommand CopyPathCommand => _copyPathCommand;

    public void CopyToClipboard(object parameter)
    {
      if (parameter != null)
      {
        // The clipboard is cleared before the new text is set. A null parameter leaves the
        // clipboard as it was.
        Clipboard.Clear();
        Clipboard.SetText(parameter.ToString());
      }
    }


    #endregion
  }
}
