using System.ComponentModel;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    /// <summary>
    /// The configuration page's values: the workspace's name, description, kinds, basemap, whether it
    /// is made from prepared data and whether it is processed on the active portal (offered only
    /// when that portal does ortho mapping). Each value is handed on to the wizard data's member of
    /// the same name as it changes.
    /// </summary>
    internal partial class OrthoWksConfigurationViewModel
    {
        public OrthoWksConfigurationViewModel(IWizard host)
            : base(host, nameof(OrthoWksConfigurationViewModel), OrthoMappingResources.WorkspaceConfigurationPageTitle)
        {
            dynamic settings = new ObservableDynamicObject();
            settings.WorkspaceName = string.Empty;
            settings.WorkspaceDescription = string.Empty;
            settings.WorkspaceType = esriImageMappingWksType.Ortho;
            settings.ImageCollectionType = esriOrthoWksType.Drone;
            settings.Basemap = Basemap.ImageryHybrid;
            settings.ImportAndUsePreparedData = false;
            settings.IsRemoteProcessing = false;
            settings.CanDoRemoteProcessing = false;
            Settings = settings;
            Applies = true;
        }

        private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            IOrthoWorkspaceWizardData data = OWCWizardData;
            if (data != null)
            {
                switch (e.PropertyName)
                {
                    case "WorkspaceName": data.WorkspaceName = Settings.WorkspaceName; break;
                    case "WorkspaceDescription": data.WorkspaceDescription = Settings.WorkspaceDescription; break;
                    case "WorkspaceType": data.WorkspaceType = Settings.WorkspaceType; break;
                    case "ImageCollectionType": data.ImageCollectionType = Settings.ImageCollectionType; break;
                    case "Basemap": data.Basemap = Settings.Basemap; break;
                    case "ImportAndUsePreparedData": data.ImportAndUsePreparedData = Settings.ImportAndUsePreparedData; break;
                    case "IsRemoteProcessing": data.IsRemoteProcessing = Settings.IsRemoteProcessing; break;
                }
            }
            IsValid = ValidateSettings(Settings, "WorkspaceName", Settings.WorkspaceName) == null;
            IsDirty = true;
        }

        /// <summary>The error the page shows beside a value; the workspace needs a name with no characters a file name can't hold.</summary>
        private string ValidateSettings(object settings, string propertyName, object value)
        {
            if (propertyName != "WorkspaceName")
                return null;
            string name = value as string;
            if (string.IsNullOrWhiteSpace(name))
                return RasterResources.InvalidInput;
            if (name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                return RasterResources.InvalidCharactersInName;
            return null;
        }

        /// <summary>
        /// Offers remote processing only when the active portal does ortho mapping; when it does not,
        /// a remote choice made before is taken back.
        /// </summary>
        private async void CheckUpdateRemoteProcessingOption()
        {
            string portalURL = await SignOn.GetActivePortalAsync();
            bool canDo = !string.IsNullOrEmpty(portalURL) && await DataSourcesRasterModule.CanDoRemoteOrthoMappingAsync(portalURL);
            Settings.CanDoRemoteProcessing = canDo;
            if (!canDo)
                Settings.IsRemoteProcessing = false;
        }
    }
}
