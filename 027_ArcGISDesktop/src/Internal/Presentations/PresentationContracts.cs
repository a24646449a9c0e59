/*
 * Declares the contracts a presentation view relies on: elements that take a host container and
 * return their definition, key handling, starting and stopping presenting, and callbacks that keep
 * presenting windows and their popup controls in step. It also covers title editing. A camera
 * change delegate reports a position, three scales and the viewport size, and enums name map
 * gallery items, snap modes and snapping agents.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal interface IPresentationElement
  {
    void SetHost(ArcGIS.Desktop.Mapping.IElementContainer host);

    CIMElement GetDefinitionInternal();
  }

  internal interface IPresentationKeyHandler
  {
    bool OnPresentationKeyDown(Key key);
  }

  internal interface IPresentationViewController
  {
    /// <summary>
    /// StartPresenting and StopPresenting are asynchronous, while IsPresenting is read at once.
    /// </summary>
    Task<bool> StartPresenting();

    void OnPageOpening();

    void OnPageOpened();

    Task StopPresenting();

    bool IsPresenting { get; }

    void ClosePopups();

    void ShowTiledView(bool show);
  }

  internal interface IPresentingWindowSync
  {
    void OnWindowOpened(PresentingWindowBase window);

    void OnWindowClosed(PresentingWindowBase window);

    void OnPopupControlMoved(PresentingWindowBase window, WindowControl popupControl);

    void OnPopupControlClosed(PresentingWindowBase window, WindowControl popupControl);

    void OnPopupControlCollapsed(PresentingWindowBase window, WindowControl popupControl, bool collapsed);
  }

  internal interface ITitleSource
  {
    bool IsEditingTitle { get; set; }

    string Title { get; set; }

    bool IsEditable { get; set; }

    void StartEditing(int delayInMilliseconds);

    void CancelEditing();
  }

  internal interface IWindowControlSync
  {
    void OnClosed();

    void OnCollapsed(bool collapsed);

    void OnMoveStarted();

    void OnMoveFinished();
  }

  internal delegate void PresentationCameraChanged(double x, double y, double mapScale, double pageScale, double viewScale, double viewportWidth, double viewportHeight);

  internal enum PresentationMapItemType
  {
    DefaultExtent = 0,
    MapView = 1,
    Bookmark = 2,
    Title = 3,
    Separator = 4,
    Placeholder = 5,
    // A map of the project without an open view, and a map's title cell in the gallery (or a map with its view).
    Project = 6,
    Map = 7,
  }

  /// <summary>
  /// These have the same names and numbers, 0 to 3, as LayoutSnapMode.
  /// </summary>
  internal enum PresentationSnapMode
  {
    Guide = 0,
    Element = 1,
    Margins = 2,
    Page = 3,
  }

  [Flags]
  internal enum PresentationSnappingAgentsEnum
  {
    /// <summary>
    /// Each flag is 1 shifted left by the matching PresentationSnapMode value; for example, Margins
    /// is mode 2 and flag 4. Agents for several modes can then be ORed together, as in Guide | Page
    /// giving 9.
    /// </summary>
    None = 0,
    Guide = 1,
    Element = 2,
    Margins = 4,
    Page = 8,
  }

  internal enum TOCViewType
  {
    PageView = 0,
    ElementView = 1,
  }
}
