/*
 * Names tool interaction phases, numbered implicitly from BEGIN as zero.
 */
namespace com.esri.lib3d.ui
{
  internal enum ToolState
  {
    BEGIN,
    DRAG,
    MOVE,
    END,
    ACTIVATED,
    DEACTIVATED
  };
}
