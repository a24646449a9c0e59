/*
 * Backs a property-sheet page that shows and changes the .fmw workspace used by an ETL tool.
 * InitializeAsync takes the tool properties from the sheet's shared data. If the workflow is
 * embedded, it exports that workflow to a temporary file. ReadFMW then scans the chosen file's
 * header for a base64 preview image and the save build and date, and exposes them through
 * read-only properties. The browse and embed commands change the path or the embed flag and
 * re-read the file, and CommitAsync writes the flag and path back to the shared properties.
 * Uninitialize records the active page and deletes the temporary file.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class ETLToolWorkspacePreviewViewModel : Page
    {
        private ETLToolProperties _toolProperties;
        /// <summary>
        /// Holds the decoded preview image, not the workspace itself; it is null when the file is
        /// encrypted or has no preview line.
        /// </summary>
        private byte[] _workspaceBytes;
        private string _workspace;
        private string _previewImageMessage = String.Empty;
        private bool _hasEmbeddedWorkspace;
        private bool _encrypted;
        private bool _hasNoPreviewImage;
        private string _lastSaveDate;
        private string _lastSaveBuild;
        private string _bannerText;
        /// <summary>
        /// Path of the temporary copy of the embedded workflow; an empty string means no copy
        /// exists, and File.Exists returns false for it.
        /// </summary>
        private string _temp_workspace = String.Empty;

        public ETLToolWorkspacePreviewViewModel()
        {
        }

        protected override async Task InitializeAsync()
        {
            // Data is expected to be an object array whose first element is the sheet's shared
            // data; any other element leaves _toolProperties null, and the page stays empty.
            ETLToolPropertyViewModel.propertysheet_data data = (base.Data as object[])[0] as ETLToolPropertyViewModel.propertysheet_data ;
            if (data != null && data != null)
                _toolProperties = data.props as ETLToolProperties;

            if (_toolProperties == null)
                return;

            // The properties must finish initializing before HasEmbeddedWorkflow and Workflow are
            // read below.
            await _toolProperties.InitializeAsync();

            _hasEmbeddedWorkspace = _toolProperties.HasEmbeddedWorkflow;
            Workspace = _toolProperties.Workflow;

           //Get embedded fmw when property sheet loads
            if (_hasEmbeddedWorkspace)
            {
                // The temporary file is created empty first, so the export has a unique target; on
                // a failed export it is deleted and _temp_workspace is reset, and ReadFMW then
                // finds nothing to read.
                _temp_workspace = GetTempFMWFileName();
                if (!await get_embedded_workspace())
                    DeleteTempWorkspace();
            }
            ReadFMW();
            // ShowEmbed depends on _workspace, which the Workspace setter above changed.
            NotifyPropertyChanged("ShowEmbed");
        }

        protected override Task CommitAsync()
        {
            ((base.Data as object[])[0] as ETLToolPropertyViewModel.propertysheet_data).props.Modified = true;
            _toolProperties.HasEmbeddedWorkflow = _hasEmbeddedWorkspace;
            _toolProperties.Workflow = _workspace;

            return Task.CompletedTask;
        }

        protected override void Uninitialize()
        {
            base.Uninitialize();

            try
            {
                // A failure while recording the active page is swallowed, so the temporary file
                // below is still deleted.
                if (this.IsSelected)
                {
                    var data = (base.Data as object[])[0] as ETLToolPropertyViewModel.propertysheet_data;
                    if (data != null)
                        data.active_page_id = this.ID;
                }
            }
            catch { }

            DeleteTempWorkspace();
            _toolProperties = null;
        }

        /// <summary>
        /// The embedded flag picks the source: the temporary export, or the linked path on disk.
        /// </summary>
        private void ReadFMW()
        {
            string workspace;
            if (HasEmbeddedWorkspace)
                workspace = _temp_workspace;
            else
            {
                // Workflow may not exist if this is a new ETL and there is no workspace yet
                if (!System.IO.File.Exists(_workspace) && !_toolProperties.NewETLTool )
                {
                    // Returns before the notifications at the end, so the preview values shown
                    // earlier stay as they were.
                    BannerText = GpResources.DataInteropWorkspace_File_Missing;
                    return;
                }
                workspace = _workspace;
            }

            if (!File.Exists(workspace))
                return;

            // An empty file yields null here, so it counts as not encrypted and falls through to
            // the scan, which finds no preview.
            var firstLine = File.ReadLines(workspace).FirstOrDefault();
            // A workspace whose first line is exactly "FMW0001" is treated as encrypted. An empty
            // or missing first line is treated as not encrypted.
            if (!string.IsNullOrEmpty(firstLine))
                _encrypted = firstLine == "FMW0001";
            else
                _encrypted = false;
            if (_encrypted)
            {
                _workspaceBytes = null;
                _lastSaveBuild = "";
                _lastSaveDate = "";
                _previewImageMessage = GpResources.DataInteropWorkspaceEncrypted;
                _hasNoPreviewImage = true;
            }
            else
            {
                using (StreamReader sr = new StreamReader(workspace))
                {

                    string line;
                    int lineCt = 0;
                    string lastSaveBuild = string.Empty;
                    string lastSaveDate = string.Empty;
                    byte[] previewImageBytes = null;
                    // Only the first 40 lines are scanned; a later matching line within them
                    // overwrites an earlier value.
                    while ((line = sr.ReadLine()) != null && lineCt < 40)
                    {
                        ++lineCt;
                        if (!String.IsNullOrEmpty(line))
                        {
                            if (line.Contains(@"PREVIEW_IMAGE"))
                            {
                                // For a line "name,ABCD)", offset is one past the first comma and
                                // the length drops the final character, giving "ABCD". With no
                                // comma, IndexOf returns -1, so offset is 0. Text that is not
                                // valid base64 makes FromBase64String throw FormatException.
                                int offset = line.IndexOf(',') + 1;
                                string base64string = line.Substring(offset, line.Length - offset - 1);
                                previewImageBytes = System.Convert.FromBase64String(base64string);
                            }
                            else if (line.Contains(@"LAST_SAVE_BUILD"))
                            {
                                // The value lies between the first double quote and the final
                                // character: for LAST_SAVE_BUILD "1234", fixOffset points after
                                // the quote and the trailing quote is dropped, giving 1234.
                                int fixOffset = line.IndexOf('\"') + 1;
                                lastSaveBuild = line.Substring(fixOffset,line.Length - fixOffset - 1);
                            }
                            else if (line.Contains(@"LAST_SAVE_DATE"))
                            {
                                int fixOffset = line.IndexOf('\"') + 1;
                                lastSaveDate = line.Substring(fixOffset, line.Length - fixOffset - 1);
                            }
                        }
                    }
                    _workspaceBytes = previewImageBytes;
                    // A readable workspace with no preview line gets the older-version message
                    // instead of an image.
                    if (_workspaceBytes == null)
                    {
                        _previewImageMessage = GpResources.DataInteropSavedWithOlderVersion;
                        _hasNoPreviewImage = true;
                    }
                    else
                    {
                        _hasNoPreviewImage = false;
                    }
                    _lastSaveBuild = lastSaveBuild;
                    _lastSaveDate = lastSaveDate;

                }
            }
            // Raised for both the encrypted and plain branches, so the bindings refresh after
            // every successful read.
            NotifyPropertyChanged("WorkspacePreview");
            NotifyPropertyChanged("LastSaveBuild");
            NotifyPropertyChanged("LastSaveDate");

            NotifyPropertyChanged("HasNoPreviewImage");
            NotifyPropertyChanged("HasEmbeddedWorkspace");
            NotifyPropertyChanged("PreviewImageMessage");
        }

        public byte[] WorkspacePreview => _workspaceBytes;

        public string LastSaveDate => _lastSaveDate;
        
        public string LastSaveBuild => _lastSaveBuild;

        public bool HasNoPreviewImage => _hasNoPreviewImage;

        public string PreviewImageMessage => _previewImageMessage;

        public string Workspace
        {
            get
            {
                // IsValid is set only by the setter below; an embedded workflow shows a resource
                // label in place of the path.
                if (IsValid)
                    return HasEmbeddedWorkspace ? GpResources.ToolGeneralEmbedded : _workspace;
                return null;
            }
            private set
            {
                IsValid = !String.IsNullOrEmpty(value);
                _workspace = value;
                NotifyPropertyChanged("Workspace");
            }
        }

        /// <summary>
        /// Each get builds a new command; both browse commands share handle_browse_button and
        /// differ only in title and save mode.
        /// </summary>
        public ICommand OnBrowseExisting => new RelayCommand(() =>
        {
            handle_browse_button(GpResources.DataInteropAddWorkspaceBrowse, false);
        }, true);

        public ICommand OnBrowseNew => new RelayCommand(() =>
        {
            handle_browse_button(GpResources.DataInteropNewWorkspaceBrowse, true);
        }, true);

        /// <summary>
        /// Returns true only when the dialog is confirmed and a path is assigned; a cancel leaves
        /// every field unchanged.
        /// </summary>
        private bool handle_browse_button(string title, bool bSaveNew = false)
        {
            var filter = new BrowseEnvironment("esri_browseDialogFilters_fmw_files");
            filter.Title = title;
            filter.IsSaveMode = false;
            filter.SaveLocation = true;
            if (bSaveNew)
            {
                filter.IsSaveMode = true;
                // A new workspace starts in the toolbox's folder; a null ToolboxPath gives a null
                // initial location.
                filter.InitialLocation = Path.GetDirectoryName(_toolProperties?.ToolboxPath);
            }

            var res = BrowseDialog.ShowDialog(filter);
            if (!res.HasValue || !res.Value)
                return false;

            var parentItem = filter.SelectedParent;
            var item = filter.SelectedText;
            if (bSaveNew)
            {
                if (parentItem == null)
                    return false;
                // The typed name goes into the chosen folder (a full path stays as it is), and
                // ChangeExtension appends .fmw when it has none.
                item = Path.Combine(parentItem.Path, item);
                if (!Path.HasExtension(item))
                    item = Path.ChangeExtension(item, ".fmw");
                Workspace = item;
                // Tells the tool properties whether the chosen path is still to be created or
                // already exists.
                _toolProperties.CreateNewWorkspace = true;
            }
            else
            {
                // Joined with a backslash by formatting rather than Path.Combine; for example,
                // C:\data and a become C:\data\a.fmw.
                var workspace = String.Format(@"{0}\{1}", parentItem.Path, item);
                if (!Path.HasExtension(workspace))
                    workspace = Path.ChangeExtension(workspace, ".fmw");
                Workspace = workspace;
                _toolProperties.CreateNewWorkspace = false;
            }

            // Re-reads so the preview matches the new path, then flags the page so the change can
            // be committed.
            ReadFMW();

            IsModified = true;

            return true;
        }

        public bool ShowEmbed
        {
            get
            {
                //Can not have an embedded (fmw) workflow for a new Python ETL, until it is serialized
                if (_toolProperties.NewETLTool)
                    return true;
                
                if (String.IsNullOrEmpty(_workspace) || !File.Exists(_workspace))
                    return false;
                return true;
            }
        }

        public bool HasEmbeddedWorkspace
        {
            get { return _hasEmbeddedWorkspace; }
        }

        public ICommand OnEmbed
        {
            get
            {
                return new RelayCommand(() => 
                {
                    // Turning embedding off with no linked path first asks where to save;
                    // cancelling leaves _workspace empty, and the command returns without
                    // toggling.
                    if (_hasEmbeddedWorkspace && String.IsNullOrEmpty(_workspace))
                    {
                        handle_browse_button(GpResources.DataInteropExportWorkspace, true);
                        if (String.IsNullOrEmpty(_workspace))
                            return;
                    }                                      
                    // After a successful save, the flag is still true, so this toggle
                    // turns it off.
                    _hasEmbeddedWorkspace = !_hasEmbeddedWorkspace;
                    NotifyPropertyChanged("HasEmbeddedWorkspace");
                    NotifyPropertyChanged("Workspace");
                    IsModified = true;

                }, () => _toolProperties?.CanAlter ?? false, true, true);
            }
        }

        /// <summary>
        /// The export runs on the QueuedTask thread. A tool without an editor counts as success and
        /// leaves the empty temporary file, which ReadFMW reads as a workspace with no preview. Any
        /// exception becomes false.
        /// </summary>
        private async Task<bool> get_embedded_workspace()
        {
            return await QueuedTask.Run<bool>(() => 
            {
                try
                {
                    if (_toolProperties.Editor == null)
                        return true;
                    return ((IETLToolEditor)_toolProperties.Editor).ExportWorkspace(_temp_workspace);
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }
        
        public string GetTempFMWFileName()
        {
            string tempWorkspace;

            do
            {
                // The dot in the random name is replaced with an underscore before .fmw is added,
                // and the loop repeats until the name is unused.
                tempWorkspace =  Path.Combine( Path.GetTempPath(), Path.GetRandomFileName().Replace('.', '_') + ".fmw");
            } while (File.Exists(tempWorkspace));
            // Creating and immediately closing the file reserves the name on disk.
            File.Create(tempWorkspace).Dispose();
            return tempWorkspace;
        }

        private void DeleteTempWorkspace()
        {
            try
            {
                // Delete errors are ignored, but the field is always cleared, so a second call
                // does nothing.
                if (!String.IsNullOrEmpty(_temp_workspace) && File.Exists(_temp_workspace))
                    File.Delete(_temp_workspace);
            }
            catch { }
            _temp_workspace = String.Empty;
        }

        public string BannerText
        {
            get { return _bannerText; }
            set
            {
                // IsBannerVisible is derived from _bannerText, so it is notified alongside it.
                SetProperty(ref _bannerText, value, "BannerText");
                NotifyPropertyChanged("IsBannerVisible");
            }
        }

        public bool IsBannerVisible
        {
            get { return !String.IsNullOrEmpty(_bannerText); }
        }

    }
}
