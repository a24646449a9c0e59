/*
 * A SimpleList of bool values with no members of its own.
 */
namespace com.esri.collections
{
    internal sealed class BooleanList : SimpleList<bool>
    {
        public BooleanList() : base()
        {
        }
    }
}
