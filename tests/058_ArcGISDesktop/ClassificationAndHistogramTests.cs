/*
 * Checks that choosing the Manual classification method writes only the method back to a color
 * class breaks visual variable and leaves its breaks as they were. The Callback class supplies the
 * view model with that variable. It records whatever is passed to UpdateVisualVariable, and its
 * other members return fixed values or do nothing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class ClassificationAndHistogramTests
  {
    // Job: switching a classified color variable to the Manual method keeps its breaks: only the method is
    // written to the variable through the callback, nothing is classified again.
    [Fact]
    public async Task ManualMethodOnlyWritesTheMethod()
    {
      // UseClassBreaks with NaturalBreaks is expected to make the view model read the data as
      // classified. The empty Breaks array lets the last assertion show that no breaks were
      // generated.
      var vv = new CIMColorClassBreaksVisualVariable
      {
        UseClassBreaks = true,
        ClassificationMethod = ClassificationMethod.NaturalBreaks,
        Breaks = new CIMClassBreak[0]
      };
      var callback = new Callback(vv);
      var vm = new ClassificationAndHistogramViewModel(callback);
      Assert.True(vm.IsDataClassified);
      Assert.Equal(ClassificationMethod.NaturalBreaks, vm.SelectedClassificationMethod.Method);

      // The selection is set first and ClassificationMethodChanged is then awaited; the update
      // through the callback is expected from that call.
      vm.SelectedClassificationMethod = vm.ClassificationMethods.First(m => m.Method == ClassificationMethod.Manual);
      await vm.ClassificationMethodChanged();

      // The instance passed back is the test's own variable, so the method was written to that
      // object and not to a new one.
      Assert.Same(vv, callback.Updated);
      Assert.Equal(ClassificationMethod.Manual, vv.ClassificationMethod);
      Assert.Empty(vv.Breaks);
    }

    /// <summary>
    /// Holds one visual variable and hands it out through GetVisualVariable when the requested type
    /// fits, otherwise that type's default value.
    /// </summary>
    private class Callback : IColorClassificationAndHistogramCallback
    {
      private readonly CIMColorClassBreaksVisualVariable _vv;
      public Callback(CIMColorClassBreaksVisualVariable vv) => _vv = vv;
      public T GetVisualVariable<T>() => _vv is T t ? t : default;
      public Type GetVisualVariableType() => _vv.GetType();
      /// <summary>
      /// A fixed bin count of 32.
      /// </summary>
      public int GetNumberOfHistogramBins() => 32;
      public bool IsClassifyDataAvailable() => true;
      public IInternalFeatureRendererInfo GetFeatureRendererInfo() => null;
      public ArcGIS.Desktop.Mapping.Layer GetLayer() => null;
      public RendererTarget GetRendererTarget() => RendererTarget.Default;
      public void SetShowLegend(bool showLegend) { }
      public void SetRefreshValues(bool refreshValues) { }
      public void SetMaxSampleSizeReached(bool maxSampleSizeReached) { }
      public bool SupportsDynamicStatistics() => false;
      public bool DoesNormalizationUseField() => false;
      public string GetNormalizationField() => null;
      public bool ClusteringEnabled() => false;
      public bool BinningEnabled() => false;
      public void SetProperties(ref CIMVisualVariable vv) { }
      public bool IsFieldSelectedNone() => false;
      public bool IsFieldSelectedRandom() => false;
      public bool IsVBExpressionSelected() => false;
      public bool IsArcadeExpressionSelected() => false;
      public string GetExpression() => null;
      public string GetField() => "POP";
      /// <summary>
      /// Keeps the last value passed to UpdateVisualVariable; skipFullUpdate is ignored.
      /// </summary>
      public object Updated;
      public Task UpdateVisualVariable<T>(T v, bool skipFullUpdate) { Updated = v; return Task.CompletedTask; }
      public Histogram.GraphTypeEnum GetHistogramGraphType() => default;
      public string GetIdentifierToPreventRefresh() => null;
      public Task UpdateNumberOfHistogramBins(object parameter, bool calledFromOperationStack) => Task.CompletedTask;
      public void SetColorRampCategory(string colorRampCategory) { }
      public CIMColorRamp GetCIMColorRamp() => null;
      public void SetColorChannelTarget(ColorChannelTarget colorChannelTarget) { }
      public ColorChannelTarget GetColorChannelTarget() => default;
      public PolygonSymbolColorTarget GetPolygonSymbolColorTarget() => default;
    }
  }
}
