/*
 * Flips the settings between a single start Z and a start-to-end Z range, then rebuilds both Z
 * setups, the displayed slice and the extent definition. It also attaches and detaches the
 * settings, map view, table-of-contents selection and multidimensional info handlers, with a flag
 * that makes repeated connect or disconnect calls do nothing.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
  internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
  {
    private async Task OnDefineZRangeAsync()
    {
      try
      {
        // Keeps property-change handling from reacting to the settings written below. The finally
        // block clears the flag even if a step throws.
        _ignorePropChange = true;
        ((dynamic)Settings).EnableEndZ = !((dynamic)Settings).EnableEndZ;
        // Both setups read the newly toggled EnableEndZ, so the toggle must come first.
        SetupStartZ(((dynamic)Settings).SelectedStartZ, ((dynamic)Settings).EnableEndZ);
        SetupEndZ(((dynamic)Settings).SelectedStartZ, ((dynamic)Settings).SelectedEndZ, ((dynamic)Settings).EnableEndZ);
        UpdateCurrentDisplaySliceVM("SelectedStartZ", false, false);
        await UpdateMdimExtentDefAsync();
      }
      catch (Exception exception)
      { 
        DataSourcesRasterUtils.ProcessException("MultidimensionalExtentViewModel", "OnDefineZRangeAsync", exception, ""); 
      }
      finally
      {
        _ignorePropChange = false;
      }
    }
    private void ConnectToEvents()
    {
      if (_connectedToEvents)
        return;

      ((INotifyPropertyChanged)Settings).PropertyChanged += OnPropertyChanged;
      ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
      TOCSelectionChangedEvent.Subscribe(OnLayerSelectionChanged, false);
      RasterLayerMdimInfoChangedEvent.Subscribe(OnMdimInfoChanged, false);
      _connectedToEvents = true;
    }

    private void DisconnectFromEvents()
    {
      if (!_connectedToEvents)
        return;

      ((INotifyPropertyChanged)Settings).PropertyChanged -= OnPropertyChanged;
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
      TOCSelectionChangedEvent.Unsubscribe(OnLayerSelectionChanged);
      RasterLayerMdimInfoChangedEvent.Unsubscribe(OnMdimInfoChanged);
      _connectedToEvents = false;
    }
  }
}
