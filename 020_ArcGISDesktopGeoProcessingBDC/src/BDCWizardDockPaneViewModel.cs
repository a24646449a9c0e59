using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing.BDC
{
    /// <summary>
    /// Hosts the wizard in a dock pane. Hiding the pane drops the model and the control, so the
    /// next show starts a fresh wizard.
    /// </summary>
    internal class BDCWizardDockPaneViewModel : DockPane
    {
        #region Private Vars

        private BDCWizardModel _wizardModel;
        private System.Windows.Controls.UserControl _usercontrol;
        #endregion

        #region Constructor

        public BDCWizardDockPaneViewModel()
        {
            //Create the wizard Model
            _wizardModel = new BDCWizardModel();

            //Subscribe Events
            ApplicationClosingEvent.Subscribe(ClearPane);
            // Both events hide the pane, and OnHidden then releases the wizard state before the
            // project or application goes away.
            ProjectClosingEvent.Subscribe(ClearPane);
        }
        #endregion
        #region Methods

        protected internal void Initialize()
        {
            // This notification is sent while _usercontrol still holds the old control. A binding
            // that reads WizardContent right away gets the stale control bound to the new model.
            _wizardModel = new BDCWizardModel();
            this.NotifyPropertyChanged("WizardContent");

            //Create a new Wizard control UI. The next time the WizardContent Property is invoked,
            //it will return a new instance of the wizard UI.

            _usercontrol = null;
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Content of the BDC wizard
        /// </summary>
        public System.Windows.Controls.UserControl WizardContent
        {
            get
            {
                //Create the Wizard control only if it is not already created.
                //This wizard control will be created every time a new instance of BDC wizard is shown.
                if (_usercontrol == null)
                {
                    // The control is built lazily and bound to whichever model exists at that
                    // moment, so Initialize must replace the model before the control is
                    // recreated.
                    _usercontrol = FrameworkApplication.GetWizardControl("esri_bdc_NewBigDataConnection_Wizard", _wizardModel, OnComplete);
                }
                // OnHidden nulls the model, so this getter can run with no model at all.
                if (_wizardModel != null)
                {
                    _wizardModel.WizardContent_UserControl = _usercontrol;
                }
                return _usercontrol;
            }
        }
        #endregion Public Members

        #region Private Members

        /// <summary>
        /// Handle Complete Event when user clicks on Complete or Cancel button. If user chooses to cancel do nothing.
        /// If user clicks on Complete i.e. the wizard is successful         
        /// </summary>
        /// <param name="success"></param>
        private async void OnComplete(bool success)
        {
            if (success)
            {
                // Finishing with no datasets listed while still on the connect page runs the
                // create step once more. The button is disabled first so it cannot start a second
                // run alongside this one.
                if (_wizardModel.Shared_BDCDatasetsList.Count <= 0)
                {
                    if ("esri_bdc_NewBigDataConnection_Connect" == _wizardModel.CurrentPage.ID)
                    {
                        _wizardModel.ConnectVM.IsCreateConnectionBtnEnabled = false;
                        await _wizardModel.RunCreateConnectionCommand();
                    }
                }
                // Both branches hide the pane; a failed or cancelled connection still closes the
                // wizard.
                base.Hide();
            }
            else
            {
                base.Hide();
            }
        }

        protected override void OnHidden()
        {
            _usercontrol = null;
            // After this, OnComplete and WizardContent must not assume a model exists until
            // Initialize runs again.
            _wizardModel = null;
        }

        /// <summary>
        /// Handle Project Closed and Application closing, releasing resources
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <returns></returns>
        private Task ClearPane(object eventArgs)
        {
            base.Hide();
            return Task.FromResult(0);
        }
        #endregion
    }
}
