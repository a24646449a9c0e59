/*
 * Carries a before-and-after pair of MissingTrafficSchemaTypeEnumFlagsStatus values to listeners.
 * The publisher wraps both values in one new args object and raises the event with itself as
 * sender. With no subscribers, the null-conditional invoke makes the call do nothing. The args
 * properties are settable and every handler receives the same instance, so one handler can alter
 * what later handlers see.
 */
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class ChangedStagedMissingTrafficSchemaTypeEnumFlagsStatusEventArgs : EventArgs
    {
        public ChangedStagedMissingTrafficSchemaTypeEnumFlagsStatusEventArgs(MissingTrafficSchemaTypeEnumFlagsStatus oldStatus, MissingTrafficSchemaTypeEnumFlagsStatus newStatus)
        {
            Old = oldStatus;
            New = newStatus;
        }

        public MissingTrafficSchemaTypeEnumFlagsStatus Old { get; set; }
        public MissingTrafficSchemaTypeEnumFlagsStatus New { get; set; }
    }

    public sealed class ChangedStagedMissingTrafficSchemaTypeEnumFlagsStatusEventPublisher
    {
        public event EventHandler<ChangedStagedMissingTrafficSchemaTypeEnumFlagsStatusEventArgs> RaiseChangedStagedMissingTrafficSchemaTypeEnumFlagsStatusEvent;

        public void NotifyChangedTrafficPropertySettingsStatus(MissingTrafficSchemaTypeEnumFlagsStatus oldStatus, MissingTrafficSchemaTypeEnumFlagsStatus newStatus)
        {
            RaiseChangedStagedMissingTrafficSchemaTypeEnumFlagsStatusEvent?.Invoke(this, new ChangedStagedMissingTrafficSchemaTypeEnumFlagsStatusEventArgs(oldStatus, newStatus));
        }
    }
}
