/*
 * Backs an options page that edits two report settings: the folder used for custom report
 * templates and how many pages the report preview shows. The constructor loads the current values,
 * and the property setters mark the page modified only when a value actually changes. CommitAsync
 * writes the template path to ReportsModule and the page count to application settings, then saves
 * them. The path can be typed or picked in a folder browse dialog, and it is expanded for
 * environment variables only for display, browsing and validation. The "all pages" choice is
 * stored as 0.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.PropertyPages;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Reports;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Reports.PropertyPages
{
    internal class ReportBackstagePageViewModel : BasePageViewModel
    {
        #region Private Properties
        private string _templatePath;
        /// <summary>
        /// Always executable; opens a fixed help topic.
        /// </summary>
        private readonly RelayCommand _helpCmd = new (() => FrameworkApplication.ShowHelpTopic("120003773"), () => true);
        private RelayCommand _browsePathCmd;
        private int _numberOfPages = 0;
        private ObservableCollection<string> _numberOfPagesList = null;
        /// <summary>
        /// Starts from the module's expanded path so the tooltip shows a real folder before any
        /// edit; the TemplatePath setter keeps it current afterwards.
        /// </summary>
        private string _reportTemplateFolderPathToolTip = Environment.ExpandEnvironmentVariables(ReportsModule.ReportCustomTemplatePath);
        /// <summary>
        /// Placeholder only; InitializeNumPages overwrites it from settings in the constructor.
        /// </summary>
        private string _selectedNumberOfPages = "25";
        #endregion

        public ReportBackstagePageViewModel()
        {
            BrowsePathCmd = new RelayCommand(() => BrowseTemplatePath(), true);

            // Holds the raw, unexpanded path, so any %VARIABLE% tokens survive into the committed
            // value.
            _templatePath = ReportsModule.ReportCustomTemplatePath;
            IsEnabled = true;

            //Report Preview options
            InitializeNumPages();
        }

        #region Template Path
        /// <summary>
        /// Editing is blocked only when the administrator setting exists and is locked; a null
        /// setting leaves it editable.
        /// </summary>
        public bool IsTemplatePathEnabled => ReportAdministratorSettings.ReportCustomTemplatePath?.IsLocked != true;

        public string TemplatePath
        {
            get
            {
                // A null or empty field falls back to the module's current path.
                if (!string.IsNullOrEmpty(_templatePath))
                    return _templatePath;
                
                return ReportsModule.ReportCustomTemplatePath;
            }
            set
            {
                // SetProperty reports true only on a real change, so the tooltip refresh and
                // IsModified are skipped when the same value is set again.
                if (SetProperty(ref _templatePath, value, () => TemplatePath))
                {
                    // Populate the tooltip with the expanded path
                    ReportTemplateFolderPathToolTip = Environment.ExpandEnvironmentVariables(TemplatePath);

                    IsModified = true;
                }
            }
        }

        public string ReportTemplateFolderPathToolTip
        {
            get
            {
                return _reportTemplateFolderPathToolTip;
            }
            set
            {
                SetProperty(ref _reportTemplateFolderPathToolTip, value, () => ReportTemplateFolderPathToolTip);
            }
        }

        public RelayCommand BrowsePathCmd
        {
            get
            {
                return _browsePathCmd;
            }
            set
            {
                _browsePathCmd = value;
            }
        }

        private void BrowseTemplatePath()
        {
            var browseProjectFilter = new BrowseEnvironment("esri_browseDialogFilters_folders");
            // The expanded path is both the dialog's starting folder and the value the chosen
            // folder is compared with.
            string pathInput = Environment.ExpandEnvironmentVariables(TemplatePath);
            browseProjectFilter.InitialLocation = pathInput;
            browseProjectFilter.AlwaysUseInitialLocation = true;
            browseProjectFilter.Title = ReportRes.ReportTemplatePathTitle;
            var results = BrowseDialog.ShowDialog(browseProjectFilter);
            // Cancelling returns false or null, and either leaves the path unchanged.
            if (results != true)
                return;

            var item = browseProjectFilter.SelectedItems?.FirstOrDefault();
            if (item == null)
                return;

            // Picking the folder already shown keeps the stored unexpanded value and leaves the
            // page unmodified.
            if (item.Path != pathInput)
            {
                // Make sure the path is used and not the name of the folder.
                TemplatePath = item.Path;
            }
        }
        #endregion

        #region Report Viewer
        public string SelectedNumberOfPages
        {
            get { return _selectedNumberOfPages; }
            set
            {
                if (SetProperty(ref _selectedNumberOfPages, value, "SelectedNumberOfPages"))
                {
                    IsModified = true;
                }
            }
        }

        public ObservableCollection<string> NumberOfPagesList
        {
            get
            {
                // Built once on first access and cached, so later changes to the module's list are
                // not reflected.
                if (_numberOfPagesList == null)
                {
                    _numberOfPagesList = new ObservableCollection<string>();
                    foreach (var item in ReportsModule.ValidListofOfNumPreviewPages)
                    {
                        _numberOfPagesList.Add(item.ToString());
                    }
                    // The "all pages" caption goes last and maps to 0 in CommitAsync.
                    _numberOfPagesList.Add(ReportRes.ReportPreviewOptionAllPages);
                }
                return _numberOfPagesList;
            }
        }

        private void InitializeNumPages()
        {
            // load initial values from settings default
            _numberOfPages = Layouts.Properties.Settings.Default.ReportPreviewPageNumber;
            // A stored 0 means all pages; any other value, e.g. 50, is shown as the text "50".
            if (_numberOfPages == 0)
            {
                _selectedNumberOfPages = ReportRes.ReportPreviewOptionAllPages;
            }
            else
            {
                _selectedNumberOfPages = _numberOfPages.ToString();
            }
            // The field is set directly so loading does not raise IsModified, which is why the
            // change is announced by hand.
            NotifyPropertyChanged(@"SelectedNumberOfPages");
        }
        #endregion

        protected override Task CommitAsync()
        {
            // Stores the raw field, not the getter's fallback, keeping environment variables
            // unexpanded.
            ReportsModule.ReportCustomTemplatePath = _templatePath;

            //Report preview options
            if (SelectedNumberOfPages == ReportRes.ReportPreviewOptionAllPages)
            {
                _numberOfPages = 0;
            }
            else
            {
                // Every other entry comes from the numeric list, so e.g. "25" parses back to 25.
                _numberOfPages = int.Parse(SelectedNumberOfPages);
            }
            Settings.Default.ReportPreviewPageNumber = _numberOfPages;
            try
            {
                // A failed save is logged and swallowed; the in-memory setting keeps the new value
                // and the commit still completes.
                Settings.Default.Save();
            }
            catch (Exception e)
            {
                ArcGIS.Desktop.Framework.Utilities.EventLog.Write(ArcGIS.Desktop.Framework.Utilities.EventLog.EventType.Error, "Save ApplicationSetttings.Backstage: " + e.Message);
            }

            // All work is synchronous, so an already completed task is returned.
            return Task.FromResult(0);
        }

        public ICommand HelpCmd => _helpCmd;

        private bool IsValidUrl(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult))
                return false;

            return (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);
        }

        protected override string ValidateProperty(string propertyName)
        {
            // Only TemplatePath is validated; null means valid. The expanded path must be an
            // existing directory or a web URL, otherwise the missing-folder message is returned.
            if (propertyName == @"TemplatePath")
            {
                var path = Environment.ExpandEnvironmentVariables(TemplatePath);
                if (!Directory.Exists(path) && !IsValidUrl(path))
                {
                    return Layouts.Properties.Resources.MissingFolder;
                }
            }
            return null;
        }
    }
}
