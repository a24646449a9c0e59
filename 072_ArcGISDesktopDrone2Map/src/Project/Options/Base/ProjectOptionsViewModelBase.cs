/*
 * Backs a project options dialog for a drone project. It offers save, apply, cancel and
 * export-template commands, and builds the products and processing sub view models on first access
 * through abstract factories that subclasses supply. Apply and save share one path: a hook that
 * can veto, then product changes, then processing changes, then a changed event if nothing failed.
 * Event subscriptions made in the constructor are released in Dispose, which also disposes the sub
 * view models.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project.Options.Base;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Reset;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.UI;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Drone2Map.Project.Options.Base {
    /// <summary>
    /// Subclasses supply the tab mapping and the two sub view models; everything else, including
    /// command wiring and the apply order, lives here.
    /// </summary>
    internal abstract class ProjectOptionsViewModelBase : ViewModelBase, IDisposable {
        private IDroneProject _project;
        /// <summary>
        /// Kept so the lambda subscription can be removed later; set back to null after
        /// unsubscribing so a second ClearListeners skips it.
        /// </summary>
        private SubscriptionToken _batchProjectRemovedSubscriptionToken = null;
        private int _selectedOptionsIndex = 0;
        private string _title;
        /// <summary>
        /// True only while ApplyAsyncInternal is running its applies; every command's can-execute
        /// check returns false while it is set.
        /// </summary>
        private bool _isApplying;
        /// <summary>
        /// Reset at the start of each apply and read by SaveOptionsAsync afterwards to decide
        /// whether the dialog may close.
        /// </summary>
        private bool _applyFailed;
        /// <summary>
        /// These stay null until the matching property is first read, so code that uses the fields
        /// directly checks for null.
        /// </summary>
        private ProjectOptionsProductsViewModel _productOptions;
        private ProjectOptionsProcessingViewModel _processingOptions;

        public RelayCommand SaveCommand {
            get;
            private set;
        }

        public RelayCommand ApplyCommand {
            get;
            private set;
        }

        public RelayCommand CancelCommand {
            get;
            private set;
        }
        public RelayCommand ExportTemplateCommand {
            get;
            private set;
        }

        /// <summary>
        /// Selects the tab that will show the given node
        /// </summary>
        /// <param name="optionsCategory"></param>
        public void SelectTab(ProjectOptionsCategoryEnum optionsCategory) {
            int index = GetTabIndexForProjectOptionsEntry(optionsCategory);
            // A negative index means the category has no tab, so the first tab is selected
            // instead; for example -1 becomes 0.
            if (index < 0) {
                index = 0;
            }
            SelectedOptionsIndex = index;
        }

        /// <summary>
        /// Gets the tab that will show the given node.  This is the first tab that the option will show at
        /// </summary>
        /// <param name="optionsCategory"></param>
        /// <returns></returns>
        protected abstract int GetTabIndexForProjectOptionsEntry(ProjectOptionsCategoryEnum optionsCategory);

        public IDroneProject Project {
            get { return _project; }
            set {
                SetProperty(ref _project, value, () => Project);
                // A null project gives a title of the options label, a dash and nothing after it;
                // each assignment, including the one in the constructor, also goes back to the
                // first tab.
                Title = Strings.Options + " - " + (_project?.Name ?? string.Empty);
                SelectedOptionsIndex = 0;
            }
        }

        public int SelectedOptionsIndex {
            get { return _selectedOptionsIndex; }
            set { SetProperty(ref _selectedOptionsIndex, value, () => SelectedOptionsIndex); }
        }
        public string Title {
            get { return _title; }
            set {
                SetProperty(ref _title, value, () => Title);
            }
        }
        /// <summary>
        /// Set by whoever hosts the dialog; cancel, a successful save and the batch-removal event
        /// all close through it.
        /// </summary>
        public Action CloseAction { get; set; }

        internal ProjectOptionsViewModelBase(IDroneProject project) {
            this.Project = project;
            InitListeners();
        }

        ~ProjectOptionsViewModelBase() {
            // The finalizer runs the same Dispose as explicit disposal, so sub view models and
            // subscriptions are released either way.
            this.Dispose();
        }
        private void InitListeners() {
            // Export is only blocked while applying, and cancel is also blocked while the reset
            // service is working.
            ExportTemplateCommand = new RelayCommand(ExportTemplateToFileAsync, () => { return !_isApplying; }, true, true); 
            CancelCommand = new RelayCommand(CancelAsync, () => { return (!ResetProjectDataService.Instance.IsWorking && !_isApplying); }, true, true);
            // Save uses CanOk, which does not require pending changes, so it can run with nothing
            // to apply and just close; Apply uses CanSave, which does require a change.
            SaveCommand = new RelayCommand(SaveOptionsAsync, CanOk, true, true);
            ApplyCommand = new RelayCommand(ApplyAsync, CanSave, true, true);
            D2MProcessingFinishedEvent.Subscribe(HandleProcessingFinished);
            // The event arguments are not inspected, so any removal event closes this dialog, with
            // the close marshalled through RunOnUIThread.
            _batchProjectRemovedSubscriptionToken = DroneProjectRemovedFromBatchProjectEvent.Subscribe((args) => {
                if (CloseAction != null) {
                    Drone2MapModule.RunOnUIThread(CloseAction);
                }
            });
        }

        private void HandleProcessingFinished(D2MProcessingFinishedEventArgs obj) {
            // Reference comparison, so only finished processing of this dialog's own project
            // resets the sub view models; either one may still be null.
            if (obj.DroneProject == _project) {
                // got our project - reset stuff
                _processingOptions?.SetProcessingFinished();
                _productOptions?.SetProcessingFinished();
            }
        }
        private void ClearListeners() {
            // Unsubscribing by the same method group matches the subscription made in
            // InitListeners.
            D2MProcessingFinishedEvent.Unsubscribe(HandleProcessingFinished);
            SaveCommand?.Disconnect();
            ApplyCommand?.Disconnect();
            CancelCommand?.Disconnect();
            ExportTemplateCommand?.Disconnect();
            if (_batchProjectRemovedSubscriptionToken != null) {
                DroneProjectRemovedFromBatchProjectEvent.Unsubscribe(_batchProjectRemovedSubscriptionToken);
                _batchProjectRemovedSubscriptionToken = null;
            }
        }


        private Task ExportTemplateToFileAsync() {
            // The method body runs synchronously and returns a completed task on every path.
            if (this.Project == null) {return Task.CompletedTask; }

            var title = Strings.ExportTemplate;
            BrowseEnvironment browseEnv = new BrowseEnvironment("esri_browseDialogFilters_zip_files") {
                Title = title, IsSaveMode = true, IsMultipleSelect = false, SaveLocation = true,
                FileExtension = ".zip", SelectedText = (this.Project?.Name ?? Strings.Project) + "_" + Strings.Template + ".zip"
            };
            //start at project location if exists
            if (ArcGIS.Desktop.Core.Project.Current != null && !string.IsNullOrWhiteSpace(ArcGIS.Desktop.Core.Project.Current.HomeFolderPath))
                browseEnv.InitialLocation = ArcGIS.Desktop.Core.Project.Current.HomeFolderPath;

            var ok = BrowseDialog.ShowDialog(browseEnv);
            // A null or false dialog result means the user cancelled, so nothing is exported or
            // logged.
            if (!ok.HasValue || !ok.Value) return Task.CompletedTask;
            var filePath = browseEnv.SelectedText;

            // SelectedText is read before Uninitialize so the chosen path is kept.
            browseEnv.Uninitialize();
            if (!string.IsNullOrWhiteSpace(filePath)) {
                if (Drone2MapModule.Instance.WorkspaceEngineInterface.TemplateImporterExporter.ExportToFile(this.Project, filePath)) {
                    UIUtils.ShowMessageBox(Messages.TemplateExportSuccess, Strings.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else {
                    UIUtils.ShowMessageBox(Messages.TemplateExportFailed, Strings.Failed, MessageBoxButton.OK, MessageBoxImage.Error);

                }
            }
            // The export event is logged whenever the dialog was confirmed, even if the path was
            // blank and no export ran.
            EUEIUtils.Instance.Log(UserExperienceEventType.Workflow, "D2M_TEMPLATE_EXPORTED");
            return Task.CompletedTask;
        }

        private bool CanOk() {
            // Unlike CanSave, this also waits for the reset service and does not look for pending
            // changes.
            if (Drone2MapModule.Instance.D2MService.IsProcessing || _isApplying || (Drone2MapModule.Instance.D2MService.CurrentProProject?.ReadOnly ?? false) || ResetProjectDataService.Instance.IsWorking)
                return false;
            return true;
        }

        private bool CanSave() {
            if (Drone2MapModule.Instance.D2MService.IsProcessing || _isApplying  || (Drone2MapModule.Instance.D2MService.CurrentProProject?.ReadOnly ?? false)) {
                return false;
            }
            // A sub view model that was never created counts as having no change, so Apply stays
            // disabled until one of them reports an edit.
            if (_productOptions?.HasChange() ?? false) {
                return true;
            }
            if (_processingOptions?.HasChange() ?? false) {
                return true;
            }
            return false;
        }
        private Task CancelAsync() {
            CloseAction?.Invoke();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Called before we apply the changes to the model
        /// </summary>
        /// <returns>True to continue (the default) or false if we should not save</returns>
        protected virtual Task<bool> OnBeforeApplyAsync() {
            return Task.FromResult<bool>(true);
        }

        private async Task ApplyAsync() {
            bool ok = await OnBeforeApplyAsync();
            if (!ok)
                return;
            await ApplyAsyncInternal();            
        }
        private void UpdateButtonExecutionState() {
            // Commands re-query their can-execute checks only when told, so this runs both after
            // _isApplying is set and after it is cleared.
            this.ApplyCommand?.RaiseCanExecuteChanged();
            this.CancelCommand?.RaiseCanExecuteChanged();
            this.SaveCommand?.RaiseCanExecuteChanged();
            this.ExportTemplateCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Change flags are sampled once, before either apply runs, so the decision to apply
        /// processing settings does not depend on what the product apply does.
        /// </summary>
        private async Task ApplyAsyncInternal() {
            _applyFailed = false;
            bool hasProcessingOptionsChange = false;
            bool hasProductionOptionsChange = false;
            if (_processingOptions != null) {
                hasProcessingOptionsChange = _processingOptions.HasChange();
            }
            if (this._productOptions != null) {
                hasProductionOptionsChange = _productOptions.HasChange();
            }
            if (hasProductionOptionsChange || hasProcessingOptionsChange) {
                _isApplying = true;
                UpdateButtonExecutionState();
                try {
                    if (hasProductionOptionsChange) {
                        //apply these first so that if new products are ticked then new products are created under the current processing settings, and
                        //then new processing settings are applied to that new product                    
                        await _productOptions.ApplyChangesAsync();
                    }
                    if (hasProcessingOptionsChange) {
                        // Both applies share one try block, so a failure in the product apply
                        // skips the processing apply as well.
                        await _processingOptions.ApplyChangesAsync();
                    }
                }catch(Exception ex) {
                    // Errors are logged and shown here rather than rethrown, so callers see a
                    // failure only through _applyFailed.
                    Drone2MapLogger.Error(ex, "ProjectOptionsViewModelBase", "ApplyAsyncInternal", ServiceContracts.ApplicationLoggerType.Main);
                    _applyFailed = true;
                    UIUtils.ShowMessageBox(ex.Message, Strings.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
                finally {
                    // Cleared in finally so the commands come back even after an exception.
                    _isApplying = false;
                }

                UpdateButtonExecutionState();
                // The change event is published only when at least one side changed and neither
                // apply threw.
                if (_applyFailed)
                    return;
                //let the product settings viewmodel do any stitching needed
                ProjectProcessingOptionsChangedEvent.Publish(this._project);
            }
        }

        private async Task SaveOptionsAsync() {
            bool ok = await OnBeforeApplyAsync();
            if (!ok)
                return;
            // With no pending changes this apply does nothing and leaves _applyFailed false, so
            // the dialog still closes.
            await ApplyAsyncInternal();
            // The dialog closes after the apply finishes, unless the apply failed and its error
            // was shown.
            if (_applyFailed)
                return;
            CloseAction?.Invoke();
        }
        
        
        public ProjectOptionsProductsViewModel ProductOptions {
            get {
                // Built on first read; the field keeps the instance for later reads and for
                // Dispose.
                if (_productOptions==null)
                _productOptions = CreateProductsVm();
                return _productOptions;
            }
        }

        /// <summary>
        /// Creates the products viewmodel (called once)
        /// </summary>
        /// <returns></returns>
        protected abstract ProjectOptionsProductsViewModel CreateProductsVm();

        public ProjectOptionsProcessingViewModel ProcessingOptions {
            get {
                // Same lazy creation as ProductOptions, written with a null-coalescing assignment.
                return _processingOptions ?? (_processingOptions = CreateProcessingVm());
            }
        }

        /// <summary>
        /// Called to create the processing vm when it's first access
        /// </summary>
        /// <returns></returns>
        protected abstract ProjectOptionsProcessingViewModel CreateProcessingVm();

        public virtual void Dispose() {
            (_processingOptions as IDisposable)?.Dispose();
            _productOptions?.Dispose();
            ClearListeners();
        }
    }
}
