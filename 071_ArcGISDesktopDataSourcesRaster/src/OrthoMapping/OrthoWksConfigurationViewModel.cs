/*
 * Connects a configuration view model to active-portal changes and settings edits, validates
 * settings through a callback, and re-checks the remote processing option at startup and on every
 * portal change. InitializeAsync adds the handlers, and UninitializeAsync removes the event and
 * property handlers before base teardown.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class OrthoWksConfigurationViewModel : OrthoWksProviderBase
    {
        public dynamic Settings { get; private set; }

        public override Task InitializeAsync()
        {
            ActivePortalInfoChangedEvent.Subscribe(OnActivePortalInfoChanged, false);
            ((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;
            (Settings as ObservableDynamicObject).SetDataErrorInfoProviderFunc(ValidateSettings);
            CheckUpdateRemoteProcessingOption();
            return base.InitializeAsync();
        }

        public override Task UninitializeAsync()
        {
            ActivePortalInfoChangedEvent.Unsubscribe(OnActivePortalInfoChanged);
            ((INotifyPropertyChanged)Settings).PropertyChanged -= OnSettingsChanged;
            return base.UninitializeAsync();
        }

        public override void OnWizardDataChanged()
        {
            // Reality workspaces get one help topic, and every other workspace type gets the
            // other.
            HelpContextID = OWCWizardData.WorkspaceType == esriImageMappingWksType.Reality ? "120004087" : "120001198";
            Applies = true;
        }

        private void OnActivePortalInfoChanged(ActivePortalInfoChangedEventArgs e)
        {
            // The event arguments are ignored, so any portal change triggers the same re-check.
            CheckUpdateRemoteProcessingOption();
        }
    }
}
