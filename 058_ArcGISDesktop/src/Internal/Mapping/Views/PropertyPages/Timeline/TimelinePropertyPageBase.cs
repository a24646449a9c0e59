/*
 * Page base that finds its property manager in the Data array passed to it, waits for the manager
 * to initialize and only then enables itself; on teardown it records its ID as the last selected
 * page if selected, and drops the manager.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  public class TimelinePropertyPageBase<TTimelineItem, TCimObject> : Page
  {
    protected TimelinePropertyManagerBase<TTimelineItem, TCimObject> _propertyManager;
    private bool _isInitialized;

    public TimelinePropertyPageBase()
    {
      IsEnabled = false;
      IsInitialized = false;
    }

    protected override async Task InitializeAsync()
    {
      if (_propertyManager == null)
      {
        // Data is treated as an object array, and the first entry of the matching manager type
        // wins.
        for (long i = 0; i < ((object[])Data).Length; i++)
        {
          if (((object[])Data)[i] is TimelinePropertyManagerBase<TTimelineItem, TCimObject>)
          {
            PropertyManager = ((object[])Data)[i] as TimelinePropertyManagerBase<TTimelineItem, TCimObject>;
            break;
          }
        }
      }

      if(_propertyManager != null)
        await _propertyManager.InitializeAsync();
      // The page is enabled even when no manager was found.
      IsEnabled = true;
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();
      if (IsSelected && _propertyManager != null)
        _propertyManager.LastSelectedPageId = ID;
      PropertyManager = null;
    }

    public bool IsInitialized
    {
      get => _isInitialized;
      set => SetProperty(ref _isInitialized, value, nameof(IsInitialized));
    }

    public TimelinePropertyManagerBase<TTimelineItem, TCimObject> PropertyManager
    {
      get => _propertyManager;
      protected set => _propertyManager = value;
    }
  }
}
