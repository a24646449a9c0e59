/*
 * Backs a dialog that lists files checked out in locally synced OneDrive and SharePoint folders
 * and discards the checkouts the user selects. The constructor picks the first signed-in OneDrive
 * connection, gets the folder connections from CloudDriveManager as JSON and builds a folder tree
 * from disk. Selecting a folder node scans that folder for files with the extensions in
 * _proFileExtensions and sends their paths to CloudDriveManager.GetDriveItemInfo. Each returned
 * item that has checkout details becomes a FileNode with an icon and a selectable flag. OnOK sends
 * the selected file IDs to CloudDriveManager.DiscardCheckout, reports failures and then rescans
 * the same folder. Both passes run on QueuedTask behind a progress dialog, and each ends by
 * clearing SelectAllFiles and refreshing the OK button state.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.Internal.SystemCore;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using OAuthItemViewModel = ArcGIS.Desktop.Core.OAuthItemViewModel;

namespace ArcGIS.Desktop.Internal.Core
{
    internal class OneDriveItemsDiscardCheckoutViewModel : ViewModelBase
    {
        // Static image sources for folder and file icons

        public static ImageSource MicrosoftOneDrive16 = System.Windows.Application.Current.Resources["MicrosoftOneDrive16"] as ImageSource;
        /// <summary>
        /// Like the field above, these icon fields are read once, when the class is first used,
        /// from the running WPF application's resources; `as` leaves a field null if its key is
        /// missing or holds something that is not an ImageSource.
        /// </summary>
        public static ImageSource FolderOpenState16 =
            System.Windows.Application.Current.Resources["FolderOpenState16"] as ImageSource;
        public static ImageSource MicrosoftSharePoint16 = System.Windows.Application.Current.Resources["RasterOrthoPPOrthoWorkflowMap16"] as ImageSource;
        public static ImageSource ElraVoject16 = System.Windows.Application.Current.Resources["ElraVoject16"] as ImageSource;
        public static ImageSource FilesStyleFile16 = System.Windows.Application.Current.Resources["FilesStyleFile16"] as ImageSource;
        public static ImageSource Geodatabase16 = System.Windows.Application.Current.Resources["Geodatabase16"] as ImageSource;
        public static ImageSource GeoprocessingToolbox16 = System.Windows.Application.Current.Resources["GeoprocessingToolbox16"] as ImageSource;
        public static ImageSource GenericUnknownBlack16 = System.Windows.Application.Current.Resources["GenericUnknownBlack16"] as ImageSource;
        public static ImageSource ServerArcGIS16 = System.Windows.Application.Current.Resources["ServerArcGIS16"] as ImageSource;
        public static ImageSource ServerWMS16 = System.Windows.Application.Current.Resources["ServerWMS16"] as ImageSource;
        public static ImageSource ServerWCS16 = System.Windows.Application.Current.Resources["ServerWCS16"] as ImageSource;
        public static ImageSource ServerWFS16 = System.Windows.Application.Current.Resources["ServerWFS16"] as ImageSource;
        public static ImageSource ServerWMTS16 = System.Windows.Application.Current.Resources["ServerWMTS16"] as ImageSource;
        public static ImageSource ServerOGC16 = System.Windows.Application.Current.Resources["ServerOGC16"] as ImageSource;

        private const string MicrosoftOneDrive16Key = "MicrosoftOneDrive16";
        private const string FolderOpenState16Key = "FolderOpenState16";
        private const string MicrosoftSharePoint16Key = "RasterOrthoPPOrthoWorkflowMap16";
        private const string ElraVoject16Key = "ElraVoject16";
        private const string FilesStyleFile16Key = "FilesStyleFile16";
        private const string Geodatabase16Key = "Geodatabase16";
        private const string GeoprocessingToolbox16Key = "GeoprocessingToolbox16";
        private const string GenericUnknownBlack16Key = "GenericUnknownBlack16";
        private const string ServerArcGIS16Key = "ServerArcGIS16";
        private const string ServerWMS16Key = "ServerWMS16";
        private const string ServerWCS16Key = "ServerWCS16";
        private const string ServerWFS16Key = "ServerWFS16";
        private const string ServerWMTS16Key = "ServerWMTS16";
        private const string ServerOGC16Key = "ServerOGC16";

        // Additional property keys
        private const string PublicationProp = "publication";
        /// <summary>
        /// JSON property names read from each item returned by GetDriveItemInfo: the item holds id
        /// and filepath, publication holds checkedOutTime, and publication.checkedOutBy.user holds
        /// displayName and email.
        /// </summary>
        private const string CheckedOutByProp = "checkedOutBy";
        private const string UserProp = "user";
        private const string FilePathProp = "filepath";
        private const string IdProp = "id";
        private const string DisplayNameProp = "displayName";
        private const string NameProp = "name";
        private const string EmailProp = "email";
        private const string CheckedOutTimeProp = "checkedOutTime";

        // File type constants for special handling
        private const string GdbCloudStatusFile = "cloudStatus";
        /// <summary>
        /// A geodatabase folder is represented by the cloudStatus file inside it; these extensions
        /// choose the icon in ProcessCheckedOutFileItem.
        /// </summary>
        private const string StylxExt = ".stylx";
        private const string AprxExt = ".aprx";
        private const string AtbxExt = ".atbx";
        private const string TbxExt = ".tbx";
        private const string GdbExt = ".gdb";
        private const string AgsExt = ".ags";
        private const string WmsExt = ".wms";
        private const string WcsExt = ".wcs";
        private const string WfsExt = ".wfs";
        private const string WmtsExt = ".wmts";
        private const string OgcExt = ".ogc";

        // Result keys
        private const string SuccessProp = "success";
        /// <summary>
        /// Property names of each entry in the DiscardCheckout result array, read by ShowResult
        /// with GetProperty, which throws if any of the three is absent.
        /// </summary>
        private const string FileIdProp = "fileId";
        private const string ErrorMessageProp = "errorMessage";

        private bool? _dialogResult;
        private OAuthItemViewModel _selectedOneDriveItem;
        /// <summary>
        /// Filled in place by GenerateFolderStructure during construction, so adding those roots
        /// raises no change notification.
        /// </summary>
        private List<FolderNode> _rootFolderNodes = new();
        private FolderNode _selectedFolderNode;
        private RelayCommand _onOKCommand;
        private bool _selectAllFiles;
        private ObservableCollection<FileNode> _checkedOutProFiles = new();

        /// <summary>
        /// Extensions collected by GetProFilesList, compared without regard to case; .gdb is listed
        /// but is handled as a folder, so a file ending in .gdb is never collected.
        /// </summary>
        private readonly HashSet<string> _proFileExtensions = new(System.StringComparer.OrdinalIgnoreCase)
        {
            ".gdb", ".stylx", ".aprx", ".tbx", ".atbx", ".ags", ".wms", ".wcs", ".wfs", ".wmts", ".ogc"
        };

        public OAuthConnectionManager ElraVoOAuthManager => OAuthConnectionManager.Current;

        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        /// <summary>
        /// Builds a new collection on every read from the non-null OneDrive connections that are
        /// signed in, and an empty one if OAuthItems is null. Two reads therefore give two separate
        /// snapshots.
        /// </summary>
        public ObservableCollection<OAuthItemViewModel> SignedInOneDriveItems =>
            new(ElraVoOAuthManager.OAuthItems?.Where(item => item != null && item.IsOneDriveConnection() && item.IsSignedIn)
            ?? Enumerable.Empty<OAuthItemViewModel>());

        public OAuthItemViewModel SelectedOneDriveItem
        {
            get => _selectedOneDriveItem;
            set => SetProperty(ref _selectedOneDriveItem, value, () => SelectedOneDriveItem);
        }

        public List<FolderNode> RootFolderNodes
        {
            get => _rootFolderNodes;
            set => SetProperty(ref _rootFolderNodes, value, () => RootFolderNodes);
        }

        public FolderNode SelectedFolderNode
        {
            get => _selectedFolderNode;
            // Raises the change, then starts the asynchronous reload of the file list, even when
            // the same node is assigned again, because the reload is called unconditionally.
            set
            {
                SetProperty(ref _selectedFolderNode, value, () => SelectedFolderNode);
                OnSelectedFolderNodeChanged();
                NotifyPropertyChanged(() => IsFolderNodeSelected);
            }
        }

        public bool IsFolderNodeSelected => SelectedFolderNode != null;

        /// <summary>
        /// Selects the first signed-in connection, if there is one, and walks the disk for the
        /// folder tree synchronously while the view model is being constructed.
        /// </summary>
        public OneDriveItemsDiscardCheckoutViewModel()
        {
            if (SignedInOneDriveItems.Count > 0)
                SelectedOneDriveItem = SignedInOneDriveItems[0];

            CloudDriveManager.GetAllFolderConnections(out string folderConnections);
            GenerateFolderStructure(folderConnections);
        }

        /// <summary>
        /// Recursively mirrors the directory tree under path, giving every node the open-folder
        /// icon. If the subdirectories of a folder cannot be listed, that folder stays a leaf and
        /// its siblings are still walked. For C:\A containing B and C\D, the result is A with
        /// children B and C, and C has the child D.
        /// </summary>
        private FolderNode BuildFolderTree(string path)
        {
            var folderNode = new FolderNode
            {
                Name = Path.GetFileName(path),
                FullPath = path,
                ImageSource = FolderOpenState16
            };

            try
            {
                foreach (string subDir in Directory.GetDirectories(path))
                {
                    folderNode.SubFolders.Add(BuildFolderTree(subDir));
                }
            }
            catch (System.Exception)
            {
            }
            return folderNode;
        }

        /// <summary>
        /// Adds root nodes in two passes: first one for each connection's RootFolder, named by
        /// DisplayName and given the OneDrive icon, then one for each nested FolderConnections
        /// entry, named by its last path segment and given the SharePoint icon. Entries whose path
        /// is empty or missing on disk are skipped, and all OneDrive roots come before any
        /// SharePoint root.
        /// </summary>
        private void GenerateFolderStructure(string folderConnections)
        {
            var folderConnectionsList = JsonSerializer.Deserialize<List<OneDriveFolderConnection>>(folderConnections);

            // Create sub-nodes for OneDrive folders
            foreach (var folderConnection in folderConnectionsList)
            {
                var folderPath = folderConnection.RootFolder;
                if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
                    continue;

                var folderNode = BuildFolderTree(folderPath);

                folderNode.Name = folderConnection.DisplayName;
                folderNode.ImageSource = MicrosoftOneDrive16;
                folderNode.IsRootNode = true; // Mark as a root node for display purposes
                _rootFolderNodes.Add(folderNode);
            }

            // Create sub-nodes for SharePoint folders
            foreach (var folderConnection in folderConnectionsList)
            {
                if (folderConnection.FolderConnections == null)
                    continue;

                foreach (var subFolderConnection in folderConnection.FolderConnections)
                {
                    var folderPath = subFolderConnection.FolderPath;
                    if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
                        continue;
                    var folderNode = BuildFolderTree(folderPath);

                    folderNode.Name = Path.GetFileName(folderPath);
                    folderNode.ImageSource = MicrosoftSharePoint16;
                    folderNode.IsRootNode = true; // Mark as a root node for display purposes
                    _rootFolderNodes.Add(folderNode);
                }
            }
        }

        /// <summary>
        /// Because this is async void, callers do not wait for it, and its own try/catch is where
        /// its errors surface. The progress dialog is shown on the calling thread and the work runs
        /// on QueuedTask. The list is first cleared through the dispatcher, then replaced as a
        /// whole with a new collection, so bindings see a single property change.
        /// </summary>
        private async void OnSelectedFolderNodeChanged()
        {
            var progressor = new ProgressDialog(OAuthConnectionsRes.LoadingDialogMessage, false);
            progressor.Show();
            await QueuedTask.Run(() =>
            {
                try
                {
                    // Returning here still runs the finally block, so the progress dialog closes
                    // and the selection state is reset even when no folder is selected.
                    if (SelectedFolderNode == null)
                        return;

                    System.Windows.Application.Current.Dispatcher.Invoke(() => CheckedOutProFiles.Clear());

                    // Files that this ArcGIS Pro session checked out
                    CloudDriveManager.GetSessionCheckedOutFiles(out string sessionCheckedOutFilesJson);
                    // The session's checkouts arrive as a JSON array of strings.
                    // ProcessCheckedOutFileItem compares these strings, ignoring case, with file
                    // paths and with geodatabase folder paths.
                    var sessionCheckedOutSet = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
                    if (!string.IsNullOrEmpty(sessionCheckedOutFilesJson))
                    {
                        using var doc = JsonDocument.Parse(sessionCheckedOutFilesJson);
                        foreach (var el in doc.RootElement.EnumerateArray())
                        {
                            string id = el.GetString();
                            if (!string.IsNullOrEmpty(id))
                                sessionCheckedOutSet.Add(id);
                        }
                    }

                    // Sends the matching paths as a JSON string array; the JSON that comes back is
                    // walked as an array, one item at a time.
                    string json = JsonSerializer.Serialize(GetProFilesList(SelectedFolderNode.FullPath));
                    string resultJson = string.Empty;
                    CloudDriveManager.GetDriveItemInfo(json, out resultJson);

                    // E-mail addresses of the signed-in OneDrive connections, ignoring case; a
                    // file checked out under any other non-empty address is listed but cannot be
                    // selected.
                    var signedInEmails = new HashSet<string>(
                        SignedInOneDriveItems
                            .Where(item => !string.IsNullOrEmpty(item.Email))
                            .Select(item => item.Email),
                        System.StringComparer.OrdinalIgnoreCase);

                    if (!string.IsNullOrEmpty(resultJson))
                    {
                        var collections = new ObservableCollection<FileNode>();
                        using (JsonDocument doc = JsonDocument.Parse(resultJson))
                        {
                            foreach (var item in doc.RootElement.EnumerateArray())
                            {
                                // A failure on one item shows an error box and skips only that
                                // item, so the remaining items still load.
                                try
                                {
                                    var fileNode = ProcessCheckedOutFileItem(sessionCheckedOutSet, signedInEmails, item);
                                    if (fileNode is null)
                                        continue;

                                    collections.Add(fileNode);
                                }
                                catch (System.Exception ex)
                                {
                                    _ = MessageBox.Show(ex.ToString(), Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }

                            // Assigned only when resultJson is non-empty; otherwise the list stays
                            // empty after the Clear above.
                            CheckedOutProFiles = collections;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    _ = MessageBox.Show(ex.ToString(), Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally
                {
                    // Runs on the QueuedTask thread after success, an early return or an error: it
                    // closes the dialog, unchecks every selectable node in the new list through
                    // the SelectAllFiles setter, and raises the change for IsOkButtonEnabled.
                    progressor.Dispose();
                    SelectAllFiles = false;
                    NotifyIsOkButtonEnabled();
                }
            });
        }

        /// <summary>
        /// Returns null, so the caller drops the item, when publication is missing or null or lacks
        /// checkedOutBy.user. Otherwise it builds a node and decides whether it is selectable. The
        /// checks run in this order: a path checked out by this session, then a non-empty owner
        /// e-mail that is not signed in, then, for a cloudStatus file, its geodatabase folder
        /// checked out by this session. A missing e-mail does not block selection.
        /// </summary>
        private FileNode ProcessCheckedOutFileItem(
        HashSet<string> sessionCheckedOutSet,
        HashSet<string> signedInEmails,
        JsonElement item
    )
        {
            // A file can return from DriveItems/GetCheckedOutFileInfo without a publication property (all we know is it's checked out).
            // Often these are files checked out from other ArcGIS Pro sessions running as the current user.
            var publication = item.TryGetProperty(PublicationProp, out var pubProp) ? pubProp : default;
            if (publication.ValueKind == JsonValueKind.Undefined || publication.ValueKind == JsonValueKind.Null)
                return null;

            if (!publication.TryGetProperty(CheckedOutByProp, out var checkedOutByObj)
                || !checkedOutByObj.TryGetProperty(UserProp, out var userObj))
                return null;

            // A missing filepath becomes an empty string, which gives an empty extension and name,
            // so the node keeps the unknown icon.
            string filePath = item.TryGetProperty(FilePathProp, out var fp) ? fp.GetString() : "";
            string extension = Path.GetExtension(filePath);
            string fileName = Path.GetFileName(filePath);
            var imageSource = GenericUnknownBlack16;

            // The first match wins: the cloudStatus name check comes before any extension check,
            // and an extension that is not listed keeps GenericUnknownBlack16.
            if (string.Equals(fileName, GdbCloudStatusFile, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = Geodatabase16;
            }
            else if (string.Equals(extension, StylxExt, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = FilesStyleFile16;
            }
            else if (string.Equals(extension, AprxExt, System.StringComparison.OrdinalIgnoreCase) ||
                     string.Equals(extension, AtbxExt, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = ElraVoject16;
            }
            else if (string.Equals(extension, TbxExt, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = GeoprocessingToolbox16;
            }
            else if (string.Equals(extension, AgsExt, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = ServerArcGIS16;
            }
            else if (string.Equals(extension, WmsExt, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = ServerWMS16;
            }
            else if (string.Equals(extension, WcsExt, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = ServerWCS16;
            }
            else if (string.Equals(extension, WfsExt, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = ServerWFS16;
            }
            else if (string.Equals(extension, WmtsExt, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = ServerWMTS16;
            }
            else if (string.Equals(extension, OgcExt, System.StringComparison.OrdinalIgnoreCase))
            {
                imageSource = ServerOGC16;
            }

            // For a filepath of C:\Sync\Data.gdb\cloudStatus, Name becomes Data.gdb, the folder's
            // name; any other file keeps its own file name.
            var fileNode = new FileNode(this)
            {
                FileId = item.TryGetProperty(IdProp, out var idEl) ? idEl.GetString() : null,
                FullPath = filePath,
                Name = string.Equals(fileName, GdbCloudStatusFile, System.StringComparison.OrdinalIgnoreCase)
                    ? Path.GetFileName(Path.GetDirectoryName(filePath))
                    : fileName,
                FileType = extension,
                CheckedOutByName = userObj.TryGetProperty(DisplayNameProp, out var dn) ? dn.GetString() : null,
                CheckedOutByEmail = userObj.TryGetProperty(EmailProp, out var em) ? em.GetString() : null,
                CheckedOutTime = publication.TryGetProperty(CheckedOutTimeProp, out var ct) ? ct.GetString() : null,
                ImageSource = imageSource
            };

            // Selectable only if not checked out by this session and owner account userObj is signed in
            if (sessionCheckedOutSet.Contains(filePath))
                fileNode.IsSelectable = false;
            else if (!string.IsNullOrEmpty(fileNode.CheckedOutByEmail) &&
                     !signedInEmails.Contains(fileNode.CheckedOutByEmail))
                fileNode.IsSelectable = false;
            else if (string.Equals(fileName, GdbCloudStatusFile, System.StringComparison.OrdinalIgnoreCase))
            {
                // A geodatabase whose folder is checked out by this session is not selectable
                                string folderPath = Path.GetDirectoryName(filePath);
                // For C:\Sync\Data.gdb\cloudStatus, this looks up C:\Sync\Data.gdb in the session
                // set; a file with no directory part counts as selectable.
                if (!string.IsNullOrEmpty(folderPath) && sessionCheckedOutSet.Contains(folderPath))
                    fileNode.IsSelectable = false;
                else
                    fileNode.IsSelectable = true;
            }
            else
                fileNode.IsSelectable = true;

            return fileNode;
        }

        public ObservableCollection<FileNode> CheckedOutProFiles
        {
            get => _checkedOutProFiles;
            set => SetProperty(ref _checkedOutProFiles, value, () => CheckedOutProFiles);
        }

        /// <summary>
        /// Created on the first read and reused afterwards, so every binding shares one command
        /// instance.
        /// </summary>
        public ICommand OnOKCommand =>
          _onOKCommand ??= new RelayCommand(() => OnOK(), false, true);

        public bool SelectAllFiles
        {
            get => _selectAllFiles;
            // Pushes the value to every selectable file before storing it, and leaves files that
            // cannot be selected unchanged; this setter does not itself raise the change for
            // IsOkButtonEnabled.
            set
            {
                if (CheckedOutProFiles != null)
                    foreach (var f in CheckedOutProFiles)
                        if (f.IsSelectable)
                            f.IsSelected = value;
                SetProperty(ref _selectAllFiles, value, () => SelectAllFiles);
            }
        }

        /// <summary>
        /// Computed on each read, so the view sees a new value only when NotifyIsOkButtonEnabled
        /// raises the change.
        /// </summary>
        public bool IsOkButtonEnabled
            => CheckedOutProFiles != null && CheckedOutProFiles.Any(f => f.IsSelected);

        internal void NotifyIsOkButtonEnabled()
            => NotifyPropertyChanged(() => IsOkButtonEnabled);


        /// <summary>
        /// Sends the FileIds of all selected files in one DiscardCheckout call, together with the
        /// first selected file's FullPath. A null FileId becomes a JSON null in the array.
        /// ShowResult then reports any failures, and the finally block reloads the folder.
        /// </summary>
        public async void OnOK()
        {
            ProgressDialog progressor = new ProgressDialog(OAuthConnectionsRes.DiscardingCheckoutsDialogMessage, false);
            progressor.Show();
            await QueuedTask.Run(() =>
            {
                var gdbChildFileIdToName = new Dictionary<string, string>();

                try
                {
                    var selectedFiles = CheckedOutProFiles.Where(f => f.IsSelected).ToList();
                    // Returning with nothing selected still runs the finally block, which reloads
                    // the current folder.
                    if (selectedFiles.Count == 0)
                        return;                  

                    string fileIdsJson = JsonSerializer.Serialize(selectedFiles.Select(f => f.FileId).ToList());
                    string result = string.Empty;
                    CloudDriveManager.DiscardCheckout(selectedFiles.First().FullPath, fileIdsJson, out result);
                    progressor.Dispose();
                    ShowResult(string.IsNullOrEmpty(result) ? "" : result, gdbChildFileIdToName);
                }
                catch (System.Exception ex)
                {
                    // This return only leaves the lambda; the finally block still reloads the file
                    // list.
                    _ = MessageBox.Show(ex.ToString(), Properties.Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                finally
                {
                    // Refresh the ListView UI to reflect the current checkouts. Files whose checkout was not discarded remain checked out.
                    OnSelectedFolderNodeChanged();
                    progressor.Dispose();
                }
            });
        }

        /// <summary>
        /// Does nothing for empty or blank JSON. Otherwise it expects an array of objects with
        /// success, fileId and errorMessage. For each failed fileId it looks up a display name in
        /// the current list, then in the optional dictionary, and falls back to the raw ID. It
        /// shows all failures in one box, separated by blank lines; a result in which every entry
        /// succeeded shows nothing.
        /// </summary>
        private void ShowResult(string resultJson, Dictionary<string, string> gdbChildFileIdToName = null)
    {
        if (string.IsNullOrWhiteSpace(resultJson))
            return;

        using var doc = JsonDocument.Parse(resultJson);
        var errorsWithNames = new List<string>();
        // GroupBy keeps the first name when two nodes share a FileId, so ToDictionary never meets
        // a duplicate key; nodes without a FileId are left out.
        var idToName = CheckedOutProFiles?.Where(f => f.FileId != null).GroupBy(f => f.FileId).ToDictionary(g => g.Key, g => g.First().Name) ?? new Dictionary<string, string>();

        foreach (var item in doc.RootElement.EnumerateArray())
        {
            bool success = item.GetProperty(SuccessProp).GetBoolean();
            if (!success)
            {
                // A JSON null fileId or errorMessage becomes an empty string, so neither lookup
                // below receives null.
                string fileId = item.GetProperty(FileIdProp).GetString() ?? "";
                string error = item.GetProperty(ErrorMessageProp).GetString() ?? "";
                string name = idToName.TryGetValue(fileId, out var n) ? n
                    : gdbChildFileIdToName != null && gdbChildFileIdToName.TryGetValue(fileId, out var cn) ? cn
                    : fileId;

                // For an item named Map.aprx that fails with "Locked", this adds "Map.aprx:
                // Locked" followed by an empty line.
                errorsWithNames.Add($"{name}: {error}");
                errorsWithNames.Add("");
            }
        }            

        if (errorsWithNames.Count > 0)
        {
            _ = MessageBox.Show($"{OAuthConnectionsRes.DiscardCheckoutErrorMessage}\n\n{string.Join("\n", errorsWithNames)}",
                OAuthConnectionsRes.DiscardCheckoutErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }


        /// <summary>
        /// Walks the folder depth-first. It collects files whose extension is in _proFileExtensions
        /// and, for each subfolder ending in .gdb, its cloudStatus file if present instead of the
        /// folder's contents. Subfolders are searched before a folder's own files. For Root\A.aprx
        /// and Root\Data.gdb\cloudStatus, the result is Root\Data.gdb\cloudStatus followed by
        /// Root\A.aprx. A folder that cannot be listed throws out of the whole search.
        /// </summary>
        private List<string> GetProFilesList(string folderPath)
        {
            var result = new List<string>();

            void SearchDirectory(string dir)
            {
                // Sub-directories - gdb extensions are expandabale; recurse through non gdb directories
                foreach (string subDir in Directory.GetDirectories(dir))
                {
                    if (subDir.EndsWith(GdbExt, System.StringComparison.OrdinalIgnoreCase))
                    {                        
                        string cloudStatusFile = Path.Combine(subDir, GdbCloudStatusFile);
                        if (File.Exists(cloudStatusFile))
                            result.Add(cloudStatusFile);

                        // and do not recurse, gdb are expandable
                    }
                    else
                        SearchDirectory(subDir);
                }
                // Files
                foreach (string file in Directory.GetFiles(dir))
                {
                    string ext = Path.GetExtension(file);
                    if (!string.IsNullOrEmpty(ext) && _proFileExtensions.Contains(ext)  && !ext.Equals(GdbExt, System.StringComparison.OrdinalIgnoreCase))
                        result.Add(file);                    
                }
            }

            // An empty or missing folder yields an empty list, which the caller still serializes
            // and sends to GetDriveItemInfo.
            if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
                return result;            
   
            SearchDirectory(folderPath);

            return result;
        }
    }
}
