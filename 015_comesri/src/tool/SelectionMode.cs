/*
 * How a new selection combines with the current one: add, subtract, invert or replace.
 */
namespace com.esri.tool
{
    internal enum SelectionMode
    {
        ADD,
        SUBTRACT,
        INVERT,
        REPLACE
    }
}
