/*
 * Creates a link chart from the active map view's map and then opens a view for it, using the
 * internal intel module. It returns quietly when there is no active map or no module. Any
 * exception is logged instead of thrown.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Intelligence.Controls
{

    internal class LinkChartMapPane_OpenButton : Button
    {
        protected override async void OnClick()
        {
            try
            {
                var currentMap = MapView.Active?.Map;
                if (currentMap is null)
                    return;

                if (ArcGIS.Desktop.Intelligence.Common.Modules.InternalIntelModule is not { } intelModule)
                    return;

                // The URI returned for the new chart is the one passed on to open its view.
                var parentUri = await intelModule.CreateLinkChartAsync(currentMap.URI);

                var newView = await intelModule.OpenLinkChartViewAsync(parentUri);
                if (newView is null)
                    return;
            }
            catch (Exception ex)
            {
                ProDiagnosticsEventLogger.Instance?.EventLogException(ex);
            }

            // This is reached only after a view opened or an exception was logged, because each
            // early return above skips it.
            NotifyPropertyChanged(@"Caption");
        }
    }
}
