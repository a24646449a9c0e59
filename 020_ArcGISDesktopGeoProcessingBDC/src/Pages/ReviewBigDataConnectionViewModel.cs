/*
 * Backs the wizard's review page with read-only properties that forward to the shared wizard
 * model: the created file path, dataset list, busy flag and grid state. Whenever the model raises
 * PropertyChanged, every one of these properties is re-announced, so the view refreshes whichever
 * value changed.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Markup;

namespace ArcGIS.Desktop.GeoProcessing.BDC.Pages
{
    using ArcGIS.Core.Data.Realtime;
    using ArcGIS.Desktop.GeoProcessing.BDC.LocalResources;

    internal class ReviewBigDataConnectionViewModel : BDCWizardViewModelBase
    {
        protected override void OnInitialize()
        {
            SetValidationToolTip();

            // The subscription is skipped when no shared model is set, and the page is marked
            // valid in either case.
            if (BDCWizard_SharedContent != null)
                BDCWizard_SharedContent.PropertyChanged += ReviewBDCView_PropertyChanged;

            IsValid = true;
        }

        public string BDCName => BDCWizard_SharedContent.Shared_BDCFilePath;
        public string BDCSourceFolder => BDCWizard_SharedContent.Shared_CreatedFilePath;
        public ObservableCollection<BDCDatasetProperties> ReviewDatasetsListView 
            => BDCWizard_SharedContent.Shared_BDCDatasetsList;
        public bool IsBusy => BDCWizard_SharedContent.Shared_IsBusyDiscoveringDatasets;
        /// <summary>
        /// The Connect page stores grid visibility as the strings "Visible" and "Hidden"; only an
        /// exact "Visible" shows the preview.
        /// </summary>
        public bool IsPreviewVisible => BDCWizard_SharedContent.Shared_IsBDCGridVisible == "Visible";
        public string ErrorMessage => BDCWizard_SharedContent.Shared_BDCGridErrorMessages;

        private void ReviewBDCView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only events raised by a BDCWizardModel trigger the refresh.
            if (sender is not BDCWizardModel)
                return;

            this.NotifyPropertyChanged(() => BDCName);
            this.NotifyPropertyChanged(() => BDCSourceFolder);
            this.NotifyPropertyChanged(() => ReviewDatasetsListView);
            this.NotifyPropertyChanged(() => IsPreviewVisible);
            this.NotifyPropertyChanged(() => IsBusy);
            this.NotifyPropertyChanged(() => ErrorMessage);
        }

        #region Base class methods - common

        protected override void SetValidationToolTip()
        {
            Tooltip = $"{BDCResources.BDC_Navigation_ReviewYourConnection}";
        }
        #endregion

    }
}
