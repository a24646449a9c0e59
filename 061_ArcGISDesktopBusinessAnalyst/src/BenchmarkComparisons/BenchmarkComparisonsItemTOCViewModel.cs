/*
 * Provides one benchmark comparison result node in the map contents tree, tied to a layer. Unlike
 * the header node, its display name inserts the layer's name into a localized format string, while
 * its key-search label uses the unformatted string. Opening its properties shows the results pane.
 */
using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Windows;
using MapView = ArcGIS.Desktop.Mapping.MapView;
using ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.BenchmarkComparisons;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons
{
  public class BenchmarkComparisonsItemTOCViewModel : TOCItemViewModel, IDisposable
  {
    public override string[] LabelsForKeySearch { get; } = new[] { BenchmarkComparisonsRes.ResultsItem };
    public BenchmarkComparisonsItemTOCViewModel(Mapping.Layer layer,
      TOCControlViewModel control,
      ITreeViewRootNode root,
      TreeViewItemViewModel parent)
      : base(control, root, parent, false)
    {
      Layer = layer;

      _contextMenuID = "esri_businessAnalyst_benchmarkComparisons_Toc_ItemMenu";
      _expanderVisibility = Visibility.Hidden;
    }

    public override void Dispose()
    {
      base.Dispose();
    }

    public override bool IsSelectable => true;

    public string Name
    {
      get
      {
        // The layer name is read on every get rather than cached at construction, and it fills the
        // format string's placeholder.
        return string.Format(BenchmarkComparisonsRes.ResultsItem, Layer.Name);
      }
    }

    public Mapping.Layer Layer { get; private set; }

    public override void ItemProperties()
    {
      ResultsPaneViewModel.ViewResultsPane(true);
    }
  }
}
