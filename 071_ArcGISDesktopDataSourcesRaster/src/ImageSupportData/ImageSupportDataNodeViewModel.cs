/*
 * View model for one node of an image support data tree, which is either a branch or a leaf. Its
 * path is built from its parent when it is constructed. Its children are requested one level at a
 * time from the shared ImageSupportDataModel, which must be assigned before LoadChildrenAsync
 * runs. When ShowDetails is set, a delayed call fetches the node's description and full name by
 * InfoPath and the data connection XML, and fills the status message if that fails.
 * ShowDataCommand fetches a node's content by path and shows it in a value dialog. Its command
 * must be disconnected through Dispose.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Newtonsoft.Json;
using System;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageSupportData
{
  // View model for the ImageSupportDataTreeView. This just renders an ImageSupportDataModel or subtree thereof as tree view.
  internal class ImageSupportDataNodeViewModel : TreeViewItemViewModel
  {
    #region Private Fields

    private readonly NodeType m_nodeType; // Indicates whether this is a leaf or branch node.
    private readonly string _dataConnectionXml;
    private readonly DelayedInvoker _delayedInvoker = new DelayedInvoker(5);
    private bool _detailsAreLoaded;
    private string _fullName = "";
    private string _description = "";
    private string _detailsStatusMessage = "";
    private bool _showDetails;
    private ICommand _showDataCommand;
    #endregion

    #region Constructors
    /// <summary>
    /// The base receives no root and no parent, only whether this node is a branch. The parent link
    /// exists here only through NodePath.
    /// </summary>
    internal ImageSupportDataNodeViewModel(NodeType nodeType, ImageSupportDataNodeViewModel parent, string dataConnectionXml) :
                                                                base((ITreeViewRootNode)null, (TreeViewItemViewModel)null, nodeType == NodeType.Branch)
    {
      m_nodeType = nodeType;
      _dataConnectionXml = dataConnectionXml;

      ShowNodePath = false;
      // Root nodes keep a null NodePath, so FullNodePath is just Name. For a child whose parent
      // has NodePath "/a/" and ShortName "b", the path becomes "/a/b/". If ShortName is null, Name
      // is used in its place.
      if (parent != null)
        NodePath = parent.NodePath + (parent.ShortName ?? parent.Name) + "/";
      _showDataCommand = new RelayCommand(
        (object param) => ShowData(param),
        () => true);
    }
    #endregion

    #region Overrides
    /// <summary>
    /// The base is disposed first, and then the relay command is disconnected.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      (_showDataCommand as RelayCommand)?.Disconnect();
    }
    #endregion Overrides

    #region Properties

    public string Name { get; set; } // Short name of the child element or attribute.
    public string FullName
    {
      get { return _fullName; }
      set
      {
        SetProperty(ref _fullName, value, () => FullName);
      }
    }
    public string ShortName { get; set; }    // Short name of the node as it appears in the tree view
    public string Description
    {
      get { return _description; }
      set
      {
        SetProperty(ref _description, value, () => Description);
      }
    }
    public XmlNode Node { get; set; }
    public string FieldType { get; set; }

    public object Value { get; set; } = null;
    public object RawValue { get; set; } = null;

    public String Icon { get; set; }

    /// <summary>
    /// Treats Icon as a key into the application resources. Returns null if Icon is null, or if the
    /// resource is missing or is not an ImageSource.
    /// </summary>
    public ImageSource IconSource
    {
      get
      {
        return Icon != null ? Application.Current.Resources[Icon] as ImageSource : null;
      }
    }
    // Property allowing access to its model from the view model layer.
    public ImageSupportDataModel ImageSupportDataModel { get; set; }

    // Convenience access to the Node specific property
    public bool IsBranchNode => m_nodeType == NodeType.Branch;
    public bool IsLeafNode => m_nodeType == NodeType.Leaf;

    // Complete path for this node up to and including this node
    public string NodePath { get; set; }

    public string FullNodePath { get { return NodePath + Name; } }
    public string InfoPath { get; set; }
    public bool ShowNodePath { get; set; }
    public bool PathExists { get; set; }

    public bool DetailsAreLoaded
    {
      get { return _detailsAreLoaded; }
      set
      {
        _ = SetProperty(ref _detailsAreLoaded, value, () => DetailsAreLoaded);
      }
    }

    public string DetailsStatusMessage
    {
      get { return _detailsStatusMessage; }
      set
      {
        SetProperty(ref _detailsStatusMessage, value, () => DetailsStatusMessage);
      }
    }

    public bool ShowDetails
    {
      get { return _showDetails; }
      set
      {
        SetProperty(ref _showDetails, value, () => ShowDetails);
        // Every set, including setting it to false, schedules a details load through the delayed
        // invoker. The load itself skips its work once a description exists.
        _ = _delayedInvoker.InvokeTask(() => UpdateNodeDetailsAsync());
      }
    }
    #endregion Properties

    /// <summary>
    /// Runs only while Description is an empty string. A null Description makes the check false,
    /// and a non-empty one means details were already loaded. The JSON returned for InfoPath is
    /// deserialized into NodeDetails. A null result sets the no-description message, and any
    /// exception sets the error message. In both cases DetailsAreLoaded ends up false.
    /// </summary>
    private async Task UpdateNodeDetailsAsync()
    {
      if (Description?.Length == 0)
      {
        string path = InfoPath;
        try
        {
          var details = JsonConvert.DeserializeObject<NodeDetails>(await DataSourcesRasterModule.GetImageSupportDataNodeDetails(path, _dataConnectionXml));
          if (details == null)
          {
            DetailsStatusMessage = ImageSupportDataResources.NoDescriptionAvailable;
            DetailsAreLoaded = false;
            return;
          }
          Description = details?.Description;
          FullName = details?.Name;

          DetailsAreLoaded = true;
        }
        catch (Exception)
        {
          DetailsStatusMessage = ImageSupportDataResources.LoadIsdNodeDetailsErrorMessage;
          DetailsAreLoaded = false;
        }
      }
    }

    //loads the tree one level at a time
    protected override async Task LoadChildrenAsync()
    {
      // The children come fully built from the model and are cast to this type. A child of another
      // type would be added as null.
      foreach (var child in ImageSupportDataModel.GetChildren(this))
        Children.Add(child as ImageSupportDataNodeViewModel);
      // Returns an already-completed task, so the whole load actually finishes synchronously.
      await Task.FromResult(0);
    }

    #region Commands

    public ICommand ShowDataCommand => _showDataCommand;
    /// <summary>
    /// The parameter's text is used as a node path, with a leading "/" added when it is missing.
    /// For example, "a/b" becomes "/a/b". Because this is an async void handler, a fetch failure is
    /// caught here and reported through DetailsStatusMessage instead of being thrown.
    /// </summary>
    private async void ShowData(object parameter)
    {
      if (parameter != null)
      {
        string path = parameter.ToString();
        if (!path.StartsWith("/"))
          path = "/" + path;
        string info;
        try
        {
          info = await DataSourcesRasterModule.GetImageSupportDataNodeDetails(path, _dataConnectionXml);
        }
        catch (Exception)
        {
          DetailsStatusMessage = ImageSupportDataResources.LoadIsdNodeDetailsErrorMessage;
          return;
        }
        // Only the exact field type "base64" makes the value dialog treat the content as base64.
        var isBase64Val = FieldType == "base64";
        var dataModel = new ImageSupportDataNodeValueViewModel();
        dataModel.Initialize(info, isBase64Val);

        DialogManager.ShowDialog(dataModel, null);
      }
    }
    #endregion Commands
  }
}
