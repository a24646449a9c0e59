/*
 * Provides the heading node for benchmark comparison results in the map contents tree and keeps
 * the layer it was built for. Its display name and its key-search label both come from the same
 * localized header string. Opening its properties shows the results pane.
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
  public class BenchmarkComparisonsHeaderTOCViewModel : TOCItemViewModel, IDisposable
  {
    public override string[] LabelsForKeySearch { get; } = new[] { BenchmarkComparisonsRes.ResultsHeader };

    public BenchmarkComparisonsHeaderTOCViewModel(Mapping.Layer layer,
      TOCControlViewModel control,
      ITreeViewRootNode root,
      TreeViewItemViewModel parent)
      : base(control, root, parent, false)
    {
      Layer = layer;

      _contextMenuID = "esri_businessAnalyst_benchmarkComparisons_Toc_HeaderMenu";
      // Hiding the expander keeps the node from offering expansion, and the menu ID selects which
      // registered context menu the tree shows for this node.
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
        return BenchmarkComparisonsRes.ResultsHeader;
      }
    }

    public Mapping.Layer Layer { get; private set; }

    public override void ItemProperties()
    {
      ResultsPaneViewModel.ViewResultsPane(true);
    }
  }
}
