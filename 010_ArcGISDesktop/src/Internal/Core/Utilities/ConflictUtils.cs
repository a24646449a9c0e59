/*
 * Converts conflict-resolution directions and item types to and from text of the form
 * "EnumName::Member", and defines the SaveAction and ActionReport shapes that carry those texts as
 * plain string fields. Every value a ToString method here produces is mapped back by its matching
 * parser, so SaveAction.conflictResolutionDirection and conflictResolutionItemType can be filled
 * with one method and read back with the other. Unknown text falls back: directions to Undefined,
 * item types to Resource.
 */
using System.Collections.Generic;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
  public static class ConflictUtils
  {
    /// <summary>
    /// Undefined and any value outside the four listed members both produce
    /// "ConflictResolutionDirection::Undefined", so such values come back as Undefined after
    /// parsing.
    /// </summary>
    internal static string SelectedSaveActionToString(ConflictResolutionDirection saveAction)
    {
      string retVal;
      switch (saveAction)
      {
        case ConflictResolutionDirection.Push:
          retVal = "ConflictResolutionDirection::Push";
          break;
        case ConflictResolutionDirection.Pull:
          retVal = "ConflictResolutionDirection::Pull";
          break;
        case ConflictResolutionDirection.Conflict:
          retVal = "ConflictResolutionDirection::Conflict";
          break;
        case ConflictResolutionDirection.Ignore:
          retVal = "ConflictResolutionDirection::Ignore";
          break;
        default:
          retVal = "ConflictResolutionDirection::Undefined";
          break;
      }
      return retVal;
    }

    /// <summary>
    /// Inverse of SelectedSaveActionToString; the match is exact and case-sensitive, so
    /// "conflictresolutiondirection::push" gives Undefined.
    /// </summary>
    internal static ConflictResolutionDirection GetCategoryFromSaveActionString(string saveActionString)
    {
      var retVal = ConflictResolutionDirection.Undefined;
      switch (saveActionString)
      {
        // The Undefined label shares the default branch, so null, empty or unrecognised text also
        // yields Undefined.
        case "ConflictResolutionDirection::Undefined":
        default:
          retVal = ConflictResolutionDirection.Undefined;
          break;
        case "ConflictResolutionDirection::Ignore":
          retVal = ConflictResolutionDirection.Ignore;
          break;
        case "ConflictResolutionDirection::Pull":
          retVal = ConflictResolutionDirection.Pull;
          break;
        case "ConflictResolutionDirection::Push":
          retVal = ConflictResolutionDirection.Push;
          break;
        case "ConflictResolutionDirection::Conflict":
          retVal = ConflictResolutionDirection.Conflict;
          break;
      }
      return retVal;
    }
    /// <summary>
    /// Any item type other than ProjectItem is written as Resource, so a round trip through the
    /// parser turns every non-ProjectItem value into Resource.
    /// </summary>
    internal static string ConflictResolutionItemTypeToString(ConflictResolutionItemType itemType)
    {
      string retVal;
      if (itemType == ConflictResolutionItemType.ProjectItem)
      {
        retVal = "ConflictResolutionItemType::ProjectItem";
      }
      else
      {
        retVal = "ConflictResolutionItemType::Resource";
      }
      return retVal;
    }
    /// <summary>
    /// Only the exact ProjectItem text maps to ProjectItem; null, empty or any other text gives
    /// Resource.
    /// </summary>
    internal static ConflictResolutionItemType GetConflictResolutionItemTypeFromConflictResolutionItemTypeString(string itemTypeString)
    {
      ConflictResolutionItemType retVal;
      if (itemTypeString == "ConflictResolutionItemType::ProjectItem")
      {
        retVal = ConflictResolutionItemType.ProjectItem;
      }
      else
      {
        retVal = ConflictResolutionItemType.Resource;
      }
      return retVal;
    }
  }

  /// <summary>
  /// One item's conflict state; direction and item type are held as the texts produced by
  /// ConflictUtils, and the three has-flags are also strings.
  /// </summary>
  public class SaveAction
  {
    public string cimPath { get; set; }

    public string itemID { get; set; }

    public string itemName { get; set; }

    public string conflictResolutionItemType { get; set; }

    public string lastModifiedUser { get; set; }

    public long dateModified { get; set; }

    public string conflictResolutionDirection { get; set; }

    public string hasConflict { get; set; }

    public string hasPullsNoConflict { get; set; }

    public string hasPushesNoConflict { get; set; }

    public string itemTypeID { get; set; }

    /// <summary>
    /// Keeps the source object this entry was built from, alongside its text fields.
    /// </summary>
    public EsriProProjectSaveAction originalSaveAction { get; set; }
  }

  /// <summary>
  /// Wraps the list of SaveAction entries.
  /// </summary>
  public class ActionReport
  {
    public List<SaveAction> conflicts { get; set; }
  }
}
