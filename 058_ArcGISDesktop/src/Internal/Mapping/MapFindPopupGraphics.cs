/*
 * Draws map graphics for a popup: a marker at the stored search location, a marker at the popup's
 * position and a line between them. It keeps the returned graphic IDs so the graphics can be
 * removed later. HandlePopupSelected clears the previous graphics and draws new ones, and
 * HandleClose removes them. The _drawing flag, guarded by _drawingLock, marks a draw in progress.
 * A close that arrives during a draw only sets _canceled, and HandleCancel at the end of the draw
 * removes the graphics and clears that flag.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public class MapFindPopupGraphics : PopupExtension
  {
    public int _projectID = -1;
    public int _viewerID = -1;
    public string _mapPath = "";

    public double _loc_x;
    public double _loc_y;
    /// <summary>
    /// An ID of -1 means no graphic is held; RemoveGraphics skips such IDs and resets each removed
    /// one to -1.
    /// </summary>
    public int _loc_graphic_id = -1;
    public int _result_graphic_id = -1;
    public int _result_line_graphic_id = -1;
    private bool _canceled;
    private bool _drawing;
    private readonly object _drawingLock = new object();

    public MapFindPopupGraphics(int projectID, int viewerID, string mapPath,
      double x, double y)
    {
      _projectID = projectID;
      _viewerID = viewerID;
      _mapPath = mapPath;
      _loc_x = x;
      _loc_y = y;
      _drawing = false;
      _canceled = false;
    }


    public async void HandleClose()
    {
      lock (_drawingLock)
      {
        if (_drawing)
        {
          // we're in HandlePopupSelected, so cancel that; the graphics are removed there
          _canceled = true;
          return;
        }
      }
      await RemoveGraphics();
    }


    //** Note: This method may be called multiple times per popup.
    public async void HandlePopupSelected(PopupContent popupContent)
    {
      // A null content skips both the lock and the drawing, so the call only removes the current
      // graphics and then handles any pending cancel.
      if (popupContent != null)
      {
        //** Use a lock to ensure this method is not reentrant.
        lock (_drawingLock)
        {
          // A second call during a draw returns at once and leaves the first draw to finish.
          if (_drawing)
            return;

          _drawing = true;
        }
      }

      await RemoveGraphics();
  
      if (popupContent != null)
      {

        Task<int> loc_task = null;
        Task<int> result_task = null;
        Task<int> line_task = null;

        // The location marker is drawn only when the popup lies more than 0.000001 from the stored
        // point in x or y; a popup exactly at (_loc_x, _loc_y) gets just the result marker and the
        // line, and _loc_graphic_id stays -1.
        if (Math.Abs(popupContent.XPosition - _loc_x) > 0.000001 || Math.Abs(popupContent.YPosition - _loc_y) > 0.000001)
        {
          if (!_canceled)
            loc_task = MapFindManager.CreatePopupGraphicAsync(_projectID, _viewerID, _mapPath, _loc_x, _loc_y, false);
        }

        if (!_canceled)
          result_task = MapFindManager.CreatePopupGraphicAsync(_projectID, _viewerID, _mapPath, popupContent.XPosition, popupContent.YPosition, true);

        if (!_canceled)
          line_task = MapFindManager.CreatePopupLineGraphicAsync(_projectID, _viewerID, _mapPath, _loc_x, _loc_y, popupContent.XPosition, popupContent.YPosition);

        // All three tasks start before any is awaited, so they can run together; a task skipped
        // because of a cancel yields -1.
        _loc_graphic_id = (loc_task == null) ? -1 : await loc_task;
        _result_graphic_id = (result_task == null) ? -1 : await result_task;
        _result_line_graphic_id = (line_task == null) ? -1 : await line_task;

        lock (_drawingLock)
        {
          //** Reset the _drawing flag.
          _drawing = false;
        }
      }

      // This runs after _drawing is reset, so a close that arrived during the draw removes the
      // graphics just created.
      await HandleCancel();
    }

    private async Task RemoveGraphics()
    {
      if (_loc_graphic_id != -1)
      {
        await MapFindManager.RemovePopupGraphicAsync(_projectID, _viewerID, _mapPath, _loc_graphic_id);
        _loc_graphic_id = -1;
      }

      if (_result_graphic_id != -1)
      {
        await MapFindManager.RemovePopupGraphicAsync(_projectID, _viewerID, _mapPath, _result_graphic_id);
        _result_graphic_id = -1;
      }

      if (_result_line_graphic_id != -1)
      {
        await MapFindManager.RemovePopupGraphicAsync(_projectID, _viewerID, _mapPath, _result_line_graphic_id);
        _result_line_graphic_id = -1;
      }
    }

    private async Task HandleCancel()
    {
      if (!_canceled)
        return;

      await RemoveGraphics();

      _canceled = false;
    }
  }
}
