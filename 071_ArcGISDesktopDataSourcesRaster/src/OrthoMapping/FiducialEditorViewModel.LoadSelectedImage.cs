using System;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Controls;

using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal partial class FiducialEditorViewModel : ViewModelBase
  {
    #region Asynchronous Methods

    /// <summary>
    /// Load the selected image
    /// </summary>
    /// <returns></returns>
    internal async Task LoadSelectedImageAsync(bool bSwitchTab = false)
    {
      try
      {
        // clear out the viewers, re-created below for the ViewerType
        await ClearViewers(bSwitchTab);

        // A negative index means nothing is selected, so the viewers stay cleared and nothing is
        // loaded.
        if (CurrentImageIndex < 0)
          return;

        // get the raster
        var imageID = this.SelectedImages[this.CurrentImageIndex].ImageID;

        // build the data connection
        var dataConnection = new CIMStandardDataConnection()
        {
          WorkspaceFactory = _wksFactoryType,
          DatasetType = esriDatasetType.esriDTTable,
          WorkspaceConnectionString = _imageCollectionPath,
          // Can't just use the file path ({{imageCollectionPath}}{{imageName}}). Pro will save the CIM with the Properties.DataConnection.Dataset relative to the geodatabase.
          //   This then breaks all defaults, orthomapping recovery functionality, and any other queries for that layer.
          // Hence this has to be the same structure as that used by Pro.
          Dataset = string.Format("{0}Raster.OBJECTID={1}", _imageCollectionPath, imageID)
        };

        // function to update the existing CIM def
        Func<MapControlView, CIMBaseLayer> _updateExistingLayerDef = (pv) =>
        {
          // SingleOrDefault throws when a view holds more than one layer definition, and the outer
          // catch handles it.
          var layerDef = pv.LayerDefinitions?.SingleOrDefault();
          // A non-raster layer definition is returned unchanged, without the new connection.
          if (layerDef is CIMRasterLayer rasterLayer)
            rasterLayer.DataConnection = dataConnection;
          return layerDef;
        };

        var extent = await QueuedTask.Run(() =>
        {
          if (null == _layer)
            return null;

          var env = _layer?.QueryExtent(false);
          // This moves the envelope so its center sits two widths left of and two heights below
          // its minimum corner, keeping its size. For example, X 0..100 and Y 0..50 gives a center
          // of (-200, -100).
          return env.CenterAt(env.XMin - (env.Width * 2), env.YMin - (env.Height * 2));
        });

        // handle the fiducial editing case
        if (IsCoordsEditMode)
        {
          // The image extent is only queried when there are no fiducials and _x is null.
          if (!(_hasFiducials || _x != null))
          {
            // this is the extent of the image
            var extXml = await _fiducialSupport.QueryImageExtentAsync(imageID);

            await QueuedTask.Run(() =>
            {
              dataConnection.Extent = EnvelopeBuilderEx.FromXml((string)extXml);
            });
          }

          // _isLoading marks the span in which fiducials are queried.
          _isLoading = true;
          try
          {
            await QueryFiducialsAsync();
          }
          finally
          {
            _isLoading = false;
          }

          for (int i = 0; i < c_viewers; i++)
          {
            if (i != 4)//Upper right can only display once it's been fiducialed
            {
              // Slot 4 has no entry in c_FiducialIndex, so later slots shift down by one. For
              // example, i=5 reads index 4 and i=3 reads index 3.
              var location = c_FiducialIndex[(i > 4) ? (i - 1) : i];
              // Viewers whose mark position has no entry in _positionIndex are skipped and keep
              // their cleared state.
              if (!_positionIndex.ContainsKey(location) && i != 4)
                continue;

              var view = _viewerControls[i]?.GetMapControlView();
              // This returns from the whole method rather than skipping one viewer, so the
              // remaining viewers and RenderFiducialsAsync are not reached.
              if (view == null || _isSuspended)
                return;

              var mappingLayer = view.LayerDefinitions?.SingleOrDefault();
              if (mappingLayer == null)
              {
                // This stays false while viewers are being created and is set true only after the
                // loop finishes.
                _viewersInitialized = false;
                using (var renderingDefaultsOverrider = new OMRasterRenderingDefaultsOverrider())
                {
                  await renderingDefaultsOverrider.DoAsync();
                  await view.SetContentAsync(MapControlContentFactoryInternal.Create(new[] { dataConnection }, extent));
                }

                // A fixed wait of 1.5 seconds follows creating new content, before polling
                // readiness.
                await Task.Delay(1500);
              }
              else
              {
                var layerDef = _updateExistingLayerDef(view);
                await QueuedTask.Run(() => view.UpdateLayers(new[] { layerDef }));
              }

              // loop until it completes - ONLY 15 tries on this scan
              int duration = 0;
              // This polls at most 15 times, 200 ms apart, which is about 3 seconds. Focus and
              // zoom then run even if the view is still not ready.
              while (!((ArcGIS.Desktop.Internal.Mapping.View)view).IsReady && duration < 15)
              {
                duration++;
                await Task.Delay(200);
              }
              // force focus on the new image
              await DataSourcesRasterModule.MappingInternal.FocusOnImageAsync(MapControlView.TempProjectId, view);

              await QueuedTask.Run(() =>
              {
                view.ZoomTo(view.Extent);
              });
            }
          }
          _viewersInitialized = true;
          // Marks are drawn only after every eligible viewer has been filled.
          await RenderFiducialsAsync(true);
        }
        else
        {
          var view = _viewerControl?.GetMapControlView();
          if (view == null || _isSuspended)
            return;

          var mappingLayer = view.LayerDefinitions?.SingleOrDefault();
          if (mappingLayer == null)
          {
            _viewerInitialized = false;

            // The same rule as edit mode applies here: the extent is only queried without
            // fiducials or _x.
            if (!(_hasFiducials || _x != null))
            {
              // this is the extent of the image
              var extXml = await _fiducialSupport.QueryImageExtentAsync(imageID);

              await QueuedTask.Run(() =>
              {
                dataConnection.Extent = EnvelopeBuilderEx.FromXml((string)extXml);
              });
            }

            using (var renderingDefaultsOverrider = new OMRasterRenderingDefaultsOverrider())
            {
              await renderingDefaultsOverrider.DoAsync();
              await view.SetContentAsync(MapControlContentFactoryInternal.Create(new[] { dataConnection }, extent));
            }

            await Task.Delay(1500);
          }
          else
          {
            var layerDef = _updateExistingLayerDef(view);
            await QueuedTask.Run(() => view.UpdateLayers(new[] { layerDef }));
          }

          // loop until it completes - ONLY 15 tries on this scan
          int duration = 0;
          while (!((ArcGIS.Desktop.Internal.Mapping.View)view).IsReady && duration < 15)
          {
            duration++;
            await Task.Delay(200);
          }
          // force focus on the new image
          await DataSourcesRasterModule.MappingInternal.FocusOnImageAsync(MapControlView.TempProjectId, view);

          await QueuedTask.Run(() =>
          {
            view.ZoomTo(view.Extent);
          });

          // switch on the sketch tool if it had been active
          if (EditTemplateToolInfo.IsChecked)
            await EventingSketchTool.ReactivateAsync();
        }
      }
      catch (Exception ex)
      {
        // Exceptions are passed to OrthoUtils.ProcessException and not rethrown, so the awaiting
        // caller completes normally.
        OrthoUtils.ProcessException(nameof(FiducialEditorViewModel), nameof(LoadSelectedImageAsync), ex);
      }
    }

    #endregion Asynchronous Methods
  }
}
