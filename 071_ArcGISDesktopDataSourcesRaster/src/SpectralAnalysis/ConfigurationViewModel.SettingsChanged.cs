/*
 * Handles settings property changes: it tidies the input image value or band-selection flag,
 * starts a band selection table refresh inside the host's busy state, then marks the configuration
 * dirty and checks it again.
 */
using System;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis;
#nullable enable
	internal partial class ConfigurationViewModel : AnomalyDetectionContentsProviderBase
    {
        private void OnSettingsChanged(object? sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "InputImage")
                {
                    // A null or non-string value becomes an empty string before trimming.
                    Settings.InputImage = (Settings.InputImage as string ?? string.Empty).Trim();
                    // Not awaited, so the handler returns before the table refresh finishes.
                    Util.NonAwaitCall(Host.RunWithBusyStateAsync(() => SyncBandSelectionTableAsync(true)), nameof(OnSettingsChanged));
                }
                else if (e.PropertyName == "BandSelectionMethod")
                {
                    Settings.UseSelectedBands = Settings.BandSelectionMethod != ConfigurationViewModel.BandSelectionMethod.All;
                    Util.NonAwaitCall(Host.RunWithBusyStateAsync(() => SyncBandSelectionTableAsync(false)), nameof(OnSettingsChanged));
                }
                IsDirty = true;
                // Validity rests only on a non-blank input image.
                IsValid = !string.IsNullOrWhiteSpace(Settings.InputImage);
            }
            catch (Exception ex)
            {
                DataSourcesRasterUtils.ProcessException(nameof(ConfigurationViewModel), nameof(OnSettingsChanged), ex);
            }
        }
    }
