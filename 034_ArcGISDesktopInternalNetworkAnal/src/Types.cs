using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;

using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation
{
  /// <summary>
  /// The Active Network Data connection change event class.
  /// </summary>
  internal sealed class ActiveNetworkConnectionDataChangedEvent : CompositePresentationEvent<ActiveNetworkConnectionDataChangedEventArgs>
  {
    /// <summary>
    /// The subscribe function.
    /// </summary>
    /// <param name="action">The args type of this class is <see cref="ActiveNetworkConnectionDataChangedEventArgs"/>.</param>
    /// <param name="keepSubscriberAlive">Set to true if the event should be kept alive, false if not.</param>
    /// <returns>Returns the subscription token.</returns>
    public static SubscriptionToken Subscribe(Action<ActiveNetworkConnectionDataChangedEventArgs> action, bool keepSubscriberAlive = false)
    {
      // Every subscriber shares the single event instance held by the application's event
      // aggregator. The token returned here can be passed to Unsubscribe(SubscriptionToken).
      return FrameworkApplication.EventAggregator.GetEvent<ActiveNetworkConnectionDataChangedEvent>().Register(action, keepSubscriberAlive);
    }

    /// <summary>
    /// The unsubscribe function to revoke events subscribed to by the subscribe method.
    /// </summary>
    /// <param name="action">The args type of this class is <see cref="ActiveNetworkConnectionDataChangedEventArgs"/>.</param>
    public static void Unsubscribe(Action<ActiveNetworkConnectionDataChangedEventArgs> action)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActiveNetworkConnectionDataChangedEvent>().Unregister(action);
    }

    /// <summary>
    /// The unsubscribe function to revoke events subscribed to by the subscribe method.
    /// </summary>
    /// <param name="token">The subscription token returned by the subscribe method.</param>
    public static void Unsubscribe(SubscriptionToken token)
    {
      FrameworkApplication.EventAggregator.GetEvent<ActiveNetworkConnectionDataChangedEvent>().Unregister(token);
    }

    /// <summary>
    /// The publish function to fire off the <see cref="ActiveNetworkConnectionDataChangedEvent"/> event. This method would let all the subscribers know that the event has occured.
    /// </summary>
    /// <param name="args">The args type of this class is <see cref="ActiveNetworkConnectionDataChangedEventArgs"/></param>
    internal static void Publish(ActiveNetworkConnectionDataChangedEventArgs args)
    {
      // Broadcast reaches every subscriber registered through Subscribe on this same aggregator
      // instance.
      FrameworkApplication.EventAggregator.GetEvent<ActiveNetworkConnectionDataChangedEvent>().Broadcast(args);
    }
  }

  /// <summary>
  /// The event args for the Network Data Connection change event.
  /// </summary>
  internal sealed class ActiveNetworkConnectionDataChangedEventArgs : EventArgs
  {
    /// <summary>
    /// The constructor for the event arguments for the ActiveNetworkConnectionDataChangedEvent class.
    /// </summary>
    /// <param name="projectID">The active(current) project ID.</param>
    /// <param name="mapID">The active(current) map ID.</param>
    /// <param name="dscd">The active(current) network data connection data.</param>
    public ActiveNetworkConnectionDataChangedEventArgs(int projectID, int mapID, NDDataSourceConnectionData dscd)
    {
      this.ProjectID = projectID;
      this.MapID = mapID;
      this.DSCD = dscd;
    }

    public int ProjectID { get; }

    public int MapID { get; }

    public NDDataSourceConnectionData DSCD { get; }
  }

  public sealed class NetworkDatasetElement : IDisposable
  {
    private bool _disposed;

    /// <summary>
    /// Constructor to be used when creating default network dataset element.
    /// </summary>
    public NetworkDatasetElement()
    {
      _disposed = false;

      AttributeValues = new Dictionary<NetworkQuerySettingsData, Dictionary<bool, string[]>>();
      AdjacentEIDs = new Dictionary<esriNetworkElementType, long[]>();
      AdjacentElements = new Dictionary<esriNetworkElementType, NetworkDatasetElement[]>();

      ElementType = ArcGIS.Core.Internal.CIM.esriNetworkElementType.Edge;
      // -1 marks an element that has no EID or OID yet.
      EID = -1;
      OID = -1;
      SourceName = string.Empty;
      PosAlong = 0.0;
      // The position defaults are 0.0 and 1.0. Dispose restores the same values.
      ToPosAlong = 1.0;
      LogicalElevation = null;
      ToLogicalElevation = null;
    }

    /// <summary>
    /// Constructor to be used when there is an EID.
    /// </summary>
    /// <param name="elemPS"></param>
    public NetworkDatasetElement(PropertySet elemPS, NetworkQuerySettingsData networkQuerySettingsData) : this()
    {
      PropertySet psAttributeValues = null;
      PropertySet psAdjacentOrderedEIDs = null;
      foreach (var ps in elemPS.PropertyArray.Safe())
      {
        switch (ps.Key)
        {
          case "ElementType":
            {
              var elementTypeAsObj = ps.Value;
              // When ElementType is missing or null, the Edge default from the parameterless
              // constructor remains.
              if (elementTypeAsObj != null)
              {
                int elementType = Convert.ToInt32(elementTypeAsObj);
                ElementType = (esriNetworkElementType)elementType;
              }
            }
            break;
          case "EID":
            {
              // EID arrives as a string. Convert.ToInt64 turns a null string into 0 and throws on
              // text that is not a number.
              var eidAsStr = ps.Value as string;
              EID = Convert.ToInt64(eidAsStr);
            }
            break;
          case "OID":
            // These are unboxing casts. They throw InvalidCastException if the stored value is
            // boxed as a different type, such as a long for OID.
            OID = (int)ps.Value;
            break;
          case "SourceName":
            SourceName = ps.Value as string;
            break;
          case "IsSystemManagedSource":
            IsSystemManagedSource = (bool)ps.Value;
            break;
          case "PosAlong":
            PosAlong = (double)ps.Value;
            break;
          case "ToPosAlong":
            ToPosAlong = (double)ps.Value;
            break;
          case "LogicalElevation":
            LogicalElevation = (int)ps.Value;
            break;
          case "ToLogicalElevation":
            ToLogicalElevation = (int)ps.Value;
            break;
          case "AttributeValues":
            psAttributeValues = ps.Value as PropertySet;
            break;
          case "AdjacentOrderedEIDs":
            psAdjacentOrderedEIDs = ps.Value as PropertySet;
            break;
        }
      }

      // Adjacency and attribute values are built only after the loop, because the two property
      // sets may come in any order among the keys.
      BuildAdjacentEIDsCollection(psAdjacentOrderedEIDs);
      BuildAttributeValuesCollection(psAttributeValues, networkQuerySettingsData);
    }

    /// <summary>
    /// Constructor to be used when cloning a network dataset element.
    /// </summary>
    /// <param name="other"></param>
    internal NetworkDatasetElement(NetworkDatasetElement other, bool fullCopy = false) : this()
    {
      if (fullCopy)
      {
        // A full copy gives this element its own dictionaries and arrays, so later edits to either
        // element's arrays do not reach the other. The neighbour elements are still shared,
        // because cloning an array copies only the references. Without fullCopy the three
        // collections stay empty, as this() leaves them.
        AttributeValues = other.AttributeValues.ToDictionary(a => a.Key, a => a.Value.ToDictionary(b => b.Key, b => b.Value.Clone() as string[]));
        AdjacentEIDs = other.AdjacentEIDs.ToDictionary(a => a.Key, a => a.Value.Clone() as long[]);
        AdjacentElements = other.AdjacentElements.ToDictionary(a => a.Key, a => a.Value.Clone() as NetworkDatasetElement[]);
      }

      ElementType = other.ElementType;
      EID = other.EID;
      OID = other.OID;
      SourceName = other.SourceName;
      IsSystemManagedSource = other.IsSystemManagedSource;
      PosAlong = other.PosAlong;
      ToPosAlong = other.ToPosAlong;
      LogicalElevation = other.LogicalElevation;
      ToLogicalElevation = other.ToLogicalElevation;
    }

    public void Dispose()
    {
      // Dispose is idempotent. It leaves EID, OID, SourceName and ElementType as they were.
      if (_disposed)
        return;

      AttributeValues.Clear();
      AdjacentEIDs.Clear();
      AdjacentElements.Clear();

      LogicalElevation = null;
      ToLogicalElevation = null;
      PosAlong = 0.0;
      ToPosAlong = 1.0;

      _disposed = true;
    }

    public esriNetworkElementType ElementType { get; set; }

    public long EID { get; set; }

    public int OID { get; set; }

    public string SourceName { get; set; }

    public bool IsSystemManagedSource { get; set; }

    public int? LogicalElevation { get; set; }

    public int? ToLogicalElevation { get; set; }

    public double PosAlong { get; set; }

    public double ToPosAlong { get; set; }

    public TravelAttributeSchemaData[] AttributeSchemaDataArray { get; set; }

    /// <summary>
    /// The set of adjacent element ids grouped by the type of the adjacent network analysis element.
    /// </summary>
    Dictionary<esriNetworkElementType, long[]> AdjacentEIDs { get; }

    /// <summary>
    /// The set of adjacent elements grouped by the type of the adjacent network analysis element.
    /// </summary>
    Dictionary<esriNetworkElementType, NetworkDatasetElement[]> AdjacentElements { get; }

    /// <summary>
    /// The set of attribute values of the network analysis element grouped by the query settings used.
    /// For each grouping, the map of for/against attribute arrays with the key as the flag indicating whether the attribute array is for/against the travel mode.
    /// </summary>
    public Dictionary<NetworkQuerySettingsData, Dictionary<bool, string[]>> AttributeValues { get; }

    public long[] AdjacentJunctionEIDs => QueryAdjacentEIDs(esriNetworkElementType.Junction);
    public long[] AdjacentEdgeEIDs => QueryAdjacentEIDs(esriNetworkElementType.Edge);
    public long[] AdjacentTurnEIDs => QueryAdjacentEIDs(esriNetworkElementType.Turn);

    public NetworkDatasetElement[] AdjacentJunctions => QueryAdjacentElements(esriNetworkElementType.Junction);
    public NetworkDatasetElement[] AdjacentEdges => QueryAdjacentElements(esriNetworkElementType.Edge);
    public NetworkDatasetElement[] AdjacentTurns => QueryAdjacentElements(esriNetworkElementType.Turn);

    private long[] QueryAdjacentEIDs(esriNetworkElementType eltType)
    {
      long[] adjIDs;
      // A type with no entry yields null, not an empty array.
      if (!AdjacentEIDs.TryGetValue(eltType, out adjIDs))
        return null;
      return adjIDs;
    }

    private NetworkDatasetElement[] QueryAdjacentElements(esriNetworkElementType eltType)
    {
      NetworkDatasetElement[] adjElements;
      if (!AdjacentElements.TryGetValue(eltType, out adjElements))
        return null;
      return adjElements;
    }

    private void BuildAttributeSchemaCollection(PropertySet[] attributeSchemasPSArray)
    {
      // A null input array gives an empty schema array instead of null.
      var ctd = attributeSchemasPSArray?.Select(ps => new TravelAttributeSchemaData(ps)).ToArray()
        ?? Array.Empty<TravelAttributeSchemaData>();
      AttributeSchemaDataArray = ctd;
    }

    /// <summary>
    /// Converts the attribute values CIM data from propertyset object to its equivalent class object expression.
    /// </summary>
    /// <param name="attributeValuesPS"></param>
    private void BuildAttributeValuesCollection(PropertySet attributeValuesPS, NetworkQuerySettingsData networkQuerySettingsData)
    {
      if (AttributeValues == null || attributeValuesPS == null)
        return;

      if (!AttributeValues.ContainsKey(networkQuerySettingsData))
        AttributeValues.Add(networkQuerySettingsData, new Dictionary<bool, string[]>());

      var attrValues = AttributeValues[networkQuerySettingsData];
      // Values previously stored under the same query settings are discarded, so each call
      // replaces that group instead of merging into it.
      attrValues.Clear();

      foreach (var ps in attributeValuesPS.PropertyArray.Safe())
      {
        var attrValuesInProp = ps.Value as string[];
        // A null or empty array leaves no entry for that direction. Readers must not expect both
        // the true and false keys to exist.
        if (attrValuesInProp == null || !attrValuesInProp.Any())
          continue;

        bool isAgainstAttr;
        // The bool key is false for "Values" and true for "AgainstValues". Any other key is
        // ignored.
        if (ps.Key == "Values")
          isAgainstAttr = false;
        else if (ps.Key == "AgainstValues")
          isAgainstAttr = true;
        else
          continue;

        attrValues[isAgainstAttr] = attrValuesInProp;
      }
    }

    internal static esriNetworkElementType GetElementTypeOfKey(string key)
    {
      // -1 is not a defined element type. Callers can compare against it to detect an unrecognized
      // key.
      esriNetworkElementType elementType = (esriNetworkElementType)(-1);

      if (key == "Edge")
        elementType = esriNetworkElementType.Edge;
      else if (key == "Junction")
        elementType = esriNetworkElementType.Junction;
      else if (key == "Turn")
        elementType = esriNetworkElementType.Turn;

      return elementType;
    }

    internal static string GetKeyOfElementType(esriNetworkElementType eltType)
    {
      // An element type other than Edge, Junction or Turn maps to an empty string.
      string key = string.Empty;

      if (eltType == esriNetworkElementType.Edge)
        key = "Edge";
      else if (eltType == esriNetworkElementType.Junction)
        key = "Junction";
      else if (eltType == esriNetworkElementType.Turn)
        key = "Turn";

      return key;
    }

    /// <summary>
    /// Converts the NetworkAnalysisElement from propertyset object to its equivalent class object expression.
    /// </summary>
    /// <param name="adjacenctOrderedEIDsPS"></param>
    private void BuildAdjacentEIDsCollection(PropertySet adjacenctOrderedEIDsPS)
    {
      // AdjacentElements is cleared together with the EIDs. Otherwise it could keep neighbours
      // resolved from EIDs that no longer exist.
      AdjacentEIDs.Clear();
      AdjacentElements.Clear();

      if (adjacenctOrderedEIDsPS == null)
        return;

      foreach (var ps in adjacenctOrderedEIDsPS.PropertyArray.Safe())
      {
        // An unknown key maps to the type value -1 and is stored under that key. Two unknown keys
        // with non-empty arrays would collide on Add and throw.
        var adjEltType = GetElementTypeOfKey(ps.Key);
        var adjEIDs = ps.Value as long[];
        if (adjEIDs == null || !adjEIDs.Any())
          continue;

        // Add throws if the same type key appears twice in the property set. The array is cloned
        // so the element does not share storage with the property set.
        AdjacentEIDs.Add(adjEltType, adjEIDs.Clone() as long[]);
      }
    }

    internal void BuildAdjacentNetworkDatasetElementsCollection(NetworkDatasetElement[] elts)
    {
      // This rebuilds from scratch, so calling it again with a different elts replaces the earlier
      // resolution instead of adding to it.
      AdjacentElements.Clear();

      foreach (var kvp in AdjacentEIDs)
      {
        var adjEltType = kvp.Key;
        var adjEIDs = kvp.Value;
        if (adjEIDs == null || !adjEIDs.Any())
          continue;

        // ToDictionary throws if elts holds two elements of the same type with the same EID.
        // Callers must pass at most one element per type and EID.
        var dictElts = elts.Where(elt => elt.ElementType == adjEltType).ToDictionary(elt => elt.EID, elt => elt);
        var adjNDElts = new List<NetworkDatasetElement>();
        foreach (var adjEID in adjEIDs)
        {
          // An EID with no matching element in elts is dropped without notice. The resolved
          // neighbours keep the order of the stored EIDs.
          if (dictElts.TryGetValue(adjEID, out NetworkDatasetElement elt))
            adjNDElts.Add(elt);
        }

        // A type whose EIDs all fail to resolve gets no entry at all. The matching Adjacent*
        // property then returns null rather than an empty array.
        if (adjNDElts.Any())
          AdjacentElements.Add(adjEltType, adjNDElts.ToArray());
      }
    }
  }

  /// <summary>
  /// Class for created and managing a network dataset travel attribute.
  /// </summary>
  public struct TravelAttributeSchemaData : IEquatable<TravelAttributeSchemaData>
  {
    internal TravelAttributeSchemaData(PropertySet ps) : this()
    {
      foreach (var pspety in ps.PropertyArray.Safe())
      {
        switch (pspety.Key)
        {
          case "Name":
            this.Name = pspety.Value as string;
            break;
          case "ItemType":
            {
              int itemType = Convert.ToInt32(pspety.Value);
              this.ItemType = (TravelAttributeItemType)itemType;
            }
            break;
          case "TMAttributeAssignmentType":
            {
              int attrAssignType = Convert.ToInt32(pspety.Value);
              this.TMAttributeAssignmentType = (TravelModeAttributeAssignmentType)attrAssignType;
            }
            break;
          case "Units":
            {
              int attrAssignType = Convert.ToInt32(pspety.Value);
              this.Units = (ArcGIS.Core.CIM.esriNetworkAttributeUnits)attrAssignType;
            }
            break;
        }
      }
    }

    internal TravelAttributeSchemaData(string name = "", 
      TravelAttributeItemType itemType = TravelAttributeItemType.Generic, TravelModeAttributeAssignmentType tmAttributeAssignmentType = TravelModeAttributeAssignmentType.None, 
      ArcGIS.Core.CIM.esriNetworkAttributeUnits units = ArcGIS.Core.CIM.esriNetworkAttributeUnits.esriNAUUnknown)
    {
      this.Name = name;
      this.ItemType = itemType;
      this.TMAttributeAssignmentType = tmAttributeAssignmentType;
      this.Units = units;
    }

    public string Name { get; }

    public TravelAttributeItemType ItemType { get; }

    public TravelModeAttributeAssignmentType TMAttributeAssignmentType { get; }

    /// <summary>
    /// An explicit item type takes precedence over the assignment type. For example, Generic with a
    /// Restriction assignment gives esriNAUTRestriction, while Cost gives esriNAUTCost whatever the
    /// assignment.
    /// </summary>
    public esriNetworkAttributeUsageType UsageType => (ItemType != TravelAttributeItemType.Generic) ? DerivedUsageType(ItemType) : DerivedUsageType(TMAttributeAssignmentType);

    public ArcGIS.Core.CIM.esriNetworkAttributeUnits Units { get; }

    /// <summary>
    /// Boolean function to indicate whether a pair of travel attribute item type and travel mode assignment type uses unit or not.
    /// </summary>
    /// <param name="itemType"></param>
    /// <param name="tmAttributeAssignmentType"></param>
    /// <returns></returns>
    public static bool UsesUnits(TravelAttributeItemType itemType, TravelModeAttributeAssignmentType tmAttributeAssignmentType)
    {
      // For Generic, only a Restriction assignment is unitless. For example, Generic with
      // DurationPen uses units, and Generic with Restriction does not.
      if (itemType == TravelAttributeItemType.Generic)
      {
        return tmAttributeAssignmentType != TravelModeAttributeAssignmentType.Restriction;
      }
      else if (itemType == TravelAttributeItemType.Cost || itemType == TravelAttributeItemType.Descriptor)
        return true;

      return false;
    }

    public static esriNetworkAttributeUsageType DerivedUsageType(TravelAttributeItemType itemType)
    {
      switch (itemType)
      {
        // Generic is treated as a cost here. UsageType only reaches this overload with a
        // non-Generic item type, though.
        case TravelAttributeItemType.Generic:
        case TravelAttributeItemType.Cost:
          return esriNetworkAttributeUsageType.esriNAUTCost;
        case TravelAttributeItemType.Restriction:
          return esriNetworkAttributeUsageType.esriNAUTRestriction;
        case TravelAttributeItemType.Descriptor:
        case TravelAttributeItemType.Impedance:
          return esriNetworkAttributeUsageType.esriNAUTDescriptor;
        case TravelAttributeItemType.HierarchyRanking:
          return esriNetworkAttributeUsageType.esriNAUTHierarchy;
      }

      // Item types not listed above fall back to descriptor usage.
      return esriNetworkAttributeUsageType.esriNAUTDescriptor;
    }

    public static esriNetworkAttributeUsageType DerivedUsageType(TravelModeAttributeAssignmentType tmAttributeAssignmentType)
    {
      if (tmAttributeAssignmentType == TravelModeAttributeAssignmentType.DurationPen
        || tmAttributeAssignmentType == TravelModeAttributeAssignmentType.UTurnPen
        || tmAttributeAssignmentType == TravelModeAttributeAssignmentType.UTurnPen)
        return esriNetworkAttributeUsageType.esriNAUTCost;

      // Only a Restriction assignment yields restriction usage. Every other assignment, None
      // included, ends up as a cost.
      if (tmAttributeAssignmentType == TravelModeAttributeAssignmentType.Restriction)
        return esriNetworkAttributeUsageType.esriNAUTRestriction;

      return esriNetworkAttributeUsageType.esriNAUTCost;
    }

    /// <summary>
    /// Equality operator to check if two travel attributes are equal?
    /// </summary>
    /// <param name="other"></param>
    /// <returns></returns>
    public bool Equals(TravelAttributeSchemaData other)
    {
      // Units take no part in equality. Two attributes that differ only in units compare equal.
      if (this.ItemType != other.ItemType)
        return false;

      if (this.TMAttributeAssignmentType != other.TMAttributeAssignmentType)
        return false;

      if (this.Name != other.Name)
        return false;

      return true;
    }

    public override bool Equals(object objOther)
    {
      if (objOther is TravelAttributeSchemaData travAttrOther)
        return this.Equals(travAttrOther);

      return false;
    }

    public override int GetHashCode()
    {
      // The hash uses the same three fields as Equals, so equal values hash alike. A null Name
      // contributes the constant 13.
      return (99 + ((this.ItemType.GetHashCode() * 51) + (this.TMAttributeAssignmentType.GetHashCode() * 11) + ((Name?.GetHashCode() ?? 13) * 31)));
    }
  }

  public struct TravelModeContextData
  {
    /// <summary>
    /// Empty travel mode context data.
    /// </summary>
    public static TravelModeContextData None => new TravelModeContextData(string.Empty, TravelModeContextType.None);

    public TravelModeContextData(string name, TravelModeContextType ctxtType, string impedance = "", string timeCost = "", string distanceCost = "", string[] restrictions = null)
    {
      this.Name = name;
      this.ContextType = ctxtType;
      this.Impedance = impedance;
      this.TimeCost = timeCost;
      this.DistanceCost = distanceCost;
      // The restrictions are copied into a new array, so later changes to the caller's array do
      // not show here. Null stays null rather than becoming empty.
      this.Restrictions = (restrictions != null) ? restrictions.ToArray() : null;
    }

    public string Name { get; private set; }

    public TravelModeContextType ContextType { get; private set; }

    public string Impedance { get; private set; }

    public string TimeCost { get; private set; }

    public string DistanceCost { get; private set; }

    public string[] Restrictions { get; private set; }
  }
}
