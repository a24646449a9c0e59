using System;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    #region Saved Query Interfaces

    /// <summary>
    /// Provides the name of the currently saved query.
    /// </summary>
    public interface ISavedQueryInformationProvider
    {
        /// <summary>
        /// Read-only; the provider owns the name of the saved query.
        /// </summary>
        string CurrentSavedQueryName { get; }
    }

    #endregion Saved Query Interfaces

    #region QueryView Interfaces

    #region Item Selection

    /// <summary>
    /// Interface to flag object (cur. Only used for Items) support the IsSeleceted flag for Item
    /// Selection within the LDM Control
    /// </summary>
    public interface ISupportSelection
    {
        /// <summary>
        /// Flag to indicate whether this item is selected or not.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Key related with the selected item for tracking selected key
        /// </summary>
        object Key { get; }
    }

    /// <summary>
    /// An item whose sub-elements can be selected on their own: it works out how many of them are
    /// (childSelectionState: whether a child of it is selected) and, when asked, has its parent do
    /// the same.
    /// </summary>
    public interface ISupportSubSelection
    {
        void EvaluateSubSelection(bool ignoreSubSelection, bool processParent, bool? childSelectionState = null);
    }

    #endregion Item Selection

    #region Item Expansion

    /// <summary>
    /// Interface to implement to signal an item in LDM that the item is expanding
    /// </summary>
    public interface ISupportExpansion
    {
        /// <summary>
        /// Flagging item as expanded or collapsed
        /// </summary>
        bool IsExpanded { get; set; }
    }

    #endregion Item Expansion

    #region Editing

    /// <summary>
    /// Helper interface for informing item to go into editing mode or editing has been done
    /// </summary>
    public interface ISupportEditing
    {
        /// <summary>
        /// Flagging the item to into editing mode or not
        /// </summary>
        bool IsEditing { get; set; }
        /// <summary>
        /// Read-only capability check; IsEditing should only be set true when CanEdit is true.
        /// </summary>
        bool CanEdit { get; }
    }

    #endregion Editing

    #region Id/TypeInfo

    /// <summary>
    /// Interface for helping within the QueryView for items to know their id and type name
    /// </summary>
    public interface ISupportIdAndTypeInfo
    {
        /// <summary>
        /// Id of the current item
        /// </summary>
        object Id { get; }

        /// <summary>
        /// The object ID for the item historically was guid and a long was added later
        /// </summary>
        long OId { get; }

        /// <summary>
        /// Type name of the current item
        /// </summary>
        string TypeName { get; }
    }

    #endregion Id/TypeInfo

    #region Name Info

    /// <summary>
    /// Helper interface for informing item that it has item name information
    /// </summary>
    public interface ISupportNameInfo
    {
        /// <summary>
        /// Name of the item
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Formatted name of the item as seen in the QueryView
        /// </summary>
        string NameFormatted { get; }

        /// <summary>
        /// Detailed formatted name of the item as seen in the QueryView detail pane
        /// </summary>
        string DetailedNameFormatted { get; }
    }

    #endregion Name Info

    #region multi-step mode support

    /// <summary>
    /// Interface to help flagging item that are used for multi step search
    /// By default the modes will return false until they need to be activated/implmented
    /// within a specific viewmodel for said item.
    /// THese are used for Add Item Control when dealing with integshare selected entities.
    /// </summary>
    public interface ISupportMultiStepItemSelection
    {
        /// <summary>
        /// Used for Item Control - Flags specific item as being in search text mode
        /// </summary>
        bool IsInSearchMode { get; }

        /// <summary>
        /// Used for Item Control - Flags specific item as being in type mode
        /// </summary>
        bool IsInTypeMode { get; }

        /// <summary>
        /// Used for Item Control - Flags specific item as being in instance mode
        /// </summary>
        bool IsInInstanceMode { get; }

    }
    #endregion multi-step mode support

    #endregion QueryView Interfaces

    #region Kept Items

    #region Property Highlighting

    /// <summary>
    /// Helper interface for implementing property highlighting.
    /// </summary>
    public interface ISupportPropertyHighlighting
    {
        /// <summary>
        /// Moves the highlited item forward by one item.
        /// </summary>
        /// <returns>True if highlited item could be moved forward or false if the last item has already been highlighted.</returns>
        bool MoveHighlightingForward();

        /// <summary>
        /// Moves the highlited item backward by one item.
        /// </summary>
        /// <returns>True if highlited item could be moved backward or false if the first item has already been highlighted.</returns>
        bool MoveHighlightingBackward();

        /// <summary>
        /// Resets the highlited item.
        /// </summary>
        void ResetHighlighting();

        /// <summary>
        /// Synchronizes highlighting with given highlighter.
        /// </summary>
        /// <param name="propertyHighlighter">Property highlighter used to get highlighted item values from.</param>
        void SynchronizeHighlighting(ISupportPropertyHighlighting propertyHighlighter);

        /// <summary>
        /// Returns the index of highlited item or -1 if no item is highlighted..
        /// </summary>
        /// <returns>The index of highlited item or -1 if no item is highlighted.</returns>
        int GetHighlightedItemIndex();
    }

    #endregion Property Highlighting

    #region Error Info

    /// <summary>
    /// Interface for items in LDM control to signal that they contain error
    /// </summary>
    public interface ISupportErrorInfo
    {
        /// <summary>
        /// Flag indicating with a error occured or not
        /// </summary>
        bool ShowError { get; set; }

        /// <summary>
        /// Error message detailing the error
        /// </summary>
        string ErrorMessage { get; }
    }

    #endregion Error Info

    #region Provenance Item Support

    /// <summary>
    /// Helper interface for informing item that is being displayed in the LDM can have Provenace information
    /// </summary>
    public interface ISupportProvenanceInfo
    {
        /// <summary>
        /// Type name of the entity/relationship/dataelement
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Detailed type name of the entity/relationship/dataelement
        /// </summary>
        string DetailedTypeName { get; }

        /// <summary>
        /// Property name (within the entity/relationship/dataelement) that has provenance information cached
        /// </summary>
        string PropertyName { get; }

        /// <summary>
        /// Provenance list of the item containing the property
        /// </summary>
        ObservableCollection<ProvenanceInfoModel> Provenances { get; }

        /// <summary>
        /// The string conversion of provenance names
        /// </summary>
        string ProvenanceNames { get; }

        /// <summary>
        /// Refreshing the provenance names
        /// </summary>
        void RefreshProvenanceNames();
    }

    #endregion Provenance Item Support


    #endregion Kept Items

    #region Origin/Destination

    /// <summary>
    /// The origin and destination of a path are settable independently, so either one may be unset
    /// while the other is assigned.
    /// </summary>
    public interface ISupportOriginDestinationEntity
    {
        ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview.PathEntityInfo OriginEntity { get; set; }
        ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview.PathEntityInfo DestinationEntity { get; set; }
    }

    #endregion Origin/Destination
}
