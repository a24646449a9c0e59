/*
 * Plain exception subclass with an empty constructor and a message constructor.
 */
using System;
namespace com.esri.lib3d.tesselator;


internal class GLException : Exception
{
    internal GLException()
    {
    }

    internal GLException(string message)
        : base(message)
    {
    }
}
