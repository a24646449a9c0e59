/*
 * Backs the general section of the swimlane property page, which shows and edits a lane's alias
 * and its maximum number of sublanes, plus read-only layer name and data-source labels.
 * Initialization takes its values from the first swimlane in Data[1] that matches a CIM swimlane
 * by ID. Later matches only mark the page as editing multiple lanes and may swap the name for a
 * "different values" placeholder. Setters recompute IsModified and IsValid against the baselines.
 * Commit writes the values back to every matched CIM swimlane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  internal class TimelineSwimlaneGeneralViewModel : TimelineSwimlanePropertyPage
  {
    #region Private Properties

    /// <summary>
    /// Shown as the name when the matched lanes have different aliases; commit treats it as "leave
    /// each alias unchanged".
    /// </summary>
    private string _differentValuesStr = MapPropertyManagerRes.DifferentValues;
    /// <summary>
    /// Baselines start as the loading text and are replaced by the first matched lane's values
    /// during initialization.
    /// </summary>
    private string _originalSwimlaneName = GeneralViewRes.Loading;

    private string _swimlaneName = GeneralViewRes.Loading;

    string _layerName = GeneralViewRes.Loading;
    string _dataSource = GeneralViewRes.Loading;
    private List<TimelineSwimlane> _timelineSwimlanesFromPageData;

    /// <summary>
    /// Set once a second matched swimlane is seen.
    /// </summary>
    public bool EditingMultiple { get; private set; }

    #endregion

    #region Properties

    public string SwimlaneName
    {
      get => _swimlaneName;
      set
      {
        // Recomputes only after initialization, so names assigned while loading, including the
        // placeholder, never mark the page modified.
        if (SetProperty(ref _swimlaneName, value, () => SwimlaneName) && IsInitialized)
          UpdateIsModifiedAndIsValid();
      }
    }

    //Maximum Sublanes property
    private int _originalMaxSublanes = 0;
    /// <summary>
    /// Both stay 0 until initialization reads the lane's MaxNumberOfCascadeRows.
    /// </summary>
    private int _maxSublanes = 0;

    private void UpdateIsModifiedAndIsValid()
    {
      void UpdateIsModified()
      {
        if (MaxSublanes != _originalMaxSublanes)
        {
          IsModified = true;
          return;
        }

        if (!string.Equals(SwimlaneName, _originalSwimlaneName))
        { 
          IsModified = true;
          return;
        }

        IsModified = false;
      }

      void UpdateIsValid()
      {
        // The valid range is 2 to 100 inclusive: 1 and 101 are invalid, while 2 and 100 are valid.
        // The name plays no part in validity.
        if (MaxSublanes is < 2 or > 100)
        {
          IsValid = false;
          return;
        }

        IsValid = true;
      }

      UpdateIsModified();
      UpdateIsValid();
    }

    public string LayerName
    {
      get => _layerName;
      set => SetProperty(ref _layerName, value, () => LayerName);
    }

    public string DataSource
    {
      get => _dataSource;
      set => SetProperty(ref _dataSource, value, () => DataSource);
    }

    public int MaxSublanes
    {
      get => _maxSublanes;
      // Unlike SwimlaneName, this setter recomputes even before IsInitialized is true.
      set { if (SetProperty(ref _maxSublanes, value, () => MaxSublanes)) UpdateIsModifiedAndIsValid(); }
    }

    #endregion

    internal Task InitializeAsync(TimelineSwimlanePropertyManager timelineSwimlanePropertiesManager)
    {
      SwimlanePropertyManager = timelineSwimlanePropertiesManager;
      return InitializeAsync();
    }


    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      //Return if no data
      if (SwimlanePropertyManager?.Swimlanes == null || SwimlanePropertyManager.Swimlanes.Count == 0)
        return;

      //Get Swimlane List from passed in data
      if (Data is not { Length: > 1 })
        return;

      if (Data[1] is List<TimelineSwimlane>)
      {
        _timelineSwimlanesFromPageData = Data[1] as List<TimelineSwimlane>;
      }

      if (_timelineSwimlanesFromPageData == null)
        return;

      IsInitialized = false;

      //Get all the usable properties
      bool firstProperties = true;

      var cimSwimlanes = SwimlanePropertyManager.GetSwimlanesToModify();
      if (cimSwimlanes == null)
        return;

      foreach (var timelineSwimlane in _timelineSwimlanesFromPageData)
      {
        foreach (var cimTimelineSwimlane in cimSwimlanes)
        {
          if (!string.Equals(timelineSwimlane.Id, cimTimelineSwimlane.ID, StringComparison.OrdinalIgnoreCase))
            continue;

          if (firstProperties)
          {
            // A null or empty alias becomes an empty string. The value is written straight to the
            // field, so no notification fires until the bulk notification at the end.
            _swimlaneName = string.IsNullOrEmpty(cimTimelineSwimlane.Alias) ? string.Empty : cimTimelineSwimlane.Alias;
            _originalSwimlaneName = _swimlaneName;

            // A lane without DrawingInfo gets the default of 20. The baseline is set before the
            // property, so the setter's recomputation sees no difference and leaves IsModified
            // false.
            int maxSublanes = cimTimelineSwimlane.DrawingInfo?.MaxNumberOfCascadeRows ?? 20;
            _originalMaxSublanes = maxSublanes;
            MaxSublanes = maxSublanes;

            //Get layer and data source properties of the first sequence
            foreach (var layer in cimTimelineSwimlane.Layers)
            {
              if (layer.DataSources == null)
                continue;

              foreach (CIMTimelineLaneDataSource ds in layer.DataSources)
              {
                if (ds is not CIMTimelineLaneMapMemberDataSource dataSource1Ds) 
                  continue;

                var mapMemberUri = dataSource1Ds.MapMemberURI;
                // The map member lookup runs on the QueuedTask thread; a failed or missing lookup
                // is swallowed and both labels become empty.
                await QueuedTask.Run(async () =>
                {
                  MapMember mapMember = null;
                  try
                  {
                    mapMember = await ((IInternalMappingModule)MappingModule.Current).GetMapMemberAsync(mapMemberUri);
                  }
                  catch
                  {
                    // ignored
                  }

                  LayerName = mapMember?.Name ?? string.Empty;
                  DataSource = ((IInternalMapMember)mapMember)?.WorkspaceName ?? string.Empty;
                });

                // Leaves only the data-source loop, so each layer with a map-member source
                // overwrites the labels, and the last such layer's values remain.
                break;
              }
            }
          }
          else
          {
            // From the second lane on, a differing alias replaces the name with the
            // placeholder.
            if (!string.Equals(cimTimelineSwimlane.Alias ?? string.Empty, SwimlaneName))
            {
              // Avoids reassigning the placeholder; once it is set, later lanes always differ from
              // it, and it is kept. Later lanes' sublane counts are not compared.
              if (!string.Equals(SwimlaneName, _differentValuesStr))
                SwimlaneName = _differentValuesStr;
            }

            // Set for every matched lane after the first, whether or not its alias matches.
            EditingMultiple = true;
          }

          firstProperties = false;
        }
      }

      // An empty property name tells bindings that all properties changed. This is needed because
      // fields such as _swimlaneName were written directly.
      NotifyPropertyChanged(new PropertyChangedEventArgs(""));
      IsEnabled = true;
      IsInitialized = true;
    }

    internal Task CommitAsyncInternal()
    {
      return CommitAsync();
    }

    /// <summary>
    /// Unlike the category page, this writes to every matched lane, not only a single one.
    /// </summary>
    protected override Task CommitAsync()
    {
      var cimSwimlanes = SwimlanePropertyManager.GetSwimlanesToModify();
      if (cimSwimlanes == null)
        return Task.CompletedTask;

      foreach (var timelineSwimlane in _timelineSwimlanesFromPageData)
      {
        foreach(var cimTimelineSwimlane in cimSwimlanes)
        {
          if (cimTimelineSwimlane == null || !string.Equals(timelineSwimlane.Id, cimTimelineSwimlane.ID, StringComparison.OrdinalIgnoreCase))
            continue;

          //Update MaxSublanes
          if (cimTimelineSwimlane.DrawingInfo != null && MaxSublanes != cimTimelineSwimlane.DrawingInfo.MaxNumberOfCascadeRows)
          {
            cimTimelineSwimlane.DrawingInfo.MaxNumberOfCascadeRows = MaxSublanes;
            SwimlaneModified = true;
            _originalMaxSublanes = MaxSublanes;
          }

          // The placeholder means the aliases differed and no new name was typed, so each lane
          // keeps its own alias. An equal alias skips the write, so SwimlaneModified is set only
          // on a real change. Lanes "A" and "B" with a typed "C" both become "C".
          if (string.Equals(SwimlaneName, _differentValuesStr) || string.Equals(SwimlaneName, cimTimelineSwimlane.Alias))
            continue;
          
          cimTimelineSwimlane.Alias = SwimlaneName;
          
          SwimlaneModified = true;
          _originalSwimlaneName = SwimlaneName;
        }
      }

      return Task.CompletedTask;
    }
  }
}
