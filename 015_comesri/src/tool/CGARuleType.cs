/*
 * Rule kinds: Roof, Face and Shape.
 */
namespace com.esri.tool
{
    internal enum CGARuleType
    {
        Roof,
        Face,
        Shape
    }
}
