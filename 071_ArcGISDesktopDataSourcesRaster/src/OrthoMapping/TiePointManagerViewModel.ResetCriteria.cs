/*
 * Rebuilds the tie point query from the filter dialog's current settings: point info is reset
 * first, extent and residual filter are cleared, then either an image list or a tie point filter
 * is applied, depending on whether filtering is by images.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class TiePointManagerViewModel : ViewModelBase
    {
        private async Task ResetCriteriaAsync()
        {
            await ResetPointInfosAsync();            
            dynamic settings = _tiePointsFilterVM?.Settings;
            IsByImages = settings.IsByImages;
            NotifyPropertyChanged(nameof(IsByImages));

            // Both are cleared on every reset so that a criterion switched off since the last run
            // does not carry over.
            _extent = null;
            _resFilter = "";

            if (settings.IsUseExtent) _extent = DataSourcesRasterModule.MappingInternal.ActiveMapView?.GetExtent();
            
            if (settings.IsByImages)
            {                
                GetImageList(_tiePointsFilterVM?.GetImageFilter(), null);
            }
            else
            {
                string tpFilter = _tiePointsFilterVM?.GetTiePointFilter();
                if (_hasResiduals && settings.IsUseResidual)
                {
                    _resFilter = _tiePointsFilterVM?.GetResFilter();
                    // With no tie point filter, the residual clause gets IMAGEID > 0 appended.
                    if (tpFilter == null)
                        _resFilter = $"{_resFilter} AND IMAGEID > 0";
                }

                // _resFilter and _extent are not passed here; they are set as fields beforehand.
                await FilterTiePointsAsync(settings.IsUseSelection, tpFilter, settings.IsUseOverlap);
            }
        }
    }
}
