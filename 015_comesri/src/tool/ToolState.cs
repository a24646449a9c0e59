/*
 * Tool phases: begin, drag, move and end, plus activated and deactivated.
 */
namespace com.esri.tool
{
    internal enum ToolState
    {
        BEGIN,
        DRAG,
        MOVE,
        END,
        ACTIVATED,
        DEACTIVATED
    }
}
