/*
 * Holds the state and commands of a dock pane that exports a Reviewer batch job (.rbj) to
 * attribute rule CSV files. Three inputs can come from browse dialogs or from bound text: the
 * batch job file, an output folder and an optional destination geodatabase. Each input setter
 * normalizes its value, clears IsFinished and raises IsReady, because IsReady is computed from the
 * backing fields and raises no change of its own. Export hands the three paths to
 * DataReviewerModule.BatchJobManager, then reads the summary XML that appears in the output folder
 * and builds the Summary FlowDocument from it. Both destination workspace setters write
 * _destinationWorkspaceError, and IsReady and the IDataErrorInfo indexer read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using System.IO;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System.Reflection;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Editing;
using System.Runtime.InteropServices;
using System.Windows;
using ArcGIS.Desktop.Mapping;


namespace ArcGIS.Desktop.DataReviewer.ReviewerBatchJobs
{
    /// <summary>
    /// View model of the export pane. It is a DockPane, so SetProperty and NotifyPropertyChanged
    /// raise the change events that the bound view listens to.
    /// </summary>
    [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
    public class ExportBatchJobToAttributeRulesDockPane : DockPane, IDataErrorInfo
    {
        /// <summary>
        /// File name part of _batchJobFile, shown in the UI. Only the BatchJobFile setter writes
        /// it.
        /// </summary>
        private string _batchJobFileName;
        private string _batchJobFile;
        private bool _readOnly = false;
        /// <summary>
        /// Last path segment of _outputCSVLocation, written only by the OutputCSVLocation setter.
        /// </summary>
        private string _outputCSVLocationName;
        private string _outputCSVLocation;
        private Item _destinationWorkspace;
        /// <summary>
        /// Validation text for the destination workspace. Both workspace setters reset it to empty
        /// first. A non-empty value makes IsReady false and is what the indexer returns for the
        /// workspace name and path.
        /// </summary>
        private string _destinationWorkspaceError;
        private string _destinationWorkspacePath;
        private string _destinationWorkspaceName;
        private ICommand _chooseBatchJobFileCommand;
        private ICommand _chooseOutputCSVLocationCommand;
        private ICommand _chooseDestinationWorkspaceCommand;
        private ICommand _exportCommand;
        /// <summary>
        /// True after an export has run, and cleared whenever an input changes, so an old summary
        /// is not taken to match new inputs.
        /// </summary>
        private bool _isFinished = false;
        private bool _isRunning = false;
        /// <summary>
        /// Path of the summary XML read by the last export, or empty when that export failed.
        /// </summary>
        private string _summaryFilePath;
        private FlowDocument _summary;
        /// <summary>
        /// Cached result of GetVersion. It stays null until the first call.
        /// </summary>
        private string _version;

        /// <summary>
        /// Read-only name shown for the selected batch job. It is set from the BatchJobFile setter.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public string BatchJobFileName
        {
            get
            {
                return _batchJobFileName;
            }
            private set
            {
                SetProperty(ref _batchJobFileName, value, () => BatchJobFileName);
            }
        }

        /// <summary>
        /// Full path of the .rbj file to export. The user can type it or pick it in
        /// ChooseBatchJobFile.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public string BatchJobFile
        {
            get
            {
                return _batchJobFile;
            }
            set
            {
                SetProperty(ref _batchJobFile, value, () => BatchJobFile);
                // Any exception from Path.GetFileName leaves the displayed name empty, so a bad
                // typed path does not fail the binding. The indexer reports a missing file
                // separately.
                if (!String.IsNullOrEmpty(_batchJobFile))
                {
                    try
                    {
                        BatchJobFileName = Path.GetFileName(_batchJobFile);
                    }
                    catch
                    {
                        BatchJobFileName = "";
                    }
                }
                else
                {
                    BatchJobFileName = "";
                }
                // A changed input makes the last result stale. IsReady has no setter, so its
                // change is raised by hand.
                IsFinished = false;
                NotifyPropertyChanged(nameof(IsReady));
            }
        }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                SetProperty(ref _readOnly, value, () => ReadOnly);
            }
        }

        /// <summary>
        /// Read-only folder name shown for the output location. It is derived in the
        /// OutputCSVLocation setter.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public string OutputCSVLocationName
        {
            get
            {
                return _outputCSVLocationName;
            }
            private set
            {
                SetProperty(ref _outputCSVLocationName, value, () => OutputCSVLocationName);
            }
        }

        /// <summary>
        /// Folder that receives the CSV files and the summary XML. Relative input is resolved
        /// against the project home folder.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public string OutputCSVLocation
        {
            get
            {
                return _outputCSVLocation;
            }
            set
            {
                // Returns the text after the last separator of either kind. It returns null for
                // null and the whole string when there is no separator. Example: C:\Out\Rules
                // gives Rules.
                Func<string, string> getName = delegate (string path)
                {
                    if (path == null)
                        return null;

                    for (int n = path.Length; --n >= 0;)
                    {
                        if (path[n].Equals(Path.DirectorySeparatorChar) || path[n].Equals(Path.AltDirectorySeparatorChar))
                        {
                            return path.Substring(n + 1, path.Length - n - 1);
                        }
                    }

                    return path;
                };

                //Get a normalized path with .\ path separator and remove any trailing separators
                string adjustedPath = value?.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
                // A path that is not fully qualified has any root removed and is then placed under
                // the project home folder. Example: \exports\csv has root \, leaves exports\csv,
                // and becomes <home>\exports\csv. C:exports has root C: and becomes
                // <home>\exports.
                if (!String.IsNullOrEmpty(adjustedPath) && !Path.IsPathFullyQualified(adjustedPath))
                {
                    string rootpath = Path.GetPathRoot(adjustedPath);
                    if (!string.IsNullOrEmpty(rootpath))
                        adjustedPath = adjustedPath.Substring(rootpath.Length);
                    var path = String.IsNullOrEmpty(adjustedPath) ? "" : System.IO.Path.Combine(Project.Current.HomeFolderPath, adjustedPath);
                    SetProperty(ref _outputCSVLocation, path, () => OutputCSVLocation);
                }
                else
                {
                    SetProperty(ref _outputCSVLocation, adjustedPath, () => OutputCSVLocation);
                }
                // The name is taken from the stored value, so it reflects the home-folder
                // combination when one was made.
                OutputCSVLocationName = getName(_outputCSVLocation);
                IsFinished = false;
                NotifyPropertyChanged(nameof(IsReady));
            }
        }

        /// <summary>
        /// Destination geodatabase as a project Item. It is assigned from the browse dialog, and
        /// the setter mirrors the item into the name and path properties.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public Item DestinationWorkspace
        {
            get
            {
                return _destinationWorkspace;
            }
            set
            {
                // The error is cleared even when the item is unchanged, because an item picked in
                // the dialog replaces any error left by typed text.
                _destinationWorkspaceError = "";
                if (SetProperty(ref _destinationWorkspace, value, () => DestinationWorkspace))
                {
                    IsFinished = false;
                    DestinationWorkspaceName = (value != null) ? value.Name : null;
                    // The path backing field is set directly, not through the
                    // DestinationWorkspacePath setter. This avoids rebuilding an Item from the
                    // path and re-running path validation.
                    SetProperty(ref _destinationWorkspacePath, (value != null) ? value.Path : null, () => DestinationWorkspacePath);
                }
            }
        }

        /// <summary>
        /// Destination geodatabase as typed text. The setter tries to turn the path into an Item
        /// and records any failure in _destinationWorkspaceError.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public string DestinationWorkspacePath
        {
            get
            {
                return _destinationWorkspacePath;
            }
            set
            {
                _destinationWorkspaceError = "";
                if (SetProperty(ref _destinationWorkspacePath, value, () => DestinationWorkspacePath))
                {
                    // An empty path clears the item and name and returns before the error checks.
                    if (String.IsNullOrEmpty(value))
                    {
                        DestinationWorkspaceName = null;
                        SetProperty(ref _destinationWorkspace, null, () => DestinationWorkspace);
                        return;
                    }
                    try
                    {
                        // ItemFactory builds the item from the path. A null result counts as an
                        // invalid database, but the typed text is still shown as the name.
                        Item item = ItemFactory.Instance.Create(value, ItemFactory.ItemType.PathItem);
                        if (item == null)
                        {
                            _destinationWorkspaceError = "Invalid database";
                        }
                        DestinationWorkspaceName = item?.Name ?? value;
                        SetProperty(ref _destinationWorkspace, item, () => DestinationWorkspace);
                    }
                    catch (Exception e)
                    {
                        _destinationWorkspaceError = e.Message;
                        DestinationWorkspaceName = value;
                        SetProperty(ref _destinationWorkspace, null, () => DestinationWorkspace);
                    }
                    // The path change was already raised at the SetProperty call, before the error
                    // was known. Raising it again makes the binding query the indexer again and
                    // show the new error.
                    NotifyPropertyChanged(nameof(DestinationWorkspacePath));
                    NotifyPropertyChanged(nameof(IsReady));
                }
            }
        }

        /// <summary>
        /// Display name of the destination workspace. It is the item name, or the raw typed path
        /// when no item could be made.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public string DestinationWorkspaceName
        {
            get
            {
                return _destinationWorkspaceName;
            }
            private set
            {
                SetProperty(ref _destinationWorkspaceName, value, () => DestinationWorkspaceName);
                // This runs on every assignment, even when the name is unchanged, so any workspace
                // edit resets IsFinished.
                IsFinished = false;
            }
        }

        /// <summary>
        /// Each command property builds its RelayCommand on first get and returns the same instance
        /// afterwards. Every one passes true as the second constructor argument.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public ICommand ChooseBatchJobFileCommand
        {
            get
            {
                if (_chooseBatchJobFileCommand == null)
                {
                    _chooseBatchJobFileCommand = new RelayCommand(() => ChooseBatchJobFile(), true);
                }

                return _chooseBatchJobFileCommand;
            }
        }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public ICommand ChooseOutputCSVLocationCommand
        {
            get
            {
                if (_chooseOutputCSVLocationCommand == null)
                {
                    _chooseOutputCSVLocationCommand = new RelayCommand(() => ChooseOutputCSVLocation(), true);
                }

                return _chooseOutputCSVLocationCommand;
            }
        }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public ICommand ChooseDestinationWorkspaceCommand
        {
            get
            {
                if (_chooseDestinationWorkspaceCommand == null)
                {
                    _chooseDestinationWorkspaceCommand = new RelayCommand(() => ChooseDestinationWorkspace(), true);
                }
                return _chooseDestinationWorkspaceCommand;
            }
        }

        /// <summary>
        /// Runs Export. The lambda returns the Task from Export.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public ICommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    _exportCommand = new RelayCommand(() => Export(), true);
                }

                return _exportCommand;
            }
        }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public bool IsFinished
        {
            get
            {
                return _isFinished;
            }
            set
            {
                SetProperty(ref _isFinished, value, () => IsFinished);
            }
        }

        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
                SetProperty(ref _isRunning, value, () => IsRunning);
            }
        }

        /// <summary>
        /// True once a batch job file and an output folder are set and no workspace error is
        /// recorded. The workspace itself is optional. Example: file and folder set with an empty
        /// workspace path gives true. A workspace path that failed to resolve gives false.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public bool IsReady
        {
            get
            {
                if (!String.IsNullOrEmpty(_batchJobFile) && !String.IsNullOrEmpty(_outputCSVLocation) && String.IsNullOrEmpty(_destinationWorkspaceError))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Location of the summary XML read by the last run. Export sets it, and sets it to empty
        /// when the export fails.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public string SummaryFilePath
        {
            get
            {
                return _summaryFilePath;
            }
            set
            {
                SetProperty(ref _summaryFilePath, value, () => SummaryFilePath);
            }
        }

        /// <summary>
        /// Formatted result of the last export, or the error text when the export failed.
        /// </summary>
        [Obsolete("Data quality workflows and related tools based on the Reviewer Workspace are deprecated. As a result, the Data Reviewer Assembly and Namespaces will be removed at ArcGIS Pro 4.0, the next major release. It is recommended that users migrate to ArcGIS Data Reviewer attribute rules-based workflows. Learn more about migrating to attribute rules, https://www.blog.example/migrating-to-attribute-rules/", DiagnosticId = "ELRAVO40", UrlFormat = "https://www.blog.example/migrating-to-attribute-rules/")]
        public FlowDocument Summary
        {
            get
            {
                return _summary;
            }
            private set
            {
                SetProperty(ref _summary, value, () => Summary);
            }
        }

        /// <summary>
        /// Opens a single-selection browse dialog limited to .rbj files, starting in the project
        /// home folder when there is one. Cancelling leaves BatchJobFile unchanged. Otherwise the
        /// first selected item's path goes through the BatchJobFile setter.
        /// </summary>
        private void ChooseBatchJobFile()
        {
            var filter = new BrowseProjectFilter();
            filter.FileExtension = ".rbj";
            filter.BrowsingFilesMode = true;
            filter.BlockAllFileIdentification = false;
            filter.Name = "Reviewer Batch Job Files (.rbj)";
            BrowseEnvironment browse = new BrowseEnvironment(filter);
            browse.Title = RevBatchJobsRes.SelectReviewerBatchJobFile;
            browse.IsSaveMode = false;
            browse.IsMultipleSelect = false;
            browse.SaveLocation = true;
            browse.FileExtension = ".rbj";

            if (Project.Current != null && !String.IsNullOrWhiteSpace(Project.Current.HomeFolderPath))
            {
                browse.InitialLocation = Project.Current.HomeFolderPath;
            }
            bool? res = BrowseDialog.ShowDialog(browse);
            if (res.GetValueOrDefault())
            {
                Item item = browse.SelectedItems.FirstOrDefault();
                if (item != null)
                {
                    BatchJobFile = item.Path;
                }
            }
        }

        private void ChooseOutputCSVLocation()
        {
            // The folders filter ID limits the dialog to folders. The chosen path still goes
            // through the OutputCSVLocation setter and its normalization.
            var browse = new BrowseEnvironment("esri_browseDialogFilters_folders");
            browse.Title = RevBatchJobsRes.SelectOutputCSVLocation;
            browse.IsSaveMode = false;
            browse.IsMultipleSelect = false;
            browse.SaveLocation = true;

            // The dialog opens at the current output folder first and falls back to the project
            // home folder.
            if (!string.IsNullOrEmpty(OutputCSVLocation))
            {
                browse.InitialLocation = OutputCSVLocation;
            }
            else if (Project.Current != null && !String.IsNullOrWhiteSpace(Project.Current.HomeFolderPath))
            {
                browse.InitialLocation = Project.Current.HomeFolderPath;
            }
            bool? res = BrowseDialog.ShowDialog(browse);
            if (res.GetValueOrDefault())
            {
                Item item = browse.SelectedItems.FirstOrDefault();
                if (item != null)
                {
                    OutputCSVLocation = item.Path;
                }
            }
        }

        /// <summary>
        /// Picks a geodatabase. The dialog opens at the current workspace path first, then at the
        /// project default geodatabase.
        /// </summary>
        private void ChooseDestinationWorkspace()
        {
            var browse = new BrowseEnvironment("esri_browseDialogFilters_geodatabases");
            browse.Title = RevBatchJobsRes.SelectDestinationWorkspace;
            browse.IsSaveMode = false;
            browse.IsMultipleSelect = false;
            browse.SaveLocation = true;

            if (!string.IsNullOrEmpty(DestinationWorkspacePath))
            {
                browse.InitialLocation = DestinationWorkspacePath;
            }
            else if (Project.Current != null && !String.IsNullOrWhiteSpace(Project.Current.DefaultGeodatabasePath))
            {
                browse.InitialLocation = Project.Current.DefaultGeodatabasePath;
            }
            bool? res = BrowseDialog.ShowDialog(browse);
            if (res.GetValueOrDefault())
            {
                // The first selected item is assigned directly to DestinationWorkspace. If the
                // dialog reports success with nothing selected, this assigns null and clears the
                // workspace.
                DestinationWorkspace = browse.SelectedItems.FirstOrDefault();
            }
        }

        /// <summary>
        /// Runs the conversion and builds the result view. IsRunning is true for the whole run. Any
        /// exception ends up in Summary instead of propagating. IsFinished becomes true at the end
        /// whether the run succeeded or failed.
        /// </summary>
        private async Task Export()
        {
            IsRunning = true;
            IsFinished = false;
            try
            {
                // The output folder is created before the load, so the CSV files and the summary
                // have somewhere to go.
                if (!Directory.Exists(OutputCSVLocation))
                {
                    Directory.CreateDirectory(OutputCSVLocation);
                }
                ItemInfoValue? itemInfoValue = await ItemInfoHelper.GetItemInfoValueAsync(_destinationWorkspacePath);
                string dataConnection = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemInfoValue);
                // BatchJobManager receives the batch job, the output folder and the workspace
                // path. The summary is read from the output folder after this call.
                await DataReviewerModule.BatchJobManager.LoadRevBatchJobFile(_batchJobFile, _outputCSVLocation, _destinationWorkspacePath);

                SummaryFilePath = Path.Combine(OutputCSVLocation, "BatchJob_Summary.xml");
                // Without a summary file, Summary keeps its previous value and only IsFinished
                // changes.
                if (File.Exists(SummaryFilePath))
                {
                    string text = File.ReadAllText(SummaryFilePath);
                    var doc = new XmlDocument();
                    doc.LoadXml(text);
                    // Only the last RevBatchJobSummary element under the root is read, so any
                    // earlier summary elements in the same file are ignored.
                    XmlNode summaryNode = doc.DocumentElement.SelectSingleNode("RevBatchJobSummary[last()]");
                    string CountOfSupported = summaryNode.SelectSingleNode("CountOfSupported").InnerText;
                    string CountOfUnsupported = summaryNode.SelectSingleNode("CountOfUnsupported").InnerText;
                    string CountOfConverted = summaryNode.SelectSingleNode("CountOfConverted").InnerText;
                    string CountOfErrors = summaryNode.SelectSingleNode("CountOfErrors").InnerText;
                    string CountOfCSVFiles = summaryNode.SelectSingleNode("CountOfCSVFiles").InnerText;
                    // All output goes into one Paragraph. Line breaks are added with
                    // Environment.NewLine inside Runs, not with separate blocks.
                    var paragraph = new Paragraph();
                    paragraph.Inlines.Add(new Run(RevBatchJobsRes.CountOfSupported + " : " + CountOfSupported + Environment.NewLine));
                    // The unsupported-count label is a format string that receives the version
                    // text from GetVersion.
                    paragraph.Inlines.Add(new Run(string.Format(RevBatchJobsRes.CountOfUnsupported, GetVersion()) + " : " + CountOfUnsupported + Environment.NewLine));
                    paragraph.Inlines.Add(new Run(RevBatchJobsRes.CountOfConverted + " : " + CountOfConverted + Environment.NewLine));
                    paragraph.Inlines.Add(new Run(RevBatchJobsRes.CountOfFailed + " : " + CountOfErrors + Environment.NewLine));
                    paragraph.Inlines.Add(new Run(RevBatchJobsRes.CountOfCSVFiles + " : " + CountOfCSVFiles + Environment.NewLine));
                    paragraph.Inlines.Add(new Run(Environment.NewLine));
                    // OpenType weight 800 is extra-bold. It is used here and below to mark
                    // headings, warnings and the arguments of conversion messages.
                    paragraph.Inlines.Add(new Run(RevBatchJobsRes.ErrorsAndWarnings + Environment.NewLine) { FontWeight = FontWeight.FromOpenTypeWeight(800) });

                    // First section: one line per check. For a failed conversion the line shows
                    // its Error element. For a successful one it shows its messages.
                    var convertResultNodes = summaryNode.SelectNodes("ConvertResult");
                    foreach (XmlNode convertResult in convertResultNodes)
                    {
                        var checkName = convertResult.SelectSingleNode("CheckName").InnerText;
                        var checkTitle = convertResult.SelectSingleNode("CheckTitle").InnerText;
                        // Success is compared without regard to case, so True and TRUE both count
                        // as success here.
                        if (String.Compare("true", convertResult.SelectSingleNode("Success").InnerText, true) == 0)
                        {
                            // Every message except the last is listed. Example: three Message
                            // elements show the first two. With one or none, Take gets a count of
                            // zero or less and lists nothing.
                            var errorNodes = convertResult.SelectNodes("Messages/Message").OfType<XmlElement>().ToArray();
                            foreach (var errorNode in errorNodes.Take(errorNodes.Length - 1))
                            {
                                paragraph.Inlines.Add(new Run($"{checkName}: {checkTitle} {GetMessage(errorNode)} {Environment.NewLine}"));
                            }
                        }
                        else
                        {
                            // Failed conversions carry a single Error element. Its text is
                            // followed by the localized conversion-failed note.
                            var errorNode = (XmlElement)convertResult.SelectSingleNode("Error");
                            paragraph.Inlines.Add(new Run($"{checkName}: {checkTitle} {GetMessage(errorNode)}. {RevBatchJobsRes.ConversionFailed}{Environment.NewLine}"));
                        }
                    }
                    paragraph.Inlines.Add(new Run(Environment.NewLine));
                    // Second section: for each dataset, its output file and the checks that
                    // converted for it.
                    var datasetNodes = summaryNode.SelectNodes("Datasets/Dataset");
                    foreach (XmlElement datasetNode in datasetNodes)
                    {
                        var name = datasetNode.SelectSingleNode("Name").InnerText;
                        // Selects only this dataset's conversions whose Success text is exactly
                        // "True". The match is case sensitive, unlike the case-insensitive check
                        // used for the error list above. The dataset name is compared after the
                        // XPath selection.
                        var convertResults = summaryNode.SelectNodes("ConvertResult[Success='True']").OfType<XmlElement>().Where(c => c.SelectNodes("DatasetName").OfType<XmlNode>().Any(d => d.InnerText == name)).ToArray();
                        // A dataset with no successful conversion is left out, including its file
                        // name.
                        if (convertResults.Length > 0)
                        {
                            // Only the file name of the dataset's File path is shown.
                            var shortFileName = Path.GetFileName(datasetNode.SelectSingleNode("File").InnerText);
                            paragraph.Inlines.Add(new Run(shortFileName + Environment.NewLine));
                            foreach (var convertResult in convertResults)
                            {
                                // When a conversion has an empty-title or duplicate-title warning,
                                // the warning lines replace the rule name line. Otherwise the
                                // RuleName element is shown.
                                bool end = false;
                                var warnings = convertResult.SelectNodes("Messages/Message[@type='EmptyCheckTitle_1' or @type='CheckTitleDuplicate_2']");
                                foreach (XmlElement errorNode in warnings)
                                {
                                    paragraph.Inlines.Add(new Run(" " + RevBatchJobsRes.Warning) { FontWeight = FontWeight.FromOpenTypeWeight(800) });
                                    paragraph.Inlines.Add(new Run(": " + GetMessage(errorNode) + Environment.NewLine));
                                    end = true;
                                }
                                if (!end)
                                {
                                    var checkName = convertResult.SelectSingleNode("RuleName").InnerText;
                                    paragraph.Inlines.Add(new Run(" " + checkName + Environment.NewLine));
                                }
                                // Each Converted_2 message is written with its two arguments in
                                // bold. The localized template is split at its {0} and {1}
                                // placeholders instead of being passed to String.Format.
                                var converted2s = convertResult.SelectNodes("Messages/Message[@type='Converted_2']");
                                foreach (XmlElement errorNode in converted2s)
                                {
                                    string template = RevBatchJobsRes.Converted_2;
                                    string arg1 = errorNode.SelectSingleNode("Arg[1]").InnerText;
                                    string arg2 = errorNode.SelectSingleNode("Arg[2]").InnerText;
                                    int index1 = template.IndexOf("{0}"); //not localized
                                    int index2 = template.IndexOf("{1}"); //not localized
                                    // A translation may place {1} before {0}. Swapping both the
                                    // arguments and the indexes makes arg1 the one that appears
                                    // first in the text.
                                    if (index1 > index2)
                                    {
                                        var swap = arg1;
                                        arg1 = arg2;
                                        arg2 = swap;
                                        var i = index1;
                                        index1 = index2;
                                        index2 = i;
                                    }
                                    // The placeholder text is three characters long, hence the +3
                                    // and -3. Example: for A {0} B {1} C, index1 is 2 and index2
                                    // is 8, which gives A , arg1, Substring(5, 3) = B , arg2 and
                                    // C.
                                    paragraph.Inlines.Add(new Run(" - " + template.Substring(0, index1)));
                                    paragraph.Inlines.Add(new Run(arg1) { FontWeight = FontWeight.FromOpenTypeWeight(800) });
                                    paragraph.Inlines.Add(new Run(template.Substring(index1 + 3, index2 - index1 - 3)));
                                    paragraph.Inlines.Add(new Run(arg2) { FontWeight = FontWeight.FromOpenTypeWeight(800) });
                                    paragraph.Inlines.Add(new Run(template.Substring(index2 + 3)));
                                    paragraph.Inlines.Add(new Run(Environment.NewLine));
                                }
                                paragraph.Inlines.Add(new Run(Environment.NewLine));
                            }
                        }
                    }
                    // The finished paragraph replaces Summary in one assignment, so the view sees
                    // a single change.
                    Summary = new FlowDocument(paragraph);
                }
            }
            catch (Exception e)
            {
                // On failure the summary path is cleared. A COMException is reported as a
                // localized batch job loading error with the file path. Any other exception shows
                // its own message.
                SummaryFilePath = "";
                if (e is COMException)
                {
                    Summary = new FlowDocument(new Paragraph(new Run(String.Format(RevBatchJobsRes.ErrorBatchJobFileLoading, _batchJobFile))));
                }
                else
                {
                    Summary = new FlowDocument(new Paragraph(new Run(e.Message)));
                }
            }
            finally
            {
                // IsRunning is reset even when building the summary throws.
                IsRunning = false;
            }
            IsFinished = true;
        }

        /// <summary>
        /// Builds the version text shown in the unsupported-count label. The first call reads
        /// FileMajorPart and ProductMinorPart from the entry assembly's file version info and
        /// caches them as major.minor. Later calls return the cached string.
        /// </summary>
        private string GetVersion()
        {
            if (_version == null)
            {
                var assembly = Assembly.GetEntryAssembly();
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(assembly.Location);
                _version = $"{fileVersion.FileMajorPart}.{fileVersion.ProductMinorPart}";
            }
            return _version;
        }

        /// <summary>
        /// Turns a summary Message or Error element into localized text by its type attribute. The
        /// numeric suffix of each listed type matches the number of Arg children passed to
        /// String.Format. Example: ConvertUnitsFailed_3 takes Arg[1] to Arg[3]. A missing Arg
        /// becomes null and formats as empty. Any other type falls back to the element's inner
        /// text.
        /// </summary>
        private string GetMessage(XmlElement x)
        {
            switch (x.GetAttribute("type"))
            {
                case "Converted_2":
                    return String.Format(RevBatchJobsRes.Converted_2, x.SelectSingleNode("Arg[1]")?.InnerText, x.SelectSingleNode("Arg[2]")?.InnerText);
                case "ResourceToValidateError":
                    return RevBatchJobsRes.ResourceToValidateError;
                case "DestinationWorkspaceRequired":
                    return RevBatchJobsRes.DestinationWorkspaceRequired;
                case "SecondaryResourceListError":
                    return RevBatchJobsRes.SecondaryResourceListError;
                case "GetDatasetNameFromResourceToValidateError":
                    return RevBatchJobsRes.GetDatasetNameFromResourceToValidateError;
                case "ConnectToDatasetError_1":
                    return String.Format(RevBatchJobsRes.ConnectToDatasetError_1, x.SelectSingleNode("Arg[1]")?.InnerText);
                case "EmptyCheckTitle_1":
                    return String.Format(RevBatchJobsRes.EmptyCheckTitle_1, x.SelectSingleNode("Arg[1]")?.InnerText);
                case "CheckTitleDuplicate_2":
                    return String.Format(RevBatchJobsRes.CheckTitleDuplicate_2, x.SelectSingleNode("Arg[1]")?.InnerText, x.SelectSingleNode("Arg[2]")?.InnerText);
                case "CheckTitleExceedLimit_2":
                    return String.Format(RevBatchJobsRes.CheckTitleExceedLimit_2, x.SelectSingleNode("Arg[1]")?.InnerText, x.SelectSingleNode("Arg[2]")?.InnerText);
                case "ParentCompositeNotFound_1":
                    return String.Format(RevBatchJobsRes.ParentCompositeNotFound_1, x.SelectSingleNode("Arg[1]")?.InnerText);
                case "RequiredParameterNotFound_1":
                    return String.Format(RevBatchJobsRes.RequiredParameterNotFound_1, x.SelectSingleNode("Arg[1]")?.InnerText);
                case "ConvertUnitsFailed_3":
                    return String.Format(RevBatchJobsRes.ConvertUnitsFailed_3, x.SelectSingleNode("Arg[1]")?.InnerText, x.SelectSingleNode("Arg[2]")?.InnerText, x.SelectSingleNode("Arg[3]")?.InnerText);
                case "DatasetsFromDifferentDatabases":
                    return RevBatchJobsRes.DatasetsFromDifferentDatabases;
                case "CheckIsUnsupported":
                    return RevBatchJobsRes.CheckIsUnsupported;
                case "UnsupportedCheckConfiguration_1":
                    return String.Format(RevBatchJobsRes.UnsupportedCheckConfiguration_1, x.SelectSingleNode("Arg[1]")?.InnerText);
            }
            return x.InnerText;
        }

        /// <summary>
        /// No object-level error. Validation is reported per property through the indexer.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Per-property validation for IDataErrorInfo. An empty batch job path is not flagged. A
        /// non-empty path to a file that does not exist gives FileNotFound. Both workspace
        /// properties return the same stored workspace error. Every other property returns null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                switch (columnName)
                {
                    case nameof(BatchJobFile):
                        if (!String.IsNullOrEmpty(BatchJobFile))
                        {
                            if (!File.Exists(BatchJobFile))
                            {
                                result = RevBatchJobsRes.FileNotFound;
                            }
                        }
                        break;
                    case nameof(DestinationWorkspaceName):
                        result = _destinationWorkspaceError;
                        break;
                    case nameof(DestinationWorkspacePath):
                        result = _destinationWorkspaceError;
                        break;
                }

                return result;
            }
        }
    }
}
