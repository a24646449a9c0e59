using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Control;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Windows.Threading;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal class PresentationRulerControlVM : RulerControlVM
  {
    public PresentationRulerControlVM() : base()
    {
      InternalPresentationEvent.Subscribe(OnPresentationEventFired, false);
    }

    public override ILayoutViewInternal LayoutViewInternal
    {
      get
      {
        return base.LayoutViewInternal;
      }
      set
      {
        base.LayoutViewInternal = value;
        // The handler is added only when a presentation view model with a view is assigned;
        // nothing here removes it from an earlier view.
        var pvm = this.LayoutViewInternal as PresentationViewModel;
        if (pvm?.View != null)
        {
          pvm.View.PropertyChanged += View_PropertyChanged;
        }
      }
    }

    private void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Changes from any view other than the one currently attached are ignored.
      if ((this.LayoutViewInternal as PresentationViewModel)?.View != sender)
        return;
      // Pixels are divided by the system DPI factor; the vertical ruler counts from the far edge,
      // so with width 400 and CursorY 100 at factor 1 the position is 300.
      if (e.PropertyName== "CoordinateReadout")
        CursorPixels = IsVertical ? _widthPixels - _layoutViewInternal.CursorY / PixelUtil.GetSystemDpiFactor().Y : 
                                    _layoutViewInternal.CursorX / PixelUtil.GetSystemDpiFactor().X;
    }

    private void OnPresentationEventFired(InternalPresentationEventArgs eventArgs)
    {
      var presentation = (this.LayoutViewInternal as PresentationViewModel)?.Presentation;
      var args = eventArgs as PresentationPageSettingsChangedEventArgs;
      // Only page setting changes for this ruler's own presentation cause a redraw; other event
      // types give a null args and never match.
      if (presentation == null || presentation.URI != args?.URI)
        return;

      //Update UI changes on the calling thread if in UI otherwise the UI thread. Sync updates UI
      //and there could have been an earlier queued UI update that is unnecessary now
      //and would cause ruler dirty rect errors - view resizes (like visible/invisible) could
      //invalidate dirty rects.
      Mapping.Utilities.NonAwaitScheduleUIThread(() =>
      {
        this.Sync();
      }, DispatcherPriority.Normal, true);
    }

    protected override ContextMenu GetContextMenu()
    {
      //note this is shared with MapView ruler menu. not sure how to fix since FrameworkApplication.CreateContextMenu
      // takes a lambda returning an object which the control part of the extension will attach to the control's parent.
      var oMenu = _menu ?? FrameworkApplication.CreateContextMenu(
                  "esri_presentations_rulerContextMenu",
                  () => this);
      return oMenu;
    }
  }
}
