/*
 * Three double coordinates plus an int payload that starts at int.MaxValue.
 */
namespace com.esri.lib3d.tesselator;


internal class CachedVertex
{
    internal double x;
    internal double y;
    internal double z;
    internal int data = int.MaxValue;
}
