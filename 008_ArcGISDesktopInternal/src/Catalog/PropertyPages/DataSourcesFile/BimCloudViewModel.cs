/*
 * Fills a property page for one selected catalog item that points to a cloud-hosted file.
 * InitializeAsync first checks the selection. It then splits the item's pipe-separated property
 * names and values into a dictionary and uses its projectId and itemId to fetch metadata, a
 * thumbnail and display properties through BimConnectionModule.Bim360 and ItemInfoHelper. The
 * item's manifest supplies the support file names. Results go into the bound collections and the
 * Show flags the view reads, and any exception is caught at the end of InitializeAsync, which
 * hides the view and pushes an error message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.APIConnections;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
    internal class BimCloudViewModel : ProjectItemPropertyPage
    {
        #region Private Members

        private ArcGIS.Desktop.Core.Item _projectItem;
        /// <summary>
        /// Both collections are readonly so the view always binds to the same instances.
        /// InitializeAsync only appends to them.
        /// </summary>
        private readonly ObservableCollection<NameValuePairViewModel> _itemProperties = new ObservableCollection<NameValuePairViewModel>();
        private readonly ObservableCollection<string> _supportFiles = new ObservableCollection<string>();
        private bool _showItemProperties;
        private ImageSource _imageSource;
        private bool _showThumbnail;
        private bool _showSupportFiles;

        #endregion Private Members

        #region Constructors

        public BimCloudViewModel()
        {
        }

        ~BimCloudViewModel()
        {
        }

        #endregion Constructors

        #region Bindable Commands and Properties

        public ObservableCollection<NameValuePairViewModel> ItemProperties
        {
            get { return _itemProperties; }
        }

        public ObservableCollection<string> SupportFiles
        {
            get { return _supportFiles; }
        }

        public bool ShowItemProperties
        {
            get { return _showItemProperties; }
            set { SetProperty(ref _showItemProperties, value); }
        }

        public ImageSource Thumbnail
        {
            get { return _imageSource; }
            set { SetProperty(ref _imageSource, value); }
        }

        public bool ShowThumbnail
        {
            get { return _showThumbnail; }
            set { SetProperty(ref _showThumbnail, value); }
        }

        public bool ShowSupportFiles
        {
            get { return _showSupportFiles; }
            set { SetProperty(ref _showSupportFiles, value); }
        }

        #endregion Bindable Commands and Properties

        #region Protected

        /// <summary>
        /// Every early return inside the try leaves the method before IsEnabled is set at the end.
        /// Only a normal finish or a caught exception reaches that line.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                await base.InitializeAsync();

                // abort if not valid for the current selection
                if (!CanShowProperties)
                    return;

                // With no item manager or more than one selected item, the method traces the
                // reason and stops without showing the view.
                if (this.ProjectItemManager == null || !this.IsSingleProjectItem)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + ": Initialize failed, select one item only");
                    return;
                }

                if (this.ProjectItemManager.ProjectItems == null || !this.IsProjectItemSelected)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, nothing is selected");
                    return;
                }

                _projectItem = this.ProjectItemManager.ProjectItems[0];
                if (_projectItem == null)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, selected item is null");
                    return;
                }

                var itemInfoValue = _projectItem.ItemInfoValue;

                // Names and values are paired by position, and pairing stops at the shorter list.
                // For names "projectId|itemId" and values "p1|i1" the dictionary maps projectId to
                // p1 and itemId to i1. A name that appears twice makes ToDictionary throw, and the
                // outer catch reports that.
                var itemProperties = itemInfoValue.propertyNames.Split('|')
                    .Zip(itemInfoValue.propertyValues.Split('|'), (first, second) => new Tuple<string, string>(first, second))
                    .ToDictionary(t => t.Item1, t => t.Item2);

                // GetValueOrDefault gives null for a missing key, so an item lacking either id
                // stops at the check below with ShowView still unset.
                var projectID = itemProperties.GetValueOrDefault("projectId");
                var itemID = itemProperties.GetValueOrDefault("itemId");
                if (string.IsNullOrEmpty(projectID) || string.IsNullOrEmpty(itemID))
                {
                    // not a cloud item, skip the rest of initialize process.
                    return;
                }

                var metadata = await BimConnectionModule.Bim360.GetItemMetadata(projectID, itemID);
                var thumbnailUrl = metadata.GetThumbnailUrl();

                // The thumbnail arrives as a Base64 string. A null or empty download leaves
                // ShowThumbnail false, so no image is shown.
                var thumbnailString = await BimConnectionModule.Bim360.DownloadThumbnail(thumbnailUrl);
                if (!string.IsNullOrEmpty(thumbnailString))
                {
                    var thumbnailBuffer = Convert.FromBase64String(thumbnailString);
                    var thumbnailStream = new MemoryStream(thumbnailBuffer);
                    var bitmapDecoder = BitmapDecoder.Create(thumbnailStream, BitmapCreateOptions.None, BitmapCacheOption.None);
                    // Only the first decoded frame is used as the thumbnail.
                    Thumbnail = bitmapDecoder.Frames[0];
                    ShowThumbnail = true;
                }

                // The manifest is JSON stored among the item's own properties. A null result skips
                // support files, and ShowSupportFiles turns true only when at least one file name
                // was added.
                var manifest = Bim360CloudFileItem.FromJson(itemProperties.GetValueOrDefault("manifest"));
                if (manifest != null)
                {
                    foreach (var item in manifest.supportFiles)
                    {
                        SupportFiles.Add(item.fileName);
                    }
                    ShowSupportFiles = SupportFiles.Count > 0;
                }

                INativePropertySet displayProperties;

                // A failure here is traced and passed on to the outer catch, which hides the view
                // and reports the error.
                try
                {
                    displayProperties = await ItemInfoHelper.GetDisplayPropertiesFromBIMCloudItemAsync(projectID, itemID);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, exception while retrieving external reference properties: \n" + ex);
                    throw;
                }

                if (displayProperties != null)
                {
                    PopulateNameValuePairCollection(displayProperties, ItemProperties);
                    ShowItemProperties = true;
                }

                // ShowView is set only after every earlier step has finished without an exception.
                ShowView = true;
            }
            catch (Exception ex)
            {
                // Initialize may have failed asynchronously, so we need to handle within the task and not let the exception bubble up to the MCT
                // hide the userControl
                ShowView = false;

                // Clear out any existing error messages and add the error message to the error manager
                PushErrorMessage(Resources.Exception_RetrievingProperties, true);

                Trace.WriteLine("--------> " + this.GetType().Name + " : Initialize failed, exception while retrieving external reference properties: \n");
                Trace.WriteLine("--------> " + this.GetType().Name + " : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--------> " + this.GetType().Name + " : end ---");
            }

            IsEnabled = true;
        }
        #endregion Protected

        #region Private and Internal methods

        /// <summary>
        /// Appends one name/value pair per entry of source, in index order, converting each value
        /// with Convert.ToString, which gives an empty string for null. Entries already in
        /// destination are kept. It returns false and adds nothing when source is null.
        /// </summary>
        private bool PopulateNameValuePairCollection(INativePropertySet source, IList<NameValuePairViewModel> destination)
        {
            if (source == null)
                return false;

            for (int i = 0; i < source.Count(); i++)
            {
                source.GetKeyValue(i, out string key, out object value);

                destination.Add(new NameValuePairViewModel(key, Convert.ToString(value), true));
            }

            return true;
        }

        #endregion Private and Internal methods
    }
}
