using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>
  /// A given ViewModel can implemented this interface to support:
  /// 1) Tracking of whether the item is new, modified or deleted.
  /// 2) Identify which of its child items that may have edits and the ability to inform them that their add/modfiy/delete
  ///    edits have been saved.
  /// </summary>
  internal interface IDesignViewSchemaItem
  {
    /// <summary>
    /// Indicate whether this item was added, modified or marked for deletion
    /// </summary>
    DesignViewEditState EditState { get; set; }

    /// <summary>
    /// Identifies the subitem/subcollection of the current item that has edits
    /// </summary>
    IEnumerable<IDesignViewSchemaItem> EditedChildItems { get; }

    /// <summary>
    /// Informs the implementing type to perform post-edit functions when a save is completely successful.
    /// </summary>
    void OnCommitEditsSuccess();
  }
}
