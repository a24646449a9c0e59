/*
 * Extension methods send burn-in and tool actions through the manager's RunOutsideUpdate, each
 * passing its Impl call as a delegate. Burn-in passes the flag pair false,false. All four tool
 * actions (initialize, pause, key-up, click) pass false,true.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping.Events;
using Document = System.Drawing.Graphics;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
  internal static class BurnableGraphicsManagerHelper
  {
    /// <summary>
    /// gdiSurface is a System.Drawing.Graphics, which is aliased here as Document.
    /// </summary>
    internal static Task BurnInAsync(this IBurnableGraphicsManager iBurnableGM, Document gdiSurface)
    {
      return iBurnableGM.RunOutsideUpdate(false, false,
        () => iBurnableGM.BurnInAsyncImpl(gdiSurface, iBurnableGM.GetGraphics()));
    }
  }

  internal static class ToolGraphicsManagerHelper
  {
    internal static Task InitializeGraphicsAsync(this IToolGraphicsManager iToolGM, bool active)
    {
      return iToolGM.RunOutsideUpdate(false, true,
        () =>
        {
          // IsActive is set before the initialize implementation runs, inside the same delegate,
          // so initialization sees the new state.
          iToolGM.IsActive = active;
          return iToolGM.InitializeGraphicsAsyncImpl();
        });
    }

    internal static Task PauseAsync(this IToolGraphicsManager iToolGM)
    {
      // PauseAsyncImpl takes no arguments, so it is passed as a method group.
      return iToolGM.RunOutsideUpdate(false, true, iToolGM.PauseAsyncImpl);
    }

    internal static Task HandleKeyUpAsync(this IToolGraphicsManager iToolGM, KeyEventArgs e)
    {
      return iToolGM.RunOutsideUpdate(false, true,
        () => iToolGM.HandleKeyUpAsyncImpl(e));
    }

    internal static Task HandleClickAsync(this IToolGraphicsManager iToolGM, MouseButtonEventArgs e, Point videoPoint,
      Internal.DesktopService.WKSPointZ mapCoord)
    {
      return iToolGM.RunOutsideUpdate(false, true,
        () => iToolGM.HandleClickAsyncImpl(e, videoPoint, mapCoord));
    }
  }
}
