/*
 * Base class for layout tools that sends key presses first to the OnKeyDownExternalAsync hook and,
 * if the hook leaves them unhandled, to the layouts module with the key and its modifiers; key-ups
 * go only to OnKeyUpExternalAsync. Derived tools override the activate and deactivate hooks,
 * report state through SetIsActive, and can start the active element view's sketch with
 * StartSketch. The tool's enabled state follows LayoutSelectTool for the active pane.
 */
using ArcGIS.Desktop.Layouts;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  public abstract class SDKToolBase : Mapping.Ribbon.ViewerPaneToolBase
  {
    private bool _isActive;

    /// <summary>
    /// The default hooks do nothing and complete at once.
    /// </summary>
    protected virtual Task OnActivateImpl(bool hasViewChanged)
    {
      return Task.CompletedTask;
    }

    protected virtual Task OnDeactivateImpl(bool hasMapViewChanged)
    {
      return Task.CompletedTask;
    }

    protected virtual Task OnKeyDownExternalAsync(System.Windows.Input.KeyEventArgs k, System.Windows.Point p)
    {
      return Task.CompletedTask;
    }

    protected virtual Task OnKeyUpExternalAsync(System.Windows.Input.KeyEventArgs k, System.Windows.Point p)
    {
      return Task.CompletedTask;
    }

    protected async override Task OnKeyDownAsync(System.Windows.Input.KeyEventArgs k, System.Windows.Point p)
    {
      //This intercepts the pass through commands to the current active layout tool
      await OnKeyDownExternalAsync(k, p);

      if (k.Handled)
        return;

      // Handled becomes whatever the layouts module reports for this key and its modifiers.
      k.Handled = LayoutsModule.OnKeyDown(k.Key, k.KeyboardDevice.Modifiers);
    }

    protected async override Task OnKeyUpAsync(System.Windows.Input.KeyEventArgs k, System.Windows.Point p)
    {
      //This intercepts the pass through commands to the current active layout tool
      await OnKeyUpExternalAsync(k, p);
    }

    #region Override

    public bool IsActive
    {
      get
      {
        return _isActive;
      }
      private set
      {
        SetProperty(ref _isActive, value, "IsActive");
      }
    }

    protected void SetIsActive(bool active)
    {
      IsActive = active;
    }

    protected Task StartSketch()
    {
      // Does nothing when there is no active element view or feedback, and returns a completed
      // task without waiting for the sketch.
      LayoutsModule.ActiveElementView?.Feedback?.Activate();
      return Task.CompletedTask;
    }

    public string ContextToolbarID
    {
      get
      {
        return base.ContextToolbar;
      }
      set
      {
        base.ContextToolbar = value;
        // Each assignment also rebuilds the tool's context menu from the new toolbar id.
        base.InitContextMenu(this.ContextMenu, value, null);
      }
    }

    protected override bool? OnActivePaneChanged(ArcGIS.Desktop.Framework.Contracts.Pane pane)
    {
      // The tool is enabled for a pane exactly when LayoutSelectTool would be.
      return Ribbon.LayoutSelectTool.GetIsEnabled(pane);
    }

    #endregion Override
  }
}
