/*
 * Backs a topology property page that lists error and exception counts per rule and can export
 * them as a CSV file. InitializeAsync checks that the page can show properties, has a data
 * connection and a single selected item, then takes a reference on the shared TopologyModel and
 * reveals only the generate action. GenerateSummary fetches the item's error property set,
 * LoadErrors turns it into rows plus a totals row, and the flags switch to show the grid and allow
 * export. ExportToFile serializes those rows through ErrorsToCSV and writes them as UTF-16 text,
 * and Uninitialize resets TopologyModel.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Diagnostics;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.Geodatabase.Topology;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using DesktopService = ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;

using System.Windows.Input;
using System.Windows;
using ArcGIS.Desktop.Framework;
using System.Reflection;
using System.Linq;
using ACAT = ArcGIS.Desktop.Internal.Catalog.LocalResources.PropertyPagesRes;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Topology
{
    internal class ErrorsViewModel : ProjectItemPropertyPage
    {
        #region Private Members
        /// <summary>
        /// The collection starts empty rather than null, so the grid has something to bind to
        /// before any summary is generated. LoadErrors replaces it as a whole.
        /// </summary>
        private ObservableCollection<TopologyErrorViewModel> _errors = new ObservableCollection<TopologyErrorViewModel>();
        private Item _projectItem = null;
        /// <summary>
        /// This stays false until InitializeAsync passes every guard, so the generate action is
        /// offered only for a valid single selection.
        /// </summary>
        private bool _showGenerateSummary = false;
        /// <summary>
        /// GenerateSummary flips both this flag and the export flag after a successful load. Both
        /// commands' can-execute delegates always return true, so these flags do not gate the
        /// commands themselves.
        /// </summary>
        private bool _canGenerateSummary = true;
        private bool _canExportToFile = false;
        private RelayCommand _exportToFile = null;
        private RelayCommand _generateSummary = null;
        #endregion

        #region Constructor
        public ErrorsViewModel()
        {
            _exportToFile = new RelayCommand(async () => await ExportToFile(), () => true, true, true);
            _generateSummary = new RelayCommand(async () => await GenerateSummary(), () => true, true, true);
        }
        #endregion

        #region Destructor
        /// <summary>
        /// The finalizer is the only place where the two commands are disconnected.
        /// </summary>
        ~ErrorsViewModel()
        {
            _exportToFile.Disconnect();
            _generateSummary.Disconnect();

        }
        #endregion

        #region Properties
        public ICommand OnExportToFile
        {
            get { return _exportToFile; }
        }

        public ICommand OnGenerateSummary
        {
            get { return _generateSummary; }
        }

        public ObservableCollection<TopologyErrorViewModel> Errors
        {
            get { return _errors; }
            set
            {
                SetProperty(ref _errors, value, () => Errors);
            }
        }

        public bool ShowGenerateSummary
        {
            get { return _showGenerateSummary; }
            set { SetProperty(ref _showGenerateSummary, value, () => ShowGenerateSummary); }
        }

        public bool CanGenerateSummary
        {
            get { return _canGenerateSummary; }
            set { SetProperty(ref _canGenerateSummary, value, () => CanGenerateSummary); }
        }

        public bool CanExportToFile
        {
            get { return _canExportToFile; }
            set { SetProperty(ref _canExportToFile, value, () => CanExportToFile); }
        }
        #endregion

        #region Private & Internal Methods

        /// <summary>
        /// GenerateSummary calls this only after a null check on the property set, so that path
        /// never sets Errors to null.
        /// </summary>
        internal void LoadErrors(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet propertySet)
        {
            Errors = GetErrors(propertySet);
        }

        /// <summary>
        /// Each top-level entry with a non-empty key and a non-null value is a candidate row.
        /// Nested fields are copied only when present, and any absent field leaves that row
        /// property at its default.
        /// </summary>
        internal ObservableCollection<TopologyErrorViewModel> GetErrors(DesktopService.INativePropertySet propertySet)
        {
            if (propertySet == null)
                return null;
            var errors = new ObservableCollection<TopologyErrorViewModel>();
            // Each per-rule count must fit in an int, because Convert.ToInt32 throws otherwise;
            // the running sums are kept as long.
            long totalErrors = 0;
            long totalExceptions = 0;
            for (int i = 0; i < propertySet.Count(); i++)
            {
                string key = string.Empty;
                object value;
                propertySet.GetKeyValue(i, out key, out value);
                if (!string.IsNullOrEmpty(key) && value != null)
                {
                    // Only nested property sets become rule rows, and a scalar value at this level
                    // is skipped.
                    var propSet = value as DesktopService.INativePropertySet;
                    if (propSet != null)
                    {
                        var error = new TopologyErrorViewModel();
                        error.Key = key;
                        value = propSet.GetValue("ORIGIN_CLASS_NAME");
                        if (value != null)
                            error.FeatureClass1 = Convert.ToString(value);
                        value = propSet.GetValue("ORIGIN_SUBTYPE_NAME");
                        if (value != null)
                            error.Subtype1 = Convert.ToString(value);
                        value = propSet.GetValue("RULE");
                        if (value != null)
                            error.Rule = Convert.ToString(value);
                        value = propSet.GetValue("DESTINATION_CLASS_NAME");
                        if (value != null)
                            error.FeatureClass2 = Convert.ToString(value);
                        value = propSet.GetValue("DESTINATION_SUBTYPE_NAME");
                        if (value != null)
                            error.Subtype2 = Convert.ToString(value);
                        value = propSet.GetValue("NUMBER_OF_ERRORS");
                        if (value != null)
                        {
                            totalErrors += Convert.ToInt32(value);
                            // The row shows the raw value as text, while the total uses its
                            // integer form. For example, rules with 3 and 5 errors give a totals
                            // row showing 8.
                            error.Errors = Convert.ToString(value);
                        }
                        value = propSet.GetValue("NUMBER_OF_EXCEPTIONS");
                        if (value != null)
                        {
                            totalExceptions += Convert.ToInt32(value);
                            error.Exceptions = Convert.ToString(value);
                        }
                        errors.Add(error);
                    }
                }
            }
            // The totals row holds its label in FeatureClass2 and has no Key. It is added even
            // when no entry matched, so any non-null input yields at least one row.
            var totalsError = new TopologyErrorViewModel();
            totalsError.FeatureClass2 = ACAT.Totals;
            totalsError.Errors = Convert.ToString(totalErrors);
            totalsError.Exceptions = Convert.ToString(totalExceptions);
            errors.Add(totalsError);
            return errors;
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// The save path comes from a CSV-filtered save dialog that prompts before overwriting.
        /// Cancelling, or a name that Util.IsValidName rejects, ends the method without writing
        /// anything.
        /// </summary>
        private async Task ExportToFile()
        {
            var browseDialog = new BrowseEnvironment("esri_browseDialogFilters_textFiles_csv");
            browseDialog.Title = LocalResources.PropertyPagesRes.Title_ExportToFile;
            browseDialog.OverwritePrompt = true;
            browseDialog.IsSaveMode = true;
            browseDialog.SaveLocation = true;
            browseDialog.IsMultipleSelect = false;
            browseDialog.FileExtension = ".csv";

            var result = BrowseDialog.ShowDialog(browseDialog);
            if (!result.HasValue || !result.Value)
                return;
            string outPath = string.Empty;
            var path = browseDialog.SelectedText;
            if (Util.IsValidName(path, false))
                outPath = path;
            else
                return;
            // The text is built from the current Errors, which start empty, so an export before
            // any summary writes a file holding only the byte-order mark.
            var csvErrors = ErrorsToCSV();
            // Write result to file. 
            var encodedText = Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes(csvErrors)).ToArray();
            // The UTF-16 byte-order mark sits in front of the text bytes. FileMode.Create
            // truncates an existing file, FileShare.None keeps other handles out while writing,
            // and the stream is opened for asynchronous I/O to suit WriteAsync.
            using (FileStream sourceStream = new FileStream(outPath, FileMode.Create, FileAccess.Write, FileShare.None, 4096, true))
            {
                await sourceStream.WriteAsync(encodedText, 0, encodedText.Length);
            }
        }

        /// <summary>
        /// The summary is fetched for the base ProjectItem and loaded into Errors, and then the
        /// grid is shown, generation is disabled and export is enabled. A null result pushes an
        /// unsupported-type message and leaves the grid hidden with both flags unchanged.
        /// </summary>
        private async Task GenerateSummary()
        {
            DesktopService.INativePropertySet errPropertySet;
            try
            {
                // The grid stays hidden while loading. If retrieval throws, an error message is
                // pushed and CanGenerateSummary stays true.
                ShowView = false;
                errPropertySet = await ArcGIS.Desktop.Internal.Core.ItemInfoHelper.GetTopologyErrorsPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);
            }
            catch (Exception exc)
            {

                Trace.WriteLine("--------> ErrorsViewModel : Initialize failed, exception while retrieving topology errors properties: \n" + exc);
                this.PushErrorMessage(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Exception_RetrievingProperties, true, false);
                return;
            }
            if (errPropertySet == null)
            {
                this.PushErrorMessage(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Error_UnsupportedDataType, true, false);
                return;
            }
            LoadErrors(errPropertySet);
            ShowView = true;
            CanGenerateSummary = false;
            // GetErrors always appends the totals row, so this is true after any successful load.
            CanExportToFile = Errors.Count() > 0;
            this.NotifyPropertyChanged(() => Errors);
            this.NotifyPropertyChanged(() => ShowView);
            this.NotifyPropertyChanged(() => CanGenerateSummary);
            this.NotifyPropertyChanged(() => CanExportToFile);
        }

        /// <summary>
        /// Columns come from reflection over the public properties of TopologyErrorViewModel, minus
        /// Key matched without regard to case. They appear in whatever order Type.GetProperties
        /// returns, which .NET does not promise to be declaration order, and no header row is
        /// written.
        /// </summary>
        internal string ErrorsToCSV()
        {
            var csvString = new StringBuilder();

            var properties = typeof(TopologyErrorViewModel).GetProperties().Where(prop => !string.Equals(prop.Name, "Key", StringComparison.InvariantCultureIgnoreCase)).ToArray();

            foreach (var error in Errors)
            {
                // Null property values become empty fields, and the totals row is written as the
                // last line. Fields holding a comma, quote or line break are quoted.
                var newLine = string.Join(",", properties.Select(p => ToCsvField(p.GetValue(error, null))));
                csvString.AppendLine(newLine);
            }

            return csvString.ToString();
        }

        /// <summary>
        /// For example, the text a,"b" becomes "a,""b""": embedded quotes are doubled and the whole
        /// field is wrapped in quotes.
        /// </summary>
        private static string ToCsvField(object value)
        {
            var text = Convert.ToString(value) ?? string.Empty;
            if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
                return text;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// The guards run in order: base initialization, permission to show properties, a data
        /// connection, a single selected item, then a non-null first item. A failed guard returns
        /// with ShowGenerateSummary and ShowView still false. Only the connection failure pushes a
        /// user message, and the others only write a trace line.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            try
            {
                ShowGenerateSummary = false;
                ShowView = false;
                await base.InitializeAsync();
                if (!CanShowProperties)
                {
                    return;
                }
                if (DataConnection == null)
                {
                    this.PushErrorMessage(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Error_CannotConnectToDatabase, true, false);
                    return;
                }
                if (ProjectItemManager == null || !IsSingleProjectItem)
                {
                    Trace.WriteLine("--------> ErrorsViewModel : Initialize failed, select one item only");
                    return;
                }
                if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
                {
                    Trace.WriteLine("--------> ErrorsViewModel : Initialize failed, nothing is selected");
                    return;
                }
                _projectItem = ProjectItemManager.ProjectItems[0];
                if (_projectItem == null)
                {
                    Trace.WriteLine("--------> ErrorsViewModel : Initialize failed, selected item is null");
                    return;
                }
                // The shared topology model is marked uncommitted and referenced only after every
                // guard passes. Uninitialize calls TopologyModel.Reset whether or not this point
                // was reached.
                TopologyModel.Instance.IsCommitted = false;
                TopologyModel.AddRef();
                // Only the generate action becomes visible here, and the grid stays hidden until
                // GenerateSummary loads data.
                ShowGenerateSummary = true;
                ShowView = false;
                this.NotifyPropertyChanged(() => Errors);
                this.NotifyPropertyChanged(() => ShowView);
                this.NotifyPropertyChanged(() => CanGenerateSummary);
                this.NotifyPropertyChanged(() => CanExportToFile);

            }
            catch (Exception exception)
            {
                // An exception from any step, base initialization included, hides the grid and
                // pushes a retrieval error. Only the exception message is traced, not its stack.
                ShowView = false;
                this.PushErrorMessage(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.Exception_RetrievingProperties, true, false);
                Trace.WriteLine("--------> ErrorsViewModel : Initialize failed, exception while retrieving topology rules properties: \n");
                Trace.WriteLine("--- ErrorsViewModel : begin ---");
                Trace.WriteLine(exception.Message);
                Trace.WriteLine("--- ErrorsViewModel : end ---");
            }
            // This is reached when the try block completes or the catch runs. The early returns
            // inside the try skip it and leave IsEnabled unchanged.
            IsEnabled = true;
        }

        /// <summary>
        /// Base cleanup runs first, then the shared topology model is reset.
        /// </summary>
        protected override void Uninitialize()
        {
            base.Uninitialize();
            TopologyModel.Reset();
        }
        #endregion
    }
}
