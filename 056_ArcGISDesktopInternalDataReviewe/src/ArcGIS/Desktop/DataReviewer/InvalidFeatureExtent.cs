/*
 * Typed exception that carries a message and keeps its cause as the inner exception.
 */
using System;

namespace ArcGIS.Desktop.DataReviewer
{
    internal sealed class InvalidFeatureExtent : Exception
    {
        internal InvalidFeatureExtent(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
