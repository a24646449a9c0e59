/*
 * Carries a flag telling handlers whether the portal is now available.
 */
using System;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Events
{
    internal class PortalAvailabilityChangedEventArgs : EventArgs
    {
        public bool IsAvailable { get; set; }
    }
}
