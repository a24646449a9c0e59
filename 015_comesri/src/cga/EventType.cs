/*
 * Three event kinds: a begin, a 3D position, and an end.
 */
namespace com.esri.cga
{
    internal enum EventType
    {
        Begin,
        Position3D,
        End
    }
}
