#nullable enable
namespace ArcGIS.Desktop.Internal.Indoors.Assistant
{
    /// <summary>
    /// Required and optional findings of one readiness check, each a titled message list.
    /// HasRequired and HasOptional are true when that list holds no finding, that is when the map
    /// passes that part of the check.
    /// </summary>
    internal struct AssistantCheckStatus(string requiredTitle, string optionalTitle)
    {
        internal MessageList RequiredMessages { get; } = new MessageList(requiredTitle);

        internal MessageList OptionalMessages { get; } = new MessageList(optionalTitle);

        internal bool HasRequired()
        {
            return !RequiredMessages.HasMessages();
        }

        internal bool HasOptional()
        {
            return !OptionalMessages.HasMessages();
        }
    }
}
