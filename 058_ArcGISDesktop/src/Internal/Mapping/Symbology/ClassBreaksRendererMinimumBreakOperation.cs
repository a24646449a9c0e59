/*
 * Records one change to a layer renderer's minimum class break as an undoable operation that holds
 * both the new and the previous value. Do sends the new value through
 * MappingModule.UpdateMinimumClassBreak and does not refresh any symbology pane. Redo and Undo
 * send the new or the old value, then refresh the layer's symbology content provider. All three
 * first check that the layer exposes IInternalFeatureRendererInfo and that the two values differ,
 * so an edit that leaves the break unchanged does nothing.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal class ClassBreaksRendererMinimumBreakOperation : Operation
  {
    private Layer _layer;
    private double _updatedMinimumBreak;
    private double _oldMinimumBreak;
    private string _identifier;
    private RendererTarget _rendererTarget;

    public ClassBreaksRendererMinimumBreakOperation(Layer layer, double updatedMinimumBreak, double oldMinimumBreak, string identifier, RendererTarget target)
    {
      _layer = layer;
      _updatedMinimumBreak = updatedMinimumBreak;
      _oldMinimumBreak = oldMinimumBreak;
      _identifier = identifier;
      _rendererTarget = target;
    }

    ~ClassBreaksRendererMinimumBreakOperation()
    {
    }

    public override string Category
    {
      get
      {
        return OperationsRes.CategoryMapping;
      }
    }

    public override string Name
    {
      get
      {
        return string.Format(SymbolizerRes.SymbologyUndoRedoMessage, SymbolizerRes.ClassBreakMinBreakOperationMessage, _layer?.Name);
      }
    }

    /// <summary>
    /// Unlike Redo and Undo, this path does not toggle the content provider flags and does not
    /// refresh the symbolizer.
    /// </summary>
    protected override Task DoAsync()
    {
      if (!IsOperationStillValid)
        return Task.FromResult(0);

      return MappingModule.UpdateMinimumClassBreak(_layer.ProjectID, _layer.Map.URI, _layer.URI, _updatedMinimumBreak, _identifier, _rendererTarget);
    }

    protected override async Task RedoAsync()
    {
      bool errorMessage = false;
      try
      {
        // The flags are set before the CanRedo check, so an early return still reaches the finally
        // block that clears them.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(_layer, true, true, errorMessage, null, true, null);

        if (!CanRedo)
          return;

        await UpdateDockPane(_updatedMinimumBreak);
      }
      catch (System.Exception exc)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(exc.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(_layer, false, false, errorMessage, null, false, null);
      }
    }

    public override bool CanRedo
    {
      get
      {
        return IsOperationStillValid;
      }
    }

    protected override async Task UndoAsync()
    {
      bool errorMessage = false;

      try
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(_layer, true, true, errorMessage, null, true, null);

        if (!CanUndo)
          return;

        await UpdateDockPane(_oldMinimumBreak);
      }
      catch (System.Exception exc)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(exc.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(_layer, false, false, errorMessage, null, false, null);
      }
    }

    public override bool CanUndo
    {
      get
      {
        return IsOperationStillValid;
      }
    }

    /// <summary>
    /// A new break of 10 against an old one of 10 makes this false, so Do returns a completed task
    /// and undo and redo are unavailable; a null layer, or one without the interface, fails the
    /// same way.
    /// </summary>
    private bool IsOperationStillValid
    {
      get
      {
        var myFeatureRendererInfo = _layer as IInternalFeatureRendererInfo;
        if (myFeatureRendererInfo == null)
          return false;

        if (_updatedMinimumBreak == _oldMinimumBreak)
          return false;

        return true;
      }
    }


    /// <summary>
    /// The break update is awaited first so the symbolizer refresh reads the value just written;
    /// the refresh is skipped when the layer has no content provider.
    /// </summary>
    private async Task UpdateDockPane(double minimumBreak)
    {
      await MappingModule.UpdateMinimumClassBreak(_layer.ProjectID, _layer.Map.URI, _layer.URI, minimumBreak, _identifier, _rendererTarget);

      var lsc = SymbolizerUtils.GetLayerSymbologyContentProvider(_layer);

      if (lsc != null)
      {
        await lsc.SymbolizerBase.Refresh(false);
      }
    }
  }
}
