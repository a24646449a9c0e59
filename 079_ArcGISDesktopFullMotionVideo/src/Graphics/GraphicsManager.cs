/*
 * Interfaces for graphics managers. The base interface holds an active flag, a list of graphics,
 * and a wrapper that runs an async function outside updates, with flags for checking graphics and
 * allowing cancel. One extension burns graphics into a GDI+ surface. The other handles tool
 * initialization, pausing, key-up, and clicks that carry both a video point and a map coordinate.
 * Each action pairs a public method with an Impl variant.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.FullMotionVideo.Graphics
{
  internal interface IGraphicsManager
  {
    bool IsActive { set; get; }

    Task RunOutsideUpdate(bool checkGraphics, bool canCancel, Func<Task> function);

    List<Graphic> GetGraphics();
  }



  internal interface IBurnableGraphicsManager : IGraphicsManager
  {
    Task BurnInAsync(System.Drawing.Graphics gdiSurface);

    /// <summary>
    /// Unlike BurnInAsync, this variant takes the graphics to draw as an explicit list.
    /// </summary>
    Task BurnInAsyncImpl(System.Drawing.Graphics gdiSurface, List<Graphic> graphics);
  }

  internal interface IToolGraphicsManager : IGraphicsManager
  {
    Task InitializeGraphicsAsync(bool active);
    Task InitializeGraphicsAsyncImpl();

    Task PauseAsync();
    Task PauseAsyncImpl();

    Task HandleKeyUpAsync(System.Windows.Input.KeyEventArgs e);
    Task HandleKeyUpAsyncImpl(System.Windows.Input.KeyEventArgs e);

    Task HandleClickAsync(System.Windows.Input.MouseButtonEventArgs e, System.Windows.Point videoPoint, WKSPointZ mapCoord);
    Task HandleClickAsyncImpl(System.Windows.Input.MouseButtonEventArgs e, System.Windows.Point videoPoint, WKSPointZ mapCoord);
  }
}
