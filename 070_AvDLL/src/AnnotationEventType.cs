namespace AvDLL
{
    /// <summary>
    /// Specifies an event type for the receipt of an annotation.
    /// <para/>
    /// <b>ADD           </b> - Specifies that the event is receipt of new annotation.
    /// <para/>
    /// <b>UPDATING      </b> - Specifies that the event is for an update in progress.
    /// <para/>
    /// <b>UPDATED       </b> - Specifies that the event is for an update complete.
    /// <para/>
    /// <b>DELETED       </b> - Specifies that the event is for an annotation deleted
    /// <para/>
    /// <b>ALL_DELETED   </b> - Specifies that the event is for all annotations deleted.
    /// </summary>
    public enum AnnotationEventType
    {
        /// <summary>
        /// Order sets the numeric values receivers may depend on.
        /// </summary>
        ADD,
        UPDATING,
        UPDATED,
        DELETED,
        ALL_DELETED
    }
}
