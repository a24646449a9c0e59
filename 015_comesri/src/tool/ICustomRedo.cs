/*
 * A redo hook whose ref argument lets it replace the caller's prior selection array.
 */
namespace com.esri.tool
{
    internal interface ICustomRedo
    {
        void CustomRedo(ref ISelectable[] beforeSelection);
    }
}
