/*
 * A write-only distance that a caller imposes on a tool.
 */
namespace com.esri.tool
{
    internal interface IForceDistance
    {
        float ForceDistance { set; }
    }
}
