/*
 * Loads an existing deep learning package into a properties page and shares it again after the
 * user edits it. InitializeAsync reads an item and a data path from Data, builds a
 * DeepLearningPackageViewModel in properties mode, and sets it to upload online for portal items
 * or save locally otherwise. DecodeProperties then turns the parsed emd.json values and metadata
 * into name/value rows for display. On commit, UpdateProperties writes the edited summary and
 * description back to the view model and the model definition file, and DlpkVM.Share sends the
 * package. Cancelling, or failing to load, deletes the unpacked folder.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Diagnostics;

namespace ArcGIS.Desktop.Sharing.ViewModels
{
    internal class DeepLearningPackagePropertiesViewModel : Page
    {
        public DeepLearningPackagePropertiesViewModel()
        {

        }

        /// <summary>
        /// Expects Data to be an object array whose first element is the package's Item and whose
        /// second is the path handed to DlpkVM.InitAsync. Each early return goes through
        /// SetInitError, so the progress bar is hidden and IsError is raised before the page is
        /// left half set up.
        /// </summary>
        protected async override System.Threading.Tasks.Task InitializeAsync()
        {
            // show progress bar
            ShowProgressBar = true;
            NotifyPropertyChanged("ShowProgressBar");

            await base.InitializeAsync();

            // get properties data
            if (((object[])Data)[0] is not ArcGIS.Desktop.Core.Item item)
            {
                SetInitError();
                return;
            }

            string dataPath = ((object[])Data)[1] as string;
            // error
            if (string.IsNullOrEmpty(dataPath))
            {
                SetInitError();
                return;
            }

            // create and init dlpkVM
            DlpkVM = new DeepLearningPackageViewModel() { IsInPropertiesMode = true };
            // The dock pane view model is initialized before the UploadOnline and SaveLocal
            // overrides, so those two values are set on a ready instance and are in place before
            // InitAsync reads the package.
            await DlpkVM.DockPaneVM.InitializeAsyncInternal();

            // overrides
            if (item.TypeID == "portal_dlpk")
            {
                DlpkVM.UploadOnline = true;
                DlpkVM.SaveLocal = false;
            }
            else
            {
                DlpkVM.UploadOnline = false;
                DlpkVM.SaveLocal = true;
            }
            await DlpkVM.InitAsync(dataPath);

            // hide progress bar
            ShowProgressBar = false;
            NotifyPropertyChanged("ShowProgressBar");

            // change the button text
            InfoButtonText = string.Format(Properties.Resources.DLPropertiesInfoButton, DlpkVM.UnpackLocation);
            NotifyPropertyChanged("InfoButtonText");

            // delete dlpk if error
            // error checking
            if (DlpkVM.InputsList is not null && DlpkVM.InputsList.Count() == 0)
            {
                // The three checks below are independent, so more than one can run. Each one
                // removes the unpacked folder and marks the page as failed.
                DeletePackage();
                IsError = true;
                NotifyPropertyChanged("IsError");
            }

            // error checking
            if (DlpkVM.emdJSON == null)
            {
                DeletePackage();
                IsError = true;
                NotifyPropertyChanged("IsError");
            }

            if (!DecodeProperties())
            {
                DeletePackage();
                IsError = true;
                NotifyPropertyChanged("IsError");
            }

            // The handler is attached only after the first decode, so later replacements of
            // emdJSON rebuild the rows shown on the page.
            DlpkVM.PropertyChanged += DlpkVM_PropertyChanged;

            // now that we have parsed the dlpk, enable the parameters edit
            IsModified = true;
        }

        /// <summary>
        /// Order matters: the package tab and session are opened first, the edits are then written
        /// into DlpkVM and emd.json, and only then is the package shared. After sharing, the active
        /// session is checked for analyzer results.
        /// </summary>
        protected override async System.Threading.Tasks.Task CommitAsync()
        {
            await base.CommitAsync();

            // Sets the session to the upload dlpk VMs
            await SharingModule.OpenPackageTabAsync(eSVCServiceType.DLPK, eSharingOperation.Unknown);

            // update DlpkVM properties
            UpdateProperties();

            // upload 
            await DlpkVM.Share();

            // Do some checking to see if we failed
            var filter = SharingModule.GetActiveSharingSession();
            if (filter is null)
                return;

            // Any analyzer result counts as a failure. Only the first result's description is
            // shown in the message label.
            if (filter.AnalyzeSession.AnalyzerResultsCollection.Count > 0)
            {
                MessageLabelText = filter.AnalyzeSession.AnalyzerResultsCollection.FirstOrDefault().strDescription;
                NotifyPropertyChanged("MessageLabelText");

                IsMessageLabelVisible = true;
                NotifyPropertyChanged("IsMessageLabelVisible");
                HasError = true;
            }
            else
                HasError = false;

            // resets all session
            SharingModule.ResetActiveSession();
        }

        /// <summary>
        /// Removes the unpacked package folder before the base cancel runs, so an abandoned edit
        /// leaves nothing on disk.
        /// </summary>
        protected override System.Threading.Tasks.Task CancelAsync()
        {
            // cleanup .dlpk
            DeletePackage();

            return base.CancelAsync();
        }

        #region Properties
        public DeepLearningPackageViewModel DlpkVM { get; set; }

        /// <summary>
        /// Holds ExpandoObject rows, each with Name and Value, in the order Framework,
        /// ModelConfiguration, Description, Summary and Tags. UpdateProperties reads the rows back
        /// by Name.
        /// </summary>
        public ObservableCollection<object> DlpkProperties { get; set; }

        public bool IsMessageLabelVisible { get; set; }

        public string MessageLabelText { get; set; }

        /// <summary>
        /// Built from a resource format string that takes DlpkVM.UnpackLocation as its argument.
        /// </summary>
        public string InfoButtonText { get; private set; }

        public bool ShowProgressBar { get; private set; }

        public bool IsError { get; private set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Builds a new collection on each call instead of clearing the old one. Returns false as
        /// soon as a required value is missing: Framework, ModelConfiguration, Summary or at least
        /// one tag. Description is the one optional value and falls back to a placeholder resource.
        /// Any exception is traced, sets IsError and returns false.
        /// </summary>
        private bool DecodeProperties()
        {
            try
            {
                DlpkProperties = [];

                // framework
                object framework = null;
                DlpkVM.emdJSON.TryGetValue("Framework", out framework);

                if (string.IsNullOrEmpty(framework as string))
                    return false;

                dynamic dFramework = new ExpandoObject();
                dFramework.Name = "Framework";
                dFramework.Value = framework;
                DlpkProperties.Add(dFramework);

                // configuration
                object config = null;
                DlpkVM.emdJSON.TryGetValue("ModelConfiguration", out config);

                // some models multiple configs are seperated out.
                // pick the first one only
                if (config is IEnumerable<KeyValuePair<string, object>>)
                    config = (config as IEnumerable<KeyValuePair<string, object>>).FirstOrDefault().Value;

                if (string.IsNullOrEmpty(config as string))
                    return false;

                dynamic dConfig = new ExpandoObject();
                dConfig.Name = "ModelConfiguration";
                dConfig.Value = config;
                DlpkProperties.Add(dConfig);

                // description
                object description = null;
                DlpkVM.emdJSON.TryGetValue("Description", out description);

                // some packages may not have this
                if (string.IsNullOrEmpty(description as string))
                    description = Properties.Resources.DLUnkown;

                dynamic dDescription = new ExpandoObject();
                dDescription.Name = "Description";
                dDescription.Value = description;
                DlpkProperties.Add(dDescription);

                // summary
                // it should never be null or empty
                if (string.IsNullOrEmpty(DlpkVM.Summary))
                    return false;

                dynamic dSummary = new ExpandoObject();
                dSummary.Name = "Summary";
                dSummary.Value = DlpkVM.Summary;
                DlpkProperties.Add(dSummary);

                // tags
                if (DlpkVM.NewTags.Count == 0)
                    return false;

                dynamic dTags = new ExpandoObject();
                dTags.Name = "Tags";
                dTags.Value = DlpkVM.NewTags;
                DlpkProperties.Add(dTags);

                NotifyPropertyChanged("DlpkProperties");
                return true;
            }

            catch
            {
                Trace.WriteLine("Failed to get properties");
                IsError = true;
                NotifyPropertyChanged("IsError");
                return false;
            }
        }

        /// <summary>
        /// Only the Summary and Description rows are written back. Framework, configuration and
        /// tags are shown but never copied to DlpkVM. An empty Summary keeps the existing value,
        /// while Description is copied even when empty.
        /// </summary>
        private void UpdateProperties()
        {
            // iterate thru the items and set them back to the DlpkVM
            if (DlpkProperties == null)
                return;

            foreach (dynamic item in DlpkProperties)
            {
                // skip empty entries
                if (item == null)
                    continue;

                // only care about summary and description
                if (item.Name == "Summary" && !string.IsNullOrEmpty(item.Value))
                    DlpkVM.Summary = item.Value;

                if (item.Name == "Description")
                {
                    if (DlpkVM.emdJSON.ContainsKey("Description"))
                        DlpkVM.emdJSON["Description"] = item.Value;
                    else
                    {
                        // When emd.json has no Description key, the new pair is placed right after
                        // ModelType. If ModelType is absent, IndexOf returns -1, so the insert
                        // index is 0 and the pair goes first. The dictionary is then rebuilt from
                        // the reordered list.
                        KeyValuePair<string, object> kvp = new KeyValuePair<string, object>("Description", item.Value);
                        List<KeyValuePair<string, object>> tempList = DlpkVM.emdJSON.ToList();
                        tempList.Insert(tempList.IndexOf(tempList.Where(it => it.Key == "ModelType").FirstOrDefault()) + 1, kvp);
                        // Assigning emdJSON may raise the emdJSON change that makes
                        // DecodeProperties rebuild DlpkProperties. Because that builds a new
                        // collection, this foreach keeps walking the old one.
                        DlpkVM.emdJSON = tempList.ToDictionary(it => it.Key, it => it.Value);
                    }
                }
            }

            // write it back to emd.json
            try
            {
                // Writes the edited emdJSON over the model definition file so the shared package
                // carries the new summary and description. Write failures are shown in the
                // message label and sharing still proceeds.
                File.WriteAllText(DlpkVM.ModelDefinition, JsonConvert.SerializeObject(DlpkVM.emdJSON, Formatting.Indented));
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Failed to write {DlpkVM.ModelDefinition}: {ex.Message}");
                MessageLabelText = ex.Message;
                NotifyPropertyChanged("MessageLabelText");
                IsMessageLabelVisible = true;
                NotifyPropertyChanged("IsMessageLabelVisible");
            }

            return;
        }

        /// <summary>
        /// Used only for setup failures in InitializeAsync, before DlpkVM exists or is loaded, so
        /// it changes no package state.
        /// </summary>
        private void SetInitError()
        {
            ShowProgressBar = false;
            NotifyPropertyChanged("ShowProgressBar");
            IsError = true;
            NotifyPropertyChanged("IsError");
        }

        private void ShowErrorMessageBox()
        {
            DialogManager.ShowMessageBox(Properties.Resources.DLPropertiesError,
                Properties.Resources.DLPropertiesErrorCaption,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }

        /// <summary>
        /// Deletes the whole unpack folder recursively. A null DlpkVM or location gives a null
        /// path, which Directory.Exists reports as false, so nothing is deleted. Delete failures
        /// are only traced.
        /// </summary>
        private void DeletePackage()
        {
            try
            {
                if (Directory.Exists(DlpkVM?.UnpackLocation))
                    Directory.Delete(DlpkVM.UnpackLocation, true);
            }

            catch { Trace.WriteLine($"Failed to delete {DlpkVM?.UnpackLocation}"); }
        }

        /// <summary>
        /// Reacts only to emdJSON changes and ignores the result of DecodeProperties. A failed
        /// decode still sets IsError only when it throws.
        /// </summary>
        private void DlpkVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "emdJSON")
                return;

            DecodeProperties();
        }

        #endregion
    }
}
