/*
 * An undo hook whose ref argument lets it replace the caller's prior selection array.
 */
namespace com.esri.tool
{
    internal interface ICustomUndo
    {
        void CustomUndo(ref ISelectable[] beforeSelection);
    }
}
