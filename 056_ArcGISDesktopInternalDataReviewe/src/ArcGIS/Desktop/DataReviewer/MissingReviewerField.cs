/*
 * Typed exception that carries a message and keeps its underlying cause as the inner exception.
 */
using System;

namespace ArcGIS.Desktop.DataReviewer
{
    internal sealed class MissingReviewerField : Exception
    {
        internal MissingReviewerField(string message, Exception inner)
            : base(message, inner)
        { }
    }
}
