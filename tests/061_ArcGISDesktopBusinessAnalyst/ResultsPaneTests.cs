/*
 * Tests how the results pane picks a component for a layer, using components that declare whether
 * they support it and which tab captions they offer. Three are registered in order: unsupported,
 * supported, supported. After an update with no layer, the pane must show the second component's
 * caption and tabs, with its first tab active.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Results.Common;
using ArcGIS.Desktop.BusinessAnalyst.Results.ViewModels;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class ResultsPaneTests
  {
    private class Component : ResultsPaneComponent
    {
      private readonly bool _supported;
      private readonly string[] _tabs;

      public Component(ResultsPaneViewModel pane, bool supported, params string[] tabs) : base(pane)
      {
        _supported = supported;
        _tabs = tabs;
      }

      /// <summary>
      /// Joining the tab names with + lets the assertion tell which component supplied the caption.
      /// </summary>
      public override string GetCaption(Layer layer) => string.Join("+", _tabs);

      public override Task<IEnumerable<ResultsPaneCaptionViewModel>> GetResultPaneTabsAsync(Layer layer)
      {
        var tabs = new List<ResultsPaneCaptionViewModel>();
        foreach (string tab in _tabs)
          tabs.Add(new ResultsPaneCaptionViewModel(tab, null));
        return Task.FromResult<IEnumerable<ResultsPaneCaptionViewModel>>(tabs);
      }

      /// <summary>
      /// Answers the fixed flag whatever the layer is, so a null layer works too.
      /// </summary>
      public override Task<(bool isSupportedLayer, Layer layer)> IsSupportedLayerAsync(Layer layer) => Task.FromResult((_supported, layer));
    }

    // Job: the results pane shows the caption and tabs of the first component that supports the layer.
    [Fact]
    public async Task PaneShowsTheTabsOfTheFirstComponentSupportingTheLayer()
    {
      var pane = new ResultsPaneViewModel();
      pane.Components.Add(new Component(pane, false, "unsupported"));
      pane.Components.Add(new Component(pane, true, "Summary", "Chart"));
      // Also supports the layer; its tab must not appear, which shows the search stops at the
      // first match.
      pane.Components.Add(new Component(pane, true, "later"));

      await pane.UpdateAsync(null);

      Assert.Equal("Summary+Chart", pane.Caption);
      Assert.Equal(new[] { "Summary", "Chart" }, new[] { pane.Tabs[0].Caption, pane.Tabs[1].Caption });
      // The first tab of the chosen component becomes the active one.
      Assert.Same(pane.Tabs[0], pane.ActiveTab);
    }
  }
}
