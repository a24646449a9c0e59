/*
 * Runs the output page of a business listings wizard, where the user chooses the feature class
 * path that results are written to. On activation it proposes a default path in the default
 * geodatabase: the search string, or a default name, with invalid characters replaced and a
 * numeric suffix added if the name is taken. Every path change goes through SetOutputFilePath,
 * whether it was typed, browsed or defaulted. That method stores the path in the page model,
 * raises change notifications and revalidates. Validation sets IsValid and the error exposed
 * through IDataErrorInfo, and an existing dataset only raises a warning.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.BusinessListings.Models;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.BusinessListings;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using BAServicesManager = ArcGIS.Desktop.BusinessAnalyst.DataCollection.BAServicesManager;

namespace ArcGIS.Desktop.BusinessAnalyst.BusinessListings.ViewModels
{
    internal class OutputPageViewModel : BaseWizardPageViewModel<BusinessListingsWizardModel, OutputPageModel>, IDataErrorInfo
    {
        #region Properties
        public string OutputFileName => Path.GetFileName(OutputFilePath);

        /// <summary>
        /// Set when the path comes through the public setter, by typing or browsing.
        /// OnActivateAsync clears it after writing a default, so a later activation can refresh a
        /// default but keeps a path the user chose.
        /// </summary>
        private bool pathChangedByUser;

        public IDatabaseSupportService DatabaseSupportService => PageModel.ServicesManager?.DatabaseSupportService;

        protected override bool CanJumpTo()
        {
            return false;
        }

        void SetOutputFilePath(string path)
        {
            // A null or empty value is ignored, so the stored path and its error stay unchanged.
            if (string.IsNullOrEmpty(path))
                return;
            PageModel.OutputFilePath = GetOutputFilePath(path);
            NotifyPropertyChanged(() => OutputFilePath);
            NotifyPropertyChanged(() => OutputFileName);
            // Runs after the path is stored, because validation reads PageModel.OutputFilePath.
            OutputFilePathError = ValidateOutputFilePath();
        }

        /// <summary>
        /// A bare name with no directory goes into the current path's directory: typing "Stores"
        /// while the path is C:\data\a.gdb\Shops gives C:\data\a.gdb\Stores. If this throws, for
        /// example when there is no current path, the input is returned unchanged.
        /// </summary>
        string GetOutputFilePath(string path)
        {
            try
            {
                return String.IsNullOrEmpty(Path.GetDirectoryName(path))
                    ? Path.Combine(Path.GetDirectoryName(OutputFilePath), path)
                    : path;
            }
            catch
            {
                return path;
            }
        }

        public string OutputFilePath
        {
            get => PageModel.OutputFilePath;
            set
            {
                SetOutputFilePath(value);
                // Set after the call, so even an ignored empty value marks the path as
                // user-chosen.
                pathChangedByUser = true;
            }
        }

        private string _alreadyExistsWarning = "";

        private ICommand _browseFileCommand;

        public ICommand BrowseFileCommand
        {
            get
            {
                // Created on first access and cached for later reads.
                return _browseFileCommand ?? (_browseFileCommand = new RelayCommand(() =>
                {
                    var browse = new BrowseEnvironment("esri_browseDialogFilters_featureClasses_localonly")
                    {
                        Title = LocalResources.CommonRes.ChooseOutputFeatureClass,
                        IsSaveMode = true,
                        SaveLocation = true,
                        InitialLocation = PageModel.DefaultGeodatabasePath,
                        OverwritePrompt = true
                    };
                    var dialogResult = BrowseDialog.ShowDialog(browse);
                    // ShowDialog returns a nullable bool, and only an explicit true applies the
                    // selection. Cancelling leaves the path unchanged.
                    if (dialogResult.HasValue && dialogResult.Value)
                    {
                        OutputFilePath = browse.SelectedText;
                    }
                }, true));
            }
        }

        private string _outputFilePathError;
        public string OutputFilePathError
        {
            get => _outputFilePathError;
            set
            {
                SetProperty(ref _outputFilePathError, value, () => OutputFilePathError);
            }
        }

        /// <summary>
        /// Returns an error message, or null when the path is acceptable. ValidateFCPath is checked
        /// first, so a path it rejects reports an incorrect filename even when the path is empty.
        /// Its own message is discarded.
        /// </summary>
        private string ValidateOutputFilePath()
        {
            string errorMessage;
            ShowAlreadyExistsWarning = false;
            if (!ValidationTools.ValidateFCPath(DatabaseSupportService, PageModel.OutputFilePath,
                    out errorMessage))
            {
                IsValid = false;
                return BusinessListingsRes.Output_IncorrectFilename;
            }

            if (String.IsNullOrEmpty(OutputFilePath))
            {
                IsValid = false;
                return BusinessListingsRes.Output_EmptyFileName;
            }

            // A non-null item counts as an existing dataset. It only raises a warning; the path
            // stays valid.
            if (ItemFactory.Instance.Create(OutputFilePath) != null)
            {
                ShowAlreadyExistsWarning = true;
                AlreadyExistsWarning = string.Format(BusinessListingsRes.Output_DatasetAlreadyExists, OutputFilePath);
            }
            else
            {
                ShowAlreadyExistsWarning = false;
            }
            IsValid = true;
            return null;
        }

        private bool _showAlreadyExistsWarning;
        public bool ShowAlreadyExistsWarning
        {
            get => _showAlreadyExistsWarning;
            set
            {
                SetProperty(ref _showAlreadyExistsWarning, value, () => ShowAlreadyExistsWarning);
            }
        }


        public string AlreadyExistsWarning
        {
            get => _alreadyExistsWarning;
            private set
            {
                SetProperty(ref _alreadyExistsWarning, value, () => AlreadyExistsWarning);
            }
        }

        public bool IsConsumeCredits { get; private set; }

        #endregion

        internal OutputPageViewModel() : base(new OutputPageModel(BAServicesManager.Instance))
        {
        }
        internal OutputPageViewModel(OutputPageModel pageModel) : base(pageModel)
        {

        }

        public override async System.Threading.Tasks.Task OnActivateAsync()
        {
            await base.OnActivateAsync();

            // A default is written when no user choice blocks it and a default geodatabase is
            // known, or whenever the path is empty.
            if ((!pathChangedByUser && !String.IsNullOrEmpty(PageModel.DefaultGeodatabasePath))
                || String.IsNullOrEmpty(OutputFilePath))
            {
                var baseFC = !String.IsNullOrEmpty(WizardModel.SearchString)
                    ? WizardModel.SearchString
                    : BusinessListingsRes.Output_DefaultOutputFeatureClassName;
                // Invalid characters in the search string become underscores, so "Coffee & Tea"
                // turns into a name built from underscores in place of the space and ampersand
                // characters.
                baseFC = ValidationTools.ReplaceInvalidCharacters(baseFC, '_');

                string defaultPath;
                try
                {
                    var path = System.IO.Path.Combine(PageModel.DefaultGeodatabasePath, baseFC);
                    string outPath;
                    // The return value is ignored. The out value is then used as the feature class
                    // name, recombined with the geodatabase path.
                    ValidationTools.ValidateFCPath(DatabaseSupportService, path, out outPath);
                    defaultPath = System.IO.Path.Combine(PageModel.DefaultGeodatabasePath, outPath);
                }
                catch
                {
                    defaultPath = System.IO.Path.Combine(PageModel.DefaultGeodatabasePath,
                        BusinessListingsRes.Output_DefaultOutputFeatureClassName);
                }

                // Calls SetOutputFilePath directly rather than the setter, so the flag is not set.
                // It is cleared explicitly below.
                SetOutputFilePath(GetFreeFCPath(defaultPath));
                pathChangedByUser = false;
            }

            IsConsumeCredits = await PageModel.MayToolsConsumeCredits();
            // The property has no notifying setter, so the change is raised here.
            NotifyPropertyChanged(() => IsConsumeCredits);
        }

        /// <summary>
        /// Tries basePath first, then basePath_1, basePath_2 and so on, always suffixing the
        /// original base. If Shops and Shops_1 exist, it returns Shops_2.
        /// </summary>
        string GetFreeFCPath(string basePath)
        {
            var res = basePath;
            for (int i = 1; i < 1000; i++)
            {
                if (ItemFactory.Instance.Create(res) == null)
                    break;

                res = $"{basePath}_{i}";
            }

            return res;
        }

        /// <summary>
        /// Only OutputFilePath reports an error. It returns the stored message from the last
        /// validation without revalidating.
        /// </summary>
        string IDataErrorInfo.this[string propertyName]
        {
            get
            {
                switch (propertyName)
                {
                    case nameof(OutputFilePath):
                        return OutputFilePathError;
                }

                return null;
            }
        }
        public string Error { get; } = null;
    }
}
