/*
 * Hosts the knowledge graph creation wizard in a dock pane and keeps it in step with the portal
 * sign-on state. The constructor and each Refresh subscribe the pane to sign-on, active portal
 * change and project and application closing events. Refresh reloads the wizard model's sharing
 * options and then raises change notifications, so the bound properties rebuild the wizard control
 * or show an error. When the wizard finishes, OnComplete runs one of three create operations under
 * a progressor. Hiding the pane disposes the model, drops the cached control and unhooks the
 * events, so Initialize must rebuild the model before the pane is used again.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Catalog.Wizards;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    internal class CreateKnowledgeGraphDockPaneViewModel : DockPane, IDisposable
    {
        private bool _disposed = false;
        /// <summary>
        /// Set from the wizard's coordinate system properties when a create starts.
        /// </summary>
        private CoordinateSystemPickerProperties _historicalSpatialPropertySet;
        /// <summary>
        /// Guards ConnectEvents so that calling it repeatedly with the same argument subscribes or
        /// unsubscribes only once.
        /// </summary>
        private bool _hookedEvents = false;
        /// <summary>
        /// Becomes null in OnHidden and is recreated in Initialize.
        /// </summary>
        private CreateKnowledgeGraphWizardModel _wizardData = new(null);
        /// <summary>
        /// Cached wizard control, built lazily by WizardContent and cleared in OnHidden.
        /// </summary>
        private UserControl _usercontrol = null;
        private Version _minimumVersionBreakingChanges = new(10, 3);
        /// <summary>
        /// Constructor.
        /// </summary>
        public CreateKnowledgeGraphDockPaneViewModel()
        {
            ConnectEvents(true);
        }

        //define events
        private async void OnSignOnEvent(AGOLSignOnEventArgs eventArgs)
        {
            // Runs on the UI dispatcher because Refresh raises property change notifications. The
            // lambda is async, so the awaited operation completes once the lambda yields, not when
            // Refresh finishes.
            await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
            {
                // Skips sign-ons when no sharing helper exists, or when the event is for a portal
                // other than the helper's active portal.
                if (_wizardData?.SharingHelper == null ||
               (await _wizardData.SharingHelper.GetActivePortalAsync()).Equals(eventArgs.PortalURL) == false)
                    return;

                await Refresh(eventArgs.SignOn);
            }));
        }

        private async void OnPortalChangeEvent(ActivePortalChangeEventArgs eventArgs)
        {
            await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
            {
                await Refresh(eventArgs.SignOn);
            }));
        }

        private async Task Refresh(SignOn _signOn = null)
        {
            // Sharing options load first so that IsWizardInitialized and the create capability
            // flags are current before the notifications below read them.
            await _wizardData.InitSharingOptions(_signOn);
            // Re-subscribes after a hide has unhooked the events; the _hookedEvents guard makes
            // this a no-op otherwise.
            ConnectEvents(true);
            RefreshUI();
        }

        private void RefreshUI()
        {
            NotifyPropertyChanged(() => ShowErrorMessage);
            NotifyPropertyChanged(() => ErrorMessage);
            NotifyPropertyChanged(() => PassedInitialization);
            NotifyPropertyChanged(() => WizardContent);
        }

        /// <summary>
        /// Invoked when the Initialize method is called by WPF.
        /// </summary>
        /// <returns></returns>
        protected internal async Task Initialize()
        {
            // Null only after OnHidden, so reopening the pane starts from a fresh model.
            if (_wizardData == null)
            {
                // create the wizard - we only want to set this property once.
                _wizardData = new CreateKnowledgeGraphWizardModel(null);
            }

            await Refresh();
        }

        /// <summary>
        /// Dispose any managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of resources - break connection to events.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (!_disposed)
            {
                if (disposing)
                {
                    _wizardData?.Dispose();
                    ConnectEvents(false);
                }

                _disposed = true;
            }
        }

        private void ConnectEvents(bool connect)
        {
            if (connect)
            {
                // Refresh calls this on every sign-on and portal change; without the guard each
                // call would add duplicate handlers that fire repeatedly.
                if (_hookedEvents) return;

                ApplicationClosingEvent.Subscribe(ClearPane, false);
                ProjectClosingEvent.Subscribe(ClearPane, false);
                AGOLSignOnEvent.Subscribe(OnSignOnEvent, false);
                ActivePortalChangeEvent.Subscribe(OnPortalChangeEvent, false);

                _hookedEvents = true;
            }
            else
            {
                if (!_hookedEvents) return;

                ApplicationClosingEvent.Unsubscribe(ClearPane);
                ProjectClosingEvent.Unsubscribe(ClearPane);
                AGOLSignOnEvent.Unsubscribe(OnSignOnEvent);
                ActivePortalChangeEvent.Unsubscribe(OnPortalChangeEvent);
                _hookedEvents = false;
            }
        }

        public bool PassedInitialization => _wizardData.IsWizardInitialized;

        public UserControl WizardContent
        {
            get
            {
                // The control is created only once the model reports it is initialized, then
                // reused until OnHidden clears it.
                if (_usercontrol is null && PassedInitialization)
                {
                    _usercontrol = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.GetWizardControl(KnowledgeGraphConstants.KnowledgeGraphCreateWizard, _wizardData, OnComplete);
                }
                // Hands the model a reference to the control hosting it on every read.
                if (_wizardData != null) { _wizardData.WizardContent = _usercontrol; }
                return _usercontrol;
            }
        }
        public string ErrorMessage
        {
            get
            {
                string msg = string.Empty;
                if (_wizardData != null)
                {
                    // An initialization failure takes precedence; the capability warning shows
                    // only when neither a file knowledge graph nor a knowledge graph can be
                    // created. The message is empty when _wizardData is null.
                    if (!_wizardData.IsWizardInitialized) msg = Resources.Validation_WizardInitializationFailed;
                    else if (!(_wizardData.CanCreateFileKnowledgeGraph) && !(_wizardData.CanCreateKnowledgeGraph))
                        msg = Resources.InvestigationPageWizard_UILockWarning;
                }
                return msg;
            }
        }

        public bool ShowErrorMessage
        {
            get
            {
                bool showMsg = false;
                if (_wizardData != null)
                {
                    // Uses the same conditions as ErrorMessage, so visibility follows the same
                    // cases.
                    showMsg = !_wizardData.IsWizardInitialized ||
                        (!(_wizardData.CanCreateFileKnowledgeGraph) && !(_wizardData.CanCreateKnowledgeGraph));
                }
                return showMsg;
            }
        }

        private async void OnComplete(bool success)
        {
            if (success)
            {
                try
                {
                    // Set before the long-running create starts.
                    _wizardData.CurrentPage.IsValid = false;
                    _historicalSpatialPropertySet = _wizardData.CoordinateSystemProperties;
                    using (var progSource = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressorSource(Resources.Progressor_CreatingInvestigation, false))
                    {
                        // The checks run in order: a new service wins even if
                        // IsNewFileKnowledgeGraph is also true, and the investigation path is the
                        // fallback.
                        if (_wizardData.IsNewService)
                            await _wizardData.OnKnowledgeGraphCreateService(progSource.Progressor);
                        else if (_wizardData.IsNewFileKnowledgeGraph)
                            await _wizardData.OnKnowledgeGraphCreateFileKnowledgeGraph(progSource.Progressor);
                        else
                            await _wizardData.OnKnowledgeGraphCreateInvestigationInternal(progSource.Progressor);

                        // Reached only if the create succeeds; on an exception the pane stays open
                        // and the error is shown instead.
                        Hide();
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Wizard exception - " + ex.Message);
                    ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(Resources.Wizard_Failed + "\n" + ex.Message, Resources.Failed, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // On cancel, the knowledge graph state is turned off before the pane closes.
                ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate(KnowledgeGraphConstants.KnowledgeGraphState);
                // Close task pane if not completed.
                Hide();
            }
        }

        protected override void OnHidden()
        {
            // Everything is reset so that handlers don't run against a disposed model, and the
            // next Initialize builds a new model and control.
            _usercontrol = null;
            _wizardData?.Dispose();
            _wizardData = null;
            ConnectEvents(false);
            base.OnHidden();
        }

        /// <summary>
        /// Subscribed to both the project closing and application closing events. Hide is
        /// synchronous, so an already-completed task is returned.
        /// </summary>
        private Task ClearPane(object eventArgs)
        {
            Hide();
            return Task.FromResult(0);
        }
    }
}
