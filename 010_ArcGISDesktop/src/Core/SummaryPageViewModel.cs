/*
 * View model for the wizard's final page. It stores the active portal URL at initialization, finds
 * the default geodatabase page after all pages exist, and copies selected group names when its
 * view loads. On finish it drops sharing for the single-user usages and creates the project. On
 * success it resets the sharing session; on failure it returns to the first invalid page.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// View model for summary page of the New Portal Project wizard 
    /// </summary>
    internal class SummaryPageViewModel : NewPortalProjectWizardPageBase
    {

        public string ActivePortalUrl { get; private set; }

        private ObservableCollection<string> _sharingGroups = null;
        public ObservableCollection<string> SharingGroups
        {
            get { return _sharingGroups; }
            set { SetProperty(ref _sharingGroups, value, () => SharingGroups); }
        }

        /// <summary>
        /// True only when all three items are unlocked; a single locked item makes it false.
        /// </summary>
        public bool CanSavePreferences => WizardData.PortalProjectConfigViewModel.HomeFolderIsUnlocked
            && WizardData.PortalProjectConfigViewModel.GeodatabaseIsUnlocked
            && WizardData.PortalProjectConfigViewModel.ToolboxIsUnlocked;

        private WizardPage _gdbWizardPage;
        public WizardPage GdbWizardPage
        {
            get { return _gdbWizardPage; }
            set { SetProperty(ref _gdbWizardPage, value, () => GdbWizardPage); }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            ActivePortalUrl = PortalManager.Current.ActivePortalItem.URL;
            IsValid = true;
        }

        public override void OnAllPagesInitialized()
        {
            // Stays null when no page of that type is in the wizard.
            GdbWizardPage = GetWizardPages().FirstOrDefault(p => p is DefaultGeodatabasePageViewModel);
        }

        public void UpdateSharedGroups()
        {
            // The old collection is emptied before it is replaced, so anything still bound to it
            // sees no stale names.
            if (this.SharingGroups != null)
            {
                this.SharingGroups.Clear();
            }
            // The collection is a copy, so later selection changes appear only after this method
            // runs again.
            this.SharingGroups = new ObservableCollection<string>(WizardData.SharingPaneVM.SelectedGroupNames);
        }

        public override async Task<bool> OnFinish()
        {
            // For these two usages, any organization or group sharing chosen earlier is discarded
            // before the project is created.
            if (WizardData.SelectedUsage == PortalProjectUsageEnum.UseOnOneComputer ||
                WizardData.SelectedUsage == PortalProjectUsageEnum.UseOnManyComputers)
            {
                WizardData.ShareWithMyOrganization= false;
                WizardData.SharingPaneVM.ClearSelectedGroups();
            }

            await WizardData.CreateProjectCommandExecute();

            // Comparing with true makes both false and null count as failure.
            var result = WizardData.DialogResult == true;

            //go back to the first invalid page or close for catch all project creation errors
            if (!result)
            {
                SetFirstInvalidPageAsCurrent();
            }
            else
            {
                //now that they have been applied, reset the sharing session since we are done.
                WizardData.ResetSharingSession();
            }

            return result;
        }
    }
}
