/*
 * Imposes an x, y, z position, either absolute or relative, and returns a bool.
 */
namespace com.esri.tool
{
    internal interface IForcePosition
    {
        internal bool ForcePosition(bool relative, float x, float y, float z);
    }
}
