/*
 * Event argument types for presentation overlay edit mode, map updates, page element refreshes,
 * thumbnail updates and page removal. Each adds at most two settable properties to its base args
 * class.
 */
using ArcGIS.Desktop.Presentations.Events;
namespace ArcGIS.Desktop.Internal.Presentations
{
    internal class PresentationOverlayEditModeChangingEventArgs : PresentationPaneEventArgs
    {
        public bool IsElementsEditMode
        {
            get; set;
        }
    }

    internal class PresentationOverlayEditModeChangedEventArgs : PresentationPaneEventArgs
    {
        public bool IsElementsEditMode
        {
            get; set;
        }
    }

    internal class PresentationMapUpdatingArgs : PresentationEventArgs
    {
        public LockableMap TargetMap
        {
            get; set;
        }

        public bool IsUpdating
        {
            get; set;
        }
    }

    internal class PresentationPageElementsRefreshedEventArgs : PresentationPageEventArgs
    {
        public PresentationPageViewModel PageVM
        {
            get; set;
        }
    }

    /// <summary>
    /// This type adds no members; the type alone tells this event's arguments apart from other page
    /// events.
    /// </summary>
    internal class PresentationPageThumbnailUpdatedEventArgs : PresentationPageEventArgs
    {
    }

    internal class PresentationPagesRemovedEventArgs : PresentationPagesEventArgs
    {
    }
}
