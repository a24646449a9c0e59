using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Newtonsoft.Json;
using System;
using System.Windows.Media;
using Application = System.Windows.Application;
using ArcGIS.Desktop.Framework;
using System.Windows.Input;
using System.Xml;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.NationalImagery.ImageSupportData
{
    /// <summary>
    /// Shape of the JSON returned for a node's info path; only Description and Name are read from
    /// it.
    /// </summary>
    internal class NodeDetails
    {
        public string Description { get; set; }
        public string Name { get; set; }
        public NodeDetails() { }
    }

    /// <summary>
    /// ViewModel for the Image Support Data XmlNode tree node.
    /// Each tree node is loaded with the content of the XmlNode.
    /// Child nodes are loaded when the user 
    /// selects to expand the node.
    /// </summary>
    internal class ImageSupportDataNodeViewModel : TreeViewItemViewModel
    {
        /// <summary>
        /// The delay batches quick ShowDetails toggles so repeated changes do not each start a
        /// details request.
        /// </summary>
        private readonly DelayedInvoker _delayedInvoker = new DelayedInvoker(5);
        private string _fullName = "";
        private string _description = "";
        private readonly NodeType m_nodeType;
        private readonly string _dataConnectionXml;

        private string _detailsStatusMessage = "";

        private bool _detailsAreLoaded;
        private bool _showDetails;
        private ICommand _showDataCommand;

        internal ImageSupportDataNodeViewModel(NodeType nodeType, ImageSupportDataNodeViewModel parent, string dataConnectionXml)
            : base(null, null, nodeType == NodeType.Branch)
        {
            m_nodeType = nodeType;
            _dataConnectionXml = dataConnectionXml;
            ShowNodePath = false;

            if (parent != null)
            {
                // The path is built from the parent's own path, so children must be created after
                // their parent has its NodePath set. Top-level nodes keep a null NodePath.
                NodePath = parent.NodePath + (parent.ShortName ?? parent.Name) + "/";
            }

            _showDataCommand = new RelayCommand(param => ShowData(param), () => true);
        }

        public override void Dispose()
        {
            base.Dispose();

            (_showDataCommand as RelayCommand)?.Disconnect();
        }
        /// <summary>
        /// Name of the node
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Full name - name + description of the tag
        /// </summary>
        public string FullName
        {
            get { return _fullName; }
            set
            {
                SetProperty(ref _fullName, value, () => FullName);
            }
        }

        /// <summary>
        /// Short name of the node
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// Description of the node
        /// This node will retrieve the description when details are requested, but not at creation time,
        /// So as not to impact performance loading nodes.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                SetProperty(ref _description, value, () => Description);
            }
        }

        /// <summary>
        /// The XmlNode of this node
        /// </summary>
        public XmlNode Node { get; set; }

        /// <summary>
        /// The data field type of this node
        /// </summary>
        public string FieldType { get; set; }

        /// <summary>
        /// The value of this XmlNode
        /// </summary>
        public Object Value { get; set; }

        /// <summary>
        /// Value before date processing
        /// </summary>
        public Object RawValue { get; set; }

        /// <summary>
        /// Icon tag in the xml data connection
        /// Icons are loaded from the resources folder and must be contained in the resource dictionary.
        /// Styles are located in (resources/icons.xaml)
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// Access to the loaded resource dictionary to get the icon
        /// </summary>
        public System.Windows.Media.ImageSource IconSource
        {
            get
            {
                if (Icon != null)
                {
                    return Application.Current.Resources[Icon] as ImageSource;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Reference to the image support data model
        /// </summary>
        public ImageSupportDataModel ImageSupportDataModel { get; set; }

        /// <summary>
        /// Type of node.
        /// </summary>
        public bool IsBranchNode { get { return m_nodeType == NodeType.Branch; } }
        public bool IsLeafNode { get { return m_nodeType == NodeType.Leaf; } }

        /// <summary>
        /// Node path
        /// FullName path of all nodes leading up to node
        /// /IMD/SECTION/NPPBH - Name - Number of Positional Packets
        /// </summary>
        public string NodePath { get; set; }

        public string FullNodePath { get { return NodePath + Name; } }

        /// <summary>
        /// URL path that returns the description for the node
        /// </summary>
        public string InfoPath { get; set; }

        /// <summary>
        /// Show the node path - used when searching and displaying
        /// the path to the found node
        /// </summary>
        public bool ShowNodePath { get; set; }

        /// <summary>
        /// Info path exists for the node
        /// </summary>
        public bool PathExists { get; set; }

        /// <summary>
        /// Node details are loaded
        /// </summary>
        public bool DetailsAreLoaded
        {
            get
            {
                return _detailsAreLoaded;
            }
            set
            {
                SetProperty(ref _detailsAreLoaded, value, () => DetailsAreLoaded);
            }
        }

        /// <summary>
        /// Node details status
        /// </summary>
        public string DetailsStatusMessage
        {
            get
            {
                return _detailsStatusMessage;
            }
            set
            {
                SetProperty(ref _detailsStatusMessage, value, () => DetailsStatusMessage);
            }
        }

        /// <summary>
        /// Get/set flag for showing node details
        /// </summary>
        public bool ShowDetails
        {
            get { return _showDetails; }
            set
            {
                SetProperty(ref _showDetails, value, () => ShowDetails);
                // The fetch runs whether details are being shown or hidden, and it does nothing
                // once Description is no longer empty.
                _delayedInvoker.InvokeTask(UpdateNodeDetailsAsync);
            }
        }
        /// <summary>
        /// Can the node footprint be plotted
        /// </summary>
        public bool CanPlotFootprint
        {
            get
            {
                // Look for the plot attribute with a value of true
                var attributes = Node?.Attributes;
                if (attributes != null)
                {
                    var plot = attributes["plot"];
                    return plot != null && string.Equals(plot.Value, "true", StringComparison.OrdinalIgnoreCase);
                }

                return false;
            }
        }

        /// <summary>
        /// Go get the node details from the details page
        /// </summary>
        private async System.Threading.Tasks.Task UpdateNodeDetailsAsync()
        {
            // Only an empty description triggers a fetch. A null description skips it, because
            // null?.Length is not equal to zero, so a response with no description is never
            // requested again.
            if (Description?.Length == 0)
            {
                string nodeInfoUrl = InfoPath;
                // Request JSON response
                try
                {
                    NodeDetails nodeDetails = JsonConvert.DeserializeObject<NodeDetails>(await NationalImageryModule.GetImageSupportDataNodeDetails(nodeInfoUrl, _dataConnectionXml));
                    if (nodeDetails == null)
                    {
                        DetailsStatusMessage = LocalResources.ImageSupportDataResources.NoDescriptionAvailable;
                        DetailsAreLoaded = false;
                        return;
                    }

                    // A response without these fields sets the properties to null, which also
                    // stops later refetches.
                    Description = nodeDetails?.Description;
                    FullName = nodeDetails?.Name;

                    DetailsAreLoaded = true;
                }
                catch (Exception)
                {
                    DetailsStatusMessage = LocalResources.ImageSupportDataResources.LoadIsdNodeDetailsErrorMessage;
                    DetailsAreLoaded = false;
                }
            }
        }

        /// <summary>
        /// Load children of the node.
        /// The model will check if the child nodes can have children.
        /// </summary>
        protected override async Task LoadChildrenAsync()
        {
            // Children are added to the observable collection one at a time on the calling thread
            // as the lazy enumeration runs.
            var children = ImageSupportDataModel.GetChildren(this);
            foreach (var child in children)
            {
                Children.Add(child as ImageSupportDataNodeViewModel);
            }
            // This completed task only makes the override asynchronous; the children are already
            // loaded.
            await System.Threading.Tasks.Task.FromResult<Int32>(0);
        }

        #region Commands

        /// <summary>
        /// Get the command that fires on click of the node
        /// </summary>
        public System.Windows.Input.ICommand ShowDataCommand { get { return _showDataCommand; } }

        /// <summary>
        /// Show the data in the details viewmodel
        /// </summary>
        /// <param name="parameter"></param>
        private async void ShowData(object parameter)
        {
            // Only get the data if a node path is given
            if (parameter != null)
            {
                string path = parameter.ToString();
                // The node details service expects paths that start with "/", so one is prefixed
                // when missing.
                if (!path.StartsWith("/"))
                {
                    path = "/" + path;
                }
                // Fetch the data from the server
                string data;
                try
                {
                    data = await NationalImageryModule.GetImageSupportDataNodeDetails(path, _dataConnectionXml);
                }
                catch (Exception)
                {
                    DetailsStatusMessage = LocalResources.ImageSupportDataResources.LoadIsdNodeDetailsErrorMessage;
                    return;
                }
                // Base64 is decided from this node's field type, not from the returned data.
                bool isBase64Encoded = FieldType == "base64";
                // Display the text in a dialog
                ImageSupportDataNodeValueViewModel valueViewModel = new ImageSupportDataNodeValueViewModel();
                valueViewModel.Initialize(data, isBase64Encoded);
                ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(valueViewModel, null, null);
            }
        }
        #endregion
    }
}
