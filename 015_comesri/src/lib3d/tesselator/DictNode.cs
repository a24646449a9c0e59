/*
 * Link cell of the dictionary list: a key and two neighbours.
 */
namespace com.esri.lib3d.tesselator;

internal class DictNode
{
    internal object key;
    internal DictNode next;
    internal DictNode prev;
}
