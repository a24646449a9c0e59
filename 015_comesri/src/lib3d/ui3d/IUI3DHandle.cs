/*
 * Declares a screen-space handle contract: hit testing at pixel coordinates, begin, drag and end
 * callbacks that take tool options, selection state, visibility and three integer node properties.
 */
namespace com.esri.lib3d.ui3d
{
  interface IUI3DHandle
  {
    float Intersects(int x, int y, float minIsect);

    int CreateRenderNodeHandle();

    void Begin(int x, int y, tool.ToolOptions options);

    void Drag(int x, int y, tool.ToolOptions options);

    void End(int x, int y, tool.ToolOptions options);

    void SetSelected(bool selected, tool.ToolOptions options);

    bool IsSelected { get; }

    int PreRenderNode { get; }

    int RenderNode { get; }

    int ViewportNode { get; }

    bool Visible { get; set; }

  }
}
