/*
 * Hosts the default-category wizard in a dock pane. The pane owns the wizard's data model, builds
 * the wizard control from that model on first read, and hides itself when the wizard ends.
 * Initialize replaces the model, loads it for a layer URI and subscribes to application-closing,
 * project-closing and active-map-changed events. OnHidden undoes this: it unhooks the model's
 * group events, unsubscribes, and drops both the control and the model. A map change resets the
 * model in place, while closing the application or the project hides the pane.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Indoors;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Indoors
{
    // ReSharper disable once InconsistentNaming
    internal class DefaultCategoryDockPaneViewModel : DockPane
    {
        /// <summary>
        /// Typed as object and cast back to DefaultCategoryWizardModel at each use. It is null
        /// after OnHidden until Initialize runs again.
        /// </summary>
        private object _wizardData;
        /// <summary>
        /// Cached control built by DefaultWizardContent. It is cleared whenever the model is
        /// replaced or dropped, so the next read builds a control bound to the current model.
        /// </summary>
        private UserControl _usercontrol;
        private bool _disposed = false;
        private SubscriptionToken _appClosingToken;
        private SubscriptionToken _projectClosingToken;
        private SubscriptionToken _mapChangedToken;

        public DefaultCategoryDockPaneViewModel()
        {
            _wizardData = new DefaultCategoryWizardModel();
        }

        ~DefaultCategoryDockPaneViewModel()
        {
            Dispose();
        }

        internal void Dispose()
        {
            if (_disposed)
                return;
        }

        #region DockPane Lifecycle
        protected override void OnActivate(bool isActive)
        {
            if (isActive)
            {
                // Raising the change makes the view read DefaultWizardContent again, which
                // rebuilds the control if Initialize or OnHidden cleared it.
                NotifyPropertyChanged(() => DefaultWizardContent);
            }
        }

        protected internal void Initialize(string layerURI)
        {
            _wizardData = new DefaultCategoryWizardModel();
            (_wizardData as DefaultCategoryWizardModel).InitializeData(layerURI);
            // Drops the tokens from any earlier Initialize, so repeated calls do not stack
            // duplicate subscriptions.
            UnsubscribeEvents();
            _appClosingToken = ApplicationClosingEvent.Subscribe(ClearPane);
            _projectClosingToken = ProjectClosingEvent.Subscribe(ClearPane);
            _mapChangedToken = ActiveMapChangedReloadCategoryLayersEvent.Subscribe(OnCacheUpdatedForNewMap);

            // The old control was bound to the previous model, so it is discarded and rebuilt
            // lazily.
            _usercontrol = null;
        }

        protected override void OnHidden()
        {
            if (_wizardData != null)
            {
                (_wizardData as DefaultCategoryWizardModel).UnhookGroupEvents();
            }
            UnsubscribeEvents();
            _usercontrol = null;
            _wizardData = null;
        }
        #endregion

        private void UnsubscribeEvents()
        {
            if (_appClosingToken != null) ApplicationClosingEvent.Unsubscribe(_appClosingToken);
            if (_projectClosingToken != null) ProjectClosingEvent.Unsubscribe(_projectClosingToken);
            if (_mapChangedToken != null) ActiveMapChangedReloadCategoryLayersEvent.Unsubscribe(_mapChangedToken);
            // Nulling the tokens makes a second call, for example OnHidden after Initialize, do
            // nothing.
            _appClosingToken = _projectClosingToken = _mapChangedToken = null;
        }

        /// <summary>
        /// Resets the existing model rather than hiding the pane. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        private void OnCacheUpdatedForNewMap(EventArgs args)
        {
            try
            {
                if (_wizardData != null)
                {
                    (_wizardData as DefaultCategoryWizardModel).Reset(true);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        private Task ClearPane(object eventArgs)
        {
            Hide();

            // The closing events take a Task-returning handler, and hiding is synchronous, so a
            // completed task is returned.
            return Task.FromResult(0);
        }
            
        public UserControl DefaultWizardContent
        {
            get
            {
                if (_usercontrol == null)
                {
                    _usercontrol = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.GetWizardControl("esri_indoors_defaultCategory_Wizard", _wizardData, OnCompleteAsync);
                }
                return _usercontrol;
            }
        }

        /// <summary>
        /// Wizard completion callback. On success the categories are saved before the pane hides.
        /// If saving throws, the error is logged and Hide is not reached, so the pane stays open.
        /// </summary>
        private async void OnCompleteAsync(bool success)
        {
            try
            {
                if (success)
                {
                    await (_wizardData as DefaultCategoryWizardModel).AddDefaultCategoriesToIndoorsPropertiesAsync();
                    this.Hide();
                }
                else
                {
                    this.Hide();
                }
            }
            catch(Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
