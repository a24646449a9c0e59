/*
 * Event arguments that carry one URI string, which subclasses may override.
 */
using System;

namespace ArcGIS.Desktop.Internal.Presentations
{
    internal class InternalPresentationEventArgs :EventArgs
    {
        internal virtual string URI { get; set; }
    }
} /* ArcGIS.Desktop.Internal.Presentations */
