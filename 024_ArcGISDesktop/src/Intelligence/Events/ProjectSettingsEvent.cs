/*
 * Declares two event payloads, each paired with an event type built on GenericBaseEvent. One
 * payload carries a ProjectSettingsEventType and the other a show-field-alias flag. Each payload
 * is immutable: its value is set in the constructor and read through a get-only property.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Internal.Intelligence.Events;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Intelligence.Events
{
    internal sealed class ProjectSettingsEventArgs : EventBase
    {
        public ProjectSettingsEventArgs(ProjectSettingsEventType type)
        {
            Type = type;
        }

        public ProjectSettingsEventType Type { get; }
    }

    internal sealed class ProjectSettingsEvent : GenericBaseEvent<ProjectSettingsEvent, ProjectSettingsEventArgs>
    {
    }

    internal sealed class ShowFieldAliasChangedEventArgs : EventBase
    {
        public ShowFieldAliasChangedEventArgs(bool showFieldAlias)
        {
            ShowFieldAlias = showFieldAlias;
        }

        public bool ShowFieldAlias { get; }
    }

    internal sealed class ShowFieldAliasChangedEvent : GenericBaseEvent<ShowFieldAliasChangedEvent, ShowFieldAliasChangedEventArgs>
    {
    }
}
