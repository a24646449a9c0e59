/*
 * Builds a query-context model from arrays of network source schemas and travel attribute schemas,
 * plus a travel mode candidate set kept for older tasks. The constructor stores the sources and
 * derives the set of system-managed source names. It then normalizes the attribute array, indexes
 * the typed attributes by name and records whether any attribute is a time zone item. Three static
 * lookup tables map fixed string keys to direction flags, travel-mode-versus-attribute flags and
 * travel mode assignment types.
 */
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
  public sealed class NetworkSchemaQueryContextModel
  {
    #region localization conventions and values
    public static Dictionary<string, bool> AttributeValuesAreForAgainstDigitizedDirectionByOuterPSKey
    {
      get;
    }

    public static Dictionary<string, bool> AttributeValuesAreForTravelModeItemsByMiddlePSKey
    {
      get;
    }

    public static Dictionary<string, NDTravelModeAttributeAssignmentType> TravelModeAttributeAssignmentTypeByInnerPSKey
    {
      get;
    }
    #endregion

    /// <summary>
    /// Runs once before the type is first used, so the three tables are filled before any caller
    /// reads them; the properties have no setters, but the dictionaries themselves can still be
    /// changed.
    /// </summary>
    static NetworkSchemaQueryContextModel()
    {
      NetworkSchemaQueryContextModel.AttributeValuesAreForAgainstDigitizedDirectionByOuterPSKey = new()
      {
        ["Standard"] = false,
        ["Opposite"] = true,
      };

      NetworkSchemaQueryContextModel.AttributeValuesAreForTravelModeItemsByMiddlePSKey = new()
      {
        ["TravelModeValues"] = true,
        ["AttributeValues"] = false,
      };

      NetworkSchemaQueryContextModel.TravelModeAttributeAssignmentTypeByInnerPSKey = new()
      {
        ["Impedance"] = NDTravelModeAttributeAssignmentType.Impedance,
        ["TimeCost"] = NDTravelModeAttributeAssignmentType.TimeCost,
        ["DistanceCost"] = NDTravelModeAttributeAssignmentType.DistanceCost,
        ["RestrictionsUsageCategory"] = NDTravelModeAttributeAssignmentType.Restriction,
      };
    }

    #region ctor
    // only members of this package are expected to use this ctor
    internal NetworkSchemaQueryContextModel(NetworkSourceSchemaData[] netSourceSchemaDataArray, TravelAttributeSchemaData[] travelAttributeSchemaDataArray, TravelModeQueryContextDataCandidatesSet tmqctxtCandidatesSet)
    {
      this.NetworkSourceSchemaDataArray = netSourceSchemaDataArray;
      // Must come after the sources are assigned, because the set is built from
      // NetworkSourceSchemaDataArray.
      this.InitializeSystemManagedSourceNameSet();
      this.TravelModeQueryContextDataCandidatesSet = tmqctxtCandidatesSet;
      this.TravelAttributeSchemaDataArray = TravelAttributeSchemaData.Normalize(travelAttributeSchemaDataArray);
      // Reads the normalized array, so it must run after that array is assigned.
      this.InitializeNetworkAttributePosByName();
      // A null array yields false, because the null-conditional result is compared with true.
      this.CanUseTimeReference = (this.TravelAttributeSchemaDataArray?.Any(sd => sd.ItemType == TravelAttributeItemType.TimeZone) == true);
    }
    #endregion

    #region package members
    // underlying network source names (e.g. Streets_ND) that are system-managed - i.e. the user should not change them
    internal HashSet<string> SystemManagedSourceNames { get; private set; }

    /// <summary>
    /// Used for compatibility with older network analysis tasks. Not to be used for context that views
    /// the network source schema in a solver independent way.
    /// </summary>
    internal TravelModeQueryContextDataCandidatesSet TravelModeQueryContextDataCandidatesSet { get; set; }

    internal void InitializeSystemManagedSourceNameSet()
    {
      // Sources that share a name collapse into one entry, and lookups use the default
      // case-sensitive string comparer.
      this.SystemManagedSourceNames = new HashSet<string>(this.NetworkSourceSchemaDataArray.Where(s => s.IsSystemManaged).Select(s => s.Name));
    }

    internal void InitializeNetworkAttributePosByName()
    {
      Dictionary<string, int> ndxattPosByName = new ();
      // Items whose ItemType equals the enum's default value are dropped, so positions count only
      // typed attributes.
      List<TravelAttributeSchemaData> validItemDatas = this.TravelAttributeSchemaDataArray.Where(itm => itm.ItemType != default(TravelAttributeItemType)).ToList();
      // Starts at -1 and is incremented before each use, giving 0-based positions: for items A,
      // untyped B and C, the map is A→0 and C→1, and a repeated name keeps its last position.
      int itemPos = -1;
      foreach (TravelAttributeSchemaData itemData in validItemDatas)
      {
        itemPos++;
        ndxattPosByName[itemData.Name] = itemPos;
      }
      // The map is replaced as a whole, so calling this again after TravelAttributeSchemaDataArray
      // changes rebuilds the index.
      this.NetworkAttributePosByName = ndxattPosByName;
    }
    #endregion

    #region model data
    public NetworkSourceSchemaData[] NetworkSourceSchemaDataArray { get; set; }

    public TravelAttributeSchemaData[] TravelAttributeSchemaDataArray { get; set; }

    public bool CanUseTimeReference { get; }

    /// <summary>
    /// Mapping of validly typed travel attribute name to its position among
    /// the validly typed travel attributes.
    /// </summary>
    public Dictionary<string, int> NetworkAttributePosByName { get; private set; }
    #endregion
  }
}
