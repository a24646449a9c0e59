/*
 * Keeps a ribbon gallery of chart themes in step with the active chart. A full theme list is
 * loaded once, then filtered down to the themes that apply to the active chart's first series
 * type, and the filtered list is placed in DelegateVM.ItemCollection. Each chart activation reruns
 * the filter and checks whether the chart's layer is connected. An edit to either the full list or
 * the filtered list is copied into the other and into the gallery, with the opposite handler
 * detached during the copy so the change isn't echoed back. FilterThemes changes nothing until
 * LoadItemsAsync has filled the full list.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ArcGIS.Desktop.Charts.Ribbon
{
  class ChartThemeStyleGalleryInline : ChartFormatGalleryViewModel<ChartThemeGalleryItem, ChartTheme>
  {
    /// <summary>
    /// Unfiltered theme list; null until LoadItemsAsync runs, and until then FilterThemes returns
    /// before building a collection.
    /// </summary>
    private ObservableCollection<ChartThemeGalleryItem> _allThemes;
    /// <summary>
    /// True when the chart's layer is missing, not connected, or the lookup threw; it disables the
    /// gallery.
    /// </summary>
    private bool _invalidLayer = false;
    /// <summary>
    /// Set by FilterThemes even when it later returns early, so it may point to a chart whose
    /// themes were never applied.
    /// </summary>
    private Chart _activateChart = null;

    internal ChartThemeStyleGalleryInline() : base(FormatStyleType.enumStyleType_All, true, false)
    {
      ChartActivatedEvent.Subscribe(OnChartActivated);
    }

    /// <summary>
    /// Removes the handlers added in LoadItemsAsync and FilterThemes, but only when ItemCollection
    /// is not null.
    /// </summary>
    ~ChartThemeStyleGalleryInline()
    {
      if (DelegateVM.ItemCollection != null)
      {
        DelegateVM.PropertyChanged -= DelegateVM_PropertyChanged;
        DelegateVM.ItemCollection.CollectionChanged -= DelegateVM_ItemCollection_CollectionChanged;
      }

      ChartActivatedEvent.Unsubscribe(OnChartActivated);
    }

    public override bool IsEnabled()
    {
      return (_activateChart != null) && (!_invalidLayer);
    }

    private async void OnChartActivated(ChartActivatedEventArgs obj)
    {
      // A null event or a deactivation is ignored, so only a newly active chart triggers
      // filtering.
      if ((obj == null) || (!obj.IsActive))
      {
        return;
      }

      try
      {
        // Filtering runs before the layer lookup. If the lookup throws, the new filter stays and
        // the layer is treated as invalid. Errors are only traced.
        await FilterThemes(obj.ActiveChart);

        var member = await ChartsModule.MappingInternal.GetMapMemberAsync(obj.ActiveChart.LayerURI);
        // A null member or any status other than Connected marks the layer invalid.
        _invalidLayer = (member == null) || !member.ConnectionStatus.Equals(ConnectionStatus.Connected);
      }
      catch (Exception ex)
      {
        _invalidLayer = true;
        Trace.WriteLine("Filter ribbon themes: " + ex.Message);
      }
    }

    private async Task FilterThemes(Chart activateChart = null)
    {
      // Used when no chart is active, so all bar-related themes are shown.
      SeriesType seriesType = SeriesType.enumSeriesType_Bar; // by default to seriesBar.
      try
      {
        _activateChart = activateChart ?? ChartUtils.GetActiveChart();
        if (_activateChart != null)
        {
          string[] chartTypes = await _activateChart.getSeriesTypesAsync();
          // A chart with no series types leaves the previous themes in place.
          if ((chartTypes == null) || (chartTypes.Length == 0))
          {
            return;
          }

          // Only the first series decides, e.g. a chart with bar then line series is filtered as
          // bar.
          seriesType = ChartUtils.GetSeriesTypeFromName(chartTypes[0]);
        }

        ObservableCollection<ChartThemeGalleryItem> themes = new ObservableCollection<ChartThemeGalleryItem>();
        if (_allThemes == null)
        {
          return;
        } // end if.

        foreach (ChartThemeGalleryItem theme in _allThemes)
        {
          ChartTheme plus = theme.FormatType;
          // Themes that list no chart types are shown for every chart.
          if (plus.RelatedChartTypes == null)
          {
            themes.Add(theme);
            continue;
          } // end if.

          // The XOR flips the test: with UseExclude false a theme is kept when it lists the series
          // type, with it true when it doesn't. A theme listing Bar with UseExclude true is hidden
          // for bar charts but shown for line charts.
          if ((plus.RelatedChartTypes.Exists(t => t.Equals(seriesType))) ^ plus.UseExclude)
          {
            themes.Add(theme);
          } // end if.
        }

        // The handler is moved from the old collection to the new one, so edits to the replaced
        // list no longer reach _allThemes.
        themes.CollectionChanged += DelegateVM_ItemCollection_CollectionChanged;
        if (DelegateVM.ItemCollection != null)
        {
          DelegateVM.ItemCollection.CollectionChanged -= DelegateVM_ItemCollection_CollectionChanged;
        }

        DelegateVM.ItemCollection = themes;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("Set themes collection: " + ex.Message);
      }
    }

    protected override async Task LoadItemsAsync()
    {
      // Remove PresentationTraceSources Errors
      PresentationTraceSources.DataBindingSource.Switch.Level = SourceLevels.Critical;
      _allThemes = await ChartUtils.GetThemeItemCollectionAsync();
      // These handlers are attached before the first FilterThemes call, so its first
      // ItemCollection assignment reaches the gallery.
      DelegateVM.PropertyChanged += DelegateVM_PropertyChanged;
      _allThemes.CollectionChanged += AllThemes_CollectionChanged;
      await FilterThemes();
    }

    private void AllThemes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Detached so that the Add and Remove calls below don't fire the mirror handler and copy the
      // items back into _allThemes.
      DelegateVM.ItemCollection.CollectionChanged -= DelegateVM_ItemCollection_CollectionChanged;
      if (e.NewItems != null)
      {
        foreach (ChartThemeGalleryItem item in e.NewItems)
        {
          Add(item);
          // Added themes go into the filtered list without the series-type check.
          DelegateVM.ItemCollection.Add(item);
        }
      }

      if (e.OldItems != null)
      {
        foreach (ChartThemeGalleryItem item in e.OldItems)
        {
          Remove(item);
          DelegateVM.ItemCollection.Remove(item);
        }
      }

      DelegateVM.ItemCollection.CollectionChanged += DelegateVM_ItemCollection_CollectionChanged;
    }

    private void DelegateVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(DelegateVM.ItemCollection))
      {
        // The gallery gets a copy, so later edits reach it only through the Add and Remove calls
        // in the two change handlers.
        SetItemCollection(new ObservableCollection<object>(DelegateVM.ItemCollection));
      }
    }

    private void DelegateVM_ItemCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Detached for the same reason as in AllThemes_CollectionChanged: to stop the copy bouncing
      // back into ItemCollection.
      _allThemes.CollectionChanged -= AllThemes_CollectionChanged;
      if (e.NewItems != null)
      {
        foreach (ChartThemeGalleryItem item in e.NewItems)
        {
          Add(item);
          _allThemes.Add(item);
        }
      }

      if (e.OldItems != null)
      {
        foreach (ChartThemeGalleryItem item in e.OldItems)
        {
          Remove(item);
          _allThemes.Remove(item);
        }
      }

      _allThemes.CollectionChanged += AllThemes_CollectionChanged;
    }

    /// <summary>
    /// Gets an image from the specified type.
    /// </summary>
    /// <param name="themeStyle">The type.</param>
    /// <returns>A BitmapSource.</returns>
    protected override Task<BitmapSource> GetImageFromTypeAsync(ChartTheme themeStyle)
    {
      // Used by the base class to render each theme's icon.
      return ChartUtils.CreateThemeIcon(themeStyle);
    }

  }
}
