using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    internal partial class HostedImageryItemDetailsViewModel : HostedImageryProviderBase
    {
        /// <summary>
        /// Returns false to keep the wizard on this step.
        /// </summary>
        public async Task<bool> NextAsync(dynamic itemInfo)
        {
            // Template naming skips the portal lookup entirely; only a non-blank prefix or suffix
            // is required.
            if (Settings.NameItemUsingTemplate)
            {
                if (string.IsNullOrWhiteSpace(itemInfo.Prefix) && string.IsNullOrWhiteSpace(itemInfo.Suffix))
                    return false;

                return true;
            }
            // Go to the next step only when hosted service name is not empty
            if (string.IsNullOrWhiteSpace(itemInfo.Name))
                return false;

            // Show message if hosted service name is not available in the portal
            HideNotification();
            // The availability check uses the sanitized name, so a raw name that differs only in
            // characters removed by sanitizing can still collide with an existing service.
            var serviceName = HostedImageryUtils.SanitizeServiceName(itemInfo.Name);
            var availableItemName = await PortalUtils.IsImageServiceNameAvailableAsync(serviceName);
            if (!availableItemName)
            {
                ShowNotification(MessageType.Error, ArcGIS.Desktop.DataSourcesRaster.LocalResources.HostedImageryResources.ImageryLayerNameNotAvailableMsg);
                return false;
            }

            // continue to the next step
            return true;
        }
    }
}
