/*
 * Holds the module's shared static state and the helpers built on it, so every caller sees the
 * same service references, open-view slots, lookup lists and locks. Code that must not trigger
 * data-updated handling opens an IgnoreDataUpdatedScope, which raises a shared counter for as long
 * as the scope is alive. Edit and modelling screens can read the data-type and geometry lists. The
 * link chart helpers collect warning and error text into string lists, read the connection and
 * selection from a properties page, and turn a flat typed-ID query result into per-kind
 * dictionaries. Path-finding statistics from the analytics layer are copied into FindPathsStats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Data.Knowledge.Analytics;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal.Data.Knowledge;
using ArcGIS.Core.Internal.Data.Knowledge.Analytics;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Views;
using static ArcGIS.Desktop.Internal.KnowledgeGraph.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.KnowledgeGraph;
using ArcGIS.Core.Geometry;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Sharing;
using ArcGIS.Desktop.Search.Internal.ServiceContracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public sealed partial class KnowledgeGraphModule : Module, ArcGIS.Desktop.Internal.Mapping.IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
  {
    #region Nonpublic Members

    /// <summary>
    /// These static fields start as null and are shared by every instance of the module, so any
    /// reader must allow for null until a value has been stored.
    /// </summary>
    private static IKnowledgeGraphService _knowledgeGraphService = null;
    private static IKnowledgeGraphQueryService _knowledgeGraphQueryService = null;
    private static IKnowledgeLinkChartService _KnowledgeLinkChartService = null;
    private static IKnowledgeGraphEditingService _knowledgeGraphEditingService = null;
    private static ILocateXTService _locateXTService = null;

    #endregion Nonpublic Members

    /// <summary>
    /// Nested scopes stack because the class only adds and subtracts: a scope raises
    /// IgnoreDataUpdated when it is built and lowers it when it is disposed. Create it in a using
    /// statement so the decrement still runs if an exception is thrown.
    /// </summary>
    internal class IgnoreDataUpdatedScope : IDisposable
    {
      #region

      internal IgnoreDataUpdatedScope()
      {
        ++IgnoreDataUpdated;
      }

      #endregion

      #region IDisposable Implementation

      public void Dispose()
      {
        --IgnoreDataUpdated;
      }

      #endregion
    }

    /// <summary>
    /// Counts undisposed IgnoreDataUpdatedScope objects. With two nested scopes it reads 2, and it
    /// goes back to 0 only after both have been disposed.
    /// </summary>
    internal static int IgnoreDataUpdated { get; set; } = 0;
    private static bool DataUpdatedCalled { get; set; } = false;
    private static object _delayedDataUpdated_LOCK = new object();
    /// <summary>
    /// The pending task and the arguments waiting for it are kept side by side, next to their own
    /// lock object.
    /// </summary>
    private static Task _delayedDataUpdated = null;
    private static DataUpdateEventArgs _delayedDataUpdatedArgs = null;

    /// <summary>
    /// Holds eleven entries: the numeric types, text, the date and time types, and GUID. Geometry,
    /// GlobalID and OID are left out here and appear only in ValidDataTypes. The property is
    /// get-only, but the list itself can still be changed by any caller.
    /// </summary>
    public static List<DataType> ValidEditDataTypes { get; } = new List<DataType>()
    {
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Short,FieldType = quaraRel.esriFieldType.esriFieldTypeSmallInteger},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Integer,FieldType = quaraRel.esriFieldType.esriFieldTypeInteger},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_BigInteger,FieldType = quaraRel.esriFieldType.esriFieldTypeBigInteger},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Single,FieldType = quaraRel.esriFieldType.esriFieldTypeSingle},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Double,FieldType = quaraRel.esriFieldType.esriFieldTypeDouble},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Text,FieldType = quaraRel.esriFieldType.esriFieldTypeString},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Date,FieldType = quaraRel.esriFieldType.esriFieldTypeDate},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_DateOnly,FieldType = quaraRel.esriFieldType.esriFieldTypeDateOnly},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_TimeOnly,FieldType = quaraRel.esriFieldType.esriFieldTypeTimeOnly},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_TimestampOffset,FieldType = quaraRel.esriFieldType.esriFieldTypeTimestampOffset},
      new DataType() { DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_GUID, FieldType = quaraRel.esriFieldType.esriFieldTypeGUID },
    };

    /// <summary>
    /// This list repeats the eleven edit types and adds Geometry, GlobalID and OID at the end, for
    /// fourteen entries. Each list builds its own DataType objects, so changing an entry in one
    /// list leaves the other list as it was.
    /// </summary>
    public static List<DataType> ValidDataTypes { get; } = new List<DataType>()
    {
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Short,FieldType = quaraRel.esriFieldType.esriFieldTypeSmallInteger},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Integer,FieldType = quaraRel.esriFieldType.esriFieldTypeInteger},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_BigInteger,FieldType = quaraRel.esriFieldType.esriFieldTypeBigInteger},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Single,FieldType = quaraRel.esriFieldType.esriFieldTypeSingle},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Double,FieldType = quaraRel.esriFieldType.esriFieldTypeDouble},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Text,FieldType = quaraRel.esriFieldType.esriFieldTypeString},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Date,FieldType = quaraRel.esriFieldType.esriFieldTypeDate},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_DateOnly,FieldType = quaraRel.esriFieldType.esriFieldTypeDateOnly},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_TimeOnly,FieldType = quaraRel.esriFieldType.esriFieldTypeTimeOnly},
      new DataType() {DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_TimestampOffset,FieldType = quaraRel.esriFieldType.esriFieldTypeTimestampOffset},
      new DataType() { DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_GUID, FieldType = quaraRel.esriFieldType.esriFieldTypeGUID },
      new DataType() { DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_Geometry, FieldType = quaraRel.esriFieldType.esriFieldTypeGeometry },
      new DataType() { DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_GlobalID, FieldType = quaraRel.esriFieldType.esriFieldTypeGlobalID },
      new DataType() { DataTypeName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.DataType_OID, FieldType = quaraRel.esriFieldType.esriFieldTypeOID },
    };

    /// <summary>
    /// Static slots for the active investigation view and data model view. They hold null when no
    /// view is stored.
    /// </summary>
    private static KnowledgeGraphInvestigationViewInternal _activeInvestigationView = null;
    private static KnowledgeGraphDataModelViewInternal _activeDataModelView = null;

    /// <summary>
    /// The first entry pairs the Nonspatial label with mitaDorNull. Because the property has a
    /// setter, the whole list can be replaced at run time.
    /// </summary>
    public static List<GeometryWithTextName> ValidGeometry { get; set; } = new List<GeometryWithTextName>()
    {
      new GeometryWithTextName() {GeometryName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Nonspatial, GeometryType = ArcGIS.Core.CIM.mitaDorType.mitaDorNull},
      new GeometryWithTextName() {GeometryName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Point, GeometryType = ArcGIS.Core.CIM.mitaDorType.mitaDorPoint},
      new GeometryWithTextName() {GeometryName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Polyline, GeometryType = ArcGIS.Core.CIM.mitaDorType.mitaDorPolyline},
      new GeometryWithTextName() {GeometryName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Polygon, GeometryType = ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon},
      new GeometryWithTextName() {GeometryName = ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.Multipoint, GeometryType = ArcGIS.Core.CIM.mitaDorType.mitaDorMultipoint},
    };

    #region KnowledgeLinkChart Service Helpers and Data Structures

    private static readonly object _linkChartLock = new object();
    private static readonly object _updatersLock = new object();
    private static object _chronologicalLayoutNotificationsSync = new object();

    /// <summary>
    /// All three chronological-layout categories are added as keys from the start, each with a null
    /// value. Setting a notification through the indexer therefore replaces the value in an
    /// existing slot and never adds a key, and a null value means no notification is held for that
    /// category.
    /// </summary>
    private static Dictionary<LinkNotificationMessageCategory, LinkNotification> _chronologicalLayoutNotifications =
      new Dictionary<LinkNotificationMessageCategory, LinkNotification>()
      {
        {LinkNotificationMessageCategory.ChronologicalLayoutRequirementsTimeNotConfigured, null},
        {LinkNotificationMessageCategory.ChronologicalLayoutRequirementsTimeHasWrongDataType, null},
        {LinkNotificationMessageCategory.ChronologicalLayoutRequirementsRelationshipEntityEventsMismatch, null},
      };

    /// <summary>
    /// Formats each entry of warningMessages with the SyncWarningFormat resource and appends it to
    /// stringList in the same order. Entries already in stringList stay in place.
    /// </summary>
    internal static void AddSyncWarnings(Array warningCodes, Array warningMessages, List<string> stringList)
    {
      foreach (object message in warningMessages)
      {
        stringList.Add(string.Format(ArcGIS.Desktop.Internal.KnowledgeGraph.Properties.Resources.SyncWarningFormat, message));
      }
    }

    /// <summary>
    /// Appends each string, in order, to the end of a.errorStringList, after the entries it already
    /// holds.
    /// </summary>
    private static void AddErrorStrings(List<string> stringList, ref UpdateProgress a)
    {
      for (int i = 0; i < stringList.Count; i++)
      {
        a.errorStringList.Add(stringList[i]);
      }
    }

    /// <summary>
    /// The connection, graph name and investigation CIM path are all read from the view model
    /// reached through pdp.Parent. The keys from both event-argument collections are then appended,
    /// those of the first collection before those of the second. selectedItemsInToc is not cleared
    /// first, and duplicate keys are kept.
    /// </summary>
    internal static void GetSelectedItemsAndConnection(List<string> selectedItemsInToc, PropertiesDetailsPage pdp, out CIMWorkspaceConnection dataConnection, out string graphName, out string investigationCimPath)
    {
      dataConnection = pdp.Parent.KnowledgeGraphViewVM.DataConnection;
      graphName = pdp.Parent.KnowledgeGraphViewVM.GraphName;
      investigationCimPath = pdp.Parent.KnowledgeGraphViewVM.InvestigationCimPath;
      pdp.GetEventArgs(out var ea1, out var ea2);
      selectedItemsInToc.AddRange(ea1.Keys);
      selectedItemsInToc.AddRange(ea2.Keys);
    }

    /// <summary>
    /// typeNames and typeNameIDCounts are parallel arrays indexed by pairIndex, and a.IDs is one
    /// flat array that holds every type's IDs one after another. Each type name is sorted into
    /// exactly one of the three dictionaries.
    /// </summary>
    private static ERMTypedIDs BuildERMTypedIDs(ref TypedIDsQueryResult a)
    {
      Dictionary<string, List<object>> entityTypedIDsByTypeName = new Dictionary<string, List<object>>();
      Dictionary<string, List<object>> relationshipTypedIDsByTypeName = new Dictionary<string, List<object>>();
      Dictionary<string, List<object>> provenanceTypedIDsByTypeName = new Dictionary<string, List<object>>();

      long numPairs = a.typeNames.LongLength;
      long IDsArrayIndex = 0;

      // IDsArrayIndex is never reset between types, so IDs are taken from a.IDs in order and each
      // type's loop stops after taking that type's count of IDs. With counts 3
      // then 5, the first type gets IDs 0..2 and the second gets IDs 3..7.
      for (long pairIndex = 0; pairIndex < numPairs; pairIndex++)
      {
        List<object> safeTypedIDs = new List<object>();
        // When a count is null the type is skipped before its inner loop runs, so none of a.IDs is
        // used up and the next type starts reading at the same position.
        long? idsCountForThisType = (long?)a.typeNameIDCounts.GetValue(pairIndex);
        if (!idsCountForThisType.HasValue)
          continue;
        // A count of 0 ends the loop at once, which leaves the type with an empty list.
        for (long endIndex = IDsArrayIndex + idsCountForThisType.Value; IDsArrayIndex < endIndex; IDsArrayIndex++)
        {
          // this 'CheckedTypedID' is cast as 'object' in response to sanitization.
          safeTypedIDs.Add(a.IDs.GetValue(IDsArrayIndex));
        }

        var typeName = (string)a.typeNames.GetValue(pairIndex);
        // A null or empty name is skipped only after its IDs have been used up, so the types that
        // follow stay lined up with their own IDs.
        if (string.IsNullOrEmpty(typeName))
          continue;

        // Entity names are checked first, then relationship names, then the provenance name, so a
        // name found in more than one set goes only to the first match. A name in none of them is
        // dropped. A type name that repeats makes Dictionary.Add throw ArgumentException.
        if (a.entityTypeNames.Contains(typeName))
        {
          entityTypedIDsByTypeName.Add(typeName, safeTypedIDs);
        }else if (a.relationshipTypeNames.Contains(typeName))
        {
          relationshipTypedIDsByTypeName.Add(typeName, safeTypedIDs);
        }else if (typeName == a.provenanceTypeName)
        {
          provenanceTypedIDsByTypeName.Add(typeName, safeTypedIDs);
        }
      }

      return new ERMTypedIDs(entityTypedIDsByTypeName, relationshipTypedIDsByTypeName, provenanceTypedIDsByTypeName);
    }

    #endregion // KnowledgeLinkChart Service Helpers and Data Structures

    /// <summary>
    /// A two-case value that is either "create new" or "an existing item at a path". Because
    /// CreateNew is the first enum member, default(DefaultGalleryItem) is the same as
    /// MkCreateNew(): CreateNew with a null path.
    /// </summary>
    internal struct DefaultGalleryItem
    {
      private enum Kind
      {
        CreateNew,
        Existing
      }

      private Kind _kind;
      private string _path;

      public static DefaultGalleryItem MkCreateNew()
      {
        return new DefaultGalleryItem() { _kind = Kind.CreateNew, _path = null };
      }

      public static DefaultGalleryItem MkExisting(string path)
      {
        return new DefaultGalleryItem() { _kind = Kind.Existing, _path = path };
      }

      public bool IsExisting(string path)
      {
        // string.Compare here is culture-sensitive and case-sensitive, so "C:\a" does not match
        // "c:\a". It also treats two nulls as equal, so an Existing item with a null path matches
        // a null argument.
        return _kind == Kind.Existing && string.Compare(_path, path) == 0;
      }

      public string ExistingPath()
      {
        // Returns null for CreateNew, which means a null result cannot tell CreateNew apart from
        // an Existing item that was made with a null path.
        if (_kind == Kind.Existing)
        {
          return _path;
        }
        else
        {
          return null;
        }
      }
    }

    private class OpenNotificationDocPaneNotification : ArcGIS.Desktop.Framework.Notification
    {
      public OpenNotificationDocPaneNotification() { }

      /// <summary>
      /// Looks up the notification dock pane by its ID and activates it. If no pane is found, the
      /// null-conditional call makes the click do nothing.
      /// </summary>
      protected override void OnClick()
      {
        FrameworkApplication.DockPaneManager.Find("esri_core_notificationDockPane")?.Activate();
      }
    }

    /// <summary>
    /// Returns true for every operation, null included, so it can be passed wherever a predicate is
    /// needed that accepts all operations.
    /// </summary>
    internal static bool AcceptAnyOperation(Operation op)
    {
      return true;
    }

    public partial class FindPathsStats
    {
      internal UInt64 countLocalGraphEdges;
      internal UInt64 countLocalGraphNodes;
      internal UInt64 countWaypointsExpansionQueries;
      internal UInt64 countDestinationExpansionQueries;
      internal UInt64 countOriginExpansionQueries;
      internal UInt64 countNegativeRelationshipsCostsConvertedToPositiveCosts;
      internal UInt64 countPaths;
      internal UInt64 countPathsRelationships;
      internal UInt64 countZeroLengthPaths;
      /// <summary>
      /// Returns true only when at least one path was counted.
      /// </summary>
      internal bool HasPaths() { return countPaths > 0; }

      /// <summary>
      /// Copies every counter across field by field. The cast of noPathExplanation keeps its
      /// numeric value in the FFPNoPathExplanation type.
      /// </summary>
      internal FindPathsStats(FindPathsStatistics stats)
      {
        this.noPathExplanation = (FFPNoPathExplanation)stats.noPathExplanation;
        this.countNegativeRelationshipsCostsConvertedToPositiveCosts =
          stats.countNegativeRelationshipsCostsConvertedToPositiveCosts;
        this.countPathsRelationships = stats.countPathsRelationships;
        this.countZeroLengthPaths = stats.countZeroLengthPaths;
        this.countPaths = stats.countPaths;
        this.countOriginExpansionQueries = stats.countOriginExpansionQueries;
        this.countDestinationExpansionQueries = stats.countDestinationExpansionQueries;
        this.countWaypointsExpansionQueries = stats.countWaypointsExpansionQueries;
        this.countLocalGraphNodes = stats.countLocalGraphNodes;
        this.countLocalGraphEdges = stats.countLocalGraphEdges;
      }
    }
  }
}
